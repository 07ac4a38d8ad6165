/*
 * Mediator for the package popup that fills two grid lists from the user model: one with the
 * user's equipment, and one with equipment-upgrade materials followed by hero-evolve materials.
 * OnRegister subscribes to the three user-update events, sets the list click callbacks and does a
 * first fill; OnRemove undoes each of these. A click stores the chosen id in the reinforcement or
 * material model before it requests the matching detail popup, so the detail view reads its
 * selection from that model.
 */
using System;
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using Beast.Reinforcement;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Beast.Home
{
    public class PackageMediator : Mediator
    {
        //装备列表
        [Inject]
        public PackageView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public CfgService conf { get; set; }

        [Inject]
        public EquipmentReinforcementModel equipmentModel { get; set; }

        [Inject]
        public MaterialModel materialModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            dispatcher.AddListener(GlobalEvent.UserUpdateEquipments, UpdateEquipmentListView);
            // Both material events rebuild the whole combined material list, because the two
            // sources share one view.
            dispatcher.AddListener(GlobalEvent.UserUpdateEuipmentUpgradeMaterials, UpdateMaterialListView);
            dispatcher.AddListener(GlobalEvent.UserUpdateHeroEvolveMaterials, UpdateMaterialListView);
            view.equipmentListView.OnListClick = OnEquipmentClick;
            view.materialListView.OnListClick = OnMaterialClick;

            // This first fill shows current data without waiting for an update event.
            UpdateListView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.equipmentListView.OnListClick = null;
            view.materialListView.OnListClick = null;
            dispatcher.RemoveListener(GlobalEvent.UserUpdateEquipments, UpdateEquipmentListView);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateEuipmentUpgradeMaterials, UpdateMaterialListView);
            dispatcher.RemoveListener(GlobalEvent.UserUpdateHeroEvolveMaterials, UpdateMaterialListView);
        }

        private void UpdateListView()
        {
            UpdateEquipmentListView();
            UpdateMaterialListView();
        }

        private void UpdateEquipmentListView()
        {
            // ConvertAll copies the equipment references into a new List<object>.
            view.equipmentListView.SetData(this.user.equipments.ConvertAll<System.Object>(x =>
            {
                return x;
            }));
        }

        private void UpdateMaterialListView()
        {
            // Upgrade materials are added first and evolve materials after them. OnMaterialClick
            // relies on this order to map a clicked index back to its source list. A null source
            // is skipped.
            List<object> materials = new List<object>();
            if (user.equipmentUpgradeMaterials != null)
            {
                user.equipmentUpgradeMaterials.ForEach(x => materials.Add(x));
            }
            if (user.heroEvolveMaterials != null)
            {
                user.heroEvolveMaterials.ForEach(x => materials.Add(x));
            }
            view.materialListView.SetData(materials);
        }

        private void OnEquipmentClick(int index)
        {
            // An index of -1 counts as no selection, and the Count check ignores indexes past the
            // end of the list.
            if(index != -1 && user.equipments.Count > index)
            {
                equipmentModel.SelectedEquipmentId = user.equipments[index].id;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/EquipmentDetailView");
            }
        }

        private void OnMaterialClick(int index)
        {
            int id = -1;
            if (user.equipmentUpgradeMaterials.Count > index)
            {
                id = user.equipmentUpgradeMaterials[index].id;
            }
            else
            {
                // Indexes past the upgrade materials fall into the evolve list. For example, with
                // 3 upgrade materials a clicked index of 4 becomes 1 in the evolve list.
                index -= user.equipmentUpgradeMaterials.Count;
                id = user.heroEvolveMaterials[index].id;
            }
            if (id != -1)
            {
                materialModel.SelectedMaterialId = id;
                dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/MaterialDetailView");
            }
            else
            {
                Debug.LogWarning("Error:index");
            }
        }
    }
}
