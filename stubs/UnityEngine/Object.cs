// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour) and its frame loop. Unity does not run here: the host builds the objects and calls
// EngineLoop.Frame(seconds) for each frame, as the engine's player loop would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// There is no == overload here, so a destroyed object still compares unequal to null, while
    /// Unity's Object reports a destroyed object as equal to null.
    /// </summary>
    public class Object
    {
        static readonly List<Object> s_PendingDestroy = new List<Object>();

        public virtual string name { get; set; }

        // Carried out at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                s_PendingDestroy.Add(obj);
            }
        }

        internal static void DestroyPending()
        {
            Object[] pending = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object obj in pending)
            {
                obj.OnDestroyNow();
            }
        }

        internal virtual void OnDestroyNow()
        {
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();

        bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            m_Components.Add(transform);
            s_All.Add(this);
        }

        // The host's way to reach an active object by name, as a Unity scene script does.
        public static GameObject Find(string name)
        {
            return s_All.Find(obj => obj.name == name && obj.activeInHierarchy);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only Awake runs on activation. Unity would also call OnEnable when an object is
        /// activated and OnDisable when it is deactivated.
        /// </summary>
        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            if (activeInHierarchy)
            {
                AwakeAll();
            }
        }

        void AwakeAll()
        {
            foreach (Component component in m_Components.ToArray())
            {
                (component as MonoBehaviour)?.RunAwake();
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.AwakeAll();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            if (transform is T existing)
            {
                return existing;
            }
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            m_Components.Add(component);
            if (activeInHierarchy)
            {
                (component as MonoBehaviour)?.RunAwake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Calls the method of that name, private ones too, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            // When no script has the method, nothing is reported, while Unity's SendMessage logs
            // an error by default.
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.Call(methodName, value))
                {
                    behaviour.Call(methodName);
                }
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy messages reach the object's scripts, though Unity sends them
        /// on destruction.
        /// </summary>
        internal override void OnDestroyNow()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.OnDestroyNow();
            }
            transform.SetParent(null);
            s_All.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal override void OnDestroyNow()
        {
            gameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        bool m_Awoken;

        bool m_Started;

        internal void RunAwake()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Call("Awake");
            }
        }

        internal void RunUpdate()
        {
            if (!m_Started)
            {
                m_Started = true;
                Call("Start");
            }
            Call("Update");
        }

        // Unity's messages reach private methods of the script and of its base classes.
        internal bool Call(string methodName, params object[] args)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    {
                        method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                        return true;
                    }
                }
            }
            return false;
        }
    }

    // The host's part of the player loop: one call a frame.
    public static class EngineLoop
    {
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            foreach (GameObject obj in GameObject.s_All.ToArray())
            {
                foreach (Component component in obj.m_Components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled)
                    {
                        behaviour.RunUpdate();
                    }
                }
            }
            Object.DestroyPending();
        }
    }
}
