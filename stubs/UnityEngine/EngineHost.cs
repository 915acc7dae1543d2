// Stand-in for the Unity player itself: the scene list, the frame loop (lifecycle messages, coroutines, Invoke,
// end-of-frame destroys and scene loads) and the simulated clock. The host (example, tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        sealed class SceneEntry
        {
            public int index;
            public string name;
            public Action builder;
        }

        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double at;
        }

        sealed class PendingDestroy
        {
            public Object target;
            public double at;
        }

        static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<WWW> requests = new List<WWW>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static SceneEntry activeScene;
        static SceneEntry pendingLoad;
        static bool building;
        static double fixedTime;
        static int step;
        internal static double time;
        internal static double levelLoadTime;
        internal static int frameCount;

        public static Action<string> Log = Console.WriteLine;

        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            scenes.RemoveAll(s => s.index == buildIndex || s.name == name);
            scenes.Add(new SceneEntry { index = buildIndex, name = name, builder = builder });
        }

        public static void Reset()
        {
            foreach (GameObject go in SceneObjects())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            requests.Clear();
            pressed.Clear();
            down.Clear();
            activeScene = null;
            pendingLoad = null;
            building = false;
            time = 0;
            fixedTime = 0;
            levelLoadTime = 0;
            frameCount = 0;
            step = 0;
            Time.timeScale = 1f;
            PlayerPrefs.Load();
            Random.Seed();
            WWW.ReadBaseUrl();
        }

        public static void LoadScene(int buildIndex)
        {
            SceneEntry s = scenes.Find(e => e.index == buildIndex);
            if (s == null)
            {
                throw new ArgumentException("No scene registered at build index " + buildIndex);
            }
            Load(s);
        }

        public static void Step()
        {
            WaitForRequests();
            step++;
            frameCount++;
            HashSet<KeyCode> swap = down;
            down = pressed;
            pressed = swap;
            pressed.Clear();
            // Each frame here lasts Time.FrameLength times timeScale, unlike Unity, where a
            // frame's delta time follows the real time the frame took.
            double dt = Time.FrameLength * (double)Time.timeScale;
            RunStarts();
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
            {
                fixedTime -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            // Only FixedUpdate and Update go out each frame in this stub; Unity also sends
            // LateUpdate after Update and coroutines, and no script receives it here.
            CallAll("Update");
            RunCoroutines();
            RunInvokes();
            RunDestroys();
            if (pendingLoad != null)
            {
                SceneEntry s = pendingLoad;
                pendingLoad = null;
                Load(s);
                levelLoadTime = time + dt;
            }
            time += dt;
            down.Clear();
        }

        public static void Run(float seconds)
        {
            // While time stands still (timeScale 0) the frames count as if it ran.
            for (double left = seconds; left > 1e-6; left -= Time.FrameLength * (Time.timeScale > 0f ? Time.timeScale : 1f))
            {
                Step();
            }
        }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void MakePrefab(GameObject go)
        {
            MarkPrefab(go);
            go.transform.SetParentRaw(null);
        }

        static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            roots.Remove(go);
            foreach (Component c in go.components)
            {
                behaviours.Remove(c as MonoBehaviour);
            }
            foreach (Transform child in go.transform)
            {
                MarkPrefab(child.gameObject);
            }
        }

        public static IEnumerable<GameObject> SceneRoots
        {
            get { return roots.ToArray(); }
        }

        // ---- scenes ----

        internal static string ActiveSceneName { get { return activeScene == null ? "" : activeScene.name; } }
        internal static int ActiveSceneIndex { get { return activeScene == null ? -1 : activeScene.index; } }

        internal static void RequestLoad(int index, string name)
        {
            SceneEntry s = scenes.Find(e => name == null ? e.index == index : e.name == name);
            if (s == null)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingLoad = s;
        }

        static void Load(SceneEntry s)
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            destroys.Clear();
            activeScene = s;
            levelLoadTime = time;
            building = true;
            try
            {
                s.builder();
            }
            catch (Exception e)
            {
                Report(e);
            }
            building = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.gameObject.activeInHierarchy)
                {
                    Awaken(mb);
                }
            }
        }

        // ---- objects ----

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        // Every object of the scene, active or not, parents before children, in hierarchy order.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                Collect(root, all);
            }
            return all;
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, all);
            }
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        // Awake for the components of an object (and its children) that has come alive.
        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    Awaken((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform)
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (building || mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                // Only Awake is sent here; Unity follows Awake with OnEnable for an enabled
                // script, and no script gets OnEnable in this stub.
                Message(mb, "Awake");
            }
        }

        /// <summary>
        /// A deactivated object's scripts only lose their coroutines here; Unity also sends them
        /// OnDisable, which this stub never sends.
        /// </summary>
        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform)
            {
                Deactivated(child.gameObject);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            destroys.Add(new PendingDestroy { target = obj, at = time + t });
        }

        static void RunDestroys()
        {
            while (true)
            {
                PendingDestroy due = destroys.Find(d => d.at <= time + 1e-6);
                if (due == null)
                {
                    return;
                }
                destroys.Remove(due);
                DestroyNow(due.target);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform)
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Transform))
                    {
                        DestroyNow(c);
                    }
                }
                go.destroyed = true;
                go.transform.destroyed = true;
                go.transform.SetParentRaw(null);
                return;
            }
            if (obj is Transform)
            {
                if (!((Transform)obj).gameObject.destroyed)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                }
                return;
            }
            MonoBehaviour mb = obj as MonoBehaviour;
            if (mb != null)
            {
                // A destroyed script gets no OnDestroy message in this stub, unlike Unity, which
                // sends OnDestroy to the scripts of objects that had been active.
                StopCoroutines(mb);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            obj.destroyed = true;
            Component comp = obj as Component;
            if (comp != null)
            {
                comp.gameObject.components.Remove(comp);
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0))
                    {
                        found = m;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return null;
        }

        internal static void Report(Exception e)
        {
            Log("Exception: " + e);
        }

        static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m != null && m.GetParameters().Length == 0)
            {
                // Any message whose method returns an IEnumerator runs on as a coroutine here,
                // Awake and Update included, whereas Unity runs Start that way but not Awake or
                // Update.
                IEnumerator routine = Call(mb, m, null) as IEnumerator;
                if (routine != null && !mb.destroyed)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.started && Live(mb))
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
        }

        static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Live(mb))
                {
                    Message(mb, name);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Invocation { target = mb, method = method, at = time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(i => i.target == (object)mb && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > time + 1e-6 || !invokes.Contains(i))
                {
                    continue;
                }
                invokes.Remove(i);
                if (i.target.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(i.target.GetType(), i.method);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                Call(i.target, m, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (Coroutine waiter in coroutines.ToArray())
                {
                    if (waiter.waitingOn == co && !waiter.done && !waiter.owner.destroyed)
                    {
                        Advance(waiter);
                    }
                }
                return;
            }
            object current = co.routine.Current;
            co.waitingOn = current;
            co.step = step;
            if (current is WaitForSeconds)
            {
                co.resumeAt = time + ((WaitForSeconds)current).seconds;
            }
            else if (current is IEnumerator)
            {
                co.waitingOn = StartCoroutine(co.owner, (IEnumerator)current);
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.waitingOn;
            if (w is WaitForSeconds)
            {
                return time + 1e-6 >= co.resumeAt;
            }
            if (w is WaitUntil)
            {
                return ((WaitUntil)w).predicate();
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is WWW)
            {
                return ((WWW)w).isDone;
            }
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (co.step >= step)
                {
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        // ---- input and requests ----

        internal static bool KeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        static void WaitForRequests()
        {
            foreach (WWW w in requests.ToArray())
            {
                w.Wait();
            }
            requests.Clear();
        }
    }
}
