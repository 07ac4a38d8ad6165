/*
 * Pool of GameObjects that needs a factory from Initialize. It destroys surplus objects instead of
 * disposing them, and deactivates every object handed back before the base pool decides whether to
 * keep it.
 */
using System;
using UnityEngine;
namespace Beast.Parttern
{
    public class GameObjectPool : ObjectPool<GameObject>
    {
        public GameObjectPool() : base(){}
        protected override GameObject GetObject()
        {
            if (factory != null)
            {
                return factory();
            }
            else
            {
                // No parameterless-constructor fallback here: Create throws when Initialize
                // received no factory.
                throw new Exception("Factory Not Found.");
            }
        }
        protected override void FreeObj(GameObject obj)
        {
            if (obj != null) GameObject.Destroy(obj);
        }
        public override bool Recycle(GameObject obj)
        {
            if (obj != null) obj.SetActive(false);
            return base.Recycle(obj);
        }
    }
}
