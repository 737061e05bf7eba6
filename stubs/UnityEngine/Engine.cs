// Stand-in for the Unity engine (not Unity itself): the frame loop that the host drives.
// Frame order: Awake when created, Start before an object's first Update, Update for active
// enabled behaviours, trigger messages, end-of-frame destroys, then a requested scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Frames run since the host started; the log shows it on every line.</summary>
        public static int Frame { get; private set; }
        public static string SceneName { get; private set; }
        /// <summary>Receives one line for each thing that happens (scene, bgm, se, url, error).</summary>
        public static Action<string> Log = _ => { };
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> BuildScene = _ => { };
        /// <summary>Prefabs by name, for Resources.Load("Prefabs/NAME").</summary>
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        internal static bool buildingAssets;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toAwake = new List<MonoBehaviour>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly HashSet<Object> toDestroy = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<Transform> kept = new HashSet<Transform>(ReferenceEqualityComparer.Instance);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static string nextScene;

        /// <summary>Clears every object, prefab and input state; the host calls it before it starts.</summary>
        public static void Reset()
        {
            Frame = 0;
            SceneName = null;
            nextScene = null;
            objects.Clear(); behaviours.Clear(); toAwake.Clear(); colliders.Clear();
            toDestroy.Clear(); kept.Clear(); touching.Clear(); Prefabs.Clear();
            Input.Reset();
        }

        /// <summary>Builds a prefab: its objects stay out of the scene and never run.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            buildingAssets = true;
            try { return build(); } finally { buildingAssets = false; }
        }

        /// <summary>Destroys every object not kept and builds the named scene at once.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects)
                if (!IsKept(go.transform)) Remove(go);
            Prune();
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            SceneName = name;
            Log("scene " + name);
            BuildScene(name);
            FlushAwake();
        }

        internal static void RequestScene(string name) => nextScene = name;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Frame++;
            FlushAwake();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Call(b, "Update");
            Triggers();
            foreach (Object o in toDestroy)
                if (o is GameObject go) Remove(go);
            toDestroy.Clear();
            Prune();
            Input.EndFrame();
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                LoadScene(name);
            }
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject != null && b.gameObject.activeInHierarchy;

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static void Attached(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is Collider2D col) colliders.Add(col);
            if (c is MonoBehaviour b) { behaviours.Add(b); toAwake.Add(b); }
        }

        static void FlushAwake()
        {
            while (toAwake.Count > 0)
            {
                MonoBehaviour b = toAwake[0];
                toAwake.RemoveAt(0);
                if (!b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
            }
        }

        internal static GameObject Find(string name) =>
            objects.Find(go => !go.destroyed && go.name == name && go.activeInHierarchy);

        /// <summary>For the host: every live object of that name, inactive ones too.</summary>
        public static IEnumerable<GameObject> All(string name) => objects.Where(go => !go.destroyed && go.name == name);

        /// <summary>For the host: the active object of that name or tag that has an enabled collider.</summary>
        public static Collider2D FindCollider(string nameOrTag) =>
            colliders.LastOrDefault(c => Live(c) && (c.gameObject.name == nameOrTag || c.gameObject.tag == nameOrTag));

        internal static Camera MainCamera()
        {
            GameObject go = objects.Find(o => !o.destroyed && o.tag == "MainCamera" && o.activeInHierarchy);
            return go?.GetComponent<Camera>();
        }

        internal static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
            colliders.LastOrDefault(c => Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(point));

        internal static GameObject Instantiate(GameObject original)
        {
            GameObject clone = CloneTree(original, null);
            clone.name = original.name + "(Clone)";
            FlushAwake();
            return clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.SetActive(src.activeSelf);
            if (parent != null) go.transform.parent = parent;
            go.transform.localScale = src.transform.localScale;
            go.transform.localPosition = src.transform.localPosition;
            foreach (Component c in src.components)
                if (!(c is Transform)) go.Attach(c.Copy());
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform);
            return go;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go && !go.destroyed) toDestroy.Add(go);
        }

        internal static void Keep(Transform t)
        {
            while (t.parent != null) t = t.parent;
            kept.Add(t);
        }

        static bool IsKept(Transform t)
        {
            while (t.parent != null) t = t.parent;
            return kept.Contains(t);
        }

        // Marks an object and its children destroyed and unhooks it from its parent; Prune then
        // drops every destroyed one from the lists at once.
        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Prune()
        {
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        static bool Live(Collider2D c) => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;

        // Overlapping enabled colliders of active objects get Enter on the first frame, Stay
        // after it and Exit when they part, each on its own object's behaviours.
        static void Triggers()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            Collider2D[] live = colliders.Where(Live).ToArray();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if (live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
                        now.Add((live[i], live[j]));
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(pair.Item1, message, pair.Item2);
                Send(pair.Item2, message, pair.Item1);
            }
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed)
                {
                    Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
                    Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
                }
            touching = now;
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Call(b, message, other);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The engine calls the scripts' messages by name; an exception is logged and the frame
        // goes on, as in the engine.
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                Log($"error {b.GetType().Name}.{message}: {e.InnerException}");
            }
        }
    }
}
