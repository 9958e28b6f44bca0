// Stand-in for the Unity engine, not Unity itself: the objects, components and Transform that the
// game's scripts call, written from those calls alone (shared/stand-ins.md lists every member).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal virtual bool alive { get { return !destroyed; } }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && obj.alive;
        }

        /// <summary>
        /// This stub gives the bare name, whereas Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Component component = original as Component;
            GameObject source = component ? component.gameObject : original as GameObject;
            GameObject copy = GameObject.Clone(source, null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return component ? copy.components[source.components.IndexOf(component)] as T : copy as T;
        }

        /// <summary>
        /// With no delay, this stub marks the object destroyed and removes it from its lists at
        /// once. Unity finishes the destruction only after the current update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
                Engine.DestroyLater(obj, t);
            else if (obj)
                obj.Remove();
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public string tag = "Untagged";
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Deactivating an object sends nothing in this stub, whereas Unity calls OnDisable on its
        /// enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (value)
                Engine.Wake(this);
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        internal override void Remove()
        {
            base.Remove();
            all.Remove(this);
            foreach (Transform child in transform)
                child.gameObject.Remove();
            transform.parent = null;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in source.transform)
                Clone(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal override bool alive { get { return !destroyed && gameObject.alive; } }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return gameObject.components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.components.OfType<T>().ToArray();
        }

        /// <summary>
        /// This stub includes components on inactive descendants, which Unity's overload without
        /// arguments skips.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return transform.SelfAndDescendants().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        /// <summary>Calls the method, public or not, on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                Engine.Call(behaviour, methodName, value);
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }

        internal override void Remove()
        {
            base.Remove();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        /// <summary>
        /// Disabling a behaviour calls nothing in this stub, whereas Unity sends OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (value && awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, "OnEnable");
            }
        }

        internal bool running { get { return alive && isEnabled && awoken && gameObject.activeInHierarchy; } }

        internal override Component Copy()
        {
            Behaviour copy = (Behaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This stub returns nothing, whereas Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>The parent's position plus localPosition; the parent's rotation and scale are not applied.</summary>
        public Vector3 position
        {
            get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
            set { localPosition = parentTransform ? value - parentTransform.position : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>
        /// Because rotations here ignore the parent, this matches eulerAngles. In Unity the two
        /// differ under a rotated parent.
        /// </summary>
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }

        /// <summary>Keeps the world position, as Unity's parent setter does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = world;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            float length = direction.magnitude;
            if (length > 1e-6f)
                rotation = Quaternion.Euler(-System.MathF.Asin(direction.y / length) * Mathf.Rad2Deg, System.MathF.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            return new[] { this }.Concat(children.SelectMany(child => child.SelfAndDescendants()));
        }
    }
}
