// Stand-in for the Unity engine API (UnityEngine, UnityEngine.SceneManagement): the frame loop,
// message calls, coroutines, Invoke, deferred Destroy, scene loading and the host surface (Host),
// written from the callers' needs; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Routine routine;

        internal Coroutine(Routine routine) => this.routine = routine;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Game code cannot derive from this class, because KeepWaiting is internal and abstract.
    /// Unity's CustomYieldInstruction exposes a public abstract keepWaiting property for scripts to
    /// override, and it implements IEnumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        internal abstract bool KeepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        internal override bool KeepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;

        internal AsyncOperation(int sceneIndex) => this.sceneIndex = sceneIndex;

        public float progress { get; internal set; }

        /// <summary>
        /// isDone cannot be read from game code here. In Unity, AsyncOperation.isDone is public,
        /// and the class also has allowSceneActivation, priority and a completed event.
        /// </summary>
        internal bool isDone { get; set; }
    }

    internal sealed class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool done;
        internal object wait;       // what the last yield returned
        internal double due;        // WaitForSeconds: the Time.now to resume at
        internal int frame;         // the first frame it may resume in
    }

    internal sealed class PendingInvoke
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();    // creation order
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int pendingLoad = -1;
        internal static bool building;     // a scene builder runs: what it makes wakes after it returns
        const double Epsilon = 1e-6;

        // ---- messages ----

        // A method of that name with no parameter (preferred) or one, at any access level, on the type or a base.
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && count <= 1 && !m.IsGenericMethodDefinition && (found == null || count == 0))
                        found = m;
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        // Calls the message if the component has it; an exception is reported and the loop goes on.
        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
                return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                object result = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e, c, name);
            }
            return true;
        }

        // Like Unity's console: the exception, the method and object it came from, the top of the stack.
        static void Report(Exception e, Component c, string method)
        {
            string where = c.GetType().Name + "." + method + " on '" + (c.owner is null ? "?" : c.owner.objectName) + "'";
            var trace = new List<string>();
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (!line.Contains("System.Reflection.") && !line.Contains("UnityEngine.Engine.") && trace.Count < 4)
                    trace.Add(line.TrimEnd());
            }
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")\n" + string.Join("\n", trace));
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabledField;

        // Awake (first time) then OnEnable, for a component of an object active in the hierarchy.
        internal static void Wake(Component c)
        {
            if (building || c.destroyed)
                return;
            if (!c.awakened)
            {
                c.awakened = true;
                Send(c, "Awake");
            }
            if (!c.onEnabled && !c.destroyed && Enabled(c) && c.owner.activeInHierarchy)
            {
                c.onEnabled = true;
                Send(c, "OnEnable");
            }
        }

        // After the activeSelf or the parent of `go` changed: wake or put to sleep what changed.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
                Activate(go);
            else if (wasActive && !now)
                Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (building)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.owner.activeInHierarchy)
                    Activate(child.owner);
            }
        }

        // `go` has just become inactive in the hierarchy: OnDisable; its coroutines and Invokes stop.
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.onEnabled)
                {
                    c.onEnabled = false;
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour mb)
                    StopAll(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.owner.activeSelfField)
                    Deactivate(child.owner);
            }
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Routine r in routines)
                r.done |= r.owner == mb;
            invokes.RemoveAll(p => ReferenceEquals(p.owner, mb));
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.destroyed)
                destroys.Add((obj, Time.now + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                MarkDestroyed(go);
                go.transform.Link(null);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c.onEnabled)
                {
                    c.onEnabled = false;
                    Send(c, "OnDisable");
                }
                MarkDestroyed(c);
                c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(Component c)
        {
            if (c.awakened)
                Send(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
                StopAll(mb);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components.ToArray())
                MarkDestroyed(c);
            foreach (Transform child in go.transform.children.ToArray())
                MarkDestroyed(child.owner);
        }

        static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentField is null)
                    DestroyNow(go);
            }
        }

        static void RunDestroys()
        {
            // A few passes, for objects that OnDestroy itself destroys.
            for (int pass = 0; pass < 10; pass++)
            {
                List<(Object obj, double due)> due = destroys.FindAll(d => d.due <= Time.now + Epsilon);
                if (due.Count == 0)
                    return;
                destroys.RemoveAll(d => d.due <= Time.now + Epsilon);
                foreach ((Object obj, double _) in due)
                    DestroyNow(obj);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine(r);
        }

        // Runs the body to its next yield and notes what it waits for.
        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e, r.owner, "coroutine " + r.body.GetType().Name);
                more = false;
            }
            if (!more || r.done)
            {
                r.done = true;
                return;
            }
            object y = r.body.Current;
            r.frame = Time.frameCount + 1;
            if (y is WaitForSeconds w)
                r.due = Time.now + w.seconds;
            else if (y is IEnumerator nested)
                y = StartRoutine(r.owner, nested);      // runs at once; this one waits for its end
            r.wait = y;
        }

        static bool Ready(Routine r)
        {
            if (Time.frameCount < r.frame)
                return false;
            switch (r.wait)
            {
                case WaitForSeconds _:
                    return Time.now >= r.due - Epsilon;
                case CustomYieldInstruction custom:
                    return !custom.KeepWaiting;
                case Coroutine co:
                    return co.routine.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;        // null or anything else: one frame
            }
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.done)
                    continue;
                try
                {
                    if (Ready(r))
                        Step(r);
                }
                catch (Exception e)     // from a WaitUntil predicate
                {
                    Report(e, r.owner, "coroutine " + r.body.GetType().Name);
                    r.done = true;
                }
            }
            routines.RemoveAll(r => r.done);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToArray())
            {
                if (Time.now < p.due - Epsilon || !invokes.Remove(p))
                    continue;
                if (!p.owner.destroyed && !Send(p.owner, p.method))
                    Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.method + " couldn't be called.");
            }
        }

        // ---- the frame ----

        // Sends `message` to the enabled components of live objects, after Start for those not
        // started yet (with a null message, only the pending Starts).
        static void Broadcast(string message)
        {
            foreach (GameObject go in GameObject.Live())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !c.awakened || !Enabled(c) || !go.activeInHierarchy)
                        continue;
                    if (!c.started)
                    {
                        c.started = true;
                        Send(c, "Start");
                        if (c.destroyed || !Enabled(c) || !go.activeInHierarchy)
                            continue;
                    }
                    if (message != null)
                        Send(c, message);
                }
            }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            float scaled = dt * Time.timeScale;
            Time.deltaTime = scaled;
            Time.now += scaled;
            Broadcast(null);
            Time.fixedAccumulated += scaled;
            float step = Time.fixedDeltaTime;
            // The number of fixed steps in one frame has no cap, so a large dt runs FixedUpdate
            // and physics that many times. Unity limits this catch-up with Time.maximumDeltaTime.
            while (step > 0f && Time.fixedAccumulated >= step - 1e-6f)
            {
                Time.fixedAccumulated -= step;
                Time.deltaTime = step;      // as in Unity, deltaTime reads the fixed step in FixedUpdate
                Broadcast("FixedUpdate");
                Physics.FixedStep(step);
            }
            Time.deltaTime = scaled;
            Broadcast("Update");
            RunRoutines();
            RunInvokes();
            Broadcast("LateUpdate");
            Physics.Step();
            // These messages are sent after LateUpdate to every object with an enabled Animator,
            // and OnAnimatorIK always gets layer 0. In Unity they come in the animation step
            // between Update and LateUpdate, and OnAnimatorIK is called only for layers that have
            // an IK pass.
            foreach (GameObject go in GameObject.Live())
            {
                if (go.GetComponent<Animator>() is Animator animator && animator.enabled)
                {
                    go.SendMessageInternal("OnAnimatorMove");
                    go.SendMessageInternal("OnAnimatorIK", 0);
                }
            }
            RunDestroys();
            RunLoads();
        }

        // ---- scenes ----

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestLoad(int index) => pendingLoad = index;

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            var op = new AsyncOperation(index);
            loading.Add(op);
            return op;
        }

        // An async load reads 0.3, 0.6, 0.9 over three frames (0.9 is Unity's cap), then loads.
        static void RunLoads()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                // Progress always rises to 0.9 over three frames, and the load then goes ahead in
                // the fourth. Unity holds an async load at 0.9 while allowSceneActivation is
                // false, and this AsyncOperation offers no such property.
                if (op.progress < 0.9f - 1e-4f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                loading.Remove(op);
                LoadNow(op.sceneIndex);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
            }
        }

        // Destroys every object of the scene, runs the builder, then wakes what it made, as a scene
        // is loaded whole before its Awake/OnEnable calls.
        internal static void LoadNow(int index)
        {
            DestroyAll();
            destroys.Clear();
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentField is null && go.activeInHierarchy)
                    Activate(go);
            }
        }

        internal static void Reset()
        {
            building = false;
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
                DestroyAll();       // again for anything made by OnDisable/OnDestroy
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            loading.Clear();
            pendingLoad = -1;
            Time.Reset();
            Input.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Clear();
        }
    }

    public static class Host
    {
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool QuitRequested { get; internal set; }

        // The build index is the registration order; registering a name again replaces its builder.
        public static void RegisterScene(string name, Action build)
        {
            int index = Engine.SceneIndex(name);
            if (index >= 0)
                Engine.scenes[index] = (name, build);
            else
                Engine.scenes.Add((name, build));
        }

        public static void LoadScene(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0)
                throw new ArgumentException("No scene registered as '" + name + "'.");
            Engine.LoadNow(index);
        }

        public static void Frame(float deltaTime = 1f / 60f) => Engine.Frame(deltaTime);

        public static void Reset()
        {
            Engine.Reset();
            QuitRequested = false;
            OpenedUrls.Clear();
        }

        // A prefab: an asset outside the scene. It is an active child of an inactive holder, so it never
        // wakes, and Instantiate gives an active scene object. It goes with the scene that made it.
        public static GameObject NewPrefab(string name)
        {
            if (prefabHolder == null)
            {
                prefabHolder = new GameObject("Prefabs");
                prefabHolder.SetActive(false);
            }
            GameObject prefab = new GameObject(name);
            prefab.transform.parent = prefabHolder.transform;
            return prefab;
        }

        static GameObject prefabHolder;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This struct has no members. Unity's Scene carries name, path, buildIndex, isLoaded and the
    /// root-object queries.
    /// </summary>
    public struct Scene
    {
    }

    public class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = Check(Engine.SceneIndex(sceneName), "'" + sceneName + "'");
            if (index >= 0)
                Engine.RequestLoad(index);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Check(Engine.SceneIndex(sceneName), "'" + sceneName + "'");
            return index < 0 ? null : Engine.RequestLoadAsync(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            int index = Check(sceneBuildIndex < Engine.scenes.Count ? sceneBuildIndex : -1, "with build index " + sceneBuildIndex);
            return index < 0 ? null : Engine.RequestLoadAsync(index);
        }

        static int Check(int index, string what)
        {
            if (index < 0)
                Debug.LogError("Scene " + what + " couldn't be loaded because it has not been added to the build settings.");
            return index;
        }
    }
}
