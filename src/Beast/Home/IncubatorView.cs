/*
 * Home-screen incubator panel that shows one of five states of the egg incubator and passes button
 * presses outward. Awake hides the claim, finish, countdown and preview controls. It wires the
 * claim and finish buttons to the OnClaim and OnFinish callbacks, and the start and incubator
 * buttons to the onStart and onIncubator events, so another object must attach the listeners. Each
 * SetStatus method rewrites the visibility of the same group of controls and the egg, so the last
 * call decides what is shown. SetEgg and SetCDInfo then fill in the egg sprite and the countdown
 * text.
 */
using Beast.i18n;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Home
{
	public class IncubatorView : MVC.View
	{
		public UnityEvent onIncubator = new UnityEvent();

		public UnityEvent onStart = new UnityEvent();

		[SerializeField]
		private Button previewBtn;

		[SerializeField]
		private Button startBtn;

		[SerializeField]
		private Button claimBtn;

		[SerializeField]
		private Button finishBtn;

		[SerializeField]
		private Text cdTxt;

		[SerializeField]
		private Image costImage;

		[SerializeField]
		private Text costTxt;

		/// <summary>
		/// Not serialized: Awake fills it by finding the scene object named "egg", so that object
		/// must exist with a SpriteRenderer when this view wakes.
		/// </summary>
		private SpriteRenderer egg;

		[SerializeField]
		private Button incubatorBtn;

		public Button gemShopBtn;

		public Button shardShopBtn;

		public Button questBtn;

		public Button packageBtn;

		[SerializeField]
		private GameObject hasNewQuest;

		[SerializeField]
		private GameObject hasNewShard;

		[SerializeField]
		private GameObject hasNewShopItem;

		[SerializeField]
		private GameObject hasHandleQuest;

		[SerializeField]
		private Text questNum;

		[SerializeField]
		private GameObject incubatorProgressGO;

		public Action OnClaim;

		public Action OnFinish;

		protected override void Awake()
		{
			base.Awake();
			this.claimBtn.gameObject.SetActive(value: false);
			this.finishBtn.gameObject.SetActive(value: false);
			this.cdTxt.gameObject.SetActive(value: false);
			this.previewBtn.gameObject.SetActive(value: false);
			this.claimBtn.onClick.AddListener(delegate
			{
				// Copying the delegate to a local before the null check means a listener removed
				// between the check and the call cannot lead to a call on null.
				Action onClaim = this.OnClaim;
				if (onClaim != null)
				{
					onClaim();
				}
			});
			this.finishBtn.onClick.AddListener(delegate
			{
				Action onFinish = this.OnFinish;
				if (onFinish != null)
				{
					onFinish();
				}
			});
			this.startBtn.onClick.AddListener(delegate
			{
				this.onStart.Invoke();
			});
			// Disabling the Button component keeps its listener attached but stops clicks from
			// reaching it; no method here enables it again.
			this.incubatorBtn.enabled = false;
			this.incubatorBtn.onClick.AddListener(delegate
			{
				this.onIncubator.Invoke();
			});
			this.egg = GameObject.Find("egg").GetComponent<SpriteRenderer>();
		}

		/// <summary>
		/// Loads the cost icon from Resources on every call; costNum is appended to a fixed label,
		/// so 5 gives "Cost: 5".
		/// </summary>
		public void SetCDInfo(string time, int costId, int costNum)
		{
			this.cdTxt.text = time;
			this.costImage.sprite = Resources.Load<Sprite>(Res.Items(costId));
			this.costTxt.text = "Cost: " + costNum;
		}

		public void SetStatusNotEnough()
		{
			this.claimBtn.gameObject.SetActive(value: false);
			this.finishBtn.gameObject.SetActive(value: false);
			this.cdTxt.gameObject.SetActive(value: false);
			this.startBtn.gameObject.SetActive(value: false);
			this.incubatorProgressGO.SetActive(value: true);
			this.egg.gameObject.SetActive(value: false);
		}

		public void SetStatusIncubated()
		{
			this.claimBtn.gameObject.SetActive(value: true);
			this.finishBtn.gameObject.SetActive(value: false);
			this.cdTxt.gameObject.SetActive(value: false);
			this.startBtn.gameObject.SetActive(value: false);
			this.incubatorBtn.enabled = false;
			this.incubatorProgressGO.SetActive(value: false);
			this.egg.gameObject.SetActive(value: true);
			this.egg.color = Color.white;
		}

		public void SetStatusNotStart()
		{
			this.claimBtn.gameObject.SetActive(value: false);
			this.finishBtn.gameObject.SetActive(value: false);
			this.cdTxt.gameObject.SetActive(value: false);
			this.startBtn.gameObject.SetActive(value: true);
			this.incubatorBtn.enabled = false;
			this.incubatorProgressGO.SetActive(value: false);
			this.egg.gameObject.SetActive(value: true);
			// Alpha 0.6 draws the egg translucent before incubation starts; the other states that
			// show the egg reset it to opaque white.
			this.egg.color = new Color(1f, 1f, 1f, 0.6f);
		}

		public void SetStatusIncubating()
		{
			this.claimBtn.gameObject.SetActive(value: false);
			this.finishBtn.gameObject.SetActive(value: true);
			this.cdTxt.gameObject.SetActive(value: true);
			this.startBtn.gameObject.SetActive(value: false);
			this.incubatorBtn.enabled = false;
			this.incubatorProgressGO.SetActive(value: false);
			this.egg.gameObject.SetActive(value: true);
			this.egg.color = Color.white;
		}

		public void SetStatusComplete()
		{
			this.claimBtn.gameObject.SetActive(value: false);
			this.finishBtn.gameObject.SetActive(value: false);
			this.cdTxt.gameObject.SetActive(value: false);
			this.startBtn.gameObject.SetActive(value: false);
			this.incubatorBtn.enabled = false;
			this.incubatorProgressGO.SetActive(value: false);
			this.egg.gameObject.SetActive(value: false);
			this.egg.color = Color.white;
		}

		/// <summary>
		/// A null icon hides the egg; any other value loads that item sprite and shows it,
		/// overriding the visibility the preceding SetStatus call set.
		/// </summary>
		public void SetEgg(string icon)
		{
			if (icon != null)
			{
				this.egg.sprite = Resources.Load<Sprite>(Res.Items(icon));
				this.egg.gameObject.SetActive(value: true);
			}
			else
			{
				this.egg.gameObject.SetActive(value: false);
			}
		}

		public void SetHasNewQuest(bool value)
		{
			this.hasNewQuest.SetActive(value);
		}

		public void SetHasNewShard(bool value)
		{
			this.hasNewShard.SetActive(value);
		}

		public void SetHasNewShopItem(bool value)
		{
			this.hasNewShopItem.SetActive(value);
		}

		/// <summary>
		/// The count text is written even when value is false, so hiding the badge with the default
		/// num leaves "0" in the text.
		/// </summary>
		public void SetHandleQuest(bool value, int num = 0)
		{
			this.hasHandleQuest.SetActive(value);
			this.questNum.text = num.ToString();
		}
	}
}
