// The start: does the engine's part that the scene files would do. It lays out the two scenes in
// code, runs frames of 0.1 s and takes the player's taps as typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Set by the scene layouts below and replaced on each load, so they refer to the objects of
    /// the scene most recently laid out; the tests read them as well.
    /// </summary>
    public static UI ui;
    public static GameController game;
    public static Transform tyre;
    /// <summary>
    /// Set by Application.quitting; Main's loop checks it before reading each line.
    /// </summary>
    static bool quit;

    public static void Main()
    {
        // Subscribed before Open, so a quit raised during the first load already ends the loop.
        Application.quitting += () => quit = true;
        Open();
        Console.WriteLine(Show());
        string line;
        // Ends on a quit, or when input runs out and ReadLine gives null.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>Registers the scenes in build order and loads scene 0.</summary>
    public static void Open() => Engine.Boot(("WeaponSelection", Menu), ("Game", Game));

    /// <summary>
    /// Layout of scene 0. Hidden objects start inactive; the visible ones are woken by Engine after
    /// the layout, not as they are made.
    /// </summary>
    static void Menu()
    {
        ui = Make("UI").AddComponent<UI>();
        ui.mainMenu = Make("mainMenu", true, "Panel");
        ui.WeaponSelection = Make("WeaponSelection", false, "Panel");
        ui.ModeSelection = Make("ModeSelection", false, "Panel");
        ui.Exitpannel = Make("Exitpannel", false, "Panel");
        ui.LevelSelection = Make("LevelSelection", true, "Panel");
        ui.wave = Make("wave", false, "Panel");
        ui.FindKill = Make("FindKill", false, "Panel");
        ui.Notice = Make("Notice", true, "Panel");
        ui.Loading = Make("Loading", false, "Panel");
        // Image starts with a fill of 1 in the stub, so the bar is set to empty here.
        ui.Loading.AddComponent<Loading>().bar = ui.Loading.AddComponent<Image>();
        ui.Loading.GetComponent<Image>().fillAmount = 0;
        // Ten locks and ten buttons per mode, matched by index. Every button starts not
        // interactable, and Show counts a level as open only when its lock is hidden and its
        // button is interactable.
        ui.Locks = Many(10, i => Make("Lock" + i));
        ui.buttons = Many(10, i => LevelButton("Wave" + i));
        ui.LocksFind = Many(10, i => Make("LockFind" + i));
        ui.ButtonsFind = Many(10, i => LevelButton("Find" + i));
        tyre = Make("Biketyre").AddComponent<TyreRotateBike>().transform;
    }

    /// <summary>
    /// Layout of scene 1: twenty levels and twenty start points, indexed by level number, and seven
    /// weapons.
    /// </summary>
    static void Game()
    {
        GameObject controller = Make("GameController");
        game = controller.AddComponent<GameController>();
        controller.AddComponent<GameManager>();
        game.Levels = Many(20, i => Make("Level" + i, false, "Panel"));
        game.weapons = Many(7, i => Make("Weapon" + i, false));
        foreach (GameObject weapon in game.weapons) weapon.AddComponent<WeaponBehavior>();
        game.Startposition = Many(20, i => Make("Start" + i));
        // Each start point gets a distinct position, so a test can tell which one the player was
        // moved to; level 12's is (120, 0, -60).
        for (int i = 0; i < 20; i++) game.Startposition[i].transform.position = new Vector3(i * 10, 0, i * -5);
        game.Player = Make("Player");
        // Full health is 100, so a hit of 50 leaves the health bar at 0.5 in the tests.
        game.Player.AddComponent<FPSPlayer>().hitPoints = 100;
        game.Health = Make("Health").AddComponent<Image>();
        game.timeLevel = Label("timeLevel");
        // Starts disabled; Show lists only enabled texts.
        game.timeLevel.enabled = false;
        game.timer = Make("timer", false, "Panel");
        game.minimap = Make("minimap", false, "Panel");
        game.pause = Make("pause", false, "Panel");
        game.LevelCom = Make("LevelCom", false, "Panel");
        game.LevelFaill = Make("LevelFaill", false, "Panel");
        game.Loading = Make("Loading", false, "Panel");
        game.TotalKills = Label("TotalKills");
        game.HeadShots = Label("HeadShots");
        game.cashEarned = Label("cashEarned");
        game.reward = Label("reward");
        game.TotalKills1 = Label("TotalKills1");
        game.HeadShots1 = Label("HeadShots1");
        game.cashEarned1 = Label("cashEarned1");
        game.warning = Make("warning").AddComponent<AudioSource>();
        game.noticboar = Make("noticboar", true, "Panel");
    }

    /// <summary>
    /// Objects tagged Panel are the ones Show lists as shown panels.
    /// </summary>
    static GameObject Make(string name, bool shown = true, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.SetActive(shown);
        return gameObject;
    }

    /// <summary>
    /// Calls make with 0 to count-1 in order, so element i is the object made for index i.
    /// </summary>
    static GameObject[] Many(int count, Func<int, GameObject> make) => Enumerable.Range(0, count).Select(make).ToArray();

    static GameObject LevelButton(string name)
    {
        GameObject button = Make(name);
        button.AddComponent<Button>().interactable = false;
        return button;
    }

    static Text Label(string name) => Make(name).AddComponent<Text>();

    /// <summary>Carries out one typed command and returns what to print.</summary>
    public static string Command(string line)
    {
        // Runs of spaces are ignored; an empty or blank line just reprints the scene.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Show();
        bool inGame = SceneManager.GetActiveScene().buildIndex == 1;
        float number = 0;
        // Invariant culture, so a decimal point parses the same under any locale; number stays 0
        // when the second word is missing or not a number.
        bool hasNumber = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (words[0])
        {
            case "wait":
                if (!hasNumber) return "wait takes a number of seconds";
                // Rounds to whole 0.1 s frames: wait 1.94 runs 19 frames and wait 0.04 runs none.
                // Math.Round sends halves to even, so wait 0.25 runs 2.
                for (int frame = 0; frame < Math.Round(number * 10); frame++) Engine.Frame(0.1f);
                break;
            case "kill":
                // Works in either scene and changes only the shared counts; no enemy object is
                // involved.
                GameConstants.kills++;
                GameConstants.enmiesleft--;
                if (words.Length > 1 && words[1] == "head") GameConstants.Headshots++;
                break;
            case "hit":
                if (!inGame) return "no player in this scene";
                if (!hasNumber) return "hit takes a number of hit points";
                game.Player.GetComponent<FPSPlayer>().hitPoints -= number;
                break;
            case "pref":
                if (words.Length != 3) return "pref takes a key and a number";
                // A value with a dot is saved as a float and any other as an int. The stub's
                // GetInt gives 0 for a key saved as a float, so the form must match the getter
                // (pref D2 2.0 against pref in1 2).
                if (words[2].Contains('.') && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(words[1], f);
                else if (int.TryParse(words[2], out int i)) PlayerPrefs.SetInt(words[1], i);
                else return "pref takes a key and a number";
                break;
            default:
                // Any other word names a public method declared on the scene's controller itself,
                // UI in scene 0 and GameController in scene 1. The match is case sensitive, and
                // DeclaredOnly leaves out inherited methods such as StartCoroutine.
                MonoBehaviour target = inGame ? game : ui;
                MethodInfo method = target.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (method == null) return "unknown command: " + words[0];
                // Methods with no parameters are called as they are; any other gets the second
                // word as one int, e.g. LevelNum 12.
                if (method.GetParameters().Length == 0) method.Invoke(target, null);
                else if (words.Length > 1 && int.TryParse(words[1], out int argument)) method.Invoke(target, new object[] { argument });
                else return words[0] + " takes a whole number";
                break;
        }
        return Show();
    }

    /// <summary>The active scene, compactly.</summary>
    public static string Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        // Visibility is activeSelf alone, since the stub has no hierarchy.
        List<GameObject> shown = Engine.Objects.Where(o => o.activeSelf).ToList();
        List<string> lines = new List<string>
        {
            $"[{scene.name}] time scale {Time.timeScale}",
            "shown: " + string.Join(" ", shown.Where(o => o.tag == "Panel").Select(o => o.name)),
            "texts: " + string.Join(", ", shown.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled && t.text != "").Select(t => $"{t.name} \"{t.text}\"")),
            "bars: " + string.Join(", ", shown.Select(o => o.GetComponent<Image>()).Where(b => b != null).Select(b => $"{b.name} {b.fillAmount:0.##} {ColorName(b.color)}".TrimEnd()))
        };
        // Scene 0 shows which levels of each mode are open and the tyre's angle; the game scene
        // shows the player, the shared counts and the weapons held.
        if (scene.buildIndex == 0)
        {
            lines.Add($"open: wave {Open(ui.Locks, ui.buttons)}; find {Open(ui.LocksFind, ui.ButtonsFind)}; tyre angle {tyre.eulerAngles}");
        }
        else
        {
            lines.Add($"player at {game.Player.transform.position}; kills {GameConstants.kills}, headshots {GameConstants.Headshots}, enemies left {GameConstants.enmiesleft}");
            lines.Add("weapons: " + string.Join(", ", game.weapons.Select(w => w.GetComponent<WeaponBehavior>()).Where(w => w.haveWeapon)
                .Select(w => $"{w.name} (damage {w.damage}, reloadTime {w.reloadTime}, kickUp {w.kickUp})")));
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Indexes of the open levels, separated by spaces, e.g. "0 1 2" when the first three locks are
    /// hidden and their buttons interactable; empty when none is open.
    /// </summary>
    static string Open(GameObject[] locks, GameObject[] buttons) => string.Join(" ", Enumerable.Range(0, locks.Length)
        .Where(i => !locks[i].activeSelf && buttons[i].GetComponent<Button>().interactable));

    /// <summary>
    /// Record structs compare by value, so any colour but these three, including the stub's default
    /// (0, 0, 0, 0), gives an empty name, which TrimEnd drops from the bars line.
    /// </summary>
    static string ColorName(Color color) => color == Color.green ? "green" : color == Color.yellow ? "yellow" : color == Color.red ? "red" : "";
}
