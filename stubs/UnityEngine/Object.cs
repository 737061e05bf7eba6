// Stand-in for the Unity engine (not Unity itself): objects, game objects, components and
// transforms, with only the members the game's scripts call and the host needs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones a game object with its children and components; Awake runs at once.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Instantiate((GameObject)(Object)original);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object obj) => Engine.Keep(((GameObject)obj).transform);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAssets;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }

        /// <summary>For the host: attaches a component; a behaviour's Awake runs with the next flush.</summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Attached(c);
            return c;
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => Engine.Find(name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public T GetComponent<T>() where T : class => gameObject?.GetComponent<T>();

        // Built-in components copy their values; scripts start anew and copy their public fields.
        internal virtual Component Copy()
        {
            if (this is MonoBehaviour)
            {
                Component clone = (Component)Activator.CreateInstance(GetType());
                foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(clone, f.GetValue(this));
                return clone;
            }
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public sealed class Transform : Component
    {
        Vector3 localPos;
        Vector3 localScl = new Vector3(1, 1, 1);
        Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        internal Vector3 lossyScale => par is null ? localScl : Mul(par.lossyScale, localScl);

        // World position follows the parent's position and scale (there is no rotation).
        public Vector3 position
        {
            get => par is null ? localPos : par.position + Mul(par.lossyScale, localPos);
            set => localPos = par is null ? value : Div(value - par.position, par.lossyScale);
        }

        /// <summary>Setting it keeps the world position and scale.</summary>
        public Transform parent
        {
            get => par;
            set
            {
                Vector3 pos = position, scale = lossyScale;
                par?.children.Remove(this);
                par = value;
                par?.children.Add(this);
                localPos = par is null ? pos : Div(pos - par.position, par.lossyScale);
                localScl = par is null ? scale : Div(scale, par.lossyScale);
            }
        }

        /// <summary>Direct children, inactive ones too.</summary>
        public Transform Find(string n) => children.Find(c => c.gameObject.name == n);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }
}
