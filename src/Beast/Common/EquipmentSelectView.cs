/*
 * Popup for choosing equipment, with a paged list fed through SetEquipments, a summary and detail
 * panel for the chosen item, and add and remove buttons raised as OnAdd and OnRemove. A controller
 * shows an item with SetSelectEquipment, which first hides both panels and both buttons. It then
 * picks the visible button with SetRemoveable, which must therefore come after SetSelectEquipment
 * or its choice is wiped.
 */
using System;
using System.Collections.Generic;
using Beast.Data;
using Beast.i18n;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class EquipmentSelectView : PopupView
    {
        public GameObject equipmentSummaryGO;

        public GameObject equipmentDetailGO;

        public Pagination pn;

        public Button addBtn;

        public Button removeBtn;

        public Button closeBtn;

        public Action OnAdd;

        public Action OnRemove;

        private EquipmentSummary equipmentSummary;

        private EquipmentDetail equipmentDetail;

        public LocaleText skillTxt;

        public LocaleText conditionTxt;

        public LocaleText skillDesText;


        protected override void Awake()
        {
            base.Awake();
            // Both panel components are fetched once here, so the two GameObjects must carry them
            // when Awake runs.
            equipmentSummary = equipmentSummaryGO.GetComponent<EquipmentSummary>();
            equipmentDetail = equipmentDetailGO.GetComponent<EquipmentDetail>();
            addBtn.onClick.AddListener(() =>
            {
                // Add closes the popup before raising OnAdd, while remove leaves it open.
                Hide();
                OnAdd.TryCall();
            });
            removeBtn.onClick.AddListener(() =>
            {
                OnRemove.TryCall();
            });

            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        public void SetSelectEquipment(VoUserEquipment vo)
        {
            // A null item leaves both panels and both buttons hidden.
            Reset();
            if (vo != null)
            {
                equipmentSummary.SetData(vo);
                equipmentDetail.SetData(vo);
                equipmentDetail.gameObject.SetActive(true);
                equipmentSummary.gameObject.SetActive(true);
            }
        }

        private void Reset()
        {
            removeBtn.gameObject.SetActive(false);
            addBtn.gameObject.SetActive(false);
            equipmentDetail.gameObject.SetActive(false);
            equipmentSummary.gameObject.SetActive(false);
        }

        public void SetEquipments(List<object> list)
        {
            pn.Initialized(list);
        }

        /// <summary>
        /// The buttons are exclusive: true shows only remove, false shows only add.
        /// </summary>
        public void SetRemoveable(bool value)
        {
            removeBtn.gameObject.SetActive(value);
            addBtn.gameObject.SetActive(!value);
        }

        public void SetEffect(string name, string condition, string des)
        {
            skillTxt.text = name.i18n();
            conditionTxt.text = condition.i18n();
            skillDesText.text = des.i18n();
        }


    }
}
