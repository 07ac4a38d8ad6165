/*
 * Popup for composing a hero from shards. It shows the hero card, the name, the skills and the
 * held/needed shard count, and forwards its compose and close buttons as UnityEvents. Awake wraps
 * heroCardGO in a HeroCard and hides its frames, level and slot, so only the background, star and
 * hero art remain. ShardDetailViewMediator fills the popup through SetInfo, SetNum, SetSkills and
 * SetCompose, and calls ShowComposeEffect when a combine succeeds.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Beast.Data;
using Beast.Unity.UI;
using Beast.i18n;
using Beast.Common;


namespace Beast.Reinforcement {
	public class ShardDetailView : PopupView {
		public Image heroImage;
		public Image starImage;
		public Text slotTxt;
		public Text nameTxt;
		public Text levelTxt;

		public ProgressBar progressBar;

		public Text atkTxt;
		public Text hpTxt;
		public Text skillTxt;
		public Text skillDes1Txt;
		public Text skillDes2Txt;
		public GameObject composeGO;

		[SerializeField]
		private Text numTxt;

		public Button composeBtn;
		public Button closeBtn;

		public UnityEvent onCompose;
		public UnityEvent onClose;

		HeroCard heroCard;
		public GameObject heroCardGO;

		[SerializeField]
		private GameObject PSPrefab;

		protected override void Awake() {
			base.Awake();

			this.heroCard = new HeroCard(this.heroCardGO);
			this.heroCard.FrameBottomLeft.gameObject.SetActive(false);
			this.heroCard.FrameTopRight.gameObject.SetActive(false);
			this.heroCard.Level.gameObject.SetActive(false);
			this.heroCard.Slot.gameObject.SetActive(false);

			this.composeBtn.onClick.AddListener(() => {
				onCompose.Invoke();
			});

			// The popup hides itself before raising onClose, so onClose listeners run with the
			// view already hidden.
			this.closeBtn.onClick.AddListener(() => {
                this.Hide();
				onClose.Invoke();
			});

		}



		protected override void OnDestroy() {
			base.OnDestroy();
			// The button listeners are removed here because they were added in Awake with lambdas
			// that capture this view.
			this.composeBtn.onClick.RemoveAllListeners();
			this.closeBtn.onClick.RemoveAllListeners();
        }

		public void SetInfo(string name,int heroItemId,int star){
			// The card background picture number comes from the evolution-background row whose
			// star equals the hero's star count.
			XlsCardEvolutionBackground evolution = CfgService._sheets.TbCardEvolutionBackground.Find(x=>x.star == star);

			heroCard.CardBg.LoadAsnyc(Res.Items(evolution.pictureNumber));
			heroCard.Star.LoadAsnyc(Res.Stars(star));
			heroCard.Hero.LoadAsnyc(Res.HeroSprite(heroItemId));
			nameTxt.text = name.i18n();

			// The progress bar is reset to zero on every SetInfo call.
			this.progressBar.SetValue(0,0);





		}

		public void SetNum(int hasAmount,int needAmount){
			// The held and needed amounts are joined as text and passed as the argument of the
			// localized key. For example, 3 and 10 give "3/10".
			numTxt.text = "button.cost.together".i18n(hasAmount+"/"+needAmount);
		}

		public void SetSkills(string name,string condition,string effect){
			skillTxt.text = name.i18n();
			skillDes1Txt.text = condition.i18n();
			skillDes2Txt.text = effect.i18n();
		}

		public void SetCompose(bool value){
			// The flag is inverted: true hides the compose area and false shows it. The mediator
			// passes IsFromShardShop here.
			composeGO.gameObject.SetActive(!value);
		}

		public void ShowComposeEffect(){
			// The particle prefab is parented under the first Camera found, placed 10 units ahead
			// in that camera's local space, and destroyed after 2.5 seconds.
			GameObject obj = GameObject.Instantiate(PSPrefab,UnityEngine.Object.FindObjectOfType<Camera>().transform);
			obj.transform.localPosition = new Vector3(0,0,10);
			UnityEngine.Object.Destroy(obj,2.5f);
		}

	}
}
