/*
 * Plays the visual effects for equipment slots: a timed start effect at a slot, particle bullets
 * flying between slot and cell positions, and a change effect held at a cell. Effect objects come
 * from the asset utility, return to it, and are parented under this view so positions are
 * view-local. Each bullet's callback fires once its animation ends, or immediately if its effect
 * cannot be created.
 */
using Beast.Data;
using Beast.MVC;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.Battle
{

    /// <summary>
    /// One animated effect; slot is 1-based and selects both the configuration and the slot
    /// position.
    /// </summary>
    public class Bullet
    {
        public Vector2 from;
        public Vector2 to;
        public int slot;
        public Action callback;
    }

    public class EquipmentView : View
    {
        [Inject]
        public BattleAssetUtil assetUtil { get; set; }

        /// <summary>
        /// Slot positions in view-local space, indexed by slot - 1.
        /// </summary>
        public Vector3[] slots;

        const float TIME_STARTUP = 0.3f;
        const float TIME_EMIT = 0.08f;
        const float TIME_VALID = 0.3f;
        const int POOL_SIZE = 20;

        /// <summary>
        /// Size of one grid cell, used to turn a cell's col and row into a position.
        /// </summary>
        public const float GRID_WIDTH = 1.02f;
        public const float GRID_HEIGHT = 1.02f;

        private List<Equipment> confs;

        protected override void Awake()
        {
            base.Awake();
        }

        public void Init(List<Equipment> confs)
        {
            this.confs = confs;
        }

        GameObject GetObj(string res)
        {
            var go = assetUtil.Create(res);
            // Only unparented objects are attached, so an object that already has a parent is not
            // moved.
            if (go && go.transform.parent == null)
            {
                go.transform.SetParent(transform);
            }
            return go;
        }

        void RecycleObj(GameObject go)
        {
            if (null == go)
            {
                return;
            }
            // Expects the object to carry a ParticleSystem; it is deactivated and stopped before
            // recycling.
            go.SetActive(false);
            go.GetComponent<ParticleSystem>().Stop(true);
            assetUtil.Recycle(go);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void Startup(int slot, Action callback)
        {
            var index = slot - 1;
            var conf = confs[index];
            var go = GetObj(conf.effectStart);
            if (go)
            {
                go.transform.localPosition = slots[index];
                // The start effect lives for TIME_STARTUP seconds through a coroutine on this
                // view; without an effect object the callback runs synchronously.
                StartCoroutine(Delay(TIME_STARTUP, () =>
                {
                    RecycleObj(go);
                    callback.Invoke();
                }));
            }
            else
            {
                callback.Invoke();
            }
        }

        public void Valid(List<Bullet> bullets)
        {
            bullets.ForEach(x =>
            {
                var to = x.to;
                var from = x.from;
                var conf = confs[x.slot - 1]; ;
                const float r = TIME_VALID;
                var go = GetObj(conf.effectChange);
                if (go)
                {
                    go.SetActive(true);
                    go.GetComponent<ParticleSystem>().Play(true);
                    go.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                    go.transform.localPosition = to;
                    // Moving to its own position makes the tween a TIME_VALID timer that ends the
                    // effect and fires the bullet callback.
                    go.transform.DOLocalMove(to, r).OnComplete(() =>
                    {
                        RecycleObj(go);
                        x.callback.Invoke();
                    });
                }
                else
                {
                    x.callback.Invoke();
                }
            });
        }

        IEnumerator Delay(float s, Action act)
        {
            yield return new WaitForSeconds(s);
            act.Invoke();
        }

        public void Emit(List<Bullet> bullets)
        {
            bullets.ForEach(x =>
            {
                var to = x.to;
                var from = x.from;
                var dx = to.x - from.x;
                var dy = to.y - from.y;
                // Duration grows with distance: from (0,0) to (3,4) is 5 units, so 0.4 seconds.
                var r = Convert.ToSingle(Math.Sqrt(dx * dx + dy * dy)) * TIME_EMIT;
                var deg = 0f;
                if (dx == 0)
                {
                    deg = 90;
                }
                else
                {
                    // Heading in degrees: dx 1, dy 1 gives 45 + 360 = 405, the same heading as 45;
                    // dx -1, dy 1 gives -45 - 180 = -225, the same as 135. A path with dx 0 gets
                    // 90.
                    deg = Mathf.Atan(dy / dx) * Mathf.Rad2Deg + (dx > 0 ? 360 : -180);
                }              

                var conf = confs[x.slot - 1]; ;
                var go = GetObj(conf.effectDirectivity);
                if (go)
                {
                    go.SetActive(true);
                    go.GetComponent<ParticleSystem>().Play(true);
                    go.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                    go.transform.Rotate(new Vector3(0f, 0f, 1f), deg);
                    go.transform.localPosition = from;
                    go.transform.DOLocalMove(to, r).OnComplete(() =>
                    {
                        RecycleObj(go);
                        x.callback.Invoke();
                    });
                }
                else
                {
                    x.callback.Invoke();
                }
            });


        }
    }
}
