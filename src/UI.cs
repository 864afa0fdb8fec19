/*
 * Drives the main menu panels and level selection. Start unlocks level buttons from two saved
 * progress values, one per mode, which GameController writes after a win. The handlers swap which
 * panels are active. LevelNum stores the chosen index in GameConstants.CurrentLevel, then loads
 * the Game scene after a two-second loading screen, and GameController sets itself up from that
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour
{
    public GameObject WeaponSelection;
    public GameObject ModeSelection;
    public GameObject Exitpannel;
    public GameObject mainMenu;
    public GameObject Loading;
    public GameObject LevelSelection;
    public GameObject wave;
    public GameObject FindKill;
    /// <summary>
    /// Locks and buttons are parallel arrays matched by index, as are LocksFind and ButtonsFind, so
    /// each pair must be at least as long as its lock array.
    /// </summary>
    public GameObject[] Locks;
    public GameObject[] buttons;
    public GameObject[] LocksFind;
    public GameObject[] ButtonsFind;

    public GameObject Notice;

    // Start is called before the first frame update
    void Start()
    {
        // Index a opens when it is at most the saved value. A missing key reads as 0, so the first
        // button is open from the start. For example, Wavesunlock 3 opens indexes 0 to 3.
        for (int a = 0; a < Locks.Length; a++)
        {
            if (a <= PlayerPrefs.GetInt("Wavesunlock"))
            {
                Locks[a].SetActive(false);
                buttons[a].GetComponent<Button>().interactable = true;
            }
        }

        for (int b = 0; b < LocksFind.Length; b++)
        {
            // Uses the same rule with FindUnlock for the second mode's buttons.
            if (b <= PlayerPrefs.GetInt("FindUnlock"))
            {
                LocksFind[b].SetActive(false);
                ButtonsFind[b].GetComponent<Button>().interactable = true;
            }
        }

        // Notice is hidden only when the saved value is exactly 10.
        if (PlayerPrefs.GetInt("notice") == 10)
        {
            Notice.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Weaponselection()
    {
        WeaponSelection.SetActive(true);
        mainMenu.SetActive(false);
    }
    public void BackTOmm()
    {
       
        WeaponSelection.SetActive(false);
        mainMenu.SetActive(true);
    }
    public void Exit()
    {
        Exitpannel.SetActive(true);
    }
    public void letsplay()
    {
        ModeSelection.SetActive(true);
        mainMenu.SetActive(false);
    }
    public void Modetomm()
    {
        ModeSelection.SetActive(false);
        mainMenu.SetActive(true);
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalleria.zombies.hunting.fps.survival.game2019");
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=DalleRia+Studio");
    }
    public void yes()
    {
        Application.Quit();
    }
    public void No()
    {
        Exitpannel.SetActive(false);
        mainMenu.SetActive(true);
    }
    public void LevelNum(int LevelNum)
    {
        Debug.Log(LevelNum);
        // CurrentLevel is a static value, so it survives the scene load and GameController reads
        // it in Awake and Start.
        GameConstants.CurrentLevel = LevelNum;
        Loading.SetActive(true);
        LevelSelection.SetActive(false);
        StartCoroutine("Loadingscreen");
        Tapdaq.AdManager.LoadInterstitial("iads");
        Tapdaq.AdManager.ShowInterstitial("iads");
    }
    IEnumerator Loadingscreen()
    {
        // The loading panel stays visible during this wait, and the Game scene is then loaded by
        // name.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Game");
    }
    public void Wave()
    {
        ModeSelection.SetActive(false);
        wave.SetActive(true);
    }
    public void FindKilled()
    {
        ModeSelection.SetActive(false);
        FindKill.SetActive(true);
    }
    public void bAckwave()
    {
        wave.SetActive(false);
        ModeSelection.SetActive(true);
    }
    public void bAckkill()
    {
        FindKill.SetActive(false);
        ModeSelection.SetActive(true);
    }
}
