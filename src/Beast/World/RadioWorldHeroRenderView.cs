/*
 * A hero cell of the world hero choice: the hero card of RadioHeroRenderView, and while the hero
 * cools down after a world battle its time left, the gem cost to end it and an unlock button that
 * asks to end it (the cell's own hero is selected first).
 */
using Beast.Common;
using Beast.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.World
{
    public class RadioWorldHeroRenderView : RadioHeroRenderView
    {
        public GameObject cdGO;
        public Text cdTxt;
        public Text costTxt;
        public Button unlockBtn;
        DataRadioWorldHeroRender data;

        public override void SetData(object data)
        {
            base.SetData(data);
            this.data = data as DataRadioWorldHeroRender;
            var render = this.data.OnUpdateRender;
            this.data.OnUpdateRender = x => { render(x); Refresh(); };
            unlockBtn.onClick.RemoveAllListeners();
            unlockBtn.onClick.AddListener(() =>
            {
                if (!this.data.select) { this.data.select = true; this.data.OnUpdateData.TryCall(this.data); }
                this.data.unlock.TryCall();
            });
            Refresh();
        }

        void Refresh()
        {
            cdGO.SetActive(data.IsCD);
            if (!data.IsCD) return;
            cdTxt.text = string.Format("{0}", data.endAt.Offset()).Substring(0, 8);
            costTxt.text = data.costNum.ToString();
        }
    }
}
