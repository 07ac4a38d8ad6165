/*
 * Keeps a string-keyed object pool of battle prefabs. Add registers a prefab with its pool
 * capacity and preloads copies. GetObject builds each new instance from factory when one is set,
 * otherwise from the registered prefab. Shutdown drops the prefab map after the base pool shuts
 * down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beast.Parttern;

namespace Beast.Battle
{
    public class BattleAssetUtil : GameObjectPools<string>
    {
        Dictionary<string, GameObject> id2prefab = new Dictionary<string, GameObject>();

        /// <summary>
        /// A second Add for an id already present is ignored, so the first prefab, capacity and
        /// preload for that id stay.
        /// </summary>
        public void Add(string id, GameObject prefab, int count = 1, int preload = 0)
        {
            if (!id2prefab.ContainsKey(id))
            {
                id2prefab.Add(id, prefab);
                this.capacity.Add(id, count);
                Preallocate(preload, id);
            }
        }

        protected override GameObject GetObject(string kind)
        {
            GameObject obj = null;
            if (factory != null)
            {
                obj = factory(kind);
            }
            else
            {
                try
                {
                    obj = GameObject.Instantiate(id2prefab[kind]);
                }
                catch
                {
                    throw new Exception($"{kind} Not Found");
                }
            }

            obj.name = kind;
            obj.SetActive(false);
            return obj;
        }

        public override void Shutdown()
        {
            base.Shutdown();
            id2prefab = null;
        }
    }
}
