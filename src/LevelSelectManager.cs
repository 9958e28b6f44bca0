/*
 * Drives the level-select screen. On Start it counts visits in a static counter so a popup appears
 * every third time. When isLevelSelect is set, it gathers the lock images under the "Locks" object
 * and reveals level buttons up to the saved unlock count. The button handlers store the chosen
 * level in PlayerPrefs under "level", request an interstitial and load "MainGame", or return to
 * "MainMenu". AssignLockButtons must run before SetLevelLocks, because SetLevelLocks indexes the
 * array AssignLockButtons builds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectManager : MonoBehaviour
{
    public Button[] levelBtns;
    public GameObject[] lockBtns;
    public GameObject loadingImage;
    public GameObject watchVideoPopup;
    public GameObject popUPObject;
    /// <summary>
    /// Static, so the count carries across scene reloads within a session; the 3rd, 6th, 9th Start
    /// calls show the popup.
    /// </summary>
    static int popUpCounter = 0;
    AudioSource tapSound;
    public bool isLevelSelect=true;

    private void Start()
    {
        tapSound = GetComponent<AudioSource>();
        popUpCounter++;
        if (popUpCounter % 3==0)
        {
            ActivePopUp();
        }

        if (isLevelSelect)
        {
            AssignLockButtons();
            SetLevelLocks();
            ConsoliAds.Instance.LogScreen("LevelSelection");
        }
    }
    void ActivePopUp()
    {
        popUPObject.SetActive(true);
    }
    public void SelectLevel(int levelNo)
    {
        ConsoliAds.Instance.HideBanner();
        tapSound.Play();
        PlayerPrefs.SetInt("level", levelNo);
        PlayerPrefs.Save();
        ConsoliAds.Instance.ShowInterstitial(2);
        ProceedToLevel();
    }
    public void ProceedToLevel()
    {
        loadingImage.SetActive(true);
        SceneManager.LoadScene("MainGame");
    }
    public void WatchVideo()
    {
        ConsoliAds.Instance.ShowRewardedVideo(6);
    }
    public void CloseNow()
    {
        // The video popup is closed first while it is open; the general popup closes only once the
        // video popup is hidden.
        if (watchVideoPopup.activeSelf)
        {
            watchVideoPopup.SetActive(false);
        }
        else
        {
            popUPObject.SetActive(false);
        }
    }
    public void RateUs()
    {
        tapSound.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }
    public void BackToMain()
    {
        tapSound.Play();
        SceneManager.LoadScene("MainMenu");
    }
    void SetLevelLocks()
    {
        string mode = PlayerPrefs.GetString("CurrentMode","Easy");
        print(mode);
        int levelUnlock = PlayerPrefs.GetInt("UnlockedLevels",1);
        print(levelUnlock);
        // The cap at 10 keeps the loop below at index 8 or lower. For example, UnlockedLevels 4
        // runs i from 0 to 2, showing three buttons and hiding their locks; the default of 1 shows
        // none.
        if(levelUnlock>10)
        {
            levelUnlock = 10;
        }

        for (int i = 0; i < levelUnlock-1; i++)
        {
            levelBtns[i].gameObject.SetActive(true);
            lockBtns[i].SetActive(false);
        }
    }
    void AssignLockButtons()
    {
        Transform LocksParent = GameObject.Find("Locks").transform;
        // Children are taken in hierarchy order, so lock i pairs with level button i.
        lockBtns = new GameObject[9];
        int tmpCounter = 0;
        foreach (Transform item in LocksParent)
        {
            lockBtns[tmpCounter++] = item.gameObject;
        }
    }
}
