/*
 * Runs one play session from the level index in GameConstants.CurrentLevel. Start places the
 * player, activates that level's object, sets the clock and enemy count for levels 10 to 19, and
 * grants and tunes the weapons named by saved preferences. Update turns the player's hit points
 * into the health bar and watches three end conditions: health at zero, the clock running out, and
 * no enemies left. Each condition starts its result coroutine once, guarded by its own flag. The
 * win coroutine pays rewards and saves unlock progress, both result coroutines slow time almost to
 * a stop, and the button handlers restore time before loading a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using CnControls;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Levels and Startposition are indexed directly by GameConstants.CurrentLevel, so each needs
    /// an entry for every level index the menu can pick.
    /// </summary>
    public GameObject[] Levels;
    public GameObject[] weapons;
    public GameObject[] Startposition;
    public int Activate_Level;
    public int Activate_Weapon;
    int i;

    /// <summary>
    /// Seconds left on the level clock. Start sets it only for levels 10 to 19; below that it
    /// starts at 0 and runs negative, which Update's level check ignores.
    /// </summary>
    float Timing;
    public Text timeLevel;
    public AudioSource warning;
    /// <summary>
    /// Set when health reaches zero. Together with Findonce (clock ran out) and leftonce (no
    /// enemies left), it keeps each end result from firing again and stops the clock in Update.
    /// </summary>
    bool isonce;
    public GameObject Player;

    public GameObject LevelCom;
    public GameObject LevelFaill;
    public GameObject pause;

    public GameObject Loading;

    public GameObject minimap;

    public GameObject timer;
    bool Findonce;
    bool leftonce;

    public Image Health;

    public Text TotalKills;
    public Text HeadShots;
    public Text cashEarned;
    public Text reward;

    /// <summary>
    /// These three fields fill the failure panel; the unnumbered set above fills the win panel.
    /// </summary>
    public Text TotalKills1;
    public Text HeadShots1;
    public Text cashEarned1;

    public GameObject noticboar;

    void Awake()
    {
        // Levels above 9 show the minimap and clock text from the start; Start also turns on the
        // timer object for the listed levels.
        if (GameConstants.CurrentLevel > 9)
        {
            minimap.SetActive(true);
            timeLevel.enabled = true;
        }

    }
    void Start()
    {
        // timeScale is global and persists across scene loads, so it is reset here as well as in
        // the button handlers.
        Time.timeScale = 1;
        // Weapon slot 6 is granted on every level, on top of the saved slots handled below.
        weapons[6].SetActive(true);
        weapons[6].GetComponent<WeaponBehavior>().haveWeapon = true;
        Player.transform.position = Startposition[GameConstants.CurrentLevel].transform.position;
        // These counters are static, so without this reset they would carry over from the previous
        // session.
        GameConstants.kills = 0;
        GameConstants.Headshots = 0;



        // Each timed level sets its clock in seconds and the enemies to clear; for example, level
        // 12 gives 110 seconds and 6 enemies. The text shows raw seconds until the first Update
        // reformats it.
        if (GameConstants.CurrentLevel == 10)
        {
            Timing = 60;
            minimap.SetActive(true);
            timer.SetActive(true);
            GameConstants.enmiesleft = 3;
            timeLevel.text = Timing.ToString();
        }

        if (GameConstants.CurrentLevel == 11)
        {
            Timing = 80;
            minimap.SetActive(true);
            GameConstants.enmiesleft = 4;
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
        }
        if (GameConstants.CurrentLevel == 12)
        {
            Timing = 110;
            minimap.SetActive(true);
            GameConstants.enmiesleft = 6;
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
        }
        if (GameConstants.CurrentLevel == 13)
        {
            Timing = 130;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 10;
        }
        if (GameConstants.CurrentLevel == 14)
        {
            Timing = 160;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 13;
        }
        if (GameConstants.CurrentLevel == 15)
        {
            Timing = 180;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 12;
        }
        if (GameConstants.CurrentLevel == 16)
        {
            Timing = 210;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 12;
        }
        if (GameConstants.CurrentLevel == 17)
        {
            Timing = 240;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 13;
        }
        if (GameConstants.CurrentLevel == 18)
        {
            Timing = 270;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 24;
        }
        if (GameConstants.CurrentLevel == 19)
        {
            Timing = 300;
            minimap.SetActive(true);
            timer.SetActive(true);
            timeLevel.text = Timing.ToString();
            GameConstants.enmiesleft = 24;
        }

        Levels[GameConstants.CurrentLevel].SetActive(true);
        i = GameConstants.CurrentWeapon;
        // A weapon is owned when its index equals any of the five saved slot indexes. A missing
        // key reads as 0, which grants weapon 0. For example, in1 = 2 and in2 = 4 grant weapons 2
        // and 4, plus weapon 6 from above.
        for (int a = 0; a < weapons.Length; a++)
        {
            if (a == PlayerPrefs.GetInt("in1"))
            {
                weapons[a].GetComponent<WeaponBehavior>().haveWeapon = true;
            }

            if (a == PlayerPrefs.GetInt("in2"))
            {
                weapons[a].GetComponent<WeaponBehavior>().haveWeapon = true;
            }
            if (a == PlayerPrefs.GetInt("in3"))
            {
                weapons[a].GetComponent<WeaponBehavior>().haveWeapon = true;
            }
            if (a == PlayerPrefs.GetInt("in4"))
            {
                weapons[a].GetComponent<WeaponBehavior>().haveWeapon = true;
            }
            if (a == PlayerPrefs.GetInt("in5"))
            {
                weapons[a].GetComponent<WeaponBehavior>().haveWeapon = true;
            }

        }
        WeaponsProperties();

    }

    void Update()
    {

        if (Health.fillAmount < 0)
        {
            return;
        }
        // For example, 55 hit points gives a fill of 0.55, which the checks below turn yellow.
        Health.fillAmount = Player.GetComponent<FPSPlayer>().hitPoints / 100f;
        // The ranges meet at 0.7 and 0.4, so the later check wins: exactly 0.7 ends yellow and
        // exactly 0.4 ends red.
        if (Health.fillAmount >= 0.7)
        {
            Health.color = Color.green;
        }
        if (Health.fillAmount <= 0.7 && Health.fillAmount >= 0.4)
        {
            Health.color = Color.yellow;
        }
        if (Health.fillAmount <= 0.4 && Health.fillAmount > 0)
        {
            Health.color = Color.red;
        }
        if (Health.fillAmount <= 0 && isonce == false)
        {
            isonce = true;
            LevelFaileded();
        }
        // Only levels above 9 can be lost on time, because lower levels never set a clock.
        if(Timing <= 0 && Findonce == false && GameConstants.CurrentLevel > 9)
        {
            LevelFaileded();
            Findonce = true;
        }
        // A win is declared when the shared enemies-left count reaches zero, and only on levels
        // above 9.
        if(GameConstants.enmiesleft == 0 && leftonce == false && GameConstants.CurrentLevel > 9)
        {
            LeveleCom();
            leftonce = true;
        }
        
        // The clock stops once any end condition has fired. For example, 125.4 seconds gives min 2
        // and sec 5, shown as "02 : 05".
        if(isonce == false && Findonce == false && leftonce == false)
        {
            Timing -= Time.deltaTime;
            int sec = (int)(Timing % 60);
            int min = (int)(Timing / 60);
            timeLevel.text = string.Format("{0:00} : {1:00}", min, sec);
        }
    }
    /// <summary>
    /// Each weapon matching a saved slot gets base damage 100, reload 5 and kick 10, each scaled by
    /// a saved float. Slot in1 pairs with the keys ending in 2, and in5 with those ending in 6. A
    /// missing float reads as 0 and zeroes the stat. For example, A2 = 1.5 gives damage 150. If two
    /// slots hold the same index, the later slot's values are applied last.
    /// </summary>
    void WeaponsProperties()
    {

        for (int a = 0; a < weapons.Length; a++)
        {
            if (a == PlayerPrefs.GetInt("in1"))
            {

                weapons[a].GetComponent<WeaponBehavior>().damage = 100 * PlayerPrefs.GetFloat("A2");
                weapons[a].GetComponent<WeaponBehavior>().reloadTime = 5f * PlayerPrefs.GetFloat("D2");
                weapons[a].GetComponent<WeaponBehavior>().kickUp = 10f * PlayerPrefs.GetFloat("Rl2");

            }
            if (a == PlayerPrefs.GetInt("in2"))
            {
                weapons[a].GetComponent<WeaponBehavior>().damage = 100 * PlayerPrefs.GetFloat("A3");
                weapons[a].GetComponent<WeaponBehavior>().reloadTime = 5f * PlayerPrefs.GetFloat("D3");
                weapons[a].GetComponent<WeaponBehavior>().kickUp = 10f * PlayerPrefs.GetFloat("Rl3");
            }
            if (a == PlayerPrefs.GetInt("in3"))
            {
                weapons[a].GetComponent<WeaponBehavior>().damage = 100 * PlayerPrefs.GetFloat("A4");
                weapons[a].GetComponent<WeaponBehavior>().reloadTime = 5f * PlayerPrefs.GetFloat("D4");
                weapons[a].GetComponent<WeaponBehavior>().kickUp = 10f * PlayerPrefs.GetFloat("Rl4");
            }
            if (a == PlayerPrefs.GetInt("in4"))
            {
                weapons[a].GetComponent<WeaponBehavior>().damage = 100 * PlayerPrefs.GetFloat("A5");
                weapons[a].GetComponent<WeaponBehavior>().reloadTime = 5f * PlayerPrefs.GetFloat("D5");
                weapons[a].GetComponent<WeaponBehavior>().kickUp = 10f * PlayerPrefs.GetFloat("Rl5");
            }
            if (a == PlayerPrefs.GetInt("in5"))
            {
                weapons[a].GetComponent<WeaponBehavior>().damage = 100 * PlayerPrefs.GetFloat("A6");
                weapons[a].GetComponent<WeaponBehavior>().reloadTime = 5f * PlayerPrefs.GetFloat("D6");
                weapons[a].GetComponent<WeaponBehavior>().kickUp = 10f * PlayerPrefs.GetFloat("Rl6");
            }
        }
    }
    public void LeveleCom()
    {
        StartCoroutine("LevelWinDelay");
    }
    IEnumerator LevelWinDelay()
    {
        // WaitForSeconds uses scaled time, so this two-second delay runs at normal speed only
        // because Start and the handlers keep timeScale at 1 during play.
        yield return new WaitForSeconds(2f);
        TotalKills.text = GameConstants.kills.ToString();
        HeadShots.text = GameConstants.Headshots.ToString();
        // Cash is 5 per headshot and coins a flat 50. For example, 7 headshots adds 35 cash.
        cashEarned.text = (GameConstants.Headshots * 5).ToString();
        reward.text = "50";
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + GameConstants.Headshots * 5);
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 50);

        // Saves the index of the next level to unlock, which is the current index in the mode plus
        // 1, unless a higher one is saved already. UI.Start unlocks every button up to and
        // including that value.
        if (GameConstants.CurrentLevel <= 9 && PlayerPrefs.GetInt("Wavesunlock") <= GameConstants.CurrentLevel)
        {
            if(GameConstants.CurrentLevel == 0)
            {
                PlayerPrefs.SetInt("Wavesunlock", 1);
            }
            if (GameConstants.CurrentLevel == 1)
            {
                PlayerPrefs.SetInt("Wavesunlock", 2);
            }
            if (GameConstants.CurrentLevel == 2)
            {
                PlayerPrefs.SetInt("Wavesunlock", 3);
            }
            if (GameConstants.CurrentLevel == 3)
            {
                PlayerPrefs.SetInt("Wavesunlock", 4);
            }
            if (GameConstants.CurrentLevel == 4)
            {
                PlayerPrefs.SetInt("Wavesunlock", 5);
            }
            if (GameConstants.CurrentLevel == 5)
            {
                PlayerPrefs.SetInt("Wavesunlock", 6);
            }
            if (GameConstants.CurrentLevel == 6)
            {
                PlayerPrefs.SetInt("Wavesunlock", 7);
            }
            if (GameConstants.CurrentLevel == 7)
            {
                PlayerPrefs.SetInt("Wavesunlock", 8);
            }
            if (GameConstants.CurrentLevel == 8)
            {
                PlayerPrefs.SetInt("Wavesunlock", 9);
            }
            if (GameConstants.CurrentLevel == 9)
            {
                PlayerPrefs.SetInt("Wavesunlock", 10);
            }
            
        }
        else if (GameConstants.CurrentLevel > 9 && PlayerPrefs.GetInt("FindUnlock") <= GameConstants.CurrentLevel - 10)
        {
            // Levels 10 to 19 store FindUnlock as CurrentLevel minus 9. For example, winning level
            // 12 writes 3, but only when the saved value is 2 or less.
            if(GameConstants.CurrentLevel == 10)
            {
                PlayerPrefs.SetInt("FindUnlock", 1);
            }
            if (GameConstants.CurrentLevel == 11)
            {
                PlayerPrefs.SetInt("FindUnlock", 2);
            }
            if (GameConstants.CurrentLevel == 12)
            {
                PlayerPrefs.SetInt("FindUnlock", 3);
            }
            if (GameConstants.CurrentLevel == 13)
            {
                PlayerPrefs.SetInt("FindUnlock", 4);
            }
            if (GameConstants.CurrentLevel == 14)
            {
                PlayerPrefs.SetInt("FindUnlock", 5);
            }
            if (GameConstants.CurrentLevel == 15)
            {
                PlayerPrefs.SetInt("FindUnlock", 6);
            }
            if (GameConstants.CurrentLevel == 16)
            {
                PlayerPrefs.SetInt("FindUnlock", 7);
            }
            if (GameConstants.CurrentLevel == 17)
            {
                PlayerPrefs.SetInt("FindUnlock", 8);
            }
            if (GameConstants.CurrentLevel == 18)
            {
                PlayerPrefs.SetInt("FindUnlock", 9);
            }
            if (GameConstants.CurrentLevel == 19)
            {
                PlayerPrefs.SetInt("FindUnlock", 10);
            }
        }

        // Time is slowed almost to a stop, not set to 0. The Next, Restart and Home handlers set
        // it back to 1 before their delayed loads, because a two-second scaled wait at this speed
        // would take far too long in real time.
        Time.timeScale = 0.000001f;
        minimap.SetActive(false);
        LevelCom.SetActive(true);
        // A video ad is shown, then another is requested for the next time.
        Tapdaq.AdManager.ShowVideo("vads");
        Tapdaq.AdManager.LoadVideo("vads");
    }
    public void LevelFaileded()
    {
        StartCoroutine("LevelFailed");
    }
    /// <summary>
    /// Uses a one-second delay. It shows the same 5-per-headshot figure as the win panel but writes
    /// nothing to preferences and unlocks nothing.
    /// </summary>
    IEnumerator LevelFailed()
    {
        yield return new WaitForSeconds(1f);
        TotalKills1.text = GameConstants.kills.ToString();
        HeadShots1.text = GameConstants.Headshots.ToString();
        cashEarned1.text = (GameConstants.Headshots * 5).ToString();
        Time.timeScale = 0.000001f;
        minimap.SetActive(false);
        LevelFaill.SetActive(true);
        Tapdaq.AdManager.ShowVideo("vads");
        Tapdaq.AdManager.LoadVideo("vads");
    }
    public void Home()
    {
        // Time is reset before the coroutine starts because its two-second wait runs on scaled
        // time, which the result panels and pause have nearly or fully stopped.
        Time.timeScale = 1;
        Loading.SetActive(true);
        StartCoroutine("Homeco");

    }
    public void Restart()
    {
        Time.timeScale = 1;
        Loading.SetActive(true);
        StartCoroutine("Restartco");
        
    }
    public void resume()
    {
        // The minimap exists only on levels above 9, so it is restored only there.
        Time.timeScale = 1;
        if (GameConstants.CurrentLevel > 9)
        {
            minimap.SetActive(true);
        }
        pause.SetActive(false);
    }
    public void paused()
    {
        pause.SetActive(true);
        if (GameConstants.CurrentLevel > 9)
        {
            minimap.SetActive(false);
        }
        // With timeScale at 0, Time.deltaTime is 0, so Update's clock stops counting down while
        // paused.
        Time.timeScale = 0;
    }
    public void Next()
    {
        Time.timeScale = 1;
        Loading.SetActive(true);
        StartCoroutine("Nextco");
    }

    IEnumerator Nextco()
    {
        yield return new WaitForSeconds(2f);
        // Advances to the next level index and reloads the same scene, so Start sets up the new
        // level. Next after the last level, 19, sets that level up again.
        if (GameConstants.CurrentLevel < 19)
        {
            GameConstants.CurrentLevel++;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    IEnumerator Restartco()
    {
        yield return new WaitForSeconds(2f);
        // Reloading the active scene keeps the same CurrentLevel, so Start sets up the same level
        // again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Tapdaq.AdManager.LoadInterstitial("iads");
        Tapdaq.AdManager.ShowInterstitial("iads");
    }
    IEnumerator Homeco()
    {
        yield return new WaitForSeconds(2f);
        // CurrentLevel stays as it was; the menu overwrites it when a new level is picked.
        SceneManager.LoadScene("WeaponSelection");
        Tapdaq.AdManager.LoadInterstitial("iads");
        Tapdaq.AdManager.ShowInterstitial("iads");
    }

}
