/*
 * Drives the menu flow through the scene engine: the logo, the main menu, the pushing sequence,
 * level select and in-game completion. The tests assert on whether objects are active, on
 * PlayerPrefs values and on the string reports the engine records for ads, screens, URLs and scene
 * loads. Each test gets a new instance whose Scene base constructor resets the engine and hooks
 * the scene builder into SceneManager. Static and saved state, such as LogoAnim.OnAnimDone and
 * PlayerPrefs, carries across scene loads within a test, and several tests depend on that.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    [Fact]
    public void LogoEndShowsTheEnvironmentAndLaterLoadsSkipTheLogo()
    {
        // OnAnimDone is static and survives scene loads, so it is cleared first to make this load
        // take the logo path.
        LogoAnim.OnAnimDone = false;
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Assert.Null(GameObject.Find("Environment"));
        LogoAnim logo = Find<LogoAnim>("Logo");
        logo.SendMessage("CallAd");
        // Reported counts exact matches only, so this shows the ad was shown exactly once.
        Assert.Equal(1, Reported("ShowInterstitial 7"));

        logo.SendMessage("OnAnimEnd");
        Assert.True(logo.envObj.activeSelf);
        Assert.Null(GameObject.Find("LogoParent"));
        Assert.Equal(1, Reported("ShowInterstitial 0"));

        // The flag set by OnAnimEnd now makes a fresh load show the environment with no logo, and
        // the interstitial count rises from 1 to 2.
        SceneManager.LoadScene("MainMenu");
        Assert.NotNull(GameObject.Find("Environment"));
        Assert.Null(GameObject.Find("LogoParent"));
        Assert.Equal(2, Reported("ShowInterstitial 0"));
    }

    [Fact]
    public void MainMenuLoadsLevelSelectTenScaledSecondsAfterPlayAndTogglesSound()
    {
        // Starting at zero shows that the main menu itself puts the time scale back to 1 when it
        // starts.
        Time.timeScale = 0;
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Reported("LogScreen MainMenu"));
        MainMenuManager menu = Find<MainMenuManager>("MainMenuManager");

        menu.PlayGame();
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);
        Assert.True(menu.loadingImg.activeSelf);
        Assert.Equal(1, Reported("ShowInterstitial 1"));
        // Running 9.9 then 0.2 seconds brackets the ten-second delay: no load at 9.9 s and exactly
        // one load at 10.1 s.
        Engine.Run(9.9f);
        Assert.Equal(0, Reported("LoadScene LevelSelect"));
        Engine.Run(0.2f);
        Assert.Equal(1, Reported("LoadScene LevelSelect"));

        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        menu = Find<MainMenuManager>("MainMenuManager");
        AudioSource music = Find<AudioSource>("SoundManager");
        // Turning sound off shows the mute button, hides the sound button and stops the
        // SoundManager's source; turning it back on reverses all three.
        menu.ToggleSound(false);
        Assert.True(menu.muteBtn.gameObject.activeSelf);
        Assert.False(menu.soundBtn.gameObject.activeSelf);
        Assert.False(music.isPlaying);
        menu.ToggleSound(true);
        Assert.False(menu.muteBtn.gameObject.activeSelf);
        Assert.True(menu.soundBtn.gameObject.activeSelf);
        Assert.True(music.isPlaying);

        menu.More();
        menu.RateUs();
        // The prefix match counts one store link from More and one from RateUs.
        Assert.Equal(2, Engine.reports.Count(r => r.StartsWith("OpenURL https://play.google.com/store/")));
    }

    [Fact]
    public void PushingAStudentSlowsTimeOnceAndPlaysTheTweens()
    {
        MainMenuPushingScene pushing = null;
        Animator[] students = new Animator[2];
        // The desk tween starts disabled with a target of z = 2, so the slow-motion step can be
        // seen switching it on and moving the desk.
        Engine.Build(() =>
        {
            pushing = New("Pusher").AddComponent<MainMenuPushingScene>();
            pushing.playerAnim = New("Player").AddComponent<Animator>();
            pushing.mBlur = New("Camera").AddComponent<MotionBlur>();
            pushing.mBlur.enabled = false;
            GameObject desk = New("Desk");
            desk.AddComponent<TweenPosition>().enabled = false;
            desk.GetComponent<TweenPosition>().to = new Vector3(0, 0, 2);
            pushing.tweenObjs = new[] { desk };
            for (int i = 0; i < 2; i++)
            {
                students[i] = New("Student" + i).AddComponent<Animator>();
                students[i].tag = "Student";
                students[i].gameObject.AddComponent<BoxCollider>();
            }
        });
        Engine.Step();

        // Enter sends OnTriggerEnter with the student's collider, which is why each student has a
        // BoxCollider and the Student tag.
        Enter(pushing, students[0].gameObject);
        Assert.True(pushing.playerAnim.GetBool("dhakka"));
        // 0.55 s after the first contact, the flag is also set on the struck student's animator.
        Engine.Run(0.55f);
        Assert.True(students[0].GetBool("dhakka"));
        Enter(pushing, students[1].gameObject);
        Engine.Run(0.5f);
        // After the second contact, time slows to 0.1 and the blur and tween are switched on.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(pushing.mBlur.enabled);
        Assert.True(pushing.tweenObjs[0].GetComponent<TweenPosition>().enabled);
        // After 9.1 s more, time is back to 1, the blur is off and the desk has reached z = 2 to
        // three decimals, while the second student's flag was never set.
        Engine.Run(9.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pushing.mBlur.enabled);
        Assert.Equal(2, pushing.tweenObjs[0].transform.localPosition.z, 3);
        Assert.False(students[1].GetBool("dhakka"));
    }

    [Fact]
    public void LevelSelectOpensTheUnlockedLevelsAndLoadsTheChosenOne()
    {
        PlayerPrefs.SetInt("UnlockedLevels", 4);
        SceneManager.LoadScene("LevelSelect");
        Engine.Step();
        LevelSelectManager select = Find<LevelSelectManager>("LevelSelectManager");
        // With 4 stored, the first three level buttons are shown and the fourth is locked.
        Assert.Equal(new[] { true, true, true, false }, select.levelBtns.Take(4).Select(b => b.gameObject.activeSelf));
        Assert.Equal(new[] { false, false, false, true }, select.lockBtns.Take(4).Select(l => l.activeSelf));
        Assert.Equal(1, Reported("LogScreen LevelSelection"));

        select.WatchVideo();
        Assert.Equal(1, Reported("ShowRewardedVideo 6"));
        select.popUPObject.SetActive(true);
        select.watchVideoPopup.SetActive(true);
        // The first call closes only the video popup, and the second call closes the outer popup.
        select.CloseNow();
        Assert.False(select.watchVideoPopup.activeSelf);
        Assert.True(select.popUPObject.activeSelf);
        select.CloseNow();
        Assert.False(select.popUPObject.activeSelf);
        select.RateUs();
        Assert.Equal(1, Reported("OpenURL https://play.google.com/store/apps/details?id=com.example.app"));

        select.SelectLevel(1);
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        // Compares the last three reports in order, so the banner is hidden before the ad and the
        // scene load.
        Assert.Equal(new[] { "HideBanner", "ShowInterstitial 2", "LoadScene MainGame" }, Engine.reports.Skip(Engine.reports.Count - 3));
        Assert.True(select.loadingImage.activeSelf);
        Assert.NotNull(GameObject.Find("GM"));

        SceneManager.LoadScene("LevelSelect");
        Engine.Step();
        Find<LevelSelectManager>("LevelSelectManager").BackToMain();
        Assert.NotNull(GameObject.Find("MainMenuManager"));
    }

    [Fact]
    public void LevelSelectLocksHandleTheDefaultTheCapThePopUpAndNoLocks()
    {
        List<bool> popUps = new List<bool>();
        // Six loads, each after Engine.Reset: one with nothing stored, one with 15, then four more
        // with nothing stored.
        foreach (int unlocked in new[] { 0, 15, 0, 0, 0, 0 })
        {
            Engine.Reset();
            if (unlocked > 0)
                PlayerPrefs.SetInt("UnlockedLevels", unlocked);
            SceneManager.LoadScene("LevelSelect");
            Engine.Step();
            LevelSelectManager select = Find<LevelSelectManager>("LevelSelectManager");
            // Nothing stored gives no buttons and nine locks; 15 gives all nine buttons and no
            // locks, so the count is capped at nine.
            Assert.Equal(unlocked > 0 ? 9 : 0, select.levelBtns.Count(b => b.gameObject.activeSelf));
            Assert.Equal(unlocked > 0 ? 0 : 9, select.lockBtns.Count(l => l.activeSelf));
            popUps.Add(select.popUPObject.activeSelf);
        }
        // The popup must appear on one of the first three loads and again exactly three loads
        // later, for example at loads 1 and 4, and at no other load.
        int first = popUps.IndexOf(true);
        Assert.InRange(first, 0, 2);
        Assert.Equal(new[] { first, first + 3 }, Enumerable.Range(0, 6).Where(i => popUps[i]));

        Engine.Reset();
        PlayerPrefs.SetInt("UnlockedLevels", 4);
        LevelSelectManager noLocks = null;
        // The flag is cleared inside Build, before the following Engine.Step, so the manager
        // starts without locks, shows no buttons and logs no screen.
        Engine.Build(() =>
        {
            Scenes.Build("LevelSelect");
            noLocks = Find<LevelSelectManager>("LevelSelectManager");
            noLocks.isLevelSelect = false;
        });
        Engine.Step();
        Assert.Null(noLocks.lockBtns);
        Assert.All(noLocks.levelBtns, b => Assert.False(b.gameObject.activeSelf));
        Assert.Equal(0, Reported("LogScreen LevelSelection"));
    }

    [Fact]
    public void LevelProgressActivatesTheChosenLevelAndCompletionOpensTheNext()
    {
        PlayerPrefs.SetInt("level", 1);
        SceneManager.LoadScene("MainGame");
        Engine.Step();
        ScriptManager mgr = Find<ScriptManager>("GM");
        // Level 1 activates levels[0], so the array index is the level minus one.
        Assert.True(mgr.levels[0].activeSelf);

        // Finishing level 1 with nothing stored raises UnlockedLevels to 2, which shows the first
        // button on level select.
        mgr.LevelComplete();
        Assert.True(mgr.levelCompletePanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
        SceneManager.LoadScene("LevelSelect");
        Engine.Step();
        Assert.True(Find<LevelSelectManager>("LevelSelectManager").levelBtns[0].gameObject.activeSelf);

        PlayerPrefs.SetInt("UnlockedLevels", 5);
        SceneManager.LoadScene("MainGame");
        Engine.Step();
        mgr = Find<ScriptManager>("GM");
        mgr.LevelComplete();
        // With 5 stored and level 1 finished again, the value stays 5, so completing an earlier
        // level never lowers it.
        Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevels"));

        // LevelFailed shows its panel and keeps the text that was already set.
        mgr.failedText.text = "You ran out of paper balls";
        mgr.LevelFailed();
        Assert.True(mgr.levelFailedPanel.activeSelf);
        Assert.Equal("You ran out of paper balls", mgr.failedText.text);
    }
}
