/*
 * Drives the arena equipment picker. It builds a radio list of the user's equipment for one arena
 * slot, tracks which piece is selected, and turns the view's add and remove buttons into
 * ArenaEvent.ChangeEquipment requests that carry that slot's position. Initialized is the single
 * rebuild path; it runs on registration, on every later enable and when the view is shown by
 * event. pos and selectedEquipment are shared by the rebuild, the radio callbacks and the button
 * handlers, so the buttons act on whatever slot and item the last rebuild or click left. When the
 * arena team changes, only the removable state is refreshed.
 */
using System.Collections.Generic;
using UnityEngine;
using Beast.Common;
using Beast.Arena;
using Beast.Data;
using Beast.MVC;
using Beast.Managers;

namespace Beast.Arena
{
    public class EquipmentSelectMediator : Mediator
    {
        /// <summary>
        /// Set by rebuilds and by radio clicks; AddEquipment sends its id.
        /// </summary>
        private VoUserEquipment selectedEquipment;

        [Inject]
        public EquipmentSelectView ViewComponent { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public ArenaEquipmentModel equipment { get; set; }

        /// <summary>
        /// Becomes true after the first rebuild in OnRegister, so OnEnable does not rebuild before
        /// that.
        /// </summary>
        private bool isInitialized = false;

        public override void OnRegister()
        {
            base.OnRegister();
            dispatcher.AddListener(ArenaEvent.ShowEquipmentSelectView, ShowView);
            ViewComponent.OnAdd += AddEquipment;
            ViewComponent.OnRemove += RemoveEquipment;

            dispatcher.AddListener(GlobalEvent.UserUpdateArenaEquipments, OnUpdateArenaEquipments);

            // Builds the list once at registration; later rebuilds come from OnEnable and
            // ShowView.
            Initialized();

            isInitialized = true;


        }

        void OnEnable()
        {
            // Rebuilds on each re-enable after registration, so a view that is hidden and shown
            // again reflects team changes made in the meantime.
            if (isInitialized)
            {
                Initialized();
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            dispatcher.RemoveListener(ArenaEvent.ShowEquipmentSelectView, ShowView);
            ViewComponent.OnAdd -= AddEquipment;
            ViewComponent.OnRemove -= RemoveEquipment;

            dispatcher.RemoveListener(GlobalEvent.UserUpdateArenaEquipments, OnUpdateArenaEquipments);
        }


        /// <summary>
        /// Sends a change for the current slot with only pos set; equipmentId keeps its default
        /// value.
        /// </summary>
        void RemoveEquipment()
        {
            var data = new ChangeEquipmentData();
            data.pos = pos;

            dispatcher.Dispatch(ArenaEvent.ChangeEquipment, data);
        }

        /// <summary>
        /// Equips the selected item into the current slot. It reads selectedEquipment.id, so a
        /// selection has to exist.
        /// </summary>
        void AddEquipment()
        {
            var data = new ChangeEquipmentData();
            data.pos = pos;
            data.equipmentId = selectedEquipment.id;

            dispatcher.Dispatch(ArenaEvent.ChangeEquipment, data);
        }

        int pos;
        private void ShowView(strange.extensions.dispatcher.eventdispatcher.api.IEvent e)
        {
            // The view is activated before the rebuild. Initialized then reads pos and the
            // selection again from the models.
            ViewComponent.gameObject.SetActive(true);
            var slot = e.data as VoUserEquipmentSlot;
            pos = slot.pos;
            selectedEquipment = slot.equipment;
            Initialized();
        }

        /// <summary>
        /// True when any arena slot holds equipment with the same id as vo; ids are compared, not
        /// references.
        /// </summary>
        private bool IsTeamEquipment(VoUserEquipment vo)
        {
            return user.arenaEquipments.Find(x => x.equipment != null && x.equipment.id == vo.id) == null ? false : true;
        }

        private void OnUpdateArenaEquipments()
        {
            // Touches the view only while it is shown, and the list itself is not rebuilt here.
            if (ViewComponent.isActiveAndEnabled)
            {
                ViewComponent.SetRemoveable(IsTeamEquipment(selectedEquipment));
            }
        }

        /// <summary>
        /// Looks up the equipment config row by id and returns its picture number.
        /// </summary>
        public string EquipmentDisplay(int equipmentId)
        {
            var xls = CfgService._sheets.TbEquipment.Of(equipmentId);

            return xls.pictureNumber;
        }

        private void Initialized()
        {
            // The slot comes from the equipment model. The preselection is whatever the team
            // already has in that slot, which is null for an empty slot.
            pos = equipment.selectedSlot;
            selectedEquipment = user.arenaEquipments.Find(x => x.pos == pos).equipment;


            var viewData = new List<object>();
            // Creates one render per owned equipment, in level order. Each render's callback makes
            // it the selection, refreshes the effect text and the removable state, and clears the
            // select flag on every other render so only one stays chosen.
            user.equipments.SortByLevel().ForEach(vo =>
            {
                var data = new DataRadioEquipmentRender();
                data.vo = vo;
                data.OnUpdateData = (selected) =>
                {
                    var selectedRenderData = selected as DataRadioEquipmentRender;
                    selectedEquipment = selectedRenderData.vo;
                    ViewComponent.SetSelectEquipment(selectedEquipment);

                    if (selectedEquipment != null)
                    {
                        var xls = CfgService._sheets.TbEquipment.Of(selectedEquipment.itemId);

                        var magicName = xls.equipmentEffectEnname;
                        var condition = xls.equipmentConditionDescribe;
                        var effect = xls.equipmentEffectDescribe;

                        ViewComponent.SetEffect(magicName, condition, effect);
                    }
                    ViewComponent.SetRemoveable(IsTeamEquipment(selectedEquipment));

                    viewData.ForEach(x =>
                    {
                        var render = x as DataRadioEquipmentRender;

                        if (render.vo != selectedRenderData.vo)
                        {
                            render.select = false;
                            render.OnUpdateRender?.TryCall(render);
                        }
                    });
                };

                viewData.Add(data);
            });

            // Offers only items not on the team, plus the slot's current item. Example: the team
            // holds A in slot 0 and B in slot 1. With slot 0 selected, the list is A plus all
            // unequipped items, and B is left out.
            var enableSelectList = new List<object>();
            viewData.ForEach(x =>
            {
                var data = x as DataRadioEquipmentRender;

                if (selectedEquipment == null)
                {
                    if (!IsTeamEquipment(data.vo))
                    {
                        enableSelectList.Add(data);
                    }
                }
                else
                {
                    if (data.vo.id == selectedEquipment.id || !IsTeamEquipment(data.vo))
                    {
                        enableSelectList.Add(data);
                    }
                }
            });

            // An empty slot preselects the first offered item; a filled slot marks its current
            // item as selected.
            if (selectedEquipment == null)
            {
                if (enableSelectList.Count > 0)
                {
                    selectedEquipment = (enableSelectList[0] as DataRadioEquipmentRender).vo;
                    (enableSelectList[0] as DataRadioEquipmentRender).select = true;
                }
            }
            else
            {
                enableSelectList.ForEach(x =>
                {
                    var data = x as DataRadioEquipmentRender;

                    if (data.vo.id == selectedEquipment.id)
                    {
                        data.select = true;
                    }
                });
            }

            ViewComponent.SetEquipments(enableSelectList);
            ViewComponent.SetSelectEquipment(selectedEquipment);

            // Effect text and removable state are set only when something is selected, so with
            // nothing to offer they keep their previous values.
            if (selectedEquipment != null)
            {
                var xls = CfgService._sheets.TbEquipment.Of(selectedEquipment.itemId);

                var magicName = xls.equipmentEffectEnname;
                var condition = xls.equipmentConditionDescribe;
                var effect = xls.equipmentEffectDescribe;

                ViewComponent.SetEffect(magicName, condition, effect);
                ViewComponent.SetRemoveable(IsTeamEquipment(selectedEquipment));
            }
        }
    }
}
