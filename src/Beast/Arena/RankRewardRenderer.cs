/*
 * Row data and list cell for one arena rank reward tier: the cell shows a grade sprite, a
 * translated description, and one or two reward items. SetData takes the row object from the list
 * view and passes each reward to the RewardRender component on its slot object.
 */
using UnityEngine;
using NSUListView;
using Beast.Data;
using Beast.Common;
using Beast.i18n;
using UnityEngine.UI;

namespace Beast.Arena
{
    /// <summary>
    /// One row of the rank reward list; reward2 is optional, and null means the tier has a single
    /// reward.
    /// </summary>
    public class DataRandkReward
    {
        public ShowItemData reward1;
        public ShowItemData reward2;
        public string gradePicture;
        public int score;
        public string des;
    }

    public class RankRewardRenderer : IUListItemView
    {
        [SerializeField]
        private GameObject reward1;
        [SerializeField]
        private GameObject reward2;
        [SerializeField]
        private Image gradeImage;
        [SerializeField]
        private Text scoreTxt;

        DataRandkReward data = null;

        public override void SetData(object data)
        {
            this.data = data as DataRandkReward;
            gradeImage.sprite = Resources.Load<Sprite>(Res.Items(this.data.gradePicture));
            // des is passed through i18n() before it is shown in the score text.
            scoreTxt.text = this.data.des.i18n();
            if(this.data != null)
            {
                reward1.GetComponent<RewardRender>().SetData(this.data.reward1);
                // The second slot is switched off when absent, so a cell filled again with a
                // one-reward row does not keep an earlier item.
                if(this.data.reward2 != null)
                {
                    reward2.SetActive(true);
                    reward2.GetComponent<RewardRender>().SetData(this.data.reward2);
                }
                else
                {
                    reward2.SetActive(false);
                }
            }
        }
    }
}
