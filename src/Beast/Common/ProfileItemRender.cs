using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    /// <summary>
    /// One avatar or flag cell of the profile popups: its icon and a switch that selects it.
    /// </summary>
    public class ProfileItemRender : MonoBehaviour, IPaginationCellView
    {
        public Image Icon;
        public SwitchButton Select;
        private DataProfileItemRender itemData;

        public void SetData(object data)
        {
            if (itemData != null)
            {
                itemData.OnUpdateRender = null;
            }
            itemData = data as DataProfileItemRender;
            Icon.LoadAsnyc(Res.Items(itemData.icon));
            SetSwitch();
            itemData.OnUpdateRender = (x) =>
                {
                    itemData = x as DataProfileItemRender;
                    SetSwitch();
                };
        }

        void Awake()
        {
            Select.onValueChanged = OnValueChange;
        }

        void OnValueChange(bool value)
        {
            itemData.select = value;
            SetSwitch();
            itemData.OnUpdateData.TryCall(itemData);
        }

        private void SetSwitch()
        {
            Select.IsOn = itemData.select;
            Select.enabled = !Select.IsOn;
        }
    }
}
