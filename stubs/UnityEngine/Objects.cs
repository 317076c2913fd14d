// Stand-in for the Unity engine: objects, components and the Transform hierarchy.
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

        /// <summary>
        /// A destroyed object tests false, like a missing one.
        /// </summary>
        public static implicit operator bool(Object exists) => exists is not null && !exists.destroyed;

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Clones the object with its children and components under the parent. References inside
        /// the original point into the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, clones);
            copy.name += "(Clone)";
            foreach (var pair in clones)
            {
                if (pair.Key is GameObject part)
                {
                    ((GameObject)pair.Value).active = part.active;
                }
                else if (pair.Key is not Transform)
                {
                    for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value is Object reference && clones.TryGetValue(reference, out Object clone) ? clone : value);
                        }
                    }
                }
            }
            copy.transform.Attach(parent);
            if (copy.activeInHierarchy)
            {
                Engine.Enable(copy);
            }
            return copy;
        }

        /// <summary>
        /// Copies the tree inactive, so that no message runs before its fields are set.
        /// </summary>
        static GameObject Copy(GameObject original, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = false };
            copy.transform.localPosition = original.transform.localPosition;
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                clones[component] = copy.Add(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, clones).transform.Attach(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; the frames resume it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.routines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in Engine.routines.Where(c => c.routine == routine))
            {
                coroutine.done = true;
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Shows or hides the object; the first time it becomes active in the hierarchy, its
        /// components and those of its active children wake.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Console.WriteLine(name + (value ? " shown" : " hidden"));
            if (activeInHierarchy)
            {
                Engine.Enable(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Calls the method of that name, public or not, on every component of the object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    /// <summary>
    /// Position in the hierarchy, without rotation or scale: up is always the world's up.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        internal void Attach(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 up => Vector3.up;
    }
}
