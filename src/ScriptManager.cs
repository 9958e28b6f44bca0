using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manager of the MainGame scene (on GM): activates the level chosen on the level select screen and
/// shows the result of a level.
/// </summary>
public class ScriptManager : MonoBehaviour
{
    public GameObject player;
    public GameObject[] levels;             //level objects, level 1 first
    public GameObject[] playerThings;       //player's controls, switched off while a lock puzzle is open
    public GameObject gameUIContainer;
    public GameObject levelCompletePanel;
    public GameObject levelFailedPanel;
    public Text failedText;                 //text on the failed panel, set by whoever fails the level
    public int killCount, totalKillCount;   //food fight
    public int throwCount, totalMissCount;  //paper balls missed, and how many misses fail the level
    [HideInInspector]
    public bool isMixingInLab;
    int level;

    void Start()
    {
        // LevelSelectManager.SelectLevel saves the chosen level, counting from 1.
        level = PlayerPrefs.GetInt("level", 1);
        levels[level - 1].SetActive(true);
    }

    public void LevelComplete()
    {
        levelCompletePanel.SetActive(true);
        // LevelSelectManager opens the levels up to "UnlockedLevels", so the next one opens.
        if (PlayerPrefs.GetInt("UnlockedLevels", 1) < level + 1)
        {
            PlayerPrefs.SetInt("UnlockedLevels", level + 1);
            PlayerPrefs.Save();
        }
    }

    public void LevelFailed()
    {
        levelFailedPanel.SetActive(true);
    }

    public void TogglePlayerThings(bool on)
    {
        foreach (GameObject thing in playerThings)
        {
            thing.SetActive(on);
        }
    }
}
