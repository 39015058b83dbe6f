// Stand-in for Unity's engine core (UnityEngine.Object, GameObject, Component, Transform), not Unity itself:
// only what the game's scripts call, plus what the start needs to build a scene. Instantiate copies what
// Unity serializes, destroyed objects read as null, and destroys happen at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal virtual void Destroyed() { }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) World.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                        // Fields of other types, such as classes or structs marked Serializable,
                        // keep the value their constructor gave them, where Unity would copy them
                        // too.
                        if (serialized && !field.IsInitOnly && Serializable(field.FieldType))
                            field.SetValue(pair.Value, CopyOf(field.GetValue(pair.Key), copies));
                    }
                }
            }
            // SetParent here keeps the world position, whereas Unity's Instantiate(original,
            // parent) keeps the original's position as a local one under the parent.
            if (parent != null) copy.transform.SetParent(parent);
            return (T)copies[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.position = source.transform.position;
            go.transform.forward = source.transform.forward;
            go.transform.localScale = source.transform.localScale;
            copies[source] = go;
            copies[source.transform] = go.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(copy);
                copies[component] = copy;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copies).transform.SetParent(go.transform);
            return go;
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector3) || type == typeof(Vector2)
                || type == typeof(Color) || typeof(Object).IsAssignableFrom(type);
        }

        static object CopyOf(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o) return copies.TryGetValue(o, out Object copy) ? copy : o;
            if (!(value is IList list)) return value;
            IList result = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array) result[i] = CopyOf(list[i], copies);
                else result.Add(CopyOf(list[i], copies));
            }
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            World.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = World.Message(component.GetType(), methodName);
                method?.Invoke(component, null);
                received |= method != null;
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// This matches the name only; Unity also reads a name containing '/' as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return World.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return World.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Vector3 facing = new Vector3(0, 0, 1);
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 moved = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) child.position += moved;
            }
        }

        public Vector3 forward { get { return facing; } set { facing = value.normalized; } }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void LookAt(Vector3 worldPosition) { forward = worldPosition - position; }

        /// <summary>
        /// The axis is taken in world space, and only the forward direction turns, with no roll;
        /// Unity's Rotate(axis, angle) works in the object's local space by default.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            float radians = angle * MathF.PI / 180f, cos = MathF.Cos(radians);
            Vector3 k = axis.normalized;
            forward = facing * cos + Vector3.Cross(k, facing) * MathF.Sin(radians) + k * (Vector3.Dot(k, facing) * (1 - cos));
        }
    }

    // The frame loop: what the Unity player does each frame, driven by the start.
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;

        internal static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo method = null;
            for (Type t = type; method == null && t != null; t = t.BaseType)
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = method;
        }

        static void Send(string message, Func<MonoBehaviour, bool> which)
        {
            foreach (MonoBehaviour behaviour in objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy || !which(behaviour)) continue;
                try
                {
                    Message(behaviour.GetType(), message)?.Invoke(behaviour, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
        }

        internal static void Frame(float seconds)
        {
            Time.time += seconds;
            // The frame loop sends only Start, FixedUpdate and Update; Awake, OnEnable and
            // LateUpdate, which Unity calls, are not sent.
            Send("Start", b => !b.started && (b.started = true));
            for (fixedTime += seconds; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate", b => b.started);
            }
            Time.deltaTime = seconds;
            Send("Update", b => b.started);
            foreach ((Object target, float due) destroy in destroys.Where(d => d.due <= Time.time).ToArray())
            {
                destroys.Remove(destroy);
                Remove(destroy.target);
            }
            SceneManagement.SceneManager.LoadPending();
            Input.Clear();
        }

        internal static void Remove(Object target)
        {
            if (target.destroyed) return;
            target.destroyed = true;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
                foreach (Component component in go.components.ToArray()) Remove(component);
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            // No OnDestroy message reaches scripts here, unlike Unity, which calls it when a
            // behaviour is destroyed.
            target.Destroyed();
        }

        // A prefab is an asset, not part of the scene: it is neither updated, found nor unloaded.
        internal static GameObject Unlist(GameObject root)
        {
            objects.Remove(root);
            foreach (Transform child in root.transform.children) Unlist(child.gameObject);
            return root;
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Remove(go);
            destroys.Clear();
            Input.Clear();
        }
    }
}
