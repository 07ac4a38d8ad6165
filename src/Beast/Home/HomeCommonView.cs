/*
 * Holds the widgets of the shared home header and bottom navigation. It turns toggle selection
 * into `Nav.idx` plus an `onChange` event for the mediator. It also formats the numbers and badges
 * the mediator pushes in.
 */
using Beast.MVC;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Home {

	/// <summary>
	/// Bundles the tab toggles with the selected index and a change event. `idx` and `onChange` are
	/// hidden in the Inspector because they are set from code.
	/// </summary>
	[Serializable]
	public class Nav {
		public Toggle[] items;
		[HideInInspector]
		public int idx;
		[HideInInspector]
		public UnityEvent onChange;
	}

	public class HomeCommonView : View {
		public Button profileBtn;
		public Button heartBtn;
		public Button gemBtn;

		public Nav nav;
		public SubPageView subPage;
		public GameObject worldTouchView;

		[SerializeField] private Text gemNum;
		[SerializeField] private Text heartNum;
        [SerializeField] private Text heartCd;
		[SerializeField] private Text coinNum;
		[SerializeField] private ProgressBar exp;
		[SerializeField] private Text level;
		[SerializeField] private Text userName;
		[SerializeField] private Image avatar;
		[SerializeField] private Image flag;

		[SerializeField] private GameObject hasNewFriend;
		[SerializeField] private GameObject hasNewMail;
		[SerializeField] private GameObject hasHandleFriend;
		[SerializeField] private GameObject hasHandleMail;
		[SerializeField] private Text friendNum;
		[SerializeField] private Text mailNum;

		[SerializeField]
		public Text uidTxt;
		public TouchControlView tv;

		public Button fbBtn;
		public Button mailBtn;

		[SerializeField] private Text numTxt;
		[SerializeField] private GameObject redPoint;


		protected override void Awake() {
			base.Awake();
			foreach (var toggle in nav.items) {
				toggle.onValueChanged.AddListener(OnNav);
			}
		}

		/// <summary>
		/// Reacts only to a toggle turning on. It stores the index of the first toggle that is on,
		/// then raises `onChange` so listeners can read `nav.idx`.
		/// </summary>
		private void OnNav(bool selected) {
			if (selected) {
				var selectedIndex = -1;
				for (int i = 0; i < nav.items.Length; i++) {
					if (nav.items[i].isOn) {
						selectedIndex = i;
						break;
					}
				}
				if (selectedIndex != -1) {
					nav.idx = selectedIndex;
					nav.onChange.Invoke();
				}
			}
		}

		/// <summary>
		/// Out-of-range indexes change nothing and return false. Callers use that to stop at the
		/// ends. In range, the target is turned on and every other toggle is turned off.
		/// </summary>
		public bool SetNavIdx(int index) {
			if (index >= 0 && index < nav.items.Length) {
				nav.items[index].isOn = true;
				nav.idx = index;
				for (int i = 0; i < nav.items.Length; i++) {
					if (i != index) {
						nav.items[i].isOn = false;
					}
				}
				SetWorldTouchView(index == 3);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Example with max 1000000: 999999 shows "999999", and 2500000 shows "2500k" through
		/// integer division by 1000.
		/// </summary>
		private string Format2k(int value, int max) {
			var valueStr = "";
			if (value < max) {
				valueStr = value.ToString();
			} else {
				valueStr = (value / 1000).ToString() + "k";
			}
			return valueStr;
		}

		/// <summary>
		/// Example with max 9: 8 shows "8", and 9 or more shows "9+".
		/// </summary>
		private string Format2NPlus(int value, int max) {
			return value < max ? value.ToString() : max.ToString() + "+";
		}

		public void SetGemNum(int value) {
			gemNum.text = Format2k(value, 1000000);
		}

		public void SetCoinNum(int value) {
			coinNum.text = Format2k(value, 1000000);
		}

		public void SetHeartNum(int value, int cd = 0) {
			heartNum.text = Format2NPlus(value, 9);
		}

		public void SetHeartCdInfo(string info) {
            heartCd.text = info;
        }


        /// <summary>
        /// `flag` and `avatar` are resource keys resolved through `Res.Items`. Level 7 is shown as
        /// "Lv 7".
        /// </summary>
        public void SetProfile(string userName, string flag, string avatar, int level, float expRatio) {
			this.userName.text = userName;
			this.flag.Load(Res.Items(flag));
			this.avatar.Load(Res.Items(avatar));
			this.level.text = "Lv " + level.ToString();
			exp.SetValue(expRatio);
		}

		public void SetWorldTouchView(bool value) {
		}


		//newsMailCount
		public void SetNewMailNum(int num) {
			// Zero or negative hides the red dot. Counts above 99 show "99+".
			if (num > 0) {
				redPoint.SetActive(true);
				numTxt.text = num > 99 ? "99+" : num.ToString();
			} else {
				redPoint.SetActive(false);
			}
		}

		public void SetHasNewFriend(bool value) {
			hasNewFriend.SetActive(value);
		}

		public void SetHasNewMail(bool value) {
			hasNewMail.SetActive(value);
		}

		/// <summary>
		/// The count text is written even when the badge is hidden, so it defaults to "0".
		/// </summary>
		public void SetHandleFriend(bool value, int num = 0) {
			hasHandleFriend.SetActive(value);
			friendNum.text = num.ToString();
		}

		public void SetHandleMail(bool value, int num = 0) {
			hasHandleMail.SetActive(value);
			mailNum.text = num.ToString();
		}
	}
}
