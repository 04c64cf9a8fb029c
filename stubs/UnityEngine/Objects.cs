// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and their life cycle.
// Not Unity's code: written from what the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        /// <summary>A destroyed object counts as null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Destroyed;
            bool bNull = (object)b == null || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroys at once, as DestroyImmediate would, and never calls OnDestroy; Unity's Destroy
        /// waits until the end of the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.DestroyTree();
            }
            else if (obj is Component component)
            {
                component.gameObject.RemoveComponent(component);
            }
        }

        /// <summary>Takes the object out to the root, where scene loads leave it alone.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // A child object is detached to the root here; Unity leaves a child in place and warns
            // that only root objects are kept.
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.transform.SetParent(null);
            gameObject.KeptOnLoad = true;
        }

        /// <summary>
        /// Looks only among components, so asking for GameObject gives an empty array in this stub,
        /// unlike Unity, which returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>
        /// Copies the object with its children and components at the scene root. Public and
        /// serialized fields are copied; references into the copied hierarchy point at the copies.
        /// The copy wakes once every field is set.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = original.CloneTree(copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        private static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value != null && copies.TryGetValue(value, out object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return result;
            }
            if (value is IList list)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, copies));
                }
                return result;
            }
            // Any other reference, such as a serializable plain class, is shared with the original
            // here, where Unity's Instantiate would give the copy its own copy.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeptOnLoad;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.Attach(this);
            Components.Add(transform);
            All.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Adds the component; it wakes at once on an active object. A type with no parameterless
        /// constructor is created without running a constructor.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)(type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : RuntimeHelpers.GetUninitializedObject(type));
            component.Attach(this);
            Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.All.Add(behaviour);
                if (activeInHierarchy)
                {
                    behaviour.Wake();
                }
            }
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive objects are searched too in this stub, unlike Unity's default, which skips
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.Children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>Calls the method of that name, whatever its access, on each script of the object.</summary>
        public void SendMessage(string methodName)
        {
            // A script without that method is skipped silently here; Unity's default SendMessage
            // logs an error when no script receives the message.
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName);
            }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Propagate(activeInHierarchy);
            }
        }

        /// <summary>Wakes (Awake, OnEnable) or puts to sleep (OnDisable) the scripts of this subtree.</summary>
        private void Propagate(bool active)
        {
            foreach (MonoBehaviour behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    behaviour.Wake();
                }
                else
                {
                    behaviour.Sleep();
                }
            }
            foreach (Transform child in transform.Children.ToList())
            {
                if (child.gameObject.activeSelf && !child.gameObject.Destroyed)
                {
                    child.gameObject.Propagate(active);
                }
            }
        }

        internal void RemoveComponent(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Sleep();
                MonoBehaviour.All.Remove(behaviour);
            }
            Components.Remove(component);
            component.Destroyed = true;
        }

        internal void DestroyTree()
        {
            if (Destroyed)
            {
                return;
            }
            Propagate(false);
            Destroyed = true;
            All.Remove(this);
            foreach (Component component in Components.ToList())
            {
                RemoveComponent(component);
            }
            foreach (Transform child in transform.Children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            transform.parent?.Children.Remove(transform);
        }

        internal GameObject CloneTree(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelf = false;
            transform.CopyTo(copy.transform);
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in Components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in transform.Children)
            {
                GameObject childCopy = child.gameObject.CloneTree(copies);
                childCopy.transform.parent = copy.transform;
                copy.transform.Children.Add(childCopy.transform);
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        internal void Attach(GameObject owner) => gameObject = owner;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// A script: Awake when first active in the hierarchy, OnEnable and OnDisable as it is activated
    /// and deactivated, Start before its first Update, then Update once a frame while active.
    /// Coroutines stop when it is deactivated or destroyed.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> All = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool Awoken;
        internal bool Enabled;
        internal bool Started;

        /// <summary>
        /// Starts and steps the coroutine even on an inactive object and returns nothing; Unity
        /// refuses with an error on an inactive object and returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));

        internal object Call(string methodName)
        {
            if (!Methods.TryGetValue((GetType(), methodName), out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                Methods[(GetType(), methodName)] = method;
            }
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal void Wake()
        {
            if (!Awoken)
            {
                Awoken = true;
                Call("Awake");
            }
            if (!Enabled && !Destroyed)
            {
                Enabled = true;
                Call("OnEnable");
            }
        }

        internal void Sleep()
        {
            if (Enabled)
            {
                Enabled = false;
                EngineLoop.StopRoutines(this);
                Call("OnDisable");
            }
        }
    }

    /// <summary>
    /// World position is the parent's world position plus the local one; the parents' rotation and
    /// scale are not applied. Rotations keep their Euler angles, local and world alike.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; internal set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles
        {
            get => localEulerAngles;
            set => localEulerAngles = value;
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(localEulerAngles);
            set => localEulerAngles = value.eulerAngles;
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.Children.Remove(this);
            parent = newParent;
            newParent?.Children.Add(this);
            position = world;
        }

        internal virtual void CopyTo(Transform copy)
        {
            copy.localPosition = localPosition;
            copy.localEulerAngles = localEulerAngles;
            copy.localScale = localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;

        internal override void CopyTo(Transform copy)
        {
            base.CopyTo(copy);
            ((RectTransform)copy).anchorMin = anchorMin;
            ((RectTransform)copy).anchorMax = anchorMax;
        }
    }
}
