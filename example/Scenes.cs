/*
 * Program's sceneBuilder calls Build from inside the Engine.Build that SceneManager.LoadScene
 * starts, so every field set here is in place before any Awake or OnEnable runs. Once the build
 * returns, Engine.Build wakes the behaviours on active objects, running OnEnable only on those
 * left enabled. Throw stands in for a physics hit during play and depends on the MainGame objects
 * named Player and PaperBall.
 */
using UnityEngine;
using UnityEngine.UI;
using SWS;

/// <summary>
/// Unity's part: the scenes that Unity would load from its scene files, built in code with only the
/// objects, components and references that the scripts use.
/// </summary>
public static class Scenes
{
    public static void Build(string scene)
    {
        // Any other name builds nothing, and the scene stays empty after LoadScene has destroyed
        // the old root objects.
        switch (scene)
        {
            case "MainMenu":
                MainMenu();
                break;
            case "LevelSelect":
                LevelSelect();
                break;
            case "MainGame":
                MainGame();
                break;
        }
    }

    /// <summary>
    /// The parent is set before SetActive, so an object made with active false, or placed under an
    /// inactive parent, is not active in the hierarchy when Engine.Build wakes behaviours. An
    /// object given no parent is a root, which the next LoadScene destroys.
    /// </summary>
    public static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent)
            g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// What Unity's physics does when a thrown paper ball reaches the target: a copy of the level's
    /// paper ball at the player, and OnTriggerEnter on both the target and the ball.
    /// </summary>
    public static GameObject Throw(GameObject target)
    {
        // Both objects are found by name, so MainGame's Player and the Classroom's PaperBall must
        // exist. The copy is placed at the player, not at the scene's ball.
        GameObject paper = Object.Instantiate(GameObject.Find("PaperBall"), GameObject.Find("Player").transform.position, Quaternion.identity);
        // The target's handler receives the new ball's collider first, and then the ball's handler
        // receives the target's collider.
        target.GetComponent<Collider>().SendMessage("OnTriggerEnter", paper.GetComponent<Collider>());
        paper.GetComponent<Collider>().SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        return paper;
    }

    static void MainMenu()
    {
        LogoAnim logo = New("Logo", New("LogoParent")).AddComponent<LogoAnim>();
        // Made inactive at the root, so nothing on it wakes during the build. Program reads its
        // activeSelf after sending OnAnimEnd to the logo.
        logo.envObj = New("Environment", null, false);
        GameObject manager = New("MainMenuManager");
        manager.AddComponent<AudioSource>();
        MainMenuManager menu = manager.AddComponent<MainMenuManager>();
        menu.soundBtn = New("SoundButton", manager).AddComponent<Button>();
        menu.muteBtn = New("MuteButton", manager, false).AddComponent<Button>();
        menu.loadingImg = New("Loading", manager, false);
        New("SoundManager").AddComponent<AudioSource>();
    }

    static void LevelSelect()
    {
        GameObject manager = New("LevelSelectManager");
        manager.AddComponent<AudioSource>();
        LevelSelectManager select = manager.AddComponent<LevelSelectManager>();
        GameObject locks = New("Locks");
        // Level 1 is always open; the buttons and locks are those of levels 2 to 10.
        select.levelBtns = new Button[9];
        // With i from 0 to 8, slot i belongs to level i + 2. For example, i = 0 makes Lock2 and
        // Level2 in levelBtns[0], and i = 8 makes Lock10 and Level10.
        for (int i = 0; i < 9; i++)
        {
            New("Lock" + (i + 2), locks);
            select.levelBtns[i] = New("Level" + (i + 2), manager, false).AddComponent<Button>();
        }
        select.loadingImage = New("Loading", manager, false);
        select.watchVideoPopup = New("WatchVideoPopUp", manager, false);
        select.popUPObject = New("PopUp", manager, false);
    }

    static void MainGame()
    {
        // Program looks this manager up under the name GM. The level list is filled last because
        // Classroom reads gameUIContainer for the teacher's UI.
        ScriptManager mgr = New("GM").AddComponent<ScriptManager>();
        mgr.player = New("Player");
        mgr.player.tag = "Player";
        // In this engine's LayerMask, "Player" is layer 8.
        mgr.player.layer = LayerMask.NameToLayer("Player");
        mgr.player.AddComponent<Animator>();
        mgr.player.AddComponent<BoxCollider>();
        mgr.gameUIContainer = New("GameUI");
        // The joystick is the only object that ScriptManager.TogglePlayerThings switches.
        mgr.playerThings = new[] { New("Joystick", mgr.gameUIContainer) };
        // Stays inactive until ScriptManager.LevelComplete shows it. Program's throwing loop stops
        // as soon as it is active.
        mgr.levelCompletePanel = New("LevelCompletePanel", null, false);
        mgr.levelFailedPanel = New("LevelFailedPanel", null, false);
        // CatchPlayer writes its message here before LevelFailed shows the panel.
        mgr.failedText = New("FailedText", mgr.levelFailedPanel).AddComponent<Text>();
        mgr.totalMissCount = 3;
        // There is one level only. ScriptManager.Start activates levels[level - 1], so the saved
        // level must be 1, which is the level Program selects.
        mgr.levels = new[] { Classroom(mgr) };
    }

    static GameObject Classroom(ScriptManager mgr)
    {
        // Built inactive, so the teacher, its walk and the paper ball do not wake during
        // Engine.Build. They wait until ScriptManager.Start activates the level.
        GameObject level = New("Classroom", null, false);
        GameObject teacher = New("Teacher", level);
        teacher.tag = "teacher";
        teacher.transform.position = new Vector3(0, 0, 8);
        // This trigger collider is the one that Throw sends OnTriggerEnter through.
        teacher.AddComponent<BoxCollider>().isTrigger = true;
        teacher.AddComponent<Animator>();
        teacher.AddComponent<AudioSource>();
        splineMove spline = teacher.AddComponent<splineMove>();
        // The walk starts at the teacher's spot (0, 0, 8), goes 4 units to x = -4 and then 8 units
        // to x = 4. At the stub walker's default speed of 1, that takes 4 seconds and then 8.
        spline.waypoints = new[] { New("Waypoint1", level).transform, New("Waypoint2", level).transform };
        spline.waypoints[0].position = new Vector3(-4, 0, 8);
        spline.waypoints[1].position = new Vector3(4, 0, 8);
        CatchPlayer catcher = teacher.AddComponent<CatchPlayer>();
        catcher.mgr = mgr;
        // Disabled before the build ends, so Engine.Build skips its OnEnable, which would fail the
        // level at once. Enabling it later is what catches the player.
        catcher.enabled = false;
        ClassTeacherController controller = teacher.AddComponent<ClassTeacherController>();
        controller.GM = mgr.gameObject;
        controller.exclaimObj = New("Exclaim", teacher, false);
        controller.exclaimedClip = new AudioClip { name = "exclaimed" };
        // The counter and the cross hair hang under GameUI but start hidden. Program prints
        // paperCountText.text after each hit.
        controller.paperCounter = New("PaperCounter", mgr.gameUIContainer, false);
        controller.paperCountText = controller.paperCounter.AddComponent<Text>();
        controller.crossHair = New("CrossHair", mgr.gameUIContainer, false);
        // For i = 0 to 2 this makes Student1 to Student3, each tagged Student and given a solid
        // collider.
        controller.otherStudents = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            controller.otherStudents[i] = New("Student" + (i + 1), level);
            controller.otherStudents[i].tag = "Student";
            controller.otherStudents[i].AddComponent<BoxCollider>();
            controller.otherStudents[i].AddComponent<Animator>();
        }
        GameObject wall = New("Wall", level);
        wall.AddComponent<BoxCollider>();
        // The paper ball that the player throws: a trigger, and a second collider that turns solid
        // once it hits.
        GameObject paper = New("PaperBall", level);
        paper.tag = "Paper";
        paper.AddComponent<BoxCollider>().isTrigger = true;
        paper.AddComponent<BoxCollider>().isTrigger = true;
        ObjectThrowingCount count = paper.AddComponent<ObjectThrowingCount>();
        // The ball reports to the same manager and teacher controller that the teacher uses.
        count.mgr = mgr;
        count.Teacher = controller;
        count.canCheckTrigger = true;
        return level;
    }
}
