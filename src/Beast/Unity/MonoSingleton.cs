/*
 * Singleton base for components. Instance returns the cached instance; otherwise it searches the
 * scene. With none found, it finds or creates a GameObject named after the type and adds the
 * component. With one found, it uses it; with more, it throws. Awake registers the first instance
 * and keeps it across scene loads.
 */
using System;
using UnityEngine;
namespace Beast.Unity
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {

        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // FindObjectsOfType returns only active objects, so inactive instances are not
                    // counted.
                    T[] ts = (T[])FindObjectsOfType(typeof(T));

                    switch (ts.Length)
                    {
                        case 0:
                            // An existing object with the type's name has the component added to
                            // it.
                            GameObject singleton = GameObject.Find(typeof(T).Name);
                            if (singleton == null)
                                singleton = new GameObject(typeof(T).Name);
                            {
                                _instance = singleton.AddComponent<T>();
                            }
                            break;
                        case 1:
                            _instance = ts[0];
                            break;
                        default:
                            throw new Exception("insance's amount > 1");
                    }
                }
                return _instance;
            }
        }


        void Awake()
        {
            // Instances that wake after the first are neither registered nor destroyed.
            if (_instance == null)
            {
                _instance = this as T;
                DontDestroyOnLoad(this);
            }
        }

    }

}
