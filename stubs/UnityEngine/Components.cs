// Stand-in for the Unity engine's built-in components and services, not Unity itself: each keeps
// the state that the game's scripts set, and what has effects outside the game (sounds, URLs, scene
// loads) is reported to the host through Engine.reports.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Parameters only: a trigger reads back as true through GetBool.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        /// <summary>
        /// The trigger is stored as a bool that stays true until SetBool clears it, unlike Unity,
        /// where a transition that uses the trigger resets it.
        /// </summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return parameters.TryGetValue(name, out value) && value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Engine.Report("PlayOneShot " + clip);
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Play(string animation)
        {
            isPlaying = true;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>An impulse on a body of mass 1: added to the velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored and the mass is taken as 1, unlike Unity, which divides an
            // impulse by the body's mass.
            velocity = velocity + force;
        }
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        int width;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public void Apply()
        {
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture2D texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public static class LayerMask
    {
        /// <summary>Unity's built-in layers and this game's "Player" layer (8); -1 for any other name.</summary>
        public static int NameToLayer(string layerName)
        {
            string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player" };
            return layerName == "" ? -1 : System.Array.IndexOf(layers, layerName);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Engine.Report("OpenURL " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values, unlike Unity, where they give the actual screen size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class GUISkin : Object
    {
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static GUISkin skin;
        /// <summary>The texts of this frame's labels, for the host to read.</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Only the text is kept; position and style are ignored and nothing is drawn.
            labels.Add(text);
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>The value stays within minValue..maxValue.</summary>
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get { return current; }
            set { current = System.Math.Clamp(value, minValue, maxValue); }
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: builds the named scene inside Engine.Build.</summary>
        public static System.Action<string> sceneBuilder;

        /// <summary>Destroys the current scene's objects, then has the host build the named one.</summary>
        public static void LoadScene(string sceneName)
        {
            // The old scene is destroyed and the new one built within this call, unlike Unity,
            // where LoadScene completes in the next frame.
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToList())
                Object.Destroy(g);
            Engine.Report("LoadScene " + sceneName);
            Engine.Build(() =>
            {
                if (sceneBuilder != null)
                    sceneBuilder(sceneName);
            });
        }
    }
}
