// Stand-in for the Unity engine API (UnityEngine): Object, Component, Behaviour, MonoBehaviour,
// ScriptableObject and GameObject, written from the callers' needs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objectName = "";

        // A component's name is its GameObject's name.
        public string name
        {
            get => this is Component c && !(c.owner is null) ? c.owner.objectName : objectName;
            set
            {
                if (this is Component c && !(c.owner is null))
                    c.owner.objectName = value;
                else
                    objectName = value;
            }
        }

        // Unity's null: a destroyed object equals null; two live objects are equal only if they are one.
        static bool Same(Object a, Object b)
        {
            if (a is null)
                return b is null || b.destroyed;
            if (b is null)
                return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static implicit operator bool(Object exists) => !Same(exists, null);

        public static bool operator ==(Object x, Object y) => Same(x, y);

        public static bool operator !=(Object x, Object y) => !Same(x, y);

        public override bool Equals(object other) => other is Object o ? Same(this, o) : other is null && destroyed;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            return found.Length > 0 ? (T)found[0] : null;
        }

        // Active objects only. The array's element type is `type`, so `... as Light[]` works.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.Live())
                found.AddRange(go.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed));
            var result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awakened;     // Awake has run
        internal bool started;      // Start has run
        internal bool onEnabled;    // OnEnable has run, and OnDisable not since

        public Transform transform => owner?.transform;

        public GameObject gameObject => owner;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        public bool CompareTag(string tag) => owner.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value)
                    return;
                enabledField = value;
                if (!awakened || destroyed || Engine.building || !owner.activeInHierarchy || onEnabled == value)
                    return;
                onEnabled = value;
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => enabledField && !destroyed && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (destroyed || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartRoutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Routine r in Engine.routines)
                r.done |= r.owner == this && ReferenceEquals(r.body, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null) && routine.routine.owner == this)
                routine.routine.done = true;
        }

        // Unity stops here only coroutines started by StartCoroutine(string), which src never calls
        // (it starts every coroutine with an IEnumerator), so this stops nothing, as in Unity.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines() => Engine.StopAll(this);

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new PendingInvoke { owner = this, method = methodName, due = Time.now + time });
        }

        public void CancelInvoke() => Engine.invokes.RemoveAll(p => p.owner == this);

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(p => p.owner == this && p.method == methodName);

        public bool IsInvoking(string methodName) => Engine.invokes.Exists(p => p.owner == this && p.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();   // Transform first
        internal bool activeSelfField = true;
        Transform transformField;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            objectName = name ?? "";
            transformField = rect ? new RectTransform() : new Transform();
            transformField.owner = this;
            components.Add(transformField);
            Engine.objects.Add(this);
        }

        public Transform transform => transformField;

        /// <summary>
        /// Any number is kept here, while Unity takes only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy => activeSelfField && (transformField.parentField is null || transformField.parentField.owner.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value || destroyed)
                return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                    return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformField; !(t is null); t = t.parentField)
            {
                if (t.owner.activeInHierarchy && t.owner.GetComponent<T>() is T found)
                    return found;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found, true);
            return found.Count > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found, false);
            return found.ToArray();
        }

        // Depth first, this object first, active objects only (Unity's includeInactive = false).
        static void Collect<T>(GameObject go, List<T> found, bool firstOnly)
        {
            if (!go.activeInHierarchy || (firstOnly && found.Count > 0))
                return;
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed && !(firstOnly && found.Count > 0))
                    found.Add(t);
            }
            foreach (Transform child in go.transformField.children)
                Collect(child.owner, found, firstOnly);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(c => need.type.IsInstanceOfType(c) && !c.destroyed))
                    AddComponent(need.type);
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                // A UI object's RectTransform takes the place of its Transform.
                if (type == typeof(RectTransform) && !(transformField is RectTransform))
                    transformField = transformField.ReplaceWith(new RectTransform());
                return transformField;
            }
            Component added = Attach(type);
            Cloner.Fill(added, type, 0);
            if (activeInHierarchy)
                Engine.Wake(added);
            return added;
        }

        // Creates and attaches a component without any message (Instantiate wakes it later).
        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Live().Find(go => go.tag == tag);

        // Not destroyed and active in the hierarchy, in creation order.
        internal static List<GameObject> Live() => Engine.objects.FindAll(go => !go.destroyed && go.activeInHierarchy);

        internal void SendMessageInternal(string method, object arg = null)
        {
            if (destroyed)
                return;
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed)
                    Engine.Send(c, method, arg);
            }
        }
    }
}
