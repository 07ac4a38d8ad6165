/*
 * Loads prefabs from Resources once per path and caches them. For paths listed in cacheSize, it
 * also creates a pool of that size in the shared UnityPool singleton on first load. Instantiate
 * loads the prefab and then spawns an object through that singleton. RemoveCache removes the
 * prefab from the cache and deletes its pool. Callbacks run synchronously, before Load or
 * Instantiate returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beast.Parttern;
using Beast.Utils;
using UnityEngine;
namespace Beast.Unity
{
    public class AssetManager
    {
        UnityPool pool = new UnityPool();

        Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();

        public AssetManager()
        {
            // Paths not listed get size 0, so no pool is created for them at load.
            cacheSize = new Dictionary<string, int>()
            {
                { "UI/GlobalNotificationPopup", 1},
                {"UI/RankPopup",1},
                {"UI/ChangeNameView",1},
                {"UI/ItemsView",1},
                {"UI/FalgsView",1},
                {"UI/PlayerProfileView",1},
                {"UI/WorldUnlockView",1},
                {"UI/WorldStageView",1},
                {"UI/WorldReadView",1},

            };
        }

        Dictionary<string, int> cacheSize;
        public void Load(string id, Action<GameObject> callback)
        {
            GameObject prefab;
            if (prefabCache.ContainsKey(id))
            {
                prefab = prefabCache[id];
            }
            else
            {
                // A missing path yields null, which is cached under the id like any prefab.
                prefab = Resources.Load<GameObject>(id);

                int size = cacheSize.ContainsKey(id) ? cacheSize[id] : 0;
                if (size > 0)
                {
                    Singleton<UnityPool>.Instance.CreatePool(prefab, size);
                }
                prefabCache.Add(id, prefab);
            }

            callback(prefab);
        }

        public void Instantiate(string id, Action<GameObject> callback)
        {
            Load(id, (x) =>
            {
                // Every spawn goes through the shared UnityPool, whether or not a pool was created
                // for this path at load.
                var go = Singleton<UnityPool>.Instance.Spawn(x);
                callback(go);
            });
        }

        IEnumerator CreateUI()
        {
            yield return new WaitForSeconds(1f);
        }

        public void RemoveCache(string id)
        {
            if (prefabCache.ContainsKey(id))
            {
                GameObject go = prefabCache[id];
                Singleton<UnityPool>.Instance.DeletePool(go);

                prefabCache.Remove(id);
            }
        }

        public void RemoveCache(GameObject prefab)
        {
            string name = null;
            // Linear search by reference; the first id mapped to this prefab is removed.
            foreach (var x in prefabCache.Keys)
            {
                GameObject val = prefabCache[x];
                if (val == prefab)
                {
                    name = x;
                    break;
                }
            }
            if (name != null)
            {
                prefabCache.Remove(name);
                Singleton<UnityPool>.Instance.DeletePool(prefab);
            }
        }
    }
}
