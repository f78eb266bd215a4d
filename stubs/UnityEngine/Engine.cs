// Stand-in for the Unity engine: the player loop that Unity runs and the calls the host uses to run
// it. A scene is built between BeginScene and EndScene (no Awake until it is complete, as a loaded
// Unity scene); Frame runs one frame: Start, FixedUpdate, Update, coroutines, then the Destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        /// <summary>
        /// Only these eight messages ever reach scripts in this stub. Unity also sends others, such
        /// as the collision and trigger messages, OnGUI and OnApplicationQuit, which are never
        /// called here.
        /// </summary>
        private static readonly string[] messages = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };

        public static bool Loading { get; private set; }

        // Set by SceneManager.LoadScene and Application.Quit; the host acts on them after a frame.
        public static int? RequestedScene { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        // Every live scene object, in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToArray(); }
        }

        // A new run of the program: time starts at 0, no key is held, the quality is the default
        // and no ad is ready.
        public static void StartApplication()
        {
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.ReleaseAll();
            QualitySettings.SetQualityLevel(2);
            UnityEngine.Advertisements.Advertisement.SetReadyForTest(false, UnityEngine.Advertisements.ShowResult.Failed);
            Log.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
        }

        // Destroys everything at once and starts a new scene; nothing wakes until EndScene.
        public static void BeginScene()
        {
            // Every object is dropped here without OnDisable or OnDestroy, and no object survives
            // the new scene. Unity sends both messages when it unloads a scene and keeps objects
            // marked with DontDestroyOnLoad.
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            RequestedScene = null;
            QuitRequested = false;
            Loading = true;
        }

        // The scene is complete: every active object gets Awake and OnEnable, in creation order.
        public static void EndScene()
        {
            Loading = false;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
        }

        // Makes a template object: it takes no part in the scene until it is instantiated.
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            MarkAsset(go);
            foreach (Type t in components)
            {
                go.AddComponent(t);
            }
            return go;
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // A host command runs where Unity would handle input, inside a frame's Update, so what
            // it destroyed is gone before this frame's FixedUpdate.
            FlushDestroyQueue();
            RunStarts();
            // FixedUpdate runs exactly once per Frame in this stub, whatever deltaTime is. Unity
            // runs it on the fixed timestep, so one frame can run it several times or not at all.
            Broadcast("FixedUpdate");
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            FlushDestroyQueue();
            Input.EndFrame();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                return;
            }
            behaviours.Add(b);
            if (!Loading && c.gameObject.activeInHierarchy)
            {
                Awake(b);
                if (b.enabledField)
                {
                    Enable(b);
                }
            }
        }

        internal static void RegisterClone(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is Behaviour b)
                {
                    behaviours.Add(b);
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed)
                {
                    Awake(b);
                    if (b.enabledField && go.activeInHierarchy)
                    {
                        Enable(b);
                    }
                }
            }
        }

        private static void Awake(Behaviour b)
        {
            if (b.awoken)
            {
                return;
            }
            b.awoken = true;
            Send(b, "Awake");
        }

        private static void Enable(Behaviour b)
        {
            if (b.onEnableCalled)
            {
                return;
            }
            b.onEnableCalled = true;
            Send(b, "OnEnable");
        }

        private static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled)
            {
                return;
            }
            b.onEnableCalled = false;
            Send(b, "OnDisable");
        }

        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            CollectActive(root, list);
            return list;
        }

        private static void CollectActive(GameObject go, List<GameObject> list)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectActive(child.gameObject, list);
            }
        }

        // Compares the subtree's active objects before and after a change and runs the messages
        // that Unity sends on activation and deactivation.
        internal static void ActivationChanged(GameObject root, List<GameObject> before)
        {
            if (Loading)
            {
                return;
            }
            List<GameObject> after = ActiveSubtree(root);
            HashSet<GameObject> wasActive = new HashSet<GameObject>(before);
            HashSet<GameObject> isActive = new HashSet<GameObject>(after);
            foreach (GameObject go in before)
            {
                if (!isActive.Contains(go))
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is Behaviour b)
                        {
                            if (b is MonoBehaviour mb)
                            {
                                StopCoroutines(mb);
                            }
                            Disable(b);
                        }
                    }
                }
            }
            foreach (GameObject go in after)
            {
                if (!wasActive.Contains(go) && go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Loading || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabledField)
            {
                Awake(b);
                Enable(b);
            }
            else
            {
                Disable(b);
            }
        }

        private static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (!b.started && b.awoken && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        Send(b, "Start");
                        again = true;
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled && Method(b.GetType(), message) != null)
                {
                    Send(b, message);
                }
            }
        }

        private static MethodInfo Method(Type type, string message)
        {
            Dictionary<string, MethodInfo> map;
            if (!messageCache.TryGetValue(type, out map))
            {
                map = new Dictionary<string, MethodInfo>();
                foreach (string m in messages)
                {
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        MethodInfo mi = t.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (mi != null)
                        {
                            map[m] = mi;
                            break;
                        }
                    }
                }
                messageCache[type] = map;
            }
            MethodInfo found;
            map.TryGetValue(message, out found);
            return found;
        }

        private static void Send(Behaviour b, string message)
        {
            MethodInfo mi = Method(b.GetType(), message);
            if (mi == null)
            {
                return;
            }
            try
            {
                object result = mi.Invoke(b, null);
                if (result is IEnumerator routine && b is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.finished = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.finished = true;
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                ReportException(e);
                more = false;
            }
            if (!more)
            {
                c.finished = true;
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Any yielded value other than WaitForSeconds resumes as soon as Time.time reaches the
            // current time; this includes null, WaitForEndOfFrame, a Coroutine and a nested
            // IEnumerator. So a routine started during this frame's Update steps again in the same
            // frame's RunCoroutines. Unity resumes yield null on the next frame, resumes
            // WaitForEndOfFrame after rendering and waits for a yielded Coroutine or nested
            // routine to finish.
            c.resumeAt = wait != null ? Time.time + wait.seconds : Time.time;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (Time.time >= c.resumeAt)
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyQueued)
            {
                return;
            }
            obj.destroyQueued = true;
            destroyQueue.Add(obj);
        }

        // Runs the queued Destroy calls, as Unity does at the end of a frame.
        public static void FlushDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    if (obj is GameObject go)
                    {
                        DestroyNow(go);
                    }
                    else if (obj is Component c && !(c is Transform))
                    {
                        DestroyComponent(c);
                    }
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            bool wasActive = go.activeInHierarchy;
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    if (b is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }
                    if (wasActive)
                    {
                        Disable(b);
                    }
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                    behaviours.Remove(b);
                }
                c.destroyed = true;
            }
            Transform parent = go.transform.parentField;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
                // Destroying a single behaviour in this stub sends OnDisable but never OnDestroy.
                // Unity also sends OnDestroy to a destroyed script that had been awoken.
                Disable(b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        public static void ReportException(Exception e)
        {
            Errors.Add(e);
            Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Write(string line)
        {
            Log.Add(line);
        }
    }
}
