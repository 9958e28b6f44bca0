// Stand-in for the Unity engine's player loop, not Unity itself. The host (example/ and tests/)
// builds a scene in code inside Engine.Build, drives frames with Engine.Step or Engine.Run, and
// reads what the stand-ins report (ads asked for, URLs opened, scenes loaded, one-shot sounds).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        static List<Routine> routines = new List<Routine>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;
        static int frame;
        public static readonly List<string> reports = new List<string>();
        public static System.Action<string> onReport;

        /// <summary>
        /// Builds a scene as Unity loads one: every object and field is set first, then Awake and
        /// OnEnable run on the active ones.
        /// </summary>
        public static void Build(System.Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (Behaviour behaviour in GameObject.all.ToList().SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                if (!behaviour.awoken)
                    Wake(behaviour);
        }

        /// <summary>One frame of the given real seconds: Start, Update, coroutines, LateUpdate, OnGUI.</summary>
        public static void Step(float seconds = 1f / 60)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (KeyValuePair<Object, float> pair in doomed.Where(pair => pair.Value <= Time.time).ToList())
            {
                doomed.Remove(pair);
                Object.Destroy(pair.Key);
            }
            List<MonoBehaviour> live = GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in live)
                if (behaviour.running && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            Each(live, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner.alive || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routines.Contains(routine) && routine.frame < frame && routine.resumeAt <= Time.time)
                    Advance(routine);
            }
            Each(live, "LateUpdate");
            GUI.labels.Clear();
            Each(live, "OnGUI");
            Input.mouseButtonDown = false;
        }

        /// <summary>Steps frames of stepSeconds until the given real seconds have passed.</summary>
        public static void Run(float seconds, float stepSeconds = 1f / 60)
        {
            for (int i = (int)System.Math.Round(seconds / stepSeconds); i > 0; i--)
                Step(stepSeconds);
        }

        /// <summary>Clears the scene, time, coroutines, reports, input and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList())
                Object.Destroy(g);
            routines.Clear();
            doomed.Clear();
            reports.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.mouseButtonDown = false;
            Input.touches.Clear();
        }

        internal static void Report(string what)
        {
            reports.Add(what);
            if (onReport != null)
                onReport(what);
        }

        internal static void DestroyLater(Object obj, float seconds)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
        }

        static void Each(List<MonoBehaviour> behaviours, string method)
        {
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.running)
                    Call(behaviour, method);
        }

        /// <summary>Calls the named method, public or not, if the object has one.</summary>
        internal static void Call(object target, string name, object argument = null)
        {
            int count = argument == null ? 0 : 1;
            string key = target.GetType().FullName + "." + name + count;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
                methods[key] = method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
                return;
            foreach (Behaviour behaviour in g.components.OfType<Behaviour>().ToList())
                Wake(behaviour);
            foreach (Transform child in g.transform)
                Wake(child.gameObject);
        }

        /// <summary>Awake the first time, then OnEnable when enabled, on an active object outside Build.</summary>
        internal static void Wake(Behaviour behaviour)
        {
            if (loading || !behaviour.alive || !behaviour.gameObject.activeInHierarchy)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.alive && behaviour.gameObject.activeInHierarchy)
                Call(behaviour, "OnEnable");
        }

        /// <summary>Runs the routine to its first yield now; it goes on after Update in later frames.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            routine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public static class Time
    {
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime;
        /// <summary>Scaled seconds since the host's last Engine.Reset.</summary>
        public static float time;
        public static float timeScale = 1;
    }

    /// <summary>Waits scaled seconds in a coroutine.</summary>
    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public static class Input
    {
        /// <summary>Set by the host: mouse button 0 went down this frame; cleared after the frame.</summary>
        public static bool mouseButtonDown;
        /// <summary>Set by the host: the touches of this frame.</summary>
        public static List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseButtonDown;
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
