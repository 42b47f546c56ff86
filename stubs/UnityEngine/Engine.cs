// Stand-in only (no Unity counterpart): the player loop of the engine stand-in. The host and the tests build scenes
// and step frames through it: Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke,
// end-of-frame Destroy and scene loads, on a fixed clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Raised each frame after the Updates (tween and animation stand-ins advance on it).
        public static event Action Tick;
        // Builds the root objects of the named scene; called by every scene load.
        public static Action<string> SceneBuilder;
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Every Debug line (kind: Log, Warning, Error, Exception; text) goes here and, if LogToConsole, to the console.
        public static event Action<string, string> Logged;
        public static bool LogToConsole = true;
        // Unity's Script Execution Order (a project setting): scripts named here run their Start after (positive) or
        // before (negative) the others of the same frame; the host fills it from the scene files ("executionOrder").
        public static readonly Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>();
        internal static void RaiseLogged(string kind, string text) => Logged?.Invoke(kind, text);

        internal const int NoScene = -1, DontDestroyScene = -2;
        internal static Scene sActiveScene = new Scene(0, "");
        static int sSceneCount;

        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<Component> sComponents = new List<Component>();
        static readonly List<Component> sUpdaters = new List<Component>();
        static readonly List<Behaviour> sStartQueue = new List<Behaviour>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<InvokeCall> sInvokes = new List<InvokeCall>();
        static readonly List<Object> sPendingDestroy = new List<Object>();
        static readonly HashSet<Object> sPendingSet = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly List<AsyncOperation> sSceneLoads = new List<AsyncOperation>();
        static readonly List<GameObject> sBuilt = new List<GameObject>();
        static int sBuildDepth;
        static bool sDirty;

        sealed class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public int frame;
            public bool cancelled;
        }

        // ---- frames ----

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            // Update and LateUpdate are the only per-frame messages sent. FixedUpdate, OnGUI and
            // the other messages Unity sends each frame never reach scripts here.
            foreach (Component c in sUpdaters.ToArray())
                if (Runs(c)) Send(c, Msg.Update);
            Raise(Tick);
            RunCoroutines(false);
            RunInvokes();
            foreach (Component c in sUpdaters.ToArray())
                if (Runs(c)) Send(c, Msg.LateUpdate);
            RunCoroutines(true);
            ProcessDestroys();
            ProcessSceneLoads();
            Input.EndFrame();
            PlayerPrefs.Flush();
        }

        static bool Runs(Component c) => !c.mDestroyed && c.mStarted && c is Behaviour b && b.isActiveAndEnabled;

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void RunStarts()
        {
            Behaviour[] queue = sStartQueue.ToArray();
            sStartQueue.Clear();
            // The execution order sorts only Start here, while in Unity it also orders Awake,
            // OnEnable, Update and LateUpdate.
            if (ExecutionOrder.Count > 0)
                queue = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderBy(queue, b => ExecutionOrder.TryGetValue(b.GetType().Name, out int o) ? o : 0));
            foreach (Behaviour b in queue)
            {
                if (b.mDestroyed) continue;
                if (!b.mAwoken || !b.isActiveAndEnabled) { sStartQueue.Add(b); continue; }
                b.mStarted = true;
                Send(b, Msg.Start);
            }
        }

        // Destroys everything (with OnDisable/OnDestroy), the newest objects first (the scene before the boot objects it
        // still calls), clears time, input, scenes, caches and the PlayerPrefs cache.
        public static void Reset()
        {
            GameObject[] all = sObjects.ToArray();
            Array.Reverse(all);
            foreach (GameObject go in all)
                if (!go.mDestroyed && go.transform.mParent == null) DestroyTree(go);
            sObjects.Clear(); sComponents.Clear(); sUpdaters.Clear(); sStartQueue.Clear(); sCoroutines.Clear();
            sInvokes.Clear(); sPendingDestroy.Clear(); sPendingSet.Clear(); sSceneLoads.Clear(); sBuilt.Clear();
            sBuildDepth = 0;
            sActiveScene = new Scene(0, "");
            sSceneCount = 0;
            SceneManager.ClearHandlers();
            Time.ResetClock();
            Input.ResetState();
            Random.InitState(0);
            Application.quitRequested = false;
            Application.lastOpenedURL = null;
            PlayerPrefs.DropCache();
            Resources.ClearCache();
        }

        // ---- building scenes ----

        // Objects created inside build (new GameObject, AddComponent, Instantiate) wait, as a scene being loaded:
        // at the end their art/UI fields get placeholders, then Awake/OnEnable run. Start comes with the next frame.
        public static void Build(Action build)
        {
            sBuildDepth++;
            try { build(); }
            finally
            {
                if (--sBuildDepth == 0) AwakeBuilt();
            }
        }

        static void AwakeBuilt()
        {
            GameObject[] built = sBuilt.ToArray();
            sBuilt.Clear();
            foreach (GameObject go in built)
                if (!go.mDestroyed) Placeholders.Fill(go);
            foreach (GameObject go in built) go.mDormant = false;
            foreach (GameObject go in built)
                if (!go.mDestroyed && go.activeInHierarchy) Propagate(go, true);
        }

        internal static void OnCreated(GameObject go)
        {
            if (sBuildDepth == 0) return;
            go.mDormant = true;
            sBuilt.Add(go);
        }

        // A finished copy (Instantiate) comes alive, or waits for the build around it.
        internal static void GoLive(GameObject root)
        {
            if (sBuildDepth > 0) { sBuilt.Add(root); return; }
            root.mDormant = false;
            if (root.activeInHierarchy) Propagate(root, true);
        }

        // Loads a scene now (the host's first scene): the old scene's objects go, then SceneBuilder, then sceneLoaded.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in sObjects.ToArray())
                if (!go.mDestroyed && go.transform.mParent == null && go.mScene >= 0) DestroyTree(go);
            sActiveScene = new Scene(++sSceneCount, name);
            Build(() => SceneBuilder?.Invoke(name));
            SceneManager.RaiseSceneLoaded(sActiveScene);
            Compact();
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            op.mScene = name;
            op.mStartFrame = Time.frameCount;
            sSceneLoads.Add(op);
        }

        static void ProcessSceneLoads()
        {
            foreach (AsyncOperation op in sSceneLoads.ToArray())
            {
                op.progress = 0.9f;
                if (op.mStartFrame >= Time.frameCount && !op.mSync || !op.allowSceneActivation) continue;
                sSceneLoads.Remove(op);
                LoadScene(op.mScene);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        // A manifest (the prefab format) built as a root object of the active scene: the host's scene files.
        public static GameObject Spawn(string path, string json)
        {
            GameObject template = Prefabs.Build(path, json), go = null;
            Build(() => go = (GameObject)Object.Instantiate(template));
            go.name = template.name;
            DestroyNow(template);
            return go;
        }

        // A link between root objects of the active scene, as a scene file holds it: "Root/path:Component.field" set to
        // value in the form of a manifest's "fields" (DESIGN.md "Prefabs"), its paths from the roots.
        public static void Link(string scene, string spec, JToken value) => Prefabs.SceneLink(scene, spec, value);

        // Root objects of the active scene, then those kept with DontDestroyOnLoad.
        public static GameObject[] RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in sObjects)
                if (!go.mDestroyed && go.transform.mParent == null && go.mScene == sActiveScene.handle) roots.Add(go);
            foreach (GameObject go in sObjects)
                if (!go.mDestroyed && go.transform.mParent == null && go.mScene == DontDestroyScene) roots.Add(go);
            return roots.ToArray();
        }

        // An object by path "Root/Child/Grandchild" from the roots of RootObjects(), active or not. A segment "Name[n]" is
        // the n-th (from 1) object of that name under its parent (among the roots: of the roots); "Name" the first.
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            int[] nth = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++) nth[i] = Nth(ref parts[i]);
            int seen = 0;
            foreach (GameObject root in RootObjects())
            {
                if (root.name != parts[0] || (nth[0] > 0 && ++seen != nth[0])) continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    if (nth[i] == 0)
                    {
                        t = t.Find(parts[i]);
                        continue;
                    }
                    Transform next = null;
                    int n = nth[i];
                    foreach (Transform child in t.mChildren)
                        if (child.name == parts[i] && !child.mDestroyed && --n == 0) { next = child; break; }
                    t = next;
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // The n of a path segment "Name[n]", the segment cut to "Name"; 0 for a segment without it.
        static int Nth(ref string part)
        {
            int open = part.LastIndexOf('[');
            if (open < 0 || !part.EndsWith("]") || !int.TryParse(part.Substring(open + 1, part.Length - open - 2), out int n) || n < 1) return 0;
            part = part.Substring(0, open);
            return n;
        }

        // Unity's SendMessage: calls the method on every component of the object that has it; false if none did.
        public static bool Send(GameObject go, string method, params object[] args)
        {
            bool found = false;
            foreach (Component c in go.mComponents.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), method, args.Length);
                if (m == null || c.mDestroyed) continue;
                found = true;
                Call(c, m, args);
            }
            // A message with no receiver silently gives false. Unity's SendMessage returns nothing
            // and, with its default options, logs an error when no component has the method.
            return found;
        }

        // ---- objects, components, activation ----

        internal static void Register(GameObject go, Component c)
        {
            if (go != null) sObjects.Add(go);
            sComponents.Add(c);
            MethodInfo[] m = Messages(c.GetType());
            if (m[(int)Msg.Update] != null || m[(int)Msg.LateUpdate] != null) sUpdaters.Add(c);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.mGameObject = go;
            go.mComponents.Add(c);
            Register(null, c);
            if (go.activeInHierarchy) Activate(c);
        }

        internal static void Retire(Component c)
        {
            c.mDestroyed = true;
            sDirty = true;
        }

        internal static bool NeedsRectTransform(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType)
                if (b == typeof(RectTransform) || b == typeof(Canvas) || b.Namespace == "UnityEngine.UI") return true;
            return false;
        }

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            // By index: lists only grow until the end of the frame.
            if (type == typeof(GameObject))
            {
                for (int i = 0; i < sObjects.Count; i++)
                    if (!sObjects[i].mDestroyed && sObjects[i].activeInHierarchy) yield return sObjects[i];
                yield break;
            }
            for (int i = 0; i < sComponents.Count; i++)
            {
                Component c = sComponents[i];
                if (!c.mDestroyed && type.IsInstanceOfType(c) && c.mGameObject.activeInHierarchy) yield return c;
            }
        }

        static void Activate(Component c)
        {
            if (c.mDestroyed) return;
            if (!c.mAwoken)
            {
                c.mAwoken = true;
                if (c is Behaviour b) sStartQueue.Add(b);
                Send(c, Msg.Awake);
            }
            if (!c.mLive && !c.mDestroyed && (!(c is Behaviour on) || on.mEnabled) && c.mGameObject.activeInHierarchy)
            {
                c.mLive = true;
                Send(c, Msg.OnEnable);
            }
        }

        static void Deactivate(Component c, bool stopCoroutines)
        {
            if (c.mLive)
            {
                c.mLive = false;
                Send(c, Msg.OnDisable);
            }
            if (stopCoroutines && c is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.mActiveSelf == value || go.mDestroyed) return;
            bool was = go.activeInHierarchy;
            go.mActiveSelf = value;
            ActiveMaybeChanged(go, was);
        }

        internal static void ActiveMaybeChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive) Propagate(go, now);
        }

        static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!active) Deactivate(c, true);
                else if (!go.activeInHierarchy) return;
                else Activate(c);
            }
            foreach (Transform t in go.transform.mChildren.ToArray())
            {
                if (active && !go.activeInHierarchy) return;
                if (t.mGameObject.mActiveSelf && !t.mGameObject.mDormant) Propagate(t.mGameObject, active);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.mEnabled == value) return;
            b.mEnabled = value;
            if (b.mDestroyed || b.mGameObject == null || !b.mGameObject.activeInHierarchy) return;
            if (value) Activate(b);
            else Deactivate(b, false);
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object o)
        {
            if (Object.IsAlive(o) && sPendingSet.Add(o)) sPendingDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.IsAlive(o)) return;
            switch (o)
            {
                case GameObject go:
                    DestroyTree(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    Deactivate(c, true);
                    if (c.mAwoken) Send(c, Msg.OnDestroy);
                    c.mDestroyed = true;
                    c.mGameObject.mComponents.Remove(c);
                    sDirty = true;
                    break;
                default:
                    o.mDestroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.activeInHierarchy) Propagate(go, false);
            SendDestroy(go);
            go.transform.mParent?.mChildren.Remove(go.transform);
            MarkDestroyed(go);
            sDirty = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
                if (c.mAwoken && !c.mDestroyed) Send(c, Msg.OnDestroy);
            foreach (Transform t in go.transform.mChildren.ToArray()) SendDestroy(t.mGameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.mDestroyed = true;
            foreach (Component c in go.mComponents) c.mDestroyed = true;
            foreach (Transform t in go.transform.mChildren) MarkDestroyed(t.mGameObject);
        }

        static void ProcessDestroys()
        {
            while (sPendingDestroy.Count > 0)
            {
                Object[] list = sPendingDestroy.ToArray();
                sPendingDestroy.Clear();
                sPendingSet.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            Compact();
        }

        static void Compact()
        {
            if (!sDirty) return;
            sDirty = false;
            sObjects.RemoveAll(o => o.mDestroyed);
            sComponents.RemoveAll(c => c.mDestroyed);
            sUpdaters.RemoveAll(c => c.mDestroyed);
            sStartQueue.RemoveAll(c => c.mDestroyed);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            sCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in sCoroutines)
                if (co.mOwner == (object)owner) co.mDone = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.mDone)
            {
                IEnumerator top = co.mStack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.mDone = true;
                    break;
                }
                if (co.mDone) break;
                if (!more)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0) co.mDone = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    co.mStack.Push(inner);
                    continue;
                }
                co.mWait = y;
                co.mWaitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.mResumeTime = Time.sTime + w.mSeconds;
                return;
            }
            // Those waiting for this one (yield return StartCoroutine(...)) go on at once.
            foreach (Coroutine other in sCoroutines.ToArray())
                if (other.mWait == co && !other.mDone && Object.IsAlive(other.mOwner) && other.mOwner.gameObject.activeInHierarchy)
                    Advance(other);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.mWait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.mWaitFrame) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.sTime + 1e-4 >= co.mResumeTime;
                case Coroutine other: return other.mDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
            {
                if (co.mDone) continue;
                if (!Object.IsAlive(co.mOwner) || !co.mOwner.gameObject.activeInHierarchy) { co.mDone = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            if (repeatRate >= 0f && repeatRate <= 0.00001f)
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            if (FindMethod(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            sInvokes.Add(new InvokeCall { owner = owner, method = method, due = Time.sTime + time, rate = repeatRate, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeCall ic in sInvokes)
                if (ic.owner == (object)owner && (method == null || ic.method == method)) ic.cancelled = true;
            sInvokes.RemoveAll(ic => ic.cancelled);
        }

        static void RunInvokes()
        {
            foreach (InvokeCall ic in sInvokes.ToArray())
            {
                if (ic.cancelled) continue;
                if (!Object.IsAlive(ic.owner)) { ic.cancelled = true; continue; }
                if (Time.frameCount <= ic.frame || Time.sTime + 1e-4 < ic.due) continue;
                if (ic.rate > 0f) ic.due += ic.rate;
                else ic.cancelled = true;
                Call(ic.owner, FindMethod(ic.owner.GetType(), ic.method, 0), null);
            }
            sInvokes.RemoveAll(ic => ic.cancelled);
        }

        // ---- messages by reflection ----

        enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy }
        static readonly string[] sMsgNames = Enum.GetNames(typeof(Msg));
        static readonly Dictionary<Type, MethodInfo[]> sMessages = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] Messages(Type t)
        {
            if (!sMessages.TryGetValue(t, out MethodInfo[] m))
            {
                m = new MethodInfo[sMsgNames.Length];
                for (int i = 0; i < m.Length; i++) m[i] = FindMethod(t, sMsgNames[i], 0);
                sMessages[t] = m;
            }
            return m;
        }

        // The most derived method of that name and parameter count, public or not.
        internal static MethodInfo FindMethod(Type t, string name, int parameters)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        static void Send(Component c, Msg msg)
        {
            MethodInfo m = Messages(c.GetType())[(int)msg];
            if (m == null) return;
            object result = Call(c, m, null);
            if (msg == Msg.Start && result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        // Exceptions from scripts are logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
