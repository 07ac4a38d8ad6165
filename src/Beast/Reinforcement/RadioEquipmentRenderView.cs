using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.Data;

namespace Beast.Reinforcement
{
    public class RadioEquipmentRenderView : MonoBehaviour , IPaginationCellView
    {
        public Image itemImage;
        public Text levelTxt;
        public SwitchButton switchButton;
        public GameObject Equiped;
        private DataRadioEquipmentRender data;


        public void SetData(object data)
        {
            if (this.data != null)
            {
                this.data.OnUpdateRender = null;
            }
            this.data = data as DataRadioEquipmentRender;
            Initialized();
        }

        private void Initialized()
        {

            Equiped.SetActive(data.isEquiped);

            //Set icon
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(data.vo.icon));
            //Set switch
            levelTxt.text = "Lv " + data.vo.level.ToString();
            SetSwitch();
            switchButton.onValueChanged = null;
            switchButton.onValueChanged += (value) =>
            {
                data.select = value;
                SetSwitch();
                data.OnUpdateData.TryCall(data);
            };
            //Data update listener
            data.OnUpdateRender += (x) =>
            {
                this.data = x as DataRadioEquipmentRender;
                SetSwitch();
            };

        }

        private void SetSwitch()
        {
            switchButton.IsOn = data.select;
            switchButton.enabled = !data.select;
        }
    }
}
