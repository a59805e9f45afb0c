// Stand-in for the engine's object model (Object, GameObject, Component, MonoBehaviour, coroutines,
// attributes): plain C# objects; messages are found by reflection and sent by StandIn.Host. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed, markedForDestroy;

        public string name
        {
            get { return this is Component c && c.gameObject is GameObject g ? g.objectName : objectName; }
            set { if (this is Component c && c.gameObject is GameObject g) g.objectName = value; else objectName = value; }
        }
        public int GetInstanceID() => id;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0) obj.markedForDestroy = true;
            Host.destroys.Add((obj, Time.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return (T)(Object)Cloner.CloneHierarchy(g, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.CloneHierarchy(c.gameObject, map);
                return (T)map[c];
            }
            return (T)original.CloneAsset();
        }

        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.Root.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.HierarchyOrder().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, persistent, isAsset;
        Transform tr;

        public GameObject(string name)
        {
            // Every GameObject here starts with a RectTransform, which also serves as its
            // Transform; Unity gives a new GameObject a plain Transform unless a RectTransform is
            // added.
            tr = (Transform)NewComponent(typeof(RectTransform));
            this.name = name;
            Host.roots.Add(this);
        }
        public GameObject(string name, params Type[] comps) : this(name)
        {
            foreach (var t in comps) AddComponent(t);
        }

        public Transform transform => tr;
        internal GameObject Root => tr.parent == null ? this : tr.root.gameObject;
        public bool activeSelf => active;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = tr; t != null; t = t.parent) if (!t.gameObject.active) return false;
                return !Root.isAsset && !destroyed;
            }
        }

        Component NewComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Cloner.FillSerialized(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.type) == null) AddComponent(rc.type);
            var c = NewComponent(type);
            if (activeInHierarchy && !Host.building) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !active) return new T[0];
            return Subtree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Subtree(bool includeInactive = true)
        {
            yield return this;
            foreach (var child in tr.children.ToArray())
                if (includeInactive || child.gameObject.active)
                    foreach (var g in child.gameObject.Subtree(includeInactive)) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy || Host.building) return;
            if (value) Host.Activate(this); else Host.Deactivate(this);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (!c.destroyed) Host.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledNow;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    }

    /// <summary>
    /// Unity's Behaviour carries enabled and isActiveAndEnabled; this stub declares neither.
    /// </summary>
    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.StartCoroutine(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) => Host.coroutines.RemoveAll(c => c.root == routine);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    public class ScriptableObject : Object { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal bool done;
        internal int lastFrame;
    }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>
    /// The attributes below discard their arguments; Unity's HeaderAttribute, SpaceAttribute,
    /// RangeAttribute and TooltipAttribute keep them in public readonly fields (header, height, min
    /// and max, tooltip), and Unity's PropertyAttribute is abstract.
    /// </summary>
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }

    // Fills and copies serialized fields the way the engine's deserialisation leaves them.
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        /// <summary>
        /// Only public, non-readonly fields without [NonSerialized] count as serialized here; Unity
        /// also serializes private fields marked [SerializeField], which this stub neither fills on
        /// a new component nor copies on a cloned one.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t, bool serializedOnly)
        {
            for (; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!serializedOnly || (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType)))
                        yield return f;
        }

        /// <summary>
        /// An array or List whose elements are themselves arrays or Lists passes this check,
        /// whereas Unity's serializer skips such nested collections.
        /// </summary>
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == engine) || (!t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
        }

        static bool IsScript(Type t) => t.Assembly != engine;

        /// <summary>
        /// Nested serializable classes are filled only down to depth 5 here; Unity's serializer
        /// allows nesting up to its depth limit of 10.
        /// </summary>
        internal static void FillSerialized(object o, int depth = 0)
        {
            if (depth > 5 || !IsScript(o.GetType())) return;
            foreach (var f in Fields(o.GetType(), true))
            {
                if (f.GetValue(o) != null || f.FieldType.IsValueType) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(t, true);
                    FillSerialized(v, depth + 1);
                }
                if (v != null) f.SetValue(o, v);
            }
        }

        internal static GameObject CloneHierarchy(GameObject original, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            bool wasBuilding = Host.building;
            Host.building = true;
            var clone = Copy(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in Fields(c.GetType(), IsScript(c.GetType())))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
            Host.building = wasBuilding;
            if (clone.activeInHierarchy && !Host.building) Host.Activate(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name);
            g.active = original.active;
            map[original] = g;
            map[original.transform] = g.transform;
            g.transform.CopyFrom(original.transform);
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Delegate d: // a listener on a copied object is pointed at its copy, as the engine remaps it
                    return d.Target is Object target && map.TryGetValue(target, out var to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in Fields(t, false)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}
