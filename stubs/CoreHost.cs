// Stand-in for the engine's player loop: the host side that example/ and the tests use to register scenes
// built in code, load them, run frames, send keys and quit. It sends the engine's messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static partial class Host
    {
        // The engine's script execution order: these wake (and tick) before other scripts of a scene.
        static readonly string[] executionOrder =
        {
            "SoundManager", "MusicThemePlayer", "CursorManager", "LocalizationManager", "ProfileManager",
            "SceneStateManager", "SceneUIManager", "InventoryManager", "HintManager",
        };
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string pendingLoad;
        internal static bool building;

        internal static int frameCount { get; private set; }
        public static bool running { get; private set; } = true;

        /// <summary>Registers a scene: build creates its objects (their Awake runs once it returns).
        /// "*" builds every name not registered (Application.loadedLevelName tells which).</summary>
        public static void Register(string scene, Action build) { if (!scenes.ContainsKey(scene)) sceneNames.Add(scene); scenes[scene] = build; }
        public static void Start(string firstScene) { running = true; LoadNow(firstScene); FlushDestroys(); }
        public static string dataPath { get => Application.dataPath; set => Application.dataPath = value; }
        public static string prefsPath { get => PlayerPrefs.path; set { PlayerPrefs.path = value; PlayerPrefs.Forget(true); } }

        /// <summary>A prefab: an object outside every scene (no messages) that Instantiate copies.
        /// Parent its children before adding their components.</summary>
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name);
            roots.Remove(g);
            g.isAsset = true;
            return g;
        }
        public static Sprite Sprite(string name, int width = 4, int height = 4) => new Sprite(Texture(name, width, height));
        public static Texture2D Texture(string name, int width = 4, int height = 4) => new Texture2D(width, height) { name = name };

        public static void Key(KeyCode key) => pendingKeys.Add(key);
        public static void Quit() => Application.Quit();

        static partial void ProcessPointer();
        static partial void ResetPointer();
        static partial void ReleasePointer();

        /// <summary>
        /// Time moves by a fixed dt per frame, not by the wall clock as in Unity: Run(1) plays 30
        /// frames of 1/30 s, and the 1e-4 margin keeps float rounding from adding a 31st.
        /// </summary>
        public static void Run(float seconds, float dt = 1 / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f && running; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 1 / 30f)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            // A key sent with Key appears only in keysUp, for exactly the next frame; it is
            // cleared at that frame's end.
            Input.keysUp.UnionWith(pendingKeys);
            pendingKeys.Clear();
            ProcessPointer();
            foreach (var c in Live()) if (!c.started && Ticks(c)) { c.started = true; Send(c, "Start"); }
            foreach (var c in Live()) if (c.started && Ticks(c)) Send(c, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.lastFrame != frameCount && !(co.wait is WaitForEndOfFrame)
                    && Time.time >= co.resumeAt - 1e-5f && !(co.wait is Coroutine w && !w.done))
                    Step(co);
            foreach (var c in Live()) if (c.started && Ticks(c)) Send(c, "LateUpdate");
            ReleasePointer();
            foreach (var co in coroutines.ToArray()) if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
            foreach (var inv in invokes.ToArray())
                if (inv.at <= Time.time + 1e-5f) { invokes.Remove(inv); if (inv.owner) Send(inv.owner, inv.method); }
            FlushDestroys();
            if (pendingLoad != null) { var s = pendingLoad; pendingLoad = null; LoadNow(s); FlushDestroys(); }
            Input.keysUp.Clear();
            Input.mouseDown = false;
        }

        /// <summary>Tests: drops every object, timer, scene and (unless kept) the saved prefs, as a new run.</summary>
        public static void Reset(bool keepPrefs = false)
        {
            foreach (var g in roots.ToArray()) foreach (var o in g.Subtree()) Kill(o);
            roots.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear(); pendingKeys.Clear();
            scenes.Clear(); sceneNames.Clear();
            pendingLoad = null; running = true; frameCount = 0;
            Time.time = 0; Time.deltaTime = 0;
            Input.keysUp.Clear(); Input.mouseDown = false; Input.mousePosition = Vector3.zero;
            UnityEngine.Random.rng = new System.Random(1);
            Screen.Reset();
            Cursor.texture = null;
            Debug.errors.Clear();
            Application.level = "";
            PlayerPrefs.Forget(keepPrefs);
            ResetPointer();
        }

        internal static void QuitNow()
        {
            foreach (var c in Live()) if (c.go.activeInHierarchy) Send(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            running = false;
        }

        /// <summary>Every live scene object, pre-order, roots in creation order: later is in front.</summary>
        internal static IEnumerable<GameObject> HierarchyOrder() => roots.ToArray().SelectMany(r => r.Subtree()).Where(g => !g.destroyed);

        static bool Ticks(Component c) => !c.destroyed && !c.markedForDestroy && !c.go.markedForDestroy && c.go.activeInHierarchy;

        static int Priority(Component c)
        {
            // The order comes from the type's name in this fixed list rather than from project
            // settings; unlisted types share the last slot and keep hierarchy order, since OrderBy
            // is stable.
            int i = Array.IndexOf(executionOrder, c.GetType().Name);
            return i < 0 ? executionOrder.Length : i;
        }
        static List<Component> Live() => HierarchyOrder().SelectMany(g => g.components).Where(c => !c.destroyed).OrderBy(Priority).ToList();

        static void LoadNow(string scene)
        {
            if (!scenes.TryGetValue(scene, out var build) && !scenes.TryGetValue("*", out build)) { Debug.LogError("Scene '" + scene + "' couldn't be loaded: it is not registered"); return; }
            foreach (var g in roots.ToArray()) if (!g.persistent) DestroyNow(g);
            Application.level = scene;
            building = true;
            try { build(); } finally { building = false; }
            foreach (var c in Live()) if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
            // The index passed to OnLevelWasLoaded is the registration order rather than a build
            // index; a scene built through "*" has no entry of its own and gets -1.
            int index = sceneNames.IndexOf(scene);
            foreach (var c in Live()) if (c.go.activeInHierarchy) Send(c, "OnLevelWasLoaded", index);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.enabledNow && Ticks(c)) { c.enabledNow = true; Send(c, "OnEnable"); }
        }

        internal static void Activate(GameObject g)
        {
            foreach (var o in g.Subtree(false).ToList())
                foreach (var c in o.components.ToArray())
                    if (!c.destroyed && o.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var o in g.Subtree().ToList())
                foreach (var c in o.components.ToArray())
                    if (c.enabledNow && !o.activeInHierarchy) Disable(c);
        }

        static void Disable(Component c)
        {
            c.enabledNow = false;
            coroutines.RemoveAll(co => co.owner == (object)c);
            Send(c, "OnDisable");
        }

        static void FlushDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time + 1e-5f) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                if (c.enabledNow) Disable(c);
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g == null) { obj.destroyed = true; return; }
            foreach (var o in g.Subtree().ToList()) foreach (var comp in o.components.ToArray()) if (comp.enabledNow) Disable(comp);
            var p = g.transform.parent;
            if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
            foreach (var o in g.Subtree().ToList()) Kill(o);
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            coroutines.RemoveAll(co => co.owner.go == g);
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (ArgumentException ex) { Debug.LogException(ex); }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition)
                    .OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frameCount;
            co.wait = null;
            co.resumeAt = 0;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); moved = false; co.stack.Clear(); }
                if (!moved) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                    case object o: co.wait = o; break;
                }
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Splash.cs imports this namespace; the scripts load scenes through Application.LoadLevel.
    static class SceneNamespace { }
}
