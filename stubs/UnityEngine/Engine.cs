// Stub-only host of the engine stand-in: frame loop, life-cycle messages, coroutines, scenes, prefab table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Stubs = typeof(Engine).Assembly;
        public static readonly Dictionary<string, Type> Scenes = new Dictionary<string, Type>();
        public static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>();
        public static readonly Dictionary<string, Type[]> SceneObjects = new Dictionary<string, Type[]>();
        public static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>();
        public static readonly Dictionary<string, Vector2> Sizes = new Dictionary<string, Vector2>();
        public static readonly Dictionary<string, string> Links = new Dictionary<string, string>();
        public static readonly HashSet<string> Inactive = new HashSet<string>();
        public static event Action OnFrame, OnReset;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<(Task task, Action done)> web = new List<(Task, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static string activeScene = "";

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Time moves a fixed 1/30 s per frame, not by real frame time as in Unity, so
        /// RunSeconds(0.5f) steps 15 frames.
        /// </summary>
        internal static float time => frame / 30f;

        public static IEnumerable<GameObject> Roots() => roots.Where(r => r).ToList();

        internal static IEnumerable<GameObject> Live() => Roots().SelectMany(r => r.transform.Walk()).Select(t => t.gameObject);

        internal static void AddRoot(GameObject go)
        {
            go.scene = activeScene;
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        public static void Reset()
        {
            for (int i = 0; i < 5 && roots.Count > 0; i++)
                foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            loads.Clear();
            web.Clear();
            frame = 0;
            activeScene = "";
            QuitRequested = false;
            Resources.templates.Clear();
            PlayerPrefs.Load();
            Input.Clear();
            OnReset?.Invoke();
        }

        public static void RunSeconds(float seconds) => Step((int)Math.Round(seconds * 30));

        /// <summary>
        /// A frame runs pending scene loads, due destroys, Start, Update, ordinary coroutines,
        /// Start for scripts added meanwhile, LateUpdate, end-of-frame coroutines and then OnFrame.
        /// Unlike Unity, FixedUpdate is never sent, and undelayed destroys happen at the next
        /// Flush, which runs several times per frame.
        /// </summary>
        public static void Step(int frames = 1)
        {
            for (int n = 0; n < frames; n++)
            {
                frame++;
                LoadScenes();
                Flush();
                var list = behaviours.ToList();
                StartPending();
                foreach (var b in list)
                    if (b && b.started && b.isActiveAndEnabled) Send(b, "Update");
                Flush();
                RunCoroutines(false);
                StartPending();
                foreach (var b in behaviours.ToList())
                    if (b && b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
                Flush();
                RunCoroutines(true);
                Try(() => OnFrame?.Invoke());
                Input.EndFrame();
                Flush();
                // Each queued web task is awaited for up to 15 s inside the frame and its callback
                // is run then. Requests therefore finish in the frame they were queued, whereas
                // Unity's complete over later frames.
                AwaitWeb();
            }
        }

        // As in Unity, scripts added during the frame get Start before LateUpdate (and before end-of-frame coroutines).
        static void StartPending()
        {
            foreach (var b in behaviours.ToList())
                if (b && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void Try(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            var type = c.GetType();
            if (!messages.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[(type, message)] = m;
            }
            if (m != null) Try(() =>
            {
                // Any message that returns IEnumerator runs as a coroutine, Update and Awake
                // included. Unity does this for Start but not for those two.
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            });
        }

        public static void Focus(bool hasFocus)
        {
            foreach (var b in behaviours.ToList())
                if (b && b.awoken && b.isActiveAndEnabled) Send(b, "OnApplicationFocus", hasFocus);
        }

        internal static Component Add(GameObject go, Type type, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is Behaviour b) behaviours.Add(b);
            if (type.Assembly != Stubs) Fill(c, depth);
            if (c is Behaviour w && go.activeInHierarchy) Wake(w);
            return c;
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b && b.enabled && b.go.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Fill(Component c, int depth)
        {
            for (var t = c.GetType(); t.Assembly != Stubs; t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    var ft = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    object v = null;
                    var named = Named(c.transform, f.Name);
                    GameObject Child() => named ? named.gameObject : NewChild(c.transform, f.Name);
                    if (ft == typeof(GameObject)) v = Child();
                    else if (typeof(Transform).IsAssignableFrom(ft)) v = Child().transform;
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && (ft.Assembly == Stubs || depth == 0))
                        v = (named ? named.gameObject.components.FirstOrDefault(ft.IsInstanceOfType) : null)
                            ?? (ft.Assembly == Stubs ? null : c.transform.root.GetComponentsInChildren<Component>(true).FirstOrDefault(x => x != c && ft.IsInstanceOfType(x)))
                            ?? Add(Child(), ft, depth + 1);
                    else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract) v = Resources.Blank(ft, f.Name);
                    else if ((ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null) is Type et)
                    {
                        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                        if (named)
                            foreach (var x in named.children)
                                if ((et == typeof(GameObject) ? x.go : (object)x.go.components.FirstOrDefault(et.IsInstanceOfType)) is object item) list.Add(item);
                        if (ft.IsArray) list.CopyTo((Array)(v = Array.CreateInstance(et, list.Count)), 0);
                        else v = list;
                    }
                    if (v != null) f.SetValue(c, v);
                }
        }

        // The object's own child of that name, else the first such descendant (a field wired deeper in the prefab).
        static Transform Named(Transform t, string name) =>
            t.children.FirstOrDefault(x => x.go && x.name == name) ?? t.children.Select(x => Named(x, name)).FirstOrDefault(x => x != null);

        internal static GameObject NewChild(Transform parent, string name)
        {
            var g = new GameObject(name, true);
            g.transform.SetParent(parent, false);
            return g;
        }

        internal static void Activate(GameObject go, bool on)
        {
            if (!go.active) return;
            foreach (var c in go.components.ToList())
                if (c is Behaviour b)
                {
                    if (on) Wake(b);
                    else if (b.awoken && b.enabled) Send(b, "OnDisable");
                }
            if (!on) StopCoroutines(c => c.owner && c.owner.go == go);
            foreach (var t in go.transform.children.ToList()) Activate(t.gameObject, on);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, time + t));
        }

        static void Flush()
        {
            var due = doomed.Where(d => d.at <= time + 1e-4f).ToList();
            doomed.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activate(go, false);
                foreach (var t in go.transform.Walk().Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) Kill(c);
                    t.gameObject.destroyed = true;
                }
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled) Send(b, "OnDisable");
                Kill(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                StopCoroutines(x => x.owner == b);
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more = false, failed = true;
                Try(() =>
                {
                    more = top.MoveNext();
                    failed = false;
                });
                if (failed)
                {
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator e)
                {
                    c.stack.Push(e);
                    continue;
                }
                c.wait = y;
                c.frame = frame;
                c.atEnd = endPhase;
                if (y is WaitForSeconds w) c.until = time + w.seconds;
                return;
            }
        }

        static bool endPhase;

        static bool Ready(Coroutine c)
        {
            // A WaitForEndOfFrame yielded before this frame's end phase resumes in it, otherwise
            // in the next frame's. All other waits are checked only in a later frame's Update
            // phase.
            if (c.wait is WaitForEndOfFrame) return endPhase && (c.frame < frame || !c.atEnd);
            if (endPhase || c.frame >= frame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return time >= c.until - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunCoroutines(bool end)
        {
            endPhase = end;
            foreach (var c in coroutines.ToList())
                if (!c.done && c.owner && Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done || !c.owner);
            endPhase = false;
        }

        internal static void Web(Task task, Action done) => web.Add((task, done));

        static void AwaitWeb()
        {
            while (web.Count > 0)
            {
                var w = web[0];
                web.RemoveAt(0);
                try { w.task.Wait(TimeSpan.FromSeconds(15)); }
                catch (Exception) { }
                Try(w.done);
            }
        }

        internal static void LoadScene(string name, LoadSceneMode mode, AsyncOperation op) => loads.Add((name, mode, op));

        internal static void UnloadScene(string name)
        {
            foreach (var r in roots.Where(r => r.scene == name).ToList()) DestroyNow(r);
        }

        static void LoadScenes()
        {
            foreach (var l in loads.ToList())
            {
                // An async load shows progress 0.9 on the first frame after the request and loads
                // on the next frame if allowSceneActivation is set, with no real loading time. A
                // load without an operation happens at the start of the next frame.
                if (l.op != null && l.op.progress < 0.9f)
                {
                    l.op.progress = 0.9f;
                    continue;
                }
                if (l.op != null && !l.op.allowSceneActivation) continue;
                loads.Remove(l);
                LoadNow(l.name, l.mode);
                l.op?.Finish();
            }
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var r in roots.Where(r => r.scene != DontDestroyScene).ToList()) DestroyNow(r);
                activeScene = name;
            }
            var made = new List<GameObject>();
            var owners = new List<(string, GameObject)>();
            GameObject Root(string n)
            {
                // Scene objects come from the SceneObjects, Positions, Sizes, Inactive and Links
                // tables rather than a scene file. Roots start inactive and are switched on only
                // after linking, so Awake and OnEnable see the wired members.
                var g = new GameObject(n) { active = false, scene = name };
                made.Add(g);
                return g;
            }
            foreach (var e in SceneObjects.Where(e => e.Key.StartsWith(name + "/")))
            {
                var path = e.Key.Substring(name.Length + 1).Split(new[] { '/' }, 2);
                var r = made.FirstOrDefault(g => g.name == path[0]) ?? Root(path[0]);
                var target = path.Length > 1 ? r.transform.Find(path[1]).gameObject : r;
                foreach (var t in e.Value) target.AddComponent(t);
                if (Positions.TryGetValue(e.Key, out var at)) target.transform.localPosition = at;
                if (Sizes.TryGetValue(e.Key, out var size)) ((RectTransform)target.transform).sizeDelta = size;
                if (Inactive.Contains(e.Key)) target.SetActive(false);
                owners.Add((e.Key, target));
            }
            var root = made.FirstOrDefault(g => g.name == name) ?? Root(name);
            if (Scenes.TryGetValue(name, out var type) && type != null) root.AddComponent(type);
            owners.Add((name, root));
            GameObject Find(string at)
            {
                var p = at.Split(new[] { '/' }, 2);
                var target = made.First(g => g.name == p[0]);
                return p.Length > 1 ? target.transform.Find(p[1]).gameObject : target;
            }
            foreach (var (key, obj) in owners) Link(key, obj, Find);
            foreach (var g in made) g.SetActive(true);
        }

        // "Owner.member" -> "Root/path" in the scene, or "path" in the prefab (or an enum value): the member of each script on the owner
        // (a scene object, or a prefab or its child) wired to that object, or to its component of the member's type, as the Inspector
        // does; the blank child made for the member goes.
        internal static void Link(string owner, GameObject obj, Func<string, GameObject> find)
        {
            foreach (var l in Links.Where(l => l.Key.StartsWith(owner + ".")))
            {
                var member = l.Key.Substring(owner.Length + 1);
                foreach (var c in obj.components.ToList())
                {
                    var f = c.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    var p = c.GetType().GetProperty(member);
                    var type = f?.FieldType ?? p?.PropertyType;
                    if (type == null) continue;
                    var v = type.IsEnum ? Enum.Parse(type, l.Value) : type == typeof(GameObject) ? find(l.Value) : (object)find(l.Value).GetComponent(type);
                    if (f != null) f.SetValue(c, v);
                    else p.SetValue(c, v);
                }
                if (obj.transform.children.FirstOrDefault(x => x.name == member) is Transform blank) DestroyNow(blank.gameObject);
            }
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original is Material m ? new Material(m) : (Object)typeof(object).GetMethod("MemberwiseClone", All).Invoke(original, null);
                copy.id = ++Object.nextId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            if (parent != null)
            {
                root.transform._parent = parent;
                parent.children.Add(root.transform);
            }
            else
            {
                root.asset = false;
                AddRoot(root);
            }
            if (root.activeInHierarchy) Activate(root, true);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, true) { active = src.active, tag = src.tag };
            map[src] = g;
            Transform s = src.transform, d = g.transform;
            map[s] = d;
            d.localPosition = s.localPosition;
            d.localRotation = s.localRotation;
            d.localScale = s.localScale;
            ((RectTransform)d).sizeDelta = ((RectTransform)s).sizeDelta;
            ((RectTransform)d).pivot = ((RectTransform)s).pivot;
            foreach (var c in src.components.Where(c => !(c is Transform) && c))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
                if (n is Behaviour b)
                {
                    b.enabled = ((Behaviour)c).enabled;
                    behaviours.Add(b);
                }
            }
            foreach (var t in s.children.Where(t => t.go))
            {
                var child = CopyTree(t.gameObject, map);
                child.transform._parent = d;
                d.children.Add(child.transform);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    var ft = f.FieldType;
                    bool stub = t.Assembly == Stubs;
                    if (f.IsInitOnly || f.Attributes.HasFlag(FieldAttributes.NotSerialized) || !stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    var v = f.GetValue(src);
                    if (v is Array a)
                    {
                        var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i)), i);
                        v = na;
                    }
                    else if (v != null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(ft);
                        foreach (var x in (IList)v) nl.Add(Map(x));
                        v = nl;
                    }
                    else if (v is Object || v == null || v is string || ft.IsValueType || !stub && ft.FullName?.StartsWith("System.") == false && ft.IsDefined(typeof(SerializableAttribute), false)) v = Map(v);
                    else continue;
                    f.SetValue(dst, v);
                }
        }
    }
}
