using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.MVC;
namespace Beast.Reinforcement
{
    public class RadioShardRenderView : View, IPaginationCellView
    {
        public Image heroImage;
        public Image starImage;
        public GameObject insufficient;
        public Text amountTxt;
        public SwitchButton switchButton;
        private DataRadioShardRender data;

        public void SetData(object data)
        {
            if (this.data != null)
            {
                this.data.OnUpdateRender = null;
            }
            this.data = data as DataRadioShardRender;
            Initialized();
        }
        private void Initialized()
        {
            //Set icon
            heroImage.sprite = Resources.Load<Sprite>(Res.Items(data.icon));
            starImage.sprite = Resources.Load<Sprite>(Res.Stars(data.star));
            //Set amount
            amountTxt.text = data.vo.amount.ToString() + "/" + data.consumeNum;
            //Set insufficient
            insufficient.gameObject.SetActive(data.vo.amount < data.consumeNum);
            //Set wether selected
            SetSwitch();
            switchButton.onValueChanged = null;
            switchButton.onValueChanged = (value) =>
            {
                data.select = value;
                SetSwitch();
                data.OnUpdateData.TryCall(data);
            };
            data.OnUpdateRender = (x) =>
            {
                this.data = x as DataRadioShardRender;
                SetSwitch();
            };
        }

        private void SetSwitch()
        {
            switchButton.IsOn = data.select;
        }
    }
}
