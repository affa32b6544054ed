/*
 * Gives each GameBehaviour subclass T one static instance. The first instance to run OnAwake
 * claims it, later copies never replace it, and otherwise Instance searches the scene on first
 * access, logging an error and returning null if none exists. Quitting clears the reference.
 */
using UnityEngine;

namespace GameLogic
{
    public class GameBehaviourSingleton<T> : GameBehaviour where T : GameBehaviourSingleton<T>
    {

        private static T m_Instance = null;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType(typeof(T)) as T;
                    if (m_Instance == null)
                    {
                        Debug.LogError("can't find GameBehaviour of name = " + typeof(T) + string.Empty);
                    }
                }
                return m_Instance;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            if (m_Instance == null)
            {
                m_Instance = this as T;
            }
        }

        void OnApplicationQuit()
        {
            m_Instance = null;
        }

    }
}
