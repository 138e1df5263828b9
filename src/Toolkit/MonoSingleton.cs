/*
 * Gives each MonoBehaviour subclass one reachable instance. Reading Instance with none set creates
 * a GameObject named after T and adds the component. Awake also registers each awakened component,
 * so a later one replaces the earlier. A derived Awake must call base to register.
 */
using UnityEngine;

namespace Toolkit
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T m_Instance = null;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return m_Instance;
            }
        }

        protected virtual void Awake()
        {
            m_Instance = (T)this;
        }
    }
}
