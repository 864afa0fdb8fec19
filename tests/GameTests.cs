/*
 * Drives the example program through Program.Command as a player would, then checks the
 * controllers' state, PlayerPrefs, GameConstants and the console output. The constructor sends
 * Console to a StringWriter, so lines printed by Application.OpenURL, the Tapdaq stub and the game
 * can be matched. Program.Open rebuilds both scenes from scratch, and Play boots and enters a
 * level. Time moves only through wait, in frames of 0.1 s, so each timing below is a count of
 * frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>What the game does, through the example's scenes and commands. The tests share
/// static state, so xunit runs them one at a time (one class) and each clears it first.</summary>
public class GameTests
{
    readonly StringWriter console = new StringWriter();

    /// <summary>
    /// xunit builds a new instance for each test, so this runs before every one, ahead of the
    /// test's own pref commands.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GameConstants.CurrentLevel = GameConstants.kills = GameConstants.Headshots = GameConstants.enmiesleft = 0;
        Console.SetOut(console);
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    /// <summary>
    /// Two seconds in the menu is the delay before LevelNum's scene load, so Play returns with
    /// scene 1 laid out and started.
    /// </summary>
    static void Play(int level)
    {
        Program.Open();
        Run("LevelNum " + level, "wait 2");
    }

    static GameController Game => Program.game;
    static UI Menu => Program.ui;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// The same rule as Program's Open: a level is open when its lock is hidden and its button
    /// interactable.
    /// </summary>
    static bool Open(GameObject[] locks, GameObject[] buttons, int i) => !locks[i].activeSelf && buttons[i].GetComponent<Button>().interactable;

    [Fact]
    public void SavedProgressOpensLevelButtons()
    {
        // Wavesunlock 2 is expected to open wave buttons 0 to 2 and FindUnlock 4 find buttons 0 to
        // 4; notice 10 hides the Notice panel, while 9 in the next test keeps it.
        Run("pref Wavesunlock 2", "pref FindUnlock 4", "pref notice 10");
        Program.Open();
        Assert.True(Open(Menu.Locks, Menu.buttons, 2) && !Open(Menu.Locks, Menu.buttons, 3));
        Assert.True(Open(Menu.LocksFind, Menu.ButtonsFind, 4) && !Open(Menu.LocksFind, Menu.ButtonsFind, 5));
        Assert.False(Menu.Notice.activeSelf);
    }

    [Fact]
    public void NoSaveOpensOnlyTheFirstOfEachModeAndKeepsTheNotice()
    {
        Run("pref notice 9");
        Program.Open();
        Assert.True(Open(Menu.Locks, Menu.buttons, 0) && !Open(Menu.Locks, Menu.buttons, 1));
        Assert.True(Open(Menu.LocksFind, Menu.ButtonsFind, 0) && !Open(Menu.LocksFind, Menu.ButtonsFind, 1));
        Assert.True(Menu.Notice.activeSelf);
    }

    [Fact]
    public void MenuPanelsSwitch()
    {
        Program.Open();
        // Commands here are UI method names and must keep their exact casing.
        Run("Weaponselection");
        Assert.True(Menu.WeaponSelection.activeSelf && !Menu.mainMenu.activeSelf);
        Run("BackTOmm", "letsplay");
        Assert.True(!Menu.WeaponSelection.activeSelf && Menu.ModeSelection.activeSelf && !Menu.mainMenu.activeSelf);
        Run("Wave");
        Assert.True(Menu.wave.activeSelf && !Menu.ModeSelection.activeSelf);
        Run("bAckwave", "FindKilled");
        Assert.True(!Menu.wave.activeSelf && Menu.FindKill.activeSelf && !Menu.ModeSelection.activeSelf);
        Run("bAckkill");
        Assert.True(!Menu.FindKill.activeSelf && Menu.ModeSelection.activeSelf);
        Run("Modetomm");
        Assert.True(!Menu.ModeSelection.activeSelf && Menu.mainMenu.activeSelf);
    }

    [Fact]
    public void ExitDialog()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Program.Open();
        // Exit is given from the WeaponSelection panel, yet No is expected to bring back mainMenu.
        Run("Weaponselection", "Exit");
        Assert.True(Menu.Exitpannel.activeSelf);
        Run("No");
        Assert.True(!Menu.Exitpannel.activeSelf && Menu.mainMenu.activeSelf && !quit);
        Run("Exit", "yes");
        Assert.True(quit);
    }

    [Fact]
    public void RateUsAndMoreGamesOpenStorePages()
    {
        Program.Open();
        Run("RateUs", "MoreGames");
        Assert.Contains("open https://play.google.com/store/apps/details?", console.ToString());
        Assert.Contains("open https://play.google.com/store/apps/developer?", console.ToString());
    }

    [Fact]
    public void LevelNumStartsTheLevelTwoSecondsLater()
    {
        Program.Open();
        Run("LevelNum 12");
        // LevelNum prints the level number, then loads and shows an interstitial ad, with nothing
        // else reaching the console.
        Assert.Equal("12\nad: LoadInterstitial iads\nad: ShowInterstitial iads\n", console.ToString());
        Assert.Equal(12, GameConstants.CurrentLevel);
        Assert.True(Menu.Loading.activeSelf && !Menu.LevelSelection.activeSelf);
        // wait 1.9 is 19 frames, one short of two seconds; the twentieth frame loads scene 1 at
        // its end.
        Run("wait 1.9");
        Assert.Equal(0, Scene);
        Run("wait 0.1");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void LoadingBarFillsAndOutlivesTheSceneLoad()
    {
        Program.Open();
        Image bar = Menu.Loading.GetComponent<Image>();
        Run("LevelNum 0", "wait 1");
        // One second of filling gives a third of the bar, compared to three decimals.
        Assert.Equal(1 / 3f, bar.fillAmount, 3);
        Run("wait 1");
        Assert.Equal(1, Scene);
        // The menu's bar object is still among the engine's objects after the load, and it goes on
        // to fill completely.
        Assert.Contains(bar.gameObject, Engine.Objects);
        Run("wait 2");
        Assert.Equal(1, bar.fillAmount);
    }

    [Fact]
    public void BikeTyreTurns()
    {
        Program.Open();
        Run("wait 1");
        // Ten frames of 0.1 s end at -200 degrees about x, that is -200 degrees per second.
        Assert.Equal(-200, Program.tyre.eulerAngles.x, 2);
    }

    [Fact]
    public void LevelSetUp()
    {
        // Keys given with a dot are stored as floats and the rest as ints; with these saved,
        // weapons 0, 2 and 6 are expected to be held, and weapon 2 to have the damage, reload time
        // and kick asserted below.
        Run("pref in1 2", "pref A2 1.5", "pref D2 2.0", "pref Rl2 3.0", "pref in3 7");
        GameConstants.kills = GameConstants.Headshots = 5;
        Program.Open();
        // At half speed each 0.1 s frame advances 0.05 s of game time, so wait 4 is what covers
        // LevelNum's two seconds; the level's setup is expected to restore a scale of 1.
        Time.timeScale = 0.5f;
        Run("LevelNum 12", "wait 4");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(Game.Startposition[12].transform.position, Game.Player.transform.position);
        Assert.Equal(0, GameConstants.kills + GameConstants.Headshots);
        Assert.True(Game.Levels[12].activeSelf && Game.minimap.activeSelf && Game.timer.activeSelf && Game.timeLevel.enabled);
        WeaponBehavior[] weapons = Game.weapons.Select(w => w.GetComponent<WeaponBehavior>()).ToArray();
        Assert.Equal(new[] { 0, 2, 6 }, Enumerable.Range(0, 7).Where(i => weapons[i].haveWeapon));
        Assert.Equal((150f, 10f, 30f), (weapons[2].damage, weapons[2].reloadTime, weapons[2].kickUp));
    }

    [Fact]
    public void FindAndKillLevelsSetTimeAndQuota()
    {
        // Indexed by level - 10: level 10 has 60 s and 3 enemies, level 19 has 300 s and 24.
        int[] seconds = { 60, 80, 110, 130, 160, 180, 210, 240, 270, 300 }, quota = { 3, 4, 6, 10, 13, 12, 12, 13, 24, 24 };
        for (int level = 10; level < 20; level++)
        {
            Play(level);
            // The twentieth frame of Play's wait ends with the load, so no time has yet passed in
            // the level and the timer text is still the whole number of seconds.
            Assert.Equal((seconds[level - 10].ToString(), quota[level - 10]), (Game.timeLevel.text, GameConstants.enmiesleft));
        }
    }

    [Fact]
    public void WaveLevelsGetNoMinimapTimerOrTimeOut()
    {
        Play(3);
        Assert.True(!Game.minimap.activeSelf && !Game.timer.activeSelf && !Game.timeLevel.enabled);
        // Seventy seconds would outlast level 10's countdown, yet on a wave level neither result
        // panel appears.
        Run("paused", "resume", "wait 70");
        Assert.True(!Game.minimap.activeSelf && !Game.LevelFaill.activeSelf && !Game.LevelCom.activeSelf);
    }

    [Fact]
    public void HudShowsHealthAndCountdown()
    {
        Play(13);
        // Level 13 starts at 130 s; after 0.5 s, 129.5 remain, shown as 02 : 09, and 50 of 100 hit
        // points leave the bar half full and yellow.
        Run("hit 50", "wait 0.5");
        Assert.Equal((0.5f, Color.yellow), (Game.Health.fillAmount, Game.Health.color));
        Assert.Equal("02 : 09", Game.timeLevel.text);
    }

    [Fact]
    public void HealthColourBands()
    {
        Play(0);
        Run("wait 0.1");
        Assert.Equal(Color.green, Game.Health.color);
        // 65 damage leaves 35 hit points, which the bar shows in red; at full health it is green.
        Run("hit 65", "wait 0.1");
        Assert.Equal(Color.red, Game.Health.color);
    }

    [Fact]
    public void QuotaReachedWinsAndPays()
    {
        Run("pref Cash 7");
        Play(10);
        // Level 10's quota is 3; the win panel is expected on the 21st frame after the third kill,
        // not within the 20 of wait 2.
        Run("kill head", "kill head", "kill", "wait 2");
        Assert.False(Game.LevelCom.activeSelf);
        Run("wait 0.1");
        Assert.True(Game.LevelCom.activeSelf && !Game.minimap.activeSelf);
        Assert.Equal(new[] { "3", "2", "10", "50" }, new[] { Game.TotalKills, Game.HeadShots, Game.cashEarned, Game.reward }.Select(t => t.text));
        // Cash goes from the saved 7 plus the 10 earned to 17; winning find level 10 sets
        // FindUnlock to 1 and leaves Wavesunlock at 0.
        Assert.Equal((17, 50, 1, 0), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("FindUnlock"), PlayerPrefs.GetInt("Wavesunlock")));
        Assert.Equal(0.000001f, Time.timeScale);
        Assert.EndsWith("ad: ShowVideo vads\nad: LoadVideo vads\n", console.ToString());
    }

    [Fact]
    public void WaveWinUnlocksTheNextWaveLevelAndReplaysKeepProgress()
    {
        Play(4);
        // Winning wave level 4 saves 5, one past it.
        Run("LeveleCom", "wait 2");
        Assert.True(Game.LevelCom.activeSelf);
        Assert.Equal((5, 0, 50), (PlayerPrefs.GetInt("Wavesunlock"), PlayerPrefs.GetInt("FindUnlock"), PlayerPrefs.GetInt("Coins")));
        Run("pref FindUnlock 6");
        foreach (int earlier in new[] { 2, 13 })
        {
            Play(earlier);
            Run("LeveleCom", "wait 2");
        }
        // Replaying wave level 2 and find level 13, find index 3, lowers neither saved unlock.
        Assert.Equal((5, 6), (PlayerPrefs.GetInt("Wavesunlock"), PlayerPrefs.GetInt("FindUnlock")));
    }

    [Fact]
    public void NoHealthFailsAndPaysNothing()
    {
        Play(12);
        // Health drops to 0; the fail panel is expected on the 11th frame, not within the 10 of
        // wait 1, with the two kills and one headshot counted and nothing saved.
        Run("kill head", "kill", "hit 100", "wait 1");
        Assert.False(Game.LevelFaill.activeSelf);
        Run("wait 0.1");
        Assert.True(Game.LevelFaill.activeSelf && !Game.minimap.activeSelf);
        Assert.Equal(new[] { "2", "1", "5" }, new[] { Game.TotalKills1, Game.HeadShots1, Game.cashEarned1 }.Select(t => t.text));
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("Cash"), PlayerPrefs.GetInt("Coins"), PlayerPrefs.GetInt("FindUnlock")));
        Assert.Equal(0.000001f, Time.timeScale);
        Assert.EndsWith("ad: ShowVideo vads\nad: LoadVideo vads\n", console.ToString());
    }

    [Fact]
    public void CountdownRunningOutFails()
    {
        Play(10);
        // 612 frames, 1.2 s past level 10's 60 s countdown.
        Run("wait 61.2");
        Assert.True(Game.LevelFaill.activeSelf);
    }

    [Fact]
    public void PauseHoldsTheCountdownAndResumeGoesOn()
    {
        Play(13);
        // The pause comes after one frame, at 129.9 s; with timeScale 0 the five seconds give a
        // deltaTime of 0, so the text stays 02 : 09.
        Run("wait 0.1", "paused", "wait 5");
        Assert.True(Game.pause.activeSelf && !Game.minimap.activeSelf && Time.timeScale == 0);
        Assert.Equal("02 : 09", Game.timeLevel.text);
        Run("resume");
        Assert.True(!Game.pause.activeSelf && Game.minimap.activeSelf && Time.timeScale == 1);
    }

    [Fact]
    public void HomeOpensTheMenuWithTheNewProgress()
    {
        Play(2);
        // Winning wave level 2 saves Wavesunlock 3, which the rebuilt menu is expected to show as
        // buttons 0 to 3 open.
        Run("LeveleCom", "wait 2", "Home");
        Assert.True(Game.Loading.activeSelf);
        Run("wait 2");
        Assert.Equal(0, Scene);
        Assert.True(Open(Menu.Locks, Menu.buttons, 3) && !Open(Menu.Locks, Menu.buttons, 4));
        Assert.EndsWith("ad: LoadInterstitial iads\nad: ShowInterstitial iads\n", console.ToString());
    }

    [Fact]
    public void RestartSetsTheLevelUpAfresh()
    {
        Play(11);
        GameController before = Game;
        Run("kill", "hit 30", "Restart", "wait 2");
        // Restart reloads scene 1, so a new GameController is laid out; the level stays 11, and
        // kills, quota (4) and health (100) are set afresh.
        Assert.NotSame(before, Game);
        Assert.Equal((11, 0, 4, 100f), (GameConstants.CurrentLevel, GameConstants.kills, GameConstants.enmiesleft, Game.Player.GetComponent<FPSPlayer>().hitPoints));
        Assert.EndsWith("ad: LoadInterstitial iads\nad: ShowInterstitial iads\n", console.ToString());
    }

    [Fact]
    public void NextSetsUpTheNextLevel()
    {
        Play(11);
        // Next from level 11 sets up 12 with a quota of 6; from 19, the last level, it stays on
        // 19.
        Run("Next");
        Assert.True(Game.Loading.activeSelf);
        Run("wait 2");
        Assert.Equal((12, 6), (GameConstants.CurrentLevel, GameConstants.enmiesleft));
        Assert.True(Game.Levels[12].activeSelf && !Game.Levels[11].activeSelf);
        Play(19);
        Run("Next", "wait 2");
        Assert.True(GameConstants.CurrentLevel == 19 && Game.Levels[19].activeSelf);
    }
}
