using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does Unity's part (Scenes builds each scene that the game loads, Engine runs the frame
// loop) and plays from the logo to a won classroom level, printing what the game does on the way.
Engine.onReport = what => Console.WriteLine("  " + what);
SceneManager.sceneBuilder = scene =>
{
    Console.WriteLine("Scene " + scene + " built");
    Scenes.Build(scene);
};
SceneManager.LoadScene("MainMenu");
Engine.Run(1);

GameObject.Find("Logo").GetComponent<LogoAnim>().SendMessage("OnAnimEnd");
Console.WriteLine("Logo animation ended; environment shown: " + GameObject.Find("Environment").activeSelf);
GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>().PlayGame();
Console.WriteLine("Play pressed; waiting for the level select screen");
Engine.Run(11);

GameObject.Find("LevelSelectManager").GetComponent<LevelSelectManager>().SelectLevel(1);
Engine.Step();
ScriptManager mgr = GameObject.Find("GM").GetComponent<ScriptManager>();
Engine.Step();
ClassTeacherController teacher = GameObject.Find("Teacher").GetComponent<ClassTeacherController>();
Console.WriteLine("Paper counter: " + teacher.paperCountText.text);
for (int throws = 0; throws < 12 && !mgr.levelCompletePanel.activeSelf; throws++)
{
    while (teacher.isLooking)
        Engine.Step();
    Scenes.Throw(teacher.gameObject);
    Console.WriteLine("Paper ball hit the teacher; counter: " + teacher.paperCountText.text);
}
Console.WriteLine("Level complete panel shown: " + mgr.levelCompletePanel.activeSelf);
Console.WriteLine("UnlockedLevels: " + PlayerPrefs.GetInt("UnlockedLevels", 1));
