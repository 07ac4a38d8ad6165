/*
 * Prefab pool shared by AssetManager and the notification container: each prefab is a key of a
 * GameObjectPools, so Spawn instantiates a copy of the prefab when no idle one is kept, whether or
 * not CreatePool was called for it. CreatePool keeps up to size idle copies, made inactive.
 */
using Beast.Parttern;
using Beast.Utils;
using UnityEngine;

namespace Beast.Unity
{
    public class UnityPool : GameObjectPools<GameObject>
    {
        public static UnityPool Instance
        {
            get { return Singleton<UnityPool>.Instance; }
        }

        public bool Poolable(GameObject prefab)
        {
            return capacity.ContainsKey(prefab);
        }

        public void CreatePool(GameObject prefab, int size)
        {
            capacity[prefab] = size;
            Preallocate(size, prefab);
            GetUnused(prefab).ForEach(x => x.SetActive(false));
        }

        public GameObject Spawn(GameObject prefab)
        {
            var go = Create(prefab);
            go.SetActive(true);
            return go;
        }

        public void DeletePool(GameObject prefab)
        {
            Clean(prefab);
            capacity.Remove(prefab);
            unused.Remove(prefab);
        }
    }
}
