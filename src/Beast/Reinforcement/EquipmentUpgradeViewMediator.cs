/*
 * Drives the equipment upgrade popup. It takes the selected equipment from the reinforcement
 * model, builds a sorted list of upgrade materials from the user's inventory, and previews the
 * outcome whenever a material count changes. Each material render holds OnUpdateData as its
 * callback, so the preview and the cached isEnoughCoin flag come from the same material list that
 * OnOk later turns into a level-up request. Equipment and inventory updates arrive as global
 * events, added in OnRegister and removed in OnRemove. An equipment update re-reads the equipment
 * by id and shows a result popup when its level rose.
 */
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.Reinforcement
{
    public class EquipmentUpgradeViewMediator : Beast.MVC.Mediator
    {
        [Inject]
        public EquipmentUpgadeView ViewComponent { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public EquipmentReinforcementModel reinforceModel { get; set; }

        /// <summary>
        /// The equipment being upgraded, and in level its level as of the last refresh;
        /// OnUpdateEquipments compares the two to detect a completed level-up.
        /// </summary>
        private VoUserEquipment equipment;
        private int level;
        /// <summary>
        /// Holds DataMaterialRender entries typed as object so the list can go straight to the
        /// view's material list; each rebuild replaces it rather than clearing it.
        /// </summary>
        public List<object> materials = new List<object>();
        /// <summary>
        /// Result of the last preview: true when the user's amount of the cost item covers the
        /// previewed cost. OnOk reads it instead of recomputing, and it keeps its previous value
        /// while no material is chosen.
        /// </summary>
        private bool isEnoughCoin;

        public override void OnRegister()
        {
            base.OnRegister();

            dispatcher.AddListener(Beast.Common.GlobalEvent.UserUpdateEquipments, OnUpdateEquipments);
            dispatcher.AddListener(Beast.Common.GlobalEvent.UserUpdateEuipmentUpgradeMaterials, InitializedMaterials);
            ViewComponent.OnOk += OnOk;

            InitView();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            dispatcher.RemoveListener(Beast.Common.GlobalEvent.UserUpdateEquipments, OnUpdateEquipments);
            dispatcher.RemoveListener(Common.GlobalEvent.UserUpdateEuipmentUpgradeMaterials, InitializedMaterials);
            ViewComponent.OnOk -= OnOk;
        }

        private void InitView()
        {
            // Order matters: equipment and level must be set before the materials are built and
            // before OnUpdateData, which previews against equipment.id.
            equipment = reinforceModel.SelectedEquipment;
            level = equipment.level;
            InitializedMaterials();
            SetSelecteEquipment(equipment);
            OnUpdateData();
        }

        private void SetSelecteEquipment(VoUserEquipment vo)
        {
            // The equipment table row for this item id and level is dereferenced directly, so the
            // table must contain it.
            string effectText = CfgService._sheets.TbEquipment.Find(x => x.id == vo.itemId && x.level == vo.level).equipmentEffectDescribe;
            ViewComponent.Initialized(equipment, effectText);
        }

        private void InitializedMaterials()
        {
            // A fresh list each time drops the render data, and any chosen counts, built from the
            // previous inventory.
            materials = new List<object>();
            user.equipmentUpgradeMaterials.ForEach(vo =>
            {
                // Only materials whose config row has materialUses equal to 1 are listed; other
                // inventory entries are skipped.
                var conf = CfgService._sheets.TbMaterial.Find(x => x.id == vo.itemId && x.materialUses == 1);
                if (conf != null)
                {
                    var data = new DataMaterialRender();
                    data.vo = vo;
                    data.grade = conf.materialGrade;
                    // Every change to this material's chosen count reruns the preview.
                    data.OnUpdatedData = OnUpdateData;
                    materials.Add(data);
                }
            });

            SortMaterial(materials);
            ViewComponent.materialList.SetData(materials);
        }

        /// <summary>
        /// Sorts by grade, highest first, then by item id ascending. Example: grades 3 and 1 give 1
        /// - 3 = -2, so the grade 3 material comes first; two grade 2 items with ids 105 and 101
        /// give 4, so id 101 comes first.
        /// </summary>
        private void SortMaterial(List<object> list)
        {
            list.Sort((a, b) =>
            {
                var materialA = (DataMaterialRender)a;
                var materialB = (DataMaterialRender)b;
                if (materialA.grade == materialB.grade)
                {
                    return materialA.vo.itemId - materialB.vo.itemId;
                }
                else
                {
                    return materialB.grade - materialA.grade;
                }
            });
        }

        private void OnUpdateEquipments()
        {
            if (equipment != null)
            {
                ViewComponent.ResetUpgradeInfo();

                // Compared against the level cached at the last refresh, before it is overwritten
                // below, so a rise shows the result popup once.
                if (equipment.level > level)
                {
                    dispatcher.Dispatch(Beast.Common.GlobalEvent.UIPopup, "UI/EquipmentLevelUpResultView");
                }

                // Re-fetches the equipment record by id from the user's current list and re-caches
                // its level for the next comparison.
                equipment = user.equipments.IdOf(equipment.id);
                level = equipment.level;
                SetSelecteEquipment(equipment);
            }
        }

        private void OnOk()
        {
            // Takes the experience end value from the upgrade table row whose equipmentGrade
            // equals the current level.
            int expEnd = CfgService._sheets.TbEquipmentLevelUpgrade.Find(x => x.equipmentGrade == equipment.level).equipmentExpEnd;

            // The request is blocked only when the equipment is at its max level and its
            // experience has reached that end value; below max level it always continues.
            if (equipment.level == equipment.maxLevel && equipment.exp >= expEnd)
            {
                dispatcher.Dispatch(Beast.Common.GlobalEvent.Notification, "Equipment has reached the max level.");
                return;
            }

            EquipmentLevelUpData levelUpData = new EquipmentLevelUpData();
            levelUpData.id = equipment.id;
            levelUpData.materialIds = new List<int>();
            levelUpData.materialNums = new List<int>();
            // Builds the same lists as OnUpdateData: materials with a count above zero, one entry
            // per material id, a later duplicate overwriting the earlier count. Example: two
            // renders for id 7 with counts 2 then 5 send id 7 with count 5.
            materials.ForEach(x =>
            {
                var material = x as DataMaterialRender;
                if (material.value > 0)
                {
                    if (levelUpData.materialIds.Contains(material.vo.id))
                    {
                        levelUpData.materialNums[levelUpData.materialIds.IndexOf(material.vo.id)] = material.value;
                    }
                    else
                    {
                        levelUpData.materialIds.Add(material.vo.id);
                        levelUpData.materialNums.Add(material.value);
                    }
                }
            });
            if (levelUpData.materialIds.Count <= 0)
            {
                dispatcher.Dispatch(Beast.Common.GlobalEvent.Notification, "Please select consume materials!");
            }
            else
            {
                // isEnoughCoin reflects the preview run when the counts last changed.
                if (isEnoughCoin)
                {
                    dispatcher.Dispatch(EquipmentReinforcementEvent.LevelUp, levelUpData);
                }
                else
                {
                    dispatcher.Dispatch(Beast.Common.GlobalEvent.Notification, "popup.gold.failure.together".i18n());
                }
            }
        }

        private void OnUpdateData()
        {
            List<int> consumeMaterialIds = new List<int>();
            List<int> consumeMaterialNums = new List<int>();
            materials.ForEach(x =>
            {
                var material = x as DataMaterialRender;
                if (material.value > 0)
                {
                    if (consumeMaterialIds.Contains(material.vo.id))
                    {
                        consumeMaterialNums[consumeMaterialIds.IndexOf(material.vo.id)] = material.value;
                    }
                    else
                    {
                        consumeMaterialIds.Add(material.vo.id);
                        consumeMaterialNums.Add(material.value);
                    }
                }
            });
            if (consumeMaterialNums.Count > 0)
            {
                EquipmentLevelUpResult result = reinforceModel.TryLevelUp(equipment.id, consumeMaterialIds, consumeMaterialNums);

                //消耗不足提示检查
                var costProperty = user.properties.Find(x => x.itemId == result.costItemId);
                // The effect text belongs to the predicted level and stays empty when the table
                // has no row for it.
                var upConf = CfgService._sheets.TbEquipment.Find(x => x.id == equipment.itemId && x.level == result.level);
                string effectText = string.Empty;
                if (upConf != null)
                {
                    effectText = upConf.equipmentEffectDescribe;
                }

                // costProperty is the user's holding of the cost item and is read without a check,
                // so the user's properties must include that item.
                if (costProperty.amount >= result.costItemCount)
                {
                    isEnoughCoin = true;
                }
                else
                {
                    isEnoughCoin = false;
                }
                string costIcon = CfgService._sheets.TbCurrency.Of(result.costItemId).pictureNumber;
                // When the preview predicts a higher level the bar is shown full (1); otherwise it
                // shows progress within the current level. Example: level 3 with result level 4
                // passes 1.
                ViewComponent.SetUpgradeInfo(costIcon, result.costItemCount, result.expGet, result.level > equipment.level ? 1 : result.progress, result.level, effectText);
            }
            else
            {
                // With no material chosen the upgrade info is cleared.
                ViewComponent.ResetUpgradeInfo();
            }
        }
    }
}
