/*
 * These tests load level 1 of the MainGame scene and play it with simulated paper throws at the
 * teacher, using timed Engine.Run calls. They check the hit counter, the teacher's ten-second
 * pause, the catch rule and the win and fail panels. xUnit builds a new instance for each test, so
 * every test starts from a freshly loaded scene after two seconds of play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ClassroomTests : Scene
{
    ClassTeacherController teacher;
    ScriptManager mgr;

    public ClassroomTests()
    {
        // The level key is stored before the scene loads, so it is already in place when the scene
        // starts.
        PlayerPrefs.SetInt("level", 1);
        SceneManager.LoadScene("MainGame");
        Engine.Run(2);
        teacher = Find<ClassTeacherController>("Teacher");
        mgr = Find<ScriptManager>("GM");
    }

    /// <summary>
    /// Each throw is followed by 10.1 s, just longer than the teacher's pause, so every throw lands
    /// once the teacher is walking again.
    /// </summary>
    void ThrowAfterTheLook(int throws)
    {
        for (int i = 0; i < throws; i++)
        {
            Scenes.Throw(teacher.gameObject);
            Engine.Run(10.1f);
        }
    }

    [Fact]
    public void HitsWhileTheTeacherLooksAwayCountAndTheSixthWins()
    {
        Animator anim = teacher.GetComponent<Animator>();
        AudioSource source = teacher.GetComponent<AudioSource>();
        Assert.Equal("0 / 6", teacher.paperCountText.text);
        Assert.True(teacher.crossHair.activeSelf);
        Assert.True(anim.GetBool("walk"));

        Scenes.Throw(teacher.gameObject);
        Assert.Equal("1 / 6", teacher.paperCountText.text);
        Assert.True(teacher.exclaimObj.activeSelf);
        Assert.True(source.isPlaying && source.clip == teacher.exclaimedClip);
        Assert.False(anim.GetBool("walk"));
        // A second hit straight away, during the pause, neither counts nor fails, so the text
        // stays at 1 / 6.
        Scenes.Throw(teacher.gameObject);
        Assert.Equal("1 / 6", teacher.paperCountText.text);
        Vector3 paused = teacher.transform.position;
        // At 9.9 s into the pause the teacher has not moved. At 10.1 s he is walking again.
        Engine.Run(9.9f);
        Assert.Equal(paused, teacher.transform.position);
        Engine.Run(0.2f);
        Assert.True(anim.GetBool("walk"));
        Assert.False(teacher.exclaimObj.activeSelf);
        Assert.NotEqual(paused, teacher.transform.position);

        // Five well-timed hits after the first bring the count to 6 / 6, which completes the level
        // and unlocks level 2.
        ThrowAfterTheLook(5);
        Assert.Equal("6 / 6", teacher.paperCountText.text);
        Assert.True(mgr.player.GetComponent<Animator>().GetBool("laugh"));
        Assert.True(mgr.levelCompletePanel.activeSelf);
        Assert.False(mgr.levelFailedPanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevels"));
    }

    [Fact]
    public void AHitWhileTheTeacherLooksCatchesThePlayerAndNothingWinsAfter()
    {
        Scenes.Throw(teacher.gameObject);
        // A hit 3.1 s into the pause, unlike the immediate second hit in the test above, is
        // expected to fail the level as caught.
        Engine.Run(3.1f);
        Scenes.Throw(teacher.gameObject);
        Assert.True(mgr.levelFailedPanel.activeSelf);
        Assert.Equal("You got caught", mgr.failedText.text);
        Vector3 caught = teacher.transform.position;
        // After the catch, six more well-timed throws must neither move the teacher nor complete
        // the level.
        ThrowAfterTheLook(6);
        Assert.Equal(caught, teacher.transform.position);
        Assert.False(teacher.GetComponent<Animator>().GetBool("walk"));
        Assert.False(mgr.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void PaperBallsAlertOnStudentsCountMissesAndCatchWhileLooking()
    {
        GameObject student = teacher.otherStudents[0], wall = GameObject.Find("Wall");
        // Hitting the player does not count as a throw.
        Scenes.Throw(mgr.player);
        Assert.Equal(0, mgr.throwCount);
        Scenes.Throw(student);
        Assert.True(student.GetComponent<Animator>().GetBool("hit"));
        Assert.Equal("1 / 6", teacher.paperCountText.text);
        Engine.Run(10.1f);

        // Two misses on the wall leave throwCount at 2 with no failure. The third miss fails the
        // level for lack of paper balls.
        Scenes.Throw(wall);
        Scenes.Throw(wall);
        Assert.Equal(2, mgr.throwCount);
        Assert.False(mgr.levelFailedPanel.activeSelf);
        Scenes.Throw(wall);
        Assert.True(mgr.levelFailedPanel.activeSelf);
        Assert.Equal("You ran out of paper balls", mgr.failedText.text);

        // After the failure, throwCount stays at 3, but the student hit still replaces the message
        // with the catch text.
        Scenes.Throw(student);
        Scenes.Throw(wall);
        Assert.Equal(3, mgr.throwCount);
        Assert.Equal("You got caught", mgr.failedText.text);

        teacher.SendMessage("StartCheering");
        Assert.All(teacher.otherStudents, s => Assert.True(s.GetComponent<Animator>().GetBool("cheer")));
    }
}
