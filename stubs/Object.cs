// Stands in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aLives = a, bLives = b;
            return aLives && bLives ? ReferenceEquals(a, b) : aLives == bLives;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones a game object with its children into the current scene. Fields are copied, and the
        /// ones that point into the original's hierarchy point at the clone's; then Awake runs.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = original.CloneHierarchy(map, null);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = field.GetValue(source);
                            // Every instance field is copied, private and unserialized ones too,
                            // unlike Unity, which copies only serialized fields.
                            field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                        }
                    }
                }
            }
            // The rotation argument is never used in this stub, unlike Unity, which gives the
            // clone that rotation.
            clone.transform.position = position;
            foreach (Object o in map.Values)
            {
                if (o is Component component)
                {
                    Engine.Register(component);
                }
            }
            return clone;
        }

        /// <summary>
        /// Marks the game object and its children; the engine destroys them at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only game objects are handled: destroying a component does nothing in this stub,
            // unlike Unity, which removes it.
            if (obj is GameObject go && !go.dying)
            {
                go.dying = true;
                Engine.doomed.Add(go);
                foreach (Transform child in go.transform.children)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        public static T[] FindObjectsOfType<T>() where T : MonoBehaviour
        {
            // Behaviours on inactive objects are included here, unlike Unity's FindObjectsOfType,
            // which leaves them out by default.
            return Engine.behaviours.FindAll(b => b is T && b && !b.gameObject.dying).ConvertAll(b => (T)b).ToArray();
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool dying;

        /// <summary>
        /// Makes a game object in the current scene.
        /// </summary>
        public GameObject(string name) : this(name, true)
        {
        }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
            AddComponent<Transform>();
        }

        /// <summary>
        /// A prefab belongs to no scene: it is never updated and no query finds it.
        /// </summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable runs in this stub, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A Transform added here, such as a RectTransform, takes the place of the one there was.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (inScene)
            {
                Engine.Register(component);
            }
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map, Transform parent)
        {
            // The clone keeps the original's name in this stub, unlike Unity, which appends
            // (Clone) to the root clone's name.
            var clone = new GameObject(name, true) { layer = layer, activeSelf = activeSelf };
            map[this] = clone;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.eulerAngles = transform.eulerAngles;
            clone.transform.localScale = transform.localScale;
            clone.transform.parent = parent;
            map[transform] = clone.transform;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                    clone.Attach(copy);
                    map[component] = copy;
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneHierarchy(map, clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// A child's position is its parent's plus its local position.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                // Reparenting keeps localPosition here, so the world position moves with the new
                // parent, unlike Unity's parent setter, which keeps the world position.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform is null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
    }
}
