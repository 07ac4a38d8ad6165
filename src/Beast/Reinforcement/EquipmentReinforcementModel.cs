/*
 * Holds the equipment level-up logic: a selected-equipment lookup, a local simulation, client-side
 * checks and the server request. A command calls LevelUpVerify, which checks ownership and list
 * shapes and then runs TryLevelUp to price the upgrade against the user's stock. Only if that
 * passes does LevelUp post the request, and the reply is reported as LevelUpSuccess or
 * LevelUpFailed. TryLevelUp only reads data, so it can also serve as a preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.Reinforcement
{
    public class EquipmentReinforcementModel : HttpModel
    {
        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public CfgService cfg { get; set; }

        public int SelectedEquipmentId { get; set; }

        /// <summary>
        /// Looked up on every read, so it follows changes to SelectedEquipmentId and to the
        /// equipment list.
        /// </summary>
        public VoUserEquipment SelectedEquipment
        {
            get
            {
                return user.equipments.IdOf(SelectedEquipmentId);
            }

        }

        public void LevelUp(int id, List<int> materialIds, List<int> materialNums)
        {
            WWWForm form = new WWWForm();
            form.Add("equipment_id", id);
            // Each list is sent as a comma-joined string, so ids [5, 9] become "5,9".
            form.Add("material_id_list", string.Join(",",materialIds.Map(x => x.ToString()).ToArray()));
            form.Add("amount_list", string.Join(",", materialNums.Map(x => x.ToString()).ToArray()));
            http.Post("04001", form, false).Success(OnLevelUp);
        }

        public EquipmentLevelUpResult TryLevelUp(int id, List<int> materialIds, List<int> materialNums)
        {
            EquipmentLevelUpResult equipmentLevelRet = new EquipmentLevelUpResult();
            //器装当前经验
            var equipment = user.equipments.IdOf(id);
            //器装的唯一ID(信息表的ItemId就是svr数据库的唯一ID)
            int equipmentId = equipment.itemId;
            //器装的类型ID（默认的升级的数据类型）
            int expType = cfg.sheets.TbEquipment.Find(x => x.id == equipmentId).equipmentGradeNumber;
            //当前升级类型的数据源
            var xlsconfigs = cfg.sheets.TbEquipmentLevelUpgrade.FindAll(x => x.id == expType);

            int lvCur = equipment.level;
            equipmentLevelRet.level = equipment.level;

            //材料中获得的经验
            for (int i = 0; i < materialIds.Count; i++)
            {
                VoUserItem itemInfo = user.equipmentUpgradeMaterials.IdOf(materialIds[i]);
                int materialNum = materialNums[i];
                var materialCfg = cfg.sheets.TbMaterial.Find(x => x.id == itemInfo.itemId);
                // Each material adds its count times its per-unit experience; materialNums needs
                // at least as many entries as materialIds.
                equipmentLevelRet.expGet += materialNum * materialCfg.materialExp;
            }

            //加上原有的经验
            int totalExp = equipmentLevelRet.expGet + equipment.exp;

            //找到最终等级(配置表中的等级[经验区间])
            XlsEquipmentLevelUpgrade xlsconfig = xlsconfigs.Find(x => x.equipmentExpStart <= totalExp && x.equipmentExpEnd > totalExp);
            // lvNew is the level whose [equipmentExpStart, equipmentExpEnd) range contains
            // totalExp. Past the maxLevel range it is clamped to maxLevel; any other miss returns
            // early with the current level and no cost added.
            int lvNew = 0;
            if (xlsconfig != null)
            {
                lvNew = xlsconfig.equipmentGrade;
            }
            else {
                //大于最大等级时，如果超过了等级上限，当成升级上限计算
                var MaxConfig = xlsconfigs.Find(x => x.equipmentGrade == equipment.maxLevel);
                if (totalExp >= MaxConfig.equipmentExpEnd)
                {
                    lvNew = equipment.maxLevel;
                }
                else {
                    return equipmentLevelRet;
                }
            }
            equipmentLevelRet.level = lvNew;

            //计算升级需要的材料数量
            for (int i = lvCur; i <= lvNew; i++)
            {
                //一级一级升级
                var levelCfg = xlsconfigs.Find(x => x.equipmentGrade == i);
                // Each level from the current one up to lvNew counts only the experience inside
                // its range and above the old experience, multiplied by its exportion/goldportion
                // ratio. Example: ranges [0,100) and [100,250), old exp 40 and total 160 give 60
                // at level 1 and 60 at level 2.
                int lvExp = levelCfg.equipmentExpEnd - levelCfg.equipmentExpStart;
                // Overwritten on each pass, so it ends as the fraction within the final level; in
                // the example, (160-100)/150 = 0.4.
                equipmentLevelRet.progress = (float)(totalExp - levelCfg.equipmentExpStart) / lvExp;
                int expgetx = Mathf.Min(levelCfg.equipmentExpEnd, totalExp);//需要多升一点
                int expCurx = Mathf.Max(levelCfg.equipmentExpStart, equipment.exp);//当前升一级的起始点
                equipmentLevelRet.costItemCount += (expgetx - expCurx) * (levelCfg.equipmentExpportion / levelCfg.equipmentGoldportion);
                // The cost item comes from the row where totalExp landed, or from the last looped
                // row when the level was clamped.
                equipmentLevelRet.costItemId = (xlsconfig ?? levelCfg).equipmentConsumeid;
            }

            if (equipmentLevelRet.progress < 0)
                equipmentLevelRet.progress = 0;

            return equipmentLevelRet;
        }

         /// <summary>
         /// Checks in order and stops at the first failure, dispatching a Notification and
         /// returning false: equipment owned, list lengths equal, materials present and all owned,
         /// then a simulated cost no larger than the owned amount of the cost item.
         /// </summary>
         public bool LevelUpVerify(int id ,List<int> materialIds ,List<int> materialNums) {
            if (!user.equipments.HasId(id)) {
                dispatcher.Dispatch(GlobalEvent.Notification, "This equipment is not exist!");
                return false;
            }
            if (materialIds.Count != materialNums.Count) {
                dispatcher.Dispatch(GlobalEvent.Notification, "Parameter is illegal!");
                return false;
            }
            //材料是否存在
            if (!materialIds.Any() || materialIds.Any(x=>!user.equipmentUpgradeMaterials.HasId(x)))
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Material is not exist!");
                return false;
            }
            //升级是否超过最大等级
            var ret = TryLevelUp(id, materialIds, materialNums);
            if (ret.costItemCount > user.properties.ItemIdOf(ret.costItemId).amount)
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "Material number error!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Listeners get the raw JSON reply whether it succeeds or fails; a failure also shows a
        /// generic notification.
        /// </summary>
        private void OnLevelUp(LitJson.JsonData data)
        {
            if (Success(data))
            {
                dispatcher.Dispatch(EquipmentReinforcementEvent.LevelUpSuccess, data);
            }
            else {
                int code = ResCode(data);
                dispatcher.Dispatch(EquipmentReinforcementEvent.LevelUpFailed, data);
                dispatcher.Dispatch(GlobalEvent.Notification, "Equipment level up failed.");
                Debug.Log("Equipment Level Up Failed.");
            }
       }
    }
}
