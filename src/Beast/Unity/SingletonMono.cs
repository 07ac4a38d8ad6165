/*
 * Shared instance of any component, made on first access on a new GameObject named after the type.
 * It is not searched for in the scene: a search by type would also find subclasses (a
 * GlobalMTimerRunner for MTimerRunner). A destroyed instance (a scene unload) is replaced on the
 * next access.
 */
using UnityEngine;

namespace Beast.Unity.Utils
{
    public static class SingletonMono<T> where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }
}
