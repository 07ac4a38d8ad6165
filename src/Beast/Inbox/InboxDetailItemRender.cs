/*
 * Data holders for one inbox row and its expanded detail, plus the list item that renders the
 * detail. The renderer shows the text and fills as many reward slots as both the item list and the
 * slot list allow. It then shows either a claimed mark or a button that raises "Claim" through the
 * item dispatcher. The owning row turns that event into a claim carrying its own mail id.
 */
using UnityEngine;
using listview;
using System.Collections.Generic;
using UnityEngine.UI;
using Beast.Common;

namespace Beast.Inbox
{
    public class DataInboxItemRender
    {
        public int id;
        public int status;
        public string title;
        public string des;
        public string date;
        public string valid;
        public DataInboxDetailItemRender detail;
    }

    public class DataInboxDetailItemRender
    {
        public string des;
        public int status;
        public int type;  //3需要领取
        public List<Data.ShowItemData> items;
    }

    public class InboxDetailItemRender : ItemView
    {
        [SerializeField]
        Text des;
        [SerializeField]
        List<GameObject> rewards;
        [SerializeField]
        Image claimed;
        [SerializeField]
        Button claimBtn;
        [SerializeField]
        Text btnTxt;
        DataInboxDetailItemRender data;
        protected override void SetData(object data)
        {
            this.data = data as DataInboxDetailItemRender;
            des.text = this.data.des;
            // Types up to 2 label the button "Yes"; higher types label it "Claim".
            if (this.data.type <= 2)
            {
                btnTxt.text = "Yes";
            }
            else
            {
                btnTxt.text = "Claim";
            }
            rewards.ForEach(x => x.SetActive(false));
            // All slots are hidden first, so slots filled by an earlier bind do not stay visible.
            // Example: 5 items and 3 slots fill slots 0 to 2, and the last two items are not
            // shown.
            for (int i = 0; i < Mathf.Min(this.data.items.Count, rewards.Count); i++)
            {
                rewards[i].SetActive(true);
                rewards[i].GetComponent<RewardRender>().SetData(this.data.items[i]);
            }
            claimed.gameObject.SetActive(false);
            claimBtn.gameObject.SetActive(false);
            // At status 4 the button stays hidden, and the claimed mark appears only for types 3
            // and 4.
            if (this.data.status == 4)
            {
                if (this.data.type == 3 || this.data.type == 4)
                {
                    claimed.gameObject.SetActive(true);
                }
            }
            else
            {
                claimBtn.gameObject.SetActive(true);
                // Clearing first keeps a reused item from stacking one handler per bind.
                claimBtn.onClick.RemoveAllListeners();
                claimBtn.onClick.AddListener(() =>
                {
                    // The value 0 is sent because this item holds no mail id; the row that owns
                    // this detail list re-raises the event with its own id.
                    dispacther.Invoke("Claim", 0);
                });
            }
        }
    }
}
