/*
 * Handles the main menu. PlayGame plays a tap sound, shows a loading image, requests an
 * interstitial and loads "LevelSelect" after a ten-second coroutine wait. ToggleSound swaps the
 * sound and mute buttons and starts or stops the AudioSource on the object named "SoundManager".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public Button soundBtn;
    public Button muteBtn;

    GameObject SoundMgr;
    AudioSource tapSound;

    public GameObject loadingImg;

    void Start()
    {
        // WaitForSeconds counts scaled time, so a time scale left at 0 would keep the coroutine in
        // PlayGame from ever loading the next scene.
        Time.timeScale = 1;
        // Looked up once here; ToggleSound depends on Start having run and on this object existing
        // in the scene.
        SoundMgr = GameObject.Find("SoundManager");
        tapSound = GetComponent<AudioSource>();
        ConsoliAds.Instance.LogScreen("MainMenu");
    }

    public void PlayGame()
    {
        tapSound.Play();
        loadingImg.SetActive(true);
        ConsoliAds.Instance.ShowInterstitial(1);
        StartCoroutine(WaitForLevelSelection());
    }
    IEnumerator WaitForLevelSelection()
    {
        // The scene loads only after the full ten seconds, whether or not the interstitial has
        // closed.
        yield return new WaitForSeconds(10);
    SceneManager.LoadScene("LevelSelect");
    }
    public void More()
    {
        tapSound.Play();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    public void RateUs()
    {
        tapSound.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }

    public void ToggleSound(bool isSoundOn)
    {
        print(isSoundOn);
        soundBtn.gameObject.SetActive(isSoundOn);
        muteBtn.gameObject.SetActive(!isSoundOn);
        if (isSoundOn)
        {
            SoundMgr.GetComponent<AudioSource>().Play();
        }
        else
        {
            SoundMgr.GetComponent<AudioSource>().Stop();
        }
    }
}
