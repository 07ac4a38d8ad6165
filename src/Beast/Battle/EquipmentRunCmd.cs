/*
 * Runs one equipment activation for the slot position carried in the event data. The command
 * retains itself and walks an asynchronous chain: the start effect plays, grid cells are chosen,
 * locked and rewritten, and bullets fly to them while buffs are created. The change effect then
 * plays, the cell flow changes the cells, and finally cells and slot are unlocked and the command
 * is released. If no cells qualify, it goes straight to the end.
 */
using Beast.Data;
using Beast.MVC;
using mg;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beast.Battle
{
    public class EquipmentRunCmd : Command
    {
        [Inject]
        public GridModel gridModel { get; set; }

        [Inject]
        public TargetModel targetModel { get; set; }

        [Inject]
        public Beast.Common.UserModel userModel { get; set; }

        [Inject]
        public Beast.Common.BattleModel battleModel { get; set; }

        [Inject]
        public Beast.Common.CfgService conf { get; set; }

        [Inject]
        public BattleConf bconf { get; set; }


        /// <summary>
        /// Not injected; Start fetches both flows from scene objects by name.
        /// </summary>
        public ICellFlow cellFlow { get; set; }


        public IEquipmentFlow equipmentFlow { get; set; }

        private int slotIndex;

        private Equipment econf;

        private Beast.Data.VoUserEquipmentSlot slot;

        private List<MGCell> cells;



        public override void Execute()
        {
            Start();
        }

        private void Startup()
        {
            equipmentFlow.Startup(slotIndex, LockFork);
            Debug.Log("Equipment.Startup");
        }

        private void LockFork()
        {
            LockSlot();
            LockCells();
            // An empty or unknown-rule selection ends the run without bullets.
            if (cells.IsNotEmpty())
            {
                Emit();
            }
            else
            {
                End();
            }
        }

        private void LockSlot()
        {
        }

        private void LockCells()
        {
            GetCells();
            if (cells.IsNotEmpty())
            {
                gridModel.grid.Work(cells);
            }
        }

        private void Emit()
        {
            var bullets = equipmentFlow.Cell2EmitBullet(cells, slotIndex);

            // Valid runs only after the last emit bullet lands; the buff loop below runs right
            // away.
            equipmentFlow.Emit(slotIndex, bullets, Valid);

            econf = bconf.Equipment.Find(x => x.level == slot.equipment.level && slot.equipment.itemId == x.id);
            if (econf != null)
            {
                econf.buffIdGroup.ForEachL(x =>
                {
                    if (x != -1)
                    {
                        // Each buff id other than -1 is created once per selected cell, targeting
                        // the cell's cid.
                        for (int i = 0; i < cells.Count; i++)
                        {
                            dispatcher.Dispatch(BuffEvent.Create, new BuffCreateInfo
                            {
                                fromGroup = GroupUtils.SELF,
                                buffId = x,
                                instanceId = cells[i].cid
                            });
                            Debug.Log("Equipment.buff->" + x);
                        }
                    }
                });
            }
        }

        private void Valid()
        {
            var bullets = equipmentFlow.Cell2EmitBullet(cells, slotIndex);
            // Rebuilds the same slot-to-cell bullets; the view plays the change effect at each
            // cell.
            equipmentFlow.Valid(slotIndex, bullets, ChangeLockedCells);
        }

        private void ChangeLockedCells()
        {
            cellFlow.ChangeCell(cells, End);
        }


        private void Start()
        {
            // Retain keeps the command alive across the view callbacks; only End releases it.
            Retain();
            this.equipmentFlow = GameObject.Find("EquipmentView").GetComponent<EquipmentMediator>();
            this.cellFlow = GameObject.Find("GridView").GetComponent<GridMediator>();
            slotIndex = (int)evt.data;
            slot = (battleModel.battleType== Beast.Common.BattleType.Arena? userModel.arenaEquipments:userModel.worldEquipments).Find(x => x.pos == slotIndex);
            econf = bconf.Equipment.Find(x => x.level == slot.equipment.level && slot.equipment.itemId == x.id);
            Startup();
            // When the view has no start effect, Startup completes synchronously, so the chain up
            // to the first animation runs before this call.
            targetModel.CollectEquipmentTarget(slot.equipment.itemId);
        }

        private void End()
        {
            // UnlockSlot clears the record's lock so the slot can charge again.
            cellFlow.UnlockCell(cells);
            equipmentFlow.UnlockSlot(slotIndex);
            Release(); // For Command
        }

        private void GetCells()
        {
            var newValue = econf.changeType;
            var oldValue = econf.changeScopeGroup;
            var maxNum = econf.changeAmount;
            var mgGrid = gridModel.grid;
            switch (econf.changeRule)
            {
                case FieldConst.METHOD_ALL:
                    // Candidates hold a value listed in changeScopeGroup and are idle;
                    // METHOD_RANDOM differs only by shuffling them.
                    cells = mgGrid.FindAll(x => oldValue.Contains(x.value) && mgGrid.IsIdle(x));
                    break;
                case FieldConst.METHOD_RANDOM:
                    cells = mgGrid.FindAll(x => oldValue.Contains(x.value) && mgGrid.IsIdle(x)).Shuffle();
                    break;
                default:
                    Debug.LogWarning("Not Implemented.");
                    cells = null;
                    break;
            }
            if (cells.IsNotEmpty())
            {
                // remove unuse cell
                for (var i = cells.Count - 1; i >= maxNum; i--)
                {
                    cells.RemoveAt(i);
                }                
                // set new value
                cells.ForEach(x => x.value = newValue);
            }
        }
    }
}
