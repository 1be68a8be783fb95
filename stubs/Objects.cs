// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what the scripts in src/ call. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>Takes effect at the end of the frame; a GameObject goes with its children.</summary>
        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        /// <summary>A deep copy of the tree, with references inside it pointing into the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original.transform, null, copies).gameObject;
            foreach (var pair in copies.Where(p => p.Key is Component && p.Key is not Transform))
                for (var type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsInitOnly)
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in copies.Values.OfType<Component>())
                Engine.Send(component, "Awake", null);
            return copy;
        }

        static Transform Copy(Transform original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.gameObject.name) { tag = original.gameObject.tag };
            copy.SetActive(original.gameObject.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.localPosition;
            copies[original.gameObject] = copy;
            copies[original] = copy.transform;
            foreach (var component in original.gameObject.components.Where(c => c is not Transform))
                copies[component] = copy.Add(component.GetType(), false);
            foreach (Transform child in original)
                Copy(child, copy.transform, copies);
            return copy.transform;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out var copy))
                return copy;
            if (value is not Array array)
                return value;
            var remapped = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
                remapped.SetValue(Remap(array.GetValue(i), copies), i);
            return remapped;
        }

        /// <summary>Components of the type on active objects, in an array of that element type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        /// <summary>Awake runs as the component is added.</summary>
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);

        internal Component Add(Type type, bool awake)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (awake)
                Engine.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>This object and then its children, depth first, active objects only.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy)
                return null;
            return GetComponent<T>() ?? transform.Cast<Transform>().Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        static IEnumerable<GameObject> Active => Engine.components.OfType<Transform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy);

        public static GameObject Find(string name) => Active.FirstOrDefault(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(new Engine.Routine { owner = this, body = routine });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, rate = repeatRate, due = Engine.elapsed + time });
    }

    /// <summary>Positions only: rotation and scale are not simulated.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>A child by a path of names such as "a/b", inactive children included.</summary>
        public Transform Find(string path)
        {
            var found = this;
            foreach (var name in path.Split('/'))
                found = found?.children.FirstOrDefault(c => c.gameObject.name == name);
            return found;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
