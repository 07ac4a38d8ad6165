/*
 * Handles the equipment level-up event: it asks the model to verify the EquipmentLevelUpData
 * payload and sends the request only if verification passes, otherwise it just logs.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Reinforcement {
    public class EquipmentLevelUpCmd : Command
    {
        [Inject]
        public EquipmentReinforcementModel model { get; set; }

        public override void Execute()
        {
            var data = evt.data as EquipmentLevelUpData;
            if (model.LevelUpVerify(data.id, data.materialIds, data.materialNums)) 
            {
                model.LevelUp(data.id, data.materialIds, data.materialNums);
            }
            else 
            {
                Debug.Log("装备升级条件不满足");
            }
        }
    }


}
