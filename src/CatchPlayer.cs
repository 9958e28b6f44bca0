using UnityEngine;

/// <summary>
/// Disabled on a catcher (the teacher, the lab student); enabling it catches the player and fails
/// the level.
/// </summary>
public class CatchPlayer : MonoBehaviour
{
    public ScriptManager mgr;

    void OnEnable()
    {
        mgr.failedText.text = "You got caught";
        mgr.LevelFailed();
    }
}
