/*
 * Connects the equipment battle logic to its on-screen effects. On game startup it lays the
 * equipped item configurations into a five-slot list for the view. When grid cells are killed, it
 * dispatches cell buffs for matching equipment and flies a bullet from each collectable cell to a
 * slot; once all bullets land, it credits those slots and asks the model to start up any full
 * slot. Through IEquipmentFlow it also turns cells into bullets for the run command and wraps a
 * group of bullet animations so one completion callback fires after the last one ends.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using mg;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beast.Battle
{
    public class EquipmentMediator : Mediator, IEquipmentFlow
    {

        [Inject]
        public GridModel gridModel { get; set; }

        [Inject]
        public BattleConf bconf { get; set; }

        [Inject]
        public EquipmentView view { get; set; }

        [Inject]
        public EquipmentModel equipmentModel { get; set; }

        [Inject]
        public UserModel user { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(GridEvent.Kill, OnGridKill);
            dispatcher.AddListener(GameEvent.GameStartup, OnInstall);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(GridEvent.Kill, OnGridKill);
            dispatcher.RemoveListener(GameEvent.GameStartup, OnInstall);
        }

        public void Startup(int slot, Action callback)
        {
            view.Startup(slot, callback);
        }

        public void Emit(int slot, List<Bullet> bullets, Action callack)
        {
            // Each bullet's callback is replaced by a shared countdown, so callack runs once,
            // after the last bullet's animation completes; three bullets call it on the third
            // landing. With no bullets it runs at once, synchronously.
            if (bullets.IsNotEmpty())
            {
                var amount = bullets.Count;
                Action callbackRef = () =>
                {
                    amount--;
                    if (amount == 0)
                    {
                        callack.Invoke();
                    }
                };
                bullets.ForEach(x => x.callback = callbackRef);
                view.Emit(bullets);
            }
            else
            {
                callack.Invoke();
            }
        }

        /// <summary>
        /// Same countdown as Emit, but the view plays the change effect at each bullet's target
        /// instead of flying it.
        /// </summary>
        public void Valid(int slot, List<Bullet> bullets, Action callback)
        {
            if (bullets.IsNotEmpty())
            {
                var amount = bullets.Count;
                Action callbackRef = () =>
                {
                    amount--;
                    if (amount == 0)
                    {
                        callback.Invoke();
                    }
                };
                bullets.ForEach(x => x.callback = callbackRef);
                view.Valid(bullets);
            }
            else
            {
                callback.Invoke();
            }
        }

        public void UnlockSlot(int slot)
        {
            // Goes through the model, which clears the record's lock so the slot can charge again.
            equipmentModel.ValidEnd(slot);
        }

        public List<Bullet> Cell2EmitBullet(List<MGCell> cells, int slot)
        {
            // Slots are 1-based, so slot 1 reads view.slots[0]. A cell maps to (col × GRID_WIDTH,
            // row × GRID_HEIGHT); col 3, row 2 gives (3.06, 2.04). Cell2CollectBullet below swaps
            // the two ends.
            return cells.Map(x => new Bullet { to = new Vector2(x.col * EquipmentView.GRID_WIDTH, x.row * EquipmentView.GRID_HEIGHT), from = view.slots[slot - 1], slot = slot });
        }

        public List<Bullet> Cell2CollectBullet(List<MGCell> cells, int slot)
        {
            return cells.Map(x => new Bullet { from = new Vector2(x.col * EquipmentView.GRID_WIDTH, x.row * EquipmentView.GRID_HEIGHT), to = view.slots[slot - 1], slot = slot });
        }

        private void OnInstall()
        {
            // The view indexes configurations by slot - 1, so a five-entry list starts as all null
            // and positions without equipment stay null.
            var list = new List<Equipment>();
            for (var i = 0; i < 5; i++)
            {
                list.Add(null);
            }
            // slots and confs are built together by EquipmentModel.Install and stay index-aligned,
            // so index i names the same item in both; a pos outside 1..5 falls outside the list.
            for (var i = 0; i < equipmentModel.slots.Count; i++)
            {
                var slot = equipmentModel.slots[i];
                var conf = equipmentModel.confs[i];
                list[slot.pos - 1] = conf;
            }
            view.Init(list);
        }



        private void OnGridKill(IEvent e)
        {
            var killedCells = e.data as List<MGCell>;
            killedCells.ForEach(cell =>
            {
                // For each killed cell, equipment whose changeType equals the cell value and whose
                // buff group holds no -1 dispatches CellBuff once per buff id found in the battle
                // configuration; unmatched ids are skipped.
                equipmentModel.confs.ForEach(econf =>
                {
                    if (econf.changeType == cell.value && !econf.buffIdGroup.Contains(-1))
                    {
                        econf.buffIdGroup.ForEachL(buffId =>
                        {
                            var buff = bconf.Buff.Find(x => x.id == buffId);
                            if (buff != null)
                            {
                                dispatcher.Dispatch(BuffEvent.CellBuff, new object[] { buff, cell });
                            }
                        });
                    }
                });
            });

            var killedEquipmentCells = (e.data as List<MGCell>).FindAll(x => equipmentModel.FindCollectSlot(x.value) != -1).Map(x => new MGCell() { row = x.row, col = x.col, value = x.value });
            var amount = killedEquipmentCells.Count;
            List<Bullet> list = null;
            // Nothing happens until the last collect bullet lands. Then each slot is credited with
            // the number of bullets aimed at it (three bullets to slot 2 call Collect(0, 3) on its
            // record), Update is sent per slot, and StartupStart fires for any slot now full.
            Action callback = () =>
            {
                amount--;
                if (amount > 0)
                {
                    return;
                }
                foreach (var group in list.GroupBy(x => x.slot))
                {
                    equipmentModel.records.Find(x => x.slot == group.Key).Collect(0, group.Count());
                    dispatcher.Dispatch(EquipmentEvent.Update, group.Key);
                }
                equipmentModel.StartupStart();
            };
            // FindCollectSlot picks at random among accepting unlocked slots, so this call chooses
            // the target independently of the filter above. list is assigned before view.Emit, so
            // the callback sees it.
            list = killedEquipmentCells.Map(x =>
            {
                var bullet = new Bullet();
                var slot = equipmentModel.FindCollectSlot(x.value);
                bullet.from = new Vector2(x.col * EquipmentView.GRID_WIDTH, x.row * EquipmentView.GRID_HEIGHT);
                bullet.to = view.slots[slot - 1];
                bullet.slot = slot;
                bullet.callback = callback;
                return bullet;
            });
            // With no collectable cells nothing is emitted, so the countdown never runs and no
            // startup is triggered.
            if (list.Count > 0)
            {
                view.Emit(list);
            }
        }

        private void OnStartupStart(IEvent e)
        {
            var slot = (int)e.data;
            view.Startup(slot, () =>
            {
                equipmentModel.StartupEnd(slot);
            });
        }

        private void OnStartupEnd(IEvent e)
        {
            var slot = (int)e.data;
        }

        private void OnEmitStart(IEvent e)
        {
            // Expects e.data as a two-item list, the slot number then its bullets; EmitEnd is
            // reported after the last bullet lands, or at once if there are none.
            var data = e.data as List<object>;
            var slot = (int)data[0];
            var bullets = data[1] as List<Bullet>;
            if (bullets.IsNotEmpty())
            {
                var amount = bullets.Count;
                Action callback = () =>
                {
                    amount--;
                    if (amount == 0)
                    {
                        equipmentModel.EmitEnd(slot);
                    }
                };
                bullets.ForEach(x => x.callback = callback);
                view.Emit(bullets);
            }
            else
            {
                equipmentModel.EmitEnd(slot);
            }
        }

        private void OnValidStart(IEvent e)
        {
            // Same data shape as OnEmitStart; completion goes to ValidEnd, which also unlocks the
            // slot's record.
            var data = e.data as List<object>;
            var slot = (int)data[0];
            var bullets = data[1] as List<Bullet>;
            if (bullets.IsNotEmpty())
            {
                var amount = bullets.Count;
                Action callback = () =>
                {
                    amount--;
                    if (amount == 0)
                    {
                        equipmentModel.ValidEnd(slot);
                    }
                };
                bullets.ForEach(x => x.callback = callback);
                view.Valid(bullets);
            }
            else
            {
                equipmentModel.ValidEnd(slot);
            }
        }
    }
}
