/*
 * Tracks the charge of each equipped slot during a battle and announces slot state changes through
 * the context dispatcher. Install must run first: it builds the sorted equipped slots, their
 * configurations and one SlotRecord each. Killed cells charge a randomly chosen unlocked slot that
 * accepts their value. StartupStart empties and locks every full slot and dispatches its run, and
 * the slot stays locked until ValidEnd releases it.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using mg;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beast.Battle
{


    /// <summary>
    /// Charge for one slot: while unlocked, num climbs toward total and ratio is num / total, so a
    /// ratio of 1 means full.
    /// </summary>
    public class SlotRecord
    {

        public SlotRecord(int slot, int[] collects, int total)
        {
            this.slot = slot;
            this.collects = collects;
            this.total = total;
            num = 0;
            ratio = 0;
        }

        public int[] collects { get; private set; }

        public int slot { get; private set; }

        public float ratio { get; private set; }

        public float total { get; private set; }

        public float num { get; private set; }

        public bool locked { get;  set; }

        public bool Collectable(int cellType)
        {
            return collects.Contains(cellType);
        }

        public void Collect(int cellType, int value)
        {
            if (!locked)
            {
                // The value is capped at total: with total 10 and num 8, adding 5 gives num 10 and
                // ratio 1. The cellType argument is not used. With a total of 0, ratio becomes NaN
                // and never counts as full.
                this.num = Math.Min(total, this.num + value);
                this.ratio = this.num * 1.0f / this.total;
            }
        }

        public void Empty()
        {
            // Resets the charge only; locked is left as it is.
            this.ratio = 0;
            this.num = 0;
        }
    }



    public class EquipmentModel
    {

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }


        [Inject]
        public CfgService cfg { get; set; }

        [Inject]
        public BattleConf bconf { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public BattleModel battleInfo { get; set; }

        public List<VoUserEquipmentSlot> slots { get; private set; }

        public List<Equipment> confs { get; private set; }

        public List<SlotRecord> records { get; private set; }


        public void Install()
        {
            // Arena battles read the arena list and others the world list; empty positions are
            // dropped and the rest are sorted by pos, which becomes each record's slot number.
            slots = (battleInfo.battleType == BattleType.Arena ? user.arenaEquipments : user.worldEquipments).FindAll(x => x.equipment != null).OrderBy(x => x.pos).ToList();
            confs = slots.ConvertAll(x =>
            {
                return bconf.Equipment.Find(y => x.equipment.itemId == y.id && y.level == x.equipment.level);
            });
            records = new List<SlotRecord>();
            for(var i = 0; i < slots.Count; i++)
            {
                var slot = slots[i];
                var conf = confs[i];
                // A record accepts the configuration's start types and needs the sum of its start
                // amounts; amounts 3 and 4 give a total of 7.
                records.Add(new SlotRecord(slot.pos, conf.startTypeGroup, conf.startAmountGroup.Sum()));
            }
        }

        public int FindCollectSlot(int cellValue)
        {
            // Locked slots never take charge. When several slots accept the value, one is picked
            // uniformly at random, so repeated calls can differ; -1 means no slot.
            var list = records.FindAll(x => x.Collectable(cellValue) && !x.locked);
            var amount = list.Count;
            if (amount > 0)
            {
                var randomRecord = amount == 1 ? list[0] : list[UnityEngine.Random.Range(0, amount)];
                return randomRecord.slot;
            }
            else
            {
                return -1;
            }
        }

        public int Collect(int cellValue, int num = 1)
        {
            var slot = FindCollectSlot(cellValue);
            var record = records.Find(x => x.slot == slot);
            if (record != null)
            {
                record.Collect(cellValue, num);
                return slot;
            }
            else
            {
                return -1;
            }
        }

        public void Collect(IList<MGCell> cells)
        { 
            // Each whole value group goes to one slot: values 2, 2, 5 call Collect(2, 2) and
            // Collect(5, 1). Update is dispatched even when the result is -1.
            var mutiGroups = cells.GroupBy(x => x.value);
            foreach (var group in mutiGroups)
            {
                var cell = group.First();
                var amount = group.Sum(x => 1);
                var slot = Collect(cell.value, amount);
                dispatcher.Dispatch(EquipmentEvent.Update, slot);
            }
        }

        public bool HasEmitable()
        {
            return records.Any(x => x.ratio >= 1 && !x.locked);
        }



        /// <summary>
        /// Each full, unlocked record is emptied and locked before StartupStart and Run are
        /// dispatched with its slot, so it cannot charge or start again until ValidEnd.
        /// </summary>
        public void StartupStart()
        {
            records.ForEach(x =>
            {
                if (x.ratio >= 1 && !x.locked)
                {
                    x.Empty();
                    x.locked = true;
                    dispatcher.Dispatch(EquipmentEvent.StartupStart, x.slot);
                    dispatcher.Dispatch(EquipmentEvent.Run, x.slot);
                }
            });
        }

        /// <summary>
        /// This method and the next three act only when the slot has a record; unknown slots are
        /// ignored.
        /// </summary>
        public void StartupEnd(int slot)
        {
            var record = records.Find(x => x.slot == slot);
            if (record != null)
            {
                dispatcher.Dispatch(EquipmentEvent.StartupEnd, slot);
            }
        }

        public void EmitStart(int slot)
        {
            var record = records.Find(x => x.slot == slot);
            if (record != null)
            {
                dispatcher.Dispatch(EquipmentEvent.EmitStart, slot);
            }
        }


        public void EmitEnd(int slot)
        {
            var record = records.Find(x => x.slot == slot);
            if (record != null)
            {
                dispatcher.Dispatch(EquipmentEvent.EmitEnd, slot);
            }
        }

        public void ValidStart (int slot)
        {
            var record = records.Find(x => x.slot == slot);
            if (record != null)
            {
                dispatcher.Dispatch(EquipmentEvent.ValidStart, slot);
            }
        }

        public void ValidEnd(int slot)
        {
            var record = records.Find(x => x.slot == slot);
            if (record != null)
            {
                // Unlocking here ends the cycle begun in StartupStart.
                record.locked = false;
                dispatcher.Dispatch(EquipmentEvent.ValidEnd, slot);
            }
        }



        /// <summary>
        /// Returns null when no equipped slot has that pos.
        /// </summary>
        public VoUserEquipmentSlot FindSlotBySlotIndex(int slotIndex)
	    {
		    return slots.Find(x => x.pos == slotIndex);
	    }

        public VoUserEquipmentSlot FindSlotByItemId(int itemId)
	   {
		    return slots.Find(x => x.equipment.itemId == itemId);
	   }
		
	}
}
