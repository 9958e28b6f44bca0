using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene, Time and PlayerPrefs are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, with the example's scenes for SceneManager.</summary>
public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset();
        SceneManager.sceneBuilder = Scenes.Build;
    }

    protected static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        return Scenes.New(name, parent, active);
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static void Enter(Component entered, GameObject other)
    {
        entered.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
    }

    protected static int Reported(string what)
    {
        return Engine.reports.Count(r => r == what);
    }
}
