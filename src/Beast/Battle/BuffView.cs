/*
 * Draws buff visuals from objects pooled by BattleAssetUtil. Create parents a buff's main asset
 * under the view, keyed by buff, and keeps its particle system replaying while active. Effect
 * shows the effect asset for half a second. PlayCellBuffEffect tweens flight assets from a grid
 * cell toward a container. Recycle deactivates an object before returning it to the pool, and
 * StopAll hides every child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beast.Data;
using Beast.MVC;
using DG.Tweening;
using mg;
using strange.extensions.dispatcher.eventdispatcher.api;
using UniRx;
using UnityEngine;

namespace Beast.Battle
{
    public class BuffView : View
    {
        public Action<int, int> OnBuffRun;

        public Transform cellContainer;

        public List<Transform> buffContainers = new List<Transform>();

        /// <summary>
        /// Cell spacing in local units, used to turn a cell's column and row into a position.
        /// </summary>
        public Vector2 CELL_SIZE = new Vector2(1.02f, 1.02f);

        [Tooltip("珠子消除作为buff能量飞行到英雄身上的时间")]
        public float TIME_CELL_BUFF_01 = 0.2f;

        [Tooltip("珠子消除buff执行的时间")]
        public float TIME_CELL_BUFF_02 = 0.5f;

        //为 buff 事件-缓存的 go
        private Dictionary<long, GameObject> uid2go = new Dictionary<long, GameObject>();

        private Dictionary<Buff, GameObject> buffs = new Dictionary<Buff, GameObject>();

        public BuffView()
        {
        }

        [Inject]
        public BattleAssetUtil assets { get; set; }

        [Inject]
        public BattleConf bconf { get; set; }

        GameObject GetObj(int buffId)
        {
            // If no row has this id, the lookup returns null and the next line throws.
            Buff buff = bconf.Buff.Find(x => x.id == buffId);
            string path = buff.assetEffect;
            return assets.Create(path);
        }


        void Recycle(GameObject go)
        {
            // Null objects are ignored.
            if (go == null)
            {
                return;
            }
            go.SetActive(false);
            assets.Recycle(go);
        }

 
        public void Effect(global::Beast.Data.Buff buff)
        {
            if (!string.IsNullOrEmpty(buff.assetEffect))
            {
                var obj = assets.Create(buff.assetEffect);
                obj.SetActive(true);
                obj.transform.SetParent(this.transform);
                // The visual is mirrored on X for any owner group other than SELF, including
                // BATTLE.
                obj.transform.localScale = new Vector3(buff.selfGroup == GroupUtils.SELF ? 1 : -1, 1, 1);
                obj.transform.localPosition = Vector3.zero;

                // The object is recycled after 0.5 s; AddTo disposes the timer if this view is
                // destroyed first.
                Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
                {
                    Recycle(obj);
                }).AddTo(this);
            }
        }

        public void Create(global::Beast.Data.Buff buff)
        {
            // Any visual already stored under this same buff is recycled first, so the dictionary
            // Add below does not throw on a duplicate key.
            Remove(buff);
            if (!string.IsNullOrEmpty(buff.assetMain))
            {
                var obj = assets.Create(buff.assetMain);
                obj.SetActive(true);
                obj.transform.SetParent(this.transform);
                obj.transform.localScale = new Vector3(buff.selfGroup == GroupUtils.SELF ? 1 : -1, 1, 1);
                obj.transform.localPosition = Vector3.zero;

                buffs.Add(buff, obj);

                // The main asset is expected to carry a ParticleSystem.
                StartCoroutine(LoopPlay(obj.GetComponent<ParticleSystem>()));
            }
        }

        IEnumerator LoopPlay(ParticleSystem ps)
        {
            // Polls once per frame while the particles play; once they stop and the object is
            // still active, it restarts them in a fresh coroutine. Deactivating the object ends
            // the loop.
            while (ps.gameObject.activeSelf && ps.isPlaying)
            {
                yield return 1;
            }

            if (ps.gameObject.activeSelf)
            {
                ps.Play();
                StartCoroutine(LoopPlay(ps));
            }
        }

        public void StopAll()
        {
            // Children are only deactivated; the buffs dictionary still holds them.
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Transform trans = gameObject.transform.GetChild(i);
                trans.gameObject.SetActive(false);
            }
        }

        public void Remove(global::Beast.Data.Buff buff)
        {
            if (buffs.ContainsKey(buff))
            {
                // The sweep runs only when this exact instance is stored, and then also recycles
                // entries with the same id and owner group. The keys are copied so entries can be
                // removed while iterating.
                buffs.Keys.ToList().ForEach(buffStored => {
                    if ((buff == buffStored) || (buffStored.id == buff.id  && buff.selfGroup == buffStored.selfGroup))
                    {
                        var go = buffs[buffStored];
                        Recycle(go);
                        buffs.Remove(buffStored);
                    }

                });
            }

        }

        public void PlayCellBuffEffect(global::Beast.Data.Buff buff, MGCell cell)
        {
            // Column 2, row 3 at size 1.02 gives (2.04, 3.06), plus the container's local offset.
            var startpos = new Vector3(cell.col * CELL_SIZE.x, cell.row * CELL_SIZE.y) + cellContainer.transform.localPosition;
            // Pass 1 serves SELF output and pass 2 serves robot output. BATTLE output takes the
            // first branch on both passes, so it flies twice to the first container.
            for (int i = 1; i < 3; i++)
            {
                Vector3 endpos;
                //二种位置，一种飞到玩家A的位置,即 容器中心， 一种动画终止在buff target值指定的位置， 一种在下落移动到对应的 target位置,如海啸
                if (((i == 1) && (buff.outputGroup == GroupUtils.SELF)) || buff.outputGroup == GroupUtils.BATTLE)
                {
                    endpos = buffContainers[0].transform.localPosition;
                }
                else if (((i == 2) && (buff.outputGroup == GroupUtils.OPPONNTE_ROBOT)) || buff.outputGroup == GroupUtils.BATTLE)
                {
                    switch (buff.outputObject)
                    {
                        case FieldConst.TARGET_CELL_SELF:
                            endpos = startpos;
                            break;
                        case FieldConst.TARGET_HOER_ON_STAGE:
                            endpos = buffContainers[0].transform.localPosition;
                            break;
                        default :
                            endpos = startpos;
                            break;
                    }
                }
                else
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(buff.assetFlight))
                {
                    var flight = assets.Create(buff.assetFlight);
                    flight.SetActive(true);
                    flight.GetComponent<ParticleSystem>().Play(true);
                    flight.transform.SetParent(this.transform);
                    flight.transform.localScale = Vector2.one;
                    flight.transform.localPosition = startpos;

                    // The flight moves for TIME_CELL_BUFF_01 seconds, then returns to the pool.
                    flight.transform.DOLocalMove(endpos, TIME_CELL_BUFF_01).OnComplete(() =>
                    {
                        Recycle(flight);
                    });
                }
            }
        }

        public void Remove(int uid)
        {
            if (uid2go.ContainsKey(uid))
            {
                var go = uid2go[uid];
                uid2go.Remove(uid);
                Recycle(go);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            uid2go.Clear();
        }
    }
}
