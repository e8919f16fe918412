// Stand-in for Unity (UnityEngine): objects, components and the transform tree, with only the members this game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static implicit operator bool(Object o)
        {
            // Only null gives false here; in Unity, a destroyed object also converts to false.
            return !ReferenceEquals(o, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // What the text screen shows of this component, or null.
        internal virtual string Show()
        {
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only these four messages are called; OnEnable, OnDisable, FixedUpdate and Unity's other
        /// messages never run in this stub.
        /// </summary>
        internal readonly Action awake, start, update, lateUpdate;
        internal bool awoken, started;

        public MonoBehaviour()
        {
            awake = Message("Awake");
            start = Message("Start");
            update = Message("Update");
            lateUpdate = Message("LateUpdate");
        }

        Action Message(string method)
        {
            MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return found == null ? null : (Action)found.CreateDelegate(typeof(Action), this);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        internal Transform parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Parent scale and rotation are ignored here, unlike Unity, where they shape the world
            // position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent = newParent;
            // A null parent throws here, where Unity detaches the transform to the root. The old
            // parent also keeps this child in its list.
            newParent.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
