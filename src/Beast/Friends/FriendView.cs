/*
 * Passive friend panel: its buttons only raise the onClaim, onInvite and onConnect UnityEvents or
 * hide the popup, and each setter writes values the mediator has computed. The user picture has
 * two exclusive forms, a downloaded texture in userImage or an item-resource avatar in userAvatar.
 * Each picture setter shows its own form and hides the other. The friend list is handed to the
 * data-source list view unchanged.
 */
using listview;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Beast.Data;
using System.Collections.Generic;
using Beast.Login;

namespace Beast.Friends
{
    public class FriendView : PopupView
    {
        [SerializeField]
        private RawImage userImage;
        [SerializeField]
        private Image userAvatar;
        [SerializeField]
        private Text userName;
        [SerializeField]
        private Text invateNumTxt;
        [SerializeField]
        private ProgressBar invitePb;

        [SerializeField]
        private Image reward1Image;
        [SerializeField]
        private Text reward1NumTxt;
        [SerializeField]
        private Image reward2Image;
        [SerializeField]
        private Text reward2NumTxt;
        [SerializeField]
        private Button claimBtn;

        [SerializeField]
        private Button inviteBtn;
        [SerializeField]
        private Button connectBtn;

        [SerializeField]
        private Button closeBtn;

        [SerializeField]
        public ListViewDS listViewDs;

        /// <summary>
        /// FriendViewMediator subscribes to these in OnRegister and clears them in OnRemove.
        /// </summary>
        public UnityEvent onClaim, onInvite, onConnect;

        protected override void Awake()
        {
            base.Awake();
            claimBtn.onClick.AddListener(() =>
            {
                onClaim.Invoke();
            });

            inviteBtn.onClick.AddListener(() =>
            {
                onInvite.Invoke();
            });

            connectBtn.onClick.AddListener(() =>
            {
                onConnect.Invoke();
            });

            closeBtn.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        public void SetPicture(Texture icon)
        {
            userImage.texture = icon;
            userAvatar.gameObject.SetActive(false);
            userImage.gameObject.SetActive(true);
        }

        public void SetAvatar(string icon)
        {
            userAvatar.gameObject.SetActive(true);
            userImage.gameObject.SetActive(false);
            userAvatar.LoadAsnyc(Res.Items(icon));
        }

        public void SetName(string name)
        {
            userName.text = name;
        }

        /// <summary>
        /// value drives the bar, while the text shows the raw counts; for example, 3 friends out of
        /// 5 gives 0.6 and "3/5".
        /// </summary>
        public void SetProgress(float value, int inviteNum, int totalNum)
        {
            invitePb.SetValue(value);
            invateNumTxt.text = inviteNum + "/" + totalNum;
        }

        public void SetReward1(string icon, int num)
        {
            // Reward 1 loads its icon asynchronously, while reward 2 loads it synchronously.
            reward1Image.LoadAsnyc(Res.Items(icon));
            reward1NumTxt.text = "x" + num;
        }

        public void SetReward2(string icon, int num)
        {
            reward2Image.Load(Res.Items(icon));
            reward2NumTxt.text = "x" + num;
        }

        /// <summary>
        /// Only toggles the claim button; the mediator keeps track of which milestone a claim
        /// refers to.
        /// </summary>
        public void SetRewardState(bool claimable)
        {
            claimBtn.gameObject.SetActive(claimable);
        }

        /// <summary>
        /// The connected state shows the invite button; otherwise only the connect button shows,
        /// and it starts SNS login.
        /// </summary>
        public void SetConnected(bool state)
        {
            inviteBtn.gameObject.SetActive(state);
            connectBtn.gameObject.SetActive(!state);
        }

        public void SetFriends(List<object> source)
        {
            listViewDs.SetData(source);
        }
    }    
}
