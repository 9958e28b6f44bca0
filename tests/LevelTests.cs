/*
 * These tests assemble each level's objects by hand instead of loading a scene, wire them to a
 * ScriptManager built by Manager, and fire triggers through Enter. They cover the food fight, the
 * lab student, the lock-puzzle container, keys and doors, and the bully struggle bar. The Lab and
 * Container helpers leave their objects in the student, labManager and container fields for the
 * calling test. Container resets the engine before building, so one test can try several
 * containers in turn.
 */
using LHToolkit;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Scene
{
    /// <summary>A MainGame manager whose level 1 is the given level object.</summary>
    static ScriptManager Manager(GameObject level)
    {
        ScriptManager mgr = New("GM").AddComponent<ScriptManager>();
        mgr.levels = new[] { level };
        mgr.levelCompletePanel = New("LevelCompletePanel", null, false);
        mgr.levelFailedPanel = New("LevelFailedPanel", null, false);
        // failedText sits under the failed panel and the joystick under GameUI. These are the
        // objects the lock-puzzle test expects to be hidden.
        mgr.failedText = New("FailedText", mgr.levelFailedPanel).AddComponent<Text>();
        mgr.gameUIContainer = New("GameUI");
        mgr.playerThings = new[] { New("Joystick", mgr.gameUIContainer) };
        return mgr;
    }

    /// <summary>
    /// Gives the object a tag and a trigger BoxCollider, so it can enter another object's trigger
    /// or serve as a reach point.
    /// </summary>
    static GameObject WithCollider(string name, string tag = "Untagged")
    {
        GameObject g = New(name);
        g.tag = tag;
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    [Fact]
    public void FoodFightEnemiesThrowFruitAndFallAfterFourPaperHits()
    {
        ScriptManager mgr = null;
        FoodFightingAI[] enemies = new FoodFightingAI[2];
        GameObject paper = null, fruit = null, limb = null;
        Engine.Build(() =>
        {
            GameObject level = New("FoodFight", null, false);
            mgr = Manager(level);
            // One kill per enemy is required, so the level completes only after both enemies fall.
            mgr.totalKillCount = 2;
            GameObject player = New("Player"), friend = New("Friend");
            player.transform.position = new Vector3(0, 0, -10);
            friend.transform.position = new Vector3(10, 0, 0);
            fruit = WithCollider("Fruit", "EnemyFruit");
            fruit.AddComponent<Rigidbody>().isKinematic = true;
            paper = WithCollider("Paper", "Paper");
            Text description = New("Description", null, false).AddComponent<Text>();
            for (int i = 0; i < 2; i++)
            {
                GameObject enemy = New("Enemy" + i, level);
                enemy.AddComponent<Animator>();
                enemy.AddComponent<BoxCollider>();
                enemy.AddComponent<ShowDescription>().description = description;
                // limb ends up as the second enemy's arm, which is the one the ragdoll assertions
                // read.
                limb = New("Arm", enemy);
                limb.AddComponent<Rigidbody>();
                limb.AddComponent<BoxCollider>();
                enemies[i] = enemy.AddComponent<FoodFightingAI>();
                enemies[i].Target = friend.transform;
                enemies[i].Player = player.transform;
                enemies[i].spawnPoint = New("Hand", enemy).transform;
                enemies[i].spawnPoint.localPosition = new Vector3(0, 1, 0);
                enemies[i].healthBar = New("Bar", New("BarRoot", enemy));
                enemies[i].gameManager = mgr.gameObject;
                enemies[i].objectToThrow = fruit;
            }
        });
        // After two steps both enemies have started, and the arm is expected to be kinematic and a
        // trigger until its enemy dies.
        Engine.Step();
        Engine.Step();
        FoodFightingAI ai = enemies[1];
        Assert.True(limb.GetComponent<Rigidbody>().isKinematic && limb.GetComponent<Collider>().isTrigger);
        // The enemy sits at the origin and the friend at (10, 0, 0), so facing the friend means
        // Atan2(10, 0) = yaw 90.
        Engine.Run(3.1f);
        Assert.True(ai.GetComponent<Animator>().GetBool("attack"));
        Assert.Equal(90, ai.transform.eulerAngles.y, 3);

        // The clone should spawn at the hand, 1 unit above the enemy. Its velocity of (200, 60, 0)
        // points along the enemy's +x forward.
        ai.ThrowFruit();
        GameObject thrown = GameObject.Find("Fruit(Clone)");
        Assert.Equal(new Vector3(0, 1, 0), thrown.transform.position);
        Assert.Equal(new Vector3(200, 60, 0), thrown.GetComponent<Rigidbody>().velocity);
        Engine.Run(4.1f);
        Assert.False(thrown);
        // Fruit entering an enemy turns the fruit's collider solid but deals no damage, so health
        // stays at 100.
        Enter(ai, fruit);
        Assert.False(fruit.GetComponent<Collider>().isTrigger);
        Assert.Equal(100, ai.health);

        // A paper hit turns the enemy toward the player at (0, 0, -10), which is Atan2(0, -10) =
        // yaw 180. It also sets the health bar's y scale to 0.75.
        Enter(ai, paper);
        Assert.False(paper.GetComponent<Collider>().isTrigger);
        Assert.Equal(180, ai.transform.eulerAngles.y, 3);
        Assert.True(ai.GetComponent<Animator>().GetBool("attacked"));
        Assert.Equal(0.75f, ai.healthBar.transform.localScale.y);
        for (int i = 0; i < 4; i++)
            Enter(ai, paper);
        Assert.False(ai.GetComponent<Animator>().enabled || ai.GetComponent<Collider>().enabled);
        Assert.False(limb.GetComponent<Rigidbody>().isKinematic || limb.GetComponent<Collider>().isTrigger);
        // The bar's parent, BarRoot, is what gets hidden, not the bar itself.
        Assert.False(ai.healthBar.transform.parent.gameObject.activeSelf);
        Assert.Equal(1, mgr.killCount);
        Text shown = ai.GetComponent<ShowDescription>().description;
        // With one of the two kills still to go, the description shows the remaining count and
        // hides again after about 3 s.
        Assert.True(shown.gameObject.activeSelf && shown.text == "1 more to go");
        Engine.Run(3.1f);
        Assert.False(shown.gameObject.activeSelf);

        Assert.False(mgr.levelCompletePanel.activeSelf);
        // Felling the other enemy reaches totalKillCount, which shows the complete panel.
        for (int i = 0; i < 4; i++)
            Enter(enemies[0], paper);
        Assert.True(mgr.levelCompletePanel.activeSelf);
    }

    LabStudentController student;
    ScriptManager labManager;

    /// <summary>
    /// Builds the lab: a student at yaw 45 whose spline and catch scripts start disabled, one
    /// waypoint at z = 20, the player 10 units to the side, and the two reach-point triggers. One
    /// step then runs after the build.
    /// </summary>
    void Lab()
    {
        Engine.Build(() =>
        {
            GameObject level = New("Lab", null, false);
            labManager = Manager(level);
            labManager.playerThings[0].AddComponent<TouchController>();
            GameObject catcher = New("Student", level);
            catcher.transform.eulerAngles = new Vector3(0, 45, 0);
            catcher.AddComponent<Animator>();
            SWS.splineMove spline = catcher.AddComponent<SWS.splineMove>();
            spline.enabled = false;
            spline.waypoints = new[] { New("Waypoint", level).transform };
            spline.waypoints[0].position = new Vector3(0, 0, 20);
            catcher.AddComponent<CatchPlayer>().mgr = labManager;
            catcher.GetComponent<CatchPlayer>().enabled = false;
            student = catcher.AddComponent<LabStudentController>();
            student.expObj = New("Explosion", level, false);
            student.joystick = labManager.playerThings[0];
            student.player = New("Player").transform;
            student.player.position = new Vector3(10, 0, 0);
            student.mgr = labManager;
            WithCollider("StudentReachPoint");
            WithCollider("StudentReachPoint2");
        });
        Engine.Step();
    }

    [Fact]
    public void LabStudentWalksAfterTheGraceAndTheExplosionCompletesTheLevel()
    {
        Lab();
        // The joystick's GUI is disabled during the opening grace period. After about 6 s it is
        // enabled again and the student starts walking toward z = 20.
        TouchController.Stick stick = student.joystick.GetComponent<TouchController>().sticks[0];
        Engine.Step();
        Assert.True(stick.disableGui);
        Engine.Run(6.1f);
        Assert.False(stick.disableGui);
        Assert.True(student.GetComponent<Animator>().GetBool("walk"));
        Engine.Run(1);
        Assert.True(student.transform.position.z > 0);

        // Reaching the first point stops the walk and turns the student to yaw 0.
        Enter(student, GameObject.Find("StudentReachPoint"));
        Assert.False(student.GetComponent<Animator>().GetBool("walk"));
        Assert.Equal(0, student.transform.eulerAngles.y, 3);
        Vector3 stopped = student.transform.position;
        // With the player at the student and mixing on, the student stays put and the explosion
        // and fall appear within 3.1 s. The level completes about 2 s after that.
        student.player.position = stopped;
        labManager.isMixingInLab = true;
        Engine.Run(3.1f);
        Assert.Equal(stopped, student.transform.position);
        Assert.True(student.expObj.activeSelf);
        Assert.True(student.GetComponent<Animator>().GetBool("fall"));
        Assert.False(labManager.levelCompletePanel.activeSelf);
        Engine.Run(2.1f);
        Assert.True(labManager.levelCompletePanel.activeSelf);
        Assert.False(labManager.levelFailedPanel.activeSelf);
    }

    [Fact]
    public void LabStudentFailsAtTheSecondPointAndCatchesAMixingPlayer()
    {
        Lab();
        // 6.2 s passes the grace period, so the student is walking when it reaches the second
        // point, and reaching it fails the level.
        Engine.Run(6.2f);
        Enter(student, GameObject.Find("StudentReachPoint2"));
        Assert.False(student.GetComponent<Animator>().GetBool("walk"));
        Assert.True(labManager.levelFailedPanel.activeSelf);

        GameObject puzzle = New("LHPanelLockHard(Clone)");
        puzzle.AddComponent<LHPanelLock>();
        // The player is 3.5 units away. While the player is not mixing the puzzle survives a step;
        // once mixing is on, the catch sets the message and destroys the puzzle.
        student.player.position = student.transform.position + new Vector3(3.5f, 0, 0);
        Engine.Step();
        Assert.True(puzzle);
        labManager.isMixingInLab = true;
        Engine.Step();
        Assert.Equal("You got caught", labManager.failedText.text);
        Assert.False(puzzle);

        // After the failure, reaching the first point leads to neither the explosion nor
        // completion.
        Enter(student, GameObject.Find("StudentReachPoint"));
        Engine.Run(5.1f);
        Assert.False(student.expObj.activeSelf);
        Assert.False(labManager.levelCompletePanel.activeSelf);
    }

    LHContainer container;

    /// <summary>
    /// Resets the engine and builds a cupboard whose trigger the player enters, optionally guarded
    /// by a puzzle that needs a Screwdriver. screwdrivers sets how many the player carries, so 0
    /// means the tool is missing. The step before Enter lets the scripts start, and the step after
    /// runs a frame with the player inside.
    /// </summary>
    void Container(int screwdrivers, bool withLock = true, bool locked = true)
    {
        Engine.Reset();
        Engine.Build(() =>
        {
            ScriptManager mgr = Manager(New("Lab"));
            GameObject player = WithCollider("Player", "Player");
            player.AddComponent<LHInventory>().inventory = new[]
            {
                new LHInventory.Slot { tool = "Key", count = 1 },
                new LHInventory.Slot { tool = "Screwdriver", count = screwdrivers }
            };
            GameObject puzzle = New("LHPanelLockHard");
            puzzle.AddComponent<LHPanelLock>().requiredTool = "Screwdriver";
            container = WithCollider("Cupboard").AddComponent<LHContainer>();
            container.gameObject.AddComponent<AudioSource>();
            container.gameObject.AddComponent<Animation>();
            container.lockObj = withLock ? puzzle.transform : null;
            container.locked = locked;
            container.GM = mgr.gameObject;
            container.activator = player;
            container.soundLocked = new AudioClip { name = "locked" };
            container.soundActivate = new AudioClip { name = "open" };
            // Activating the container calls AnimateContainer on the cupboard itself.
            container.activateFunctions = new[] { new LHContainer.ActivateFunctions { Reciever = container.transform, FunctionName = "AnimateContainer" } };
            container.failFunctions = new LHContainer.FailFunctions[0];
        });
        Engine.Step();
        Enter(container, container.activator);
        Engine.Step();
    }

    /// <summary>
    /// Presses the mouse button and runs one step.
    /// </summary>
    static void Click()
    {
        Input.mouseButtonDown = true;
        Engine.Step();
    }

    [Fact]
    public void LockedContainerWithTheToolSpawnsTheLockPuzzle()
    {
        Container(1);
        Assert.Equal(new[] { "Locked Door", "Touch to ruin circuit" }, GUI.labels);
        // Screwdriver is slot 1 of the player's inventory, hence the index of 1.
        Assert.Equal(1, LHPanelLock.requiredToolIndex);
        Click();
        LHPanelLock puzzle = Find<LHPanelLock>("LHPanelLockHard(Clone)");
        Assert.Equal(new Vector3(0, -10, 0), puzzle.transform.position);
        Assert.Equal(container.transform, puzzle.lockParent);
        Assert.Equal(container.activator, puzzle.activator);
        ScriptManager mgr = container.GM.GetComponent<ScriptManager>();
        Assert.False(mgr.playerThings[0].activeSelf || mgr.gameUIContainer.activeSelf);
        Assert.True(mgr.isMixingInLab);
        Assert.False(container.enabled);
    }

    [Fact]
    public void ContainersWithoutToolOrLockPlayTheLockedSoundAndUnlockedOnesActivate()
    {
        Container(0);
        Assert.Equal(new[] { "Locked Door", "You don't have Screwdriver" }, GUI.labels);
        Click();
        // Without the tool, a click plays the locked clip once and leaves both labels shown.
        Assert.Equal(1, Reported("PlayOneShot locked"));
        Assert.Equal(2, GUI.labels.Count);
        // Leaving the trigger clears the labels. FailActivate then calls ManualActivate on the
        // cupboard, which brings them back.
        container.SendMessage("OnTriggerExit", container.activator.GetComponent<Collider>());
        Engine.Step();
        Assert.Empty(GUI.labels);
        container.failFunctions = new[] { new LHContainer.FailFunctions { reciever = container.transform, functionName = "ManualActivate" } };
        container.FailActivate();
        Engine.Step();
        Assert.Equal(2, GUI.labels.Count);

        // With no lock object only the Locked Door label shows, and a click still plays the locked
        // sound.
        Container(1, false);
        Assert.Equal(new[] { "Locked Door" }, GUI.labels);
        Click();
        Assert.Equal(1, Reported("PlayOneShot locked"));

        // An unlocked container shows Open Door. After two clicks its animation is playing and the
        // open clip has sounded once.
        Container(0, true, false);
        Assert.Equal(new[] { "Open Door" }, GUI.labels);
        Click();
        Click();
        Assert.True(container.GetComponent<Animation>().isPlaying);
        Assert.Equal(1, Reported("PlayOneShot open"));
    }

    [Fact]
    public void InteractablesBindThePanelAndPickingUpOpensTheLockedDoor()
    {
        InteractableObjects door = null, key = null;
        GameObject player = null, teacher = null;
        Engine.Build(() =>
        {
            player = WithCollider("Player", "Player");
            teacher = WithCollider("Teacher", "teacher");
            GameObject panel = New("InteractPanel", null, false);
            panel.AddComponent<PickUpItems>();
            door = WithCollider("Door", "Door").AddComponent<InteractableObjects>();
            door.btnInteract = panel;
            door.isLocked = true;
            door.gameObject.AddComponent<ShowDescription>().description = New("Description", null, false).AddComponent<Text>();
            door.gameObject.AddComponent<TweenRotation>().enabled = false;
            door.GetComponent<TweenRotation>().to = new Vector3(0, 90, 0);
            key = WithCollider("Key").AddComponent<InteractableObjects>();
            key.btnInteract = panel;
            key.doorToUnlock = door.gameObject;
            key.nextObjToOpen = New("Drawer", null, false);
            key.curObjToClose = New("Cupboard");
        });
        Engine.Step();
        PickUpItems pickUp = key.btnInteract.GetComponent<PickUpItems>();

        // A locked door asks the player to find a key and keeps the interact panel hidden.
        Enter(door, player);
        Text description = door.GetComponent<ShowDescription>().description;
        Assert.True(description.gameObject.activeSelf && description.text == "Find a key to unlock this door");
        Assert.False(door.btnInteract.activeSelf);
        // Entering the key binds the shared panel to it, and leaving the trigger hides the panel
        // again.
        Enter(key, player);
        Assert.True(key.btnInteract.activeSelf);
        Assert.Equal(key.gameObject, pickUp.objectToPick);
        key.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Assert.False(key.btnInteract.activeSelf);

        Enter(key, player);
        // Picking up hides the key, the cupboard and the panel, opens the drawer and unlocks the
        // door. The door's tween then swings it to 90 degrees within 1.1 s.
        pickUp.PickUp();
        Assert.False(key.gameObject.activeSelf || key.curObjToClose.activeSelf || key.btnInteract.activeSelf);
        Assert.True(key.nextObjToOpen.activeSelf);
        Assert.False(door.isLocked);
        Engine.Run(1.1f);
        Assert.Equal(90, door.transform.localEulerAngles.y, 3);

        // With canPick off the player gets no panel, but an object tagged teacher entering the
        // trigger still swings the door open from 0.
        door.canPick = false;
        Enter(door, player);
        Assert.False(door.btnInteract.activeSelf);
        door.transform.localEulerAngles = Vector3.zero;
        Enter(door, teacher);
        Engine.Run(1.1f);
        Assert.Equal(90, door.transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void BullyBarReleasesOnTheTapAfterItReachedTwentyTwo()
    {
        IncreaseBar bar = null;
        Engine.Build(() =>
        {
            GameObject camera = New("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<SmoothFollow>().angle = 90;
            bar = New("Bar").AddComponent<IncreaseBar>();
            bar.sliderBar = New("Slider", New("StruggleUI")).AddComponent<Slider>();
            bar.sliderBar.maxValue = 30;
            bar.player = New("Player");
            bar.player.AddComponent<Animator>().SetBool("grabbed", true);
            bar.villain = New("Bully");
            bar.villain.AddComponent<NavMeshAgent>().enabled = false;
            bar.villain.AddComponent<SphereCollider>().enabled = false;
            bar.gameUI = New("GameUI", null, false);
        });
        bar.Increase(10);
        Engine.Step();
        // Adding 10 and running one step gives 9.7, so the bar drains 0.3 each step.
        Assert.Equal(9.7f, bar.sliderBar.value, 4);
        // 9.7 + 13 = 22.7 passes twenty-two without a release. The next tap makes 23.7 and
        // releases: the player taunts, the bully's agent and collider return, and the game UI
        // shows.
        bar.Increase(13);
        Assert.False(bar.player.GetComponent<Animator>().GetBool("taunt"));
        bar.Increase(1);
        Assert.True(bar.player.GetComponent<Animator>().GetBool("taunt"));
        Assert.True(bar.villain.GetComponent<NavMeshAgent>().enabled && bar.villain.GetComponent<SphereCollider>().enabled);
        Assert.True(bar.gameUI.activeSelf);
        Engine.Step();
        // The value holds at 23.7 through this step, so the drain stops after the release.
        Assert.Equal(23.7f, bar.sliderBar.value, 4);
        // About a second later the grab ends and the camera's angle drops from 90 to 0. The bar
        // and its StruggleUI parent are both hidden.
        Engine.Run(1.1f);
        Assert.False(bar.player.GetComponent<Animator>().GetBool("grabbed"));
        Assert.Equal(0, GameObject.Find("Main Camera").GetComponent<SmoothFollow>().angle);
        Assert.False(bar.gameObject.activeSelf || bar.sliderBar.transform.parent.gameObject.activeSelf);
    }
}
