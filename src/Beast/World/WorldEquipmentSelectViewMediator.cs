/*
 * Connects the world equipment picker popup to StageModel and UserModel. The list of owned
 * equipment is rebuilt on register, on re-enable and on each show event, and the first item that
 * sits in neither stage slot is preselected. A row click changes the selection, the effect texts
 * and the remove state. The add button dispatches the selected item and the remove button
 * dispatches a removal, and both then hide the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Beast.MVC;
using Beast.Common;
using Beast.Data;

namespace Beast.World
{
    public class WorldEquipmentSelectViewMediator : Mediator
    {
        [Inject]
        public WorldEquipmentSelectView view { get; set; }

        [Inject]
        public StageModel model { get; set; }

        [Inject]
        public UserModel user { get; set; }

        private List<object> equipments;
        private VoUserEquipment selectedEquipment;

        /// <summary>
        /// Keeps OnEnable from rebuilding before OnRegister has set the listeners and built the
        /// list once.
        /// </summary>
        private bool isInitialized = false;

        public override void OnRegister()
        {
            base.OnRegister();

            dispatcher.AddListener(WorldEvent.ShowEquipmentSelectPopup, ShowView);

            view.OnAdd += AddEquipment;
            view.OnRemove += RemoveEquipment;

            Initialized();
            isInitialized = true;
        }

        private void OnEnable()
        {
            if (isInitialized)
            {
                Initialized();
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();

            dispatcher.RemoveListener(WorldEvent.ShowEquipmentSelectPopup, ShowView);

            view.OnAdd -= AddEquipment;
            view.OnRemove-= RemoveEquipment;
        }

        private void AddEquipment()
        {
            // With nothing selected the popup stays open and only a warning is logged.
            if (selectedEquipment != null)
            {
                dispatcher.Dispatch(WorldEvent.SelectEquipment, selectedEquipment);
                view.Hide();
            }
            else
            {
                Debug.LogWarning("A equipment must be select!");
            }
        }

        private void RemoveEquipment()
        {
            dispatcher.Dispatch(WorldEvent.RemoveEquipment);
            view.Hide();
        }

        private void ShowView()
        {
            view.Show();
            Initialized();
        }

        private void Initialized()
        {
            // Starts from the edited slot's item, but SetEquipments replaces it with the first
            // free item when there is one. The slot's item therefore stays selected only when
            // every owned item already sits in a slot.
            selectedEquipment = model.GetHandleEquipment();

            SetEquipments();
            SetSelectedEquipment();
        }

        private void SetEquipments()
        {
            // Render data is created again on each initialisation, so selection flags from earlier
            // opens are discarded.
            equipments = new List<object>();

            user.equipments.ForEach(vo =>
            {
                DataRadioEquipmentRender rd = new DataRadioEquipmentRender();
                rd.vo = vo;
                // A row that reports it was selected routes back into UpdateRenderState with its
                // own render data.
                rd.OnUpdateData = (selected) => UpdateRenderState(selected as DataRadioEquipmentRender);

                equipments.Add(rd);
            });

            // Marks only the first item that is in neither slot. With owned [A, B, C] and
            // Equipment1 = A, B is selected and flagged.
            for (int i = 0; i < equipments.Count; i++)
            {
                DataRadioEquipmentRender rd = equipments[i] as DataRadioEquipmentRender;
                if (model.Equipment1 != null && model.Equipment1.id == rd.vo.id)
                {
                    //不选择该装备
                    continue;
                }

                if (model.Equipment2 != null && model.Equipment2.id == rd.vo.id)
                {
                    continue;
                }

                selectedEquipment = rd.vo;
                rd.select = true;
                break;
            }

            view.SetEquipments(equipments);
        }

        private void SetSelectedEquipment()
        {
            view.SetSelectEquipment(selectedEquipment);
            // With no selection the view only gets null; the effect texts and the remove state are
            // left as they were.
            if (selectedEquipment != null)
            {
                XlsEquipment cfg = CfgService._sheets.TbEquipment.Of(selectedEquipment.itemId);

                string effect = cfg.equipmentEffectEnname;
                string condition = cfg.equipmentConditionDescribe;
                string description = cfg.equipmentEffectDescribe;
                view.SetEffect(effect, condition, description);

                // The remove option is shown only when the selected item is the one in the slot
                // being edited.
                view.SetRemoveable(model.IsEquipmentRemoveAble(selectedEquipment));
            }
        }

        private void UpdateRenderState(DataRadioEquipmentRender selectedRenderData)
        {
            selectedEquipment = selectedRenderData.vo;
            SetSelectedEquipment();

            equipments.ForEach(x =>
            {
                DataRadioEquipmentRender rd = x as DataRadioEquipmentRender;
                // Rows are compared by their equipment object. Every other row is cleared and told
                // to redraw; the clicked row is not redrawn here.
                if (rd.vo != selectedRenderData.vo) 
                {
                    rd.select = false;
                    rd.OnUpdateRender.TryCall(rd);
                }
            });
        }
    }
}
