/*
 * Shows one friend task: progress capped at the total, the translated description, the reward icon
 * and count, and a claim control.
 */
using listview;
using Beast.i18n;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Friends
{
    /// <summary>
    /// 好友任务
    /// </summary>
    public class FriendTaskItemRender : ItemView
    {
        [SerializeField] private Text taskInfoTxt;
        [SerializeField] private Text desTxt;
        [SerializeField] private Image icon;
        [SerializeField] private Text numTxt;
        [SerializeField] private Button claimBtn;
        [SerializeField] private Image claimedImage;

        private DataFriendTaskItemRender data;

        protected override void SetData(object data)
        {
            this.data = data as DataFriendTaskItemRender;
            // Hidden by default, so only completed tasks that are not yet claimed ever show the
            // button.
            claimBtn.gameObject.SetActive(false);
            // Progress above the total is capped for display; for example, progress 7 with a total
            // of 5 reads 5/5.
            taskInfoTxt.text = Mathf.Min(this.data.progress, this.data.total) + "/" + this.data.total;
            desTxt.text = this.data.tDes.i18n();
            icon.Load(Res.Items(this.data.itemIcon));
            numTxt.text = "x" + this.data.itemNum;
            if (this.data.progress >= this.data.total)
            {
                //显示领取按钮
                claimBtn.gameObject.SetActive(!this.data.status);
                // A claimed task shows the claimed mark in place of the button, icon and count.
                claimedImage.gameObject.SetActive(this.data.status);
                icon.gameObject.SetActive(!this.data.status);
                numTxt.gameObject.SetActive(!this.data.status);
                claimBtn.onClick.RemoveAllListeners();
                claimBtn.onClick.AddListener(OnClaim);
            }
            else
            {
                //显示进度文本
                icon.gameObject.SetActive(true);
                numTxt.gameObject.SetActive(true);
                claimedImage.gameObject.SetActive(false);
            }
        }

        void OnClaim()
        {
            // Sends the item's id as the payload; FriendItemRender wraps it together with the
            // friend's uid.
            dispacther.Invoke("Claim", data.id);
        }
    }
}
