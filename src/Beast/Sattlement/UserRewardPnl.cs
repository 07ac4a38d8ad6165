/*
 * Reward panel that shows a user's name, an avatar and up to rewardItems.Length reward entries.
 */
using Beast.Common;
using Beast.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Sattlement
{
    public class UserRewardPnl : MonoBehaviour
    {
        public Text userName;
        public Image userAvatar;
        [SerializeField]
        private RewardRender[] rewardItems;

        private List<ShowItemData> _rewardDatas;

        public List<ShowItemData> rewardDatas
        {
            // Fills the first value.Count renders and hides the rest. It does not reactivate the
            // filled ones, and a list longer than rewardItems throws IndexOutOfRangeException.
            set
            {
                this._rewardDatas = value;
                var i = 0;
                for (i = 0; i < value.Count; i++)
                {
                    this.rewardItems[i].SetData(value[i]);
                }
                for (; i < this.rewardItems.Length; i++)
                {
                    this.rewardItems[i].gameObject.SetActive(false);
                }
            }
            get { return this._rewardDatas; }
        }
    }
}
