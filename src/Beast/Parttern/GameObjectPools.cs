/*
 * Keyed GameObject pool that deactivates objects on recycle and destroys surplus ones. Without a
 * factory it instantiates a copy of the key itself, so the key must then be a prefab.
 */
using UnityEngine;
namespace Beast.Parttern
{
    public class GameObjectPools<Tkey> : ObjectPools<Tkey, GameObject>
    {
        protected override void FreeObj(GameObject obj)
        {
            if (obj != null) GameObject.Destroy(obj);
        }
        public override bool Recycle(GameObject obj)
        {
            if (obj != null) obj.SetActive(false);
            return base.Recycle(obj);
        }

        protected override GameObject GetObject(Tkey kind)
        {
            if (factory != null)
            {
                return factory(kind);
            }
            // If the key is not a GameObject the cast yields null, and Instantiate throws.
            return UnityEngine.MonoBehaviour.Instantiate(kind as GameObject);
        }
    }
}
