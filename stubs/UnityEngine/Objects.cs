// Stand-in of the Unity engine's scene objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the game's scripts, the example and the tests call.
// Unity itself is not rebuilt; Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Instantiate copies only serialized fields (public ones and those marked
    /// SerializeField) and gives the copy its own serialized lists; this stub copies every instance
    /// field of the script's own classes, private and non-serialized ones too, clones only arrays,
    /// and leaves lists and other objects shared with the original.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // Unity's null: a destroyed object is false and equals null.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool la = a, lb = b;
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x && this == x; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object o) { Engine.doomed.Add(o); }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        // Copies the whole hierarchy with its components; references inside it point at the copies.
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (Engine.InScene(copy))
                foreach (var b in map.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy)) Engine.Awake(b);
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
                Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                        v = na;
                    }
                    f.SetValue(to, Remap(v, map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && map.TryGetValue(o, out Object c) ? c : v;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelf = true, prefab;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value) { activeSelf = value; }
        public void SetActiveRecursively(bool value)
        {
            activeSelf = value;
            foreach (var child in transform.children) child.gameObject.SetActiveRecursively(value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Deliver(new[] { this }, method, value, options);
        }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var chain = new List<GameObject>();
            for (Transform t = transform; t != null; t = t.parent) chain.Add(t.gameObject);
            Deliver(chain, method, value, options);
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Deliver(Hierarchy(), method, value, options);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Hierarchy()));
        }

        // Calls the method of that name on each behaviour of the active targets, with the value or
        // with none where the method takes none.
        static void Deliver(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets.ToList().Where(g => g.activeInHierarchy))
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    MethodInfo m = Engine.Method(b, method, true);
                    if (m == null) continue;
                    received = true;
                    m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Unity's name on a component can also be set and renames its GameObject; here it can only
        /// be read, and reading name through an Object reference gets the base field, which
        /// components never set.
        /// </summary>
        public new string name { get { return gameObject.name; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(method, value, options); }
        public void BroadcastMessage(string method, SendMessageOptions options) { gameObject.BroadcastMessage(method, null, options); }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(method, value, options); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string method, float delay) { Engine.invokes.Add(new Engine.Call { target = this, method = method, time = Time.time + delay }); }
    }

    // Position and rotation are kept relative to the parent, so moving a transform moves its
    // children; setting the parent keeps the local values.
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            // Unity's parent setter keeps the world position and rotation and changes the local
            // values to match; this stub keeps the local values, so a reparented transform moves
            // with its new parent.
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }
        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
    }
}
