/*
 * Gives a MonoBehaviour type one shared instance. The Instance getter returns the cached object.
 * Failing that, it finds one in the scene, or creates one under a GameObject named Main if that
 * exists; otherwise it returns null. Awake caches the first instance to wake. Init runs whenever
 * an instance is first cached by either path.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
    private static T m_Instance = null;

    protected MonoSingleton() { }

    public static T Instance
    {
        get
        {
            // Unity's null check also treats a destroyed object as null, so a destroyed instance
            // is looked up again.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;
                if (m_Instance == null)
                {
                    if (GameObject.Find("Main") != null)
                    {
                        T made = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
                        made.transform.parent = GameObject.Find("Main").transform;
                        // Its Awake may already have cached and initialised it.
                        if (m_Instance == made)
                            return m_Instance;
                        m_Instance = made;
                    }
                }

                if (m_Instance != null)
                    m_Instance.Init();
            }

            return m_Instance;
        }
    }

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            m_Instance.Init();
        }
    }

    public virtual void Init()
    {

    }

    private void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
