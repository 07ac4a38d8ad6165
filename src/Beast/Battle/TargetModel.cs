/*
 * Holds the level targets and counts them down. Each collected cell value or used equipment item
 * lowers matching targets by one, then OnRefresh is dispatched, followed by OnFinish when every
 * target has reached zero.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Beast.Data;

namespace Beast.Battle
{
    public class TargetModel
    {
        // 关卡目标消耗类型位运算
        private const int TYPE_KILL_CELL = 1;
        /// <summary>
        /// TYPE_KILL_CELL and this value match XlsTarget.resType: 1 for killing cells, 2 for using
        /// equipment.
        /// </summary>
        private const int TYPE_EQUIPMENT_STARTUP = 1 << 1; // 使用装备

        public TargetModel()
        {
            targets = new List<XlsTarget>();
        }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public List<XlsTarget> targets { get; private set; }

        public void Add(XlsTarget target)
        {
            // Stores a copy, so counting down amount never changes the XlsTarget passed in.
            XlsTarget t = new XlsTarget
            {
                amount = target.amount,
                goalId = target.goalId,
                id = target.id,
                resId = target.resId,
                resType = target.resType,
                iconNumber = target.iconNumber
            };
            targets.Add(t);
        }

        public bool isDone
        {
            get
            {
                // All is true on an empty list, so a level with no targets counts as done;
                // hasTarget tells the two cases apart.
                return targets.All(x => x.amount <= 0);
            }
        }

        public bool hasTarget
        {
            get { return targets.Count > 0; }
        }

        public void CollectCellTargets(List<int> cellValues)
        {
            bool hasChanged = false;

            // UpdateTarget is called before the ||, so every cell value is applied even after an
            // earlier one changed something. For example, values [5, 5, 7] against a cell target
            // for 5 with amount 3 leave that target at 1.
            cellValues.ForEach(x => hasChanged = UpdateTarget(TYPE_KILL_CELL, x, 1) || hasChanged);
            if (hasChanged)
            {
                dispatcher.Dispatch(TargetEvent.OnRefresh);
                if (isDone)
                {
                    dispatcher.Dispatch(TargetEvent.OnFinish);
                }
            }
        }

        public void CollectEquipmentTarget(int equipmentItemId)
        {
            if (UpdateTarget(TYPE_EQUIPMENT_STARTUP, equipmentItemId, 1))
            {
                dispatcher.Dispatch(TargetEvent.OnRefresh);
                if (isDone)
                {
                    dispatcher.Dispatch(TargetEvent.OnFinish);
                }
            }
        }

        private bool UpdateTarget(int type, int id, int sub)
        {
            bool hasChanged = false;
            for (int i = 0; i < targets.Count; i++)
            {
                XlsTarget x = targets[i];
                // Only targets still above zero are reduced, and every matching target is reduced,
                // not just the first.
                if (x.resId == id
                    && type == x.resType
                    && x.amount > 0)
                {
                    hasChanged = true;
                    x.amount -= sub;
                }
            }
            return hasChanged;
        }
    }
}
