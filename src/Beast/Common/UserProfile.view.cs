/*
 * Popup view for a player profile. Awake routes each button to a public Action that the mediator
 * sets and sends the edited description text out when editing ends. It also starts with hero slots
 * and both social panels hidden. OnDestroy clears those listeners. The setters fill texts and load
 * images through config lookups, and SetHeros lays the team out onto the slot objects in position
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Beast.Data;
using Beast.Unity.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

namespace Beast.Common
{
	class UserProfileView : PopupView
	{
		public Image avatarImage;
		public Image flagImage;
		public Text nameTxt;
		public Text levelTxt;
		public Text idTxt;
		public Text facebookTxt;
		public InputField descriptionInputField;

		public Text gradeTxt;
		public Text scoreTxt;
		public Text rankTxt;
		public Text winCount;
		public Text loseCount;
		public Text winRate;

		public Button changeAvatarBtn;
		public Button changeNameBtn;
		public Button changeFlagBtn;
		public Button closeBtn;
		public Button connectBtn;
		public Button logoutBtn;

		public GameObject login;
		public GameObject logout;

		public Action OnChangeAvatar;
		public Action OnChangeName;
		public Action OnChangeFlag;
		public Action<string> OnChangeDescription;
		public Action OnClose;
		public Action OnLogin;
		public Action OnLogout;

		public List<GameObject> heroGameObjects;

		protected override void Awake()
		{
			base.Awake();

			changeAvatarBtn.onClick.AddListener(() =>
			{
				OnChangeAvatar?.TryCall();
			});
			changeNameBtn.onClick.AddListener(() =>
			{
				OnChangeName?.TryCall();
			});
			changeFlagBtn.onClick.AddListener(() =>
			{
				OnChangeFlag?.TryCall();
			});
			connectBtn.onClick.AddListener(() =>
			{
				OnLogin?.TryCall();
			});

			logoutBtn.onClick.AddListener(() =>
			{
				OnLogout?.TryCall();

				});
			descriptionInputField.onEndEdit.AddListener(delegate (string s)
			{
				// Passes the field's current text. Unlike the buttons, this call has no
				// null-conditional, so OnChangeDescription must be assigned before editing ends.
				OnChangeDescription(descriptionInputField.text);
			});
			closeBtn.onClick.AddListener(() =>
			{
				OnClose?.TryCall();
				Hide();
			});


			// Slots and social panels start hidden; SetHeros and SetFacebook turn on only the ones
			// that apply.
			heroGameObjects.ForEach(x => x.SetActive(false));
			login.SetActive(false);
			logout.SetActive(false);
		}


		public void SetId(int uid)
		{
			idTxt.text = uid.ToString();
		}

		public void SetAvatar(string icon)
		{
			avatarImage.LoadAsnyc(Res.Items(icon));
		}

		public void SetName(string name)
		{
			nameTxt.text = name;
		}

		public void SetLevel(int level)
		{
			levelTxt.text = "Lv " + level.ToString();
		}

		public void SetFlag(int id)
		{
			// Looks up the flag row by flagId and loads its picture through Res.Items.
			var flag = CfgService._sheets.TbFlag.Find(x => x.flagId == id);
			flagImage.LoadAsnyc(Res.Items(flag.pictureNumber));
		}

		public void SetDescription(string description)
		{
			descriptionInputField.text = description;
		}

		public void SetFacebook(string name = null)
		{
			// Only switches a panel on, never off: a null name shows the connect panel, and any
			// other name shows the logout panel.
			if (name == null)
			{
				login.SetActive(true);
			}
			else
			{
				logout.SetActive(true);
			}
		}

		public void SetHeros(List<VoUserHeroSlot> team)
		{
			// Sorting into a new list leaves the caller's list untouched. Sorted entry i fills
			// heroGameObjects[i], so the team must not outnumber the slots.
			team = team.OrderBy(x => x.pos).ToList();
			for (int i = 0; i < team.Count; i++)
			{
				var hero = team[i].hero;
				var go = heroGameObjects[i];
				// Each slot object needs children named heroImage, starImage, frameBottomLeft,
				// frameTopRight, levelTxt, TextSlot and cardBg.
				var heroImage = go.transform.Find("heroImage").GetComponent<Image>();
				var starImage = go.transform.Find("starImage").GetComponent<Image>();
				var bottomLeftTag = go.transform.Find("frameBottomLeft").GetComponent<RawImage>();
				var topRightTag = go.transform.Find("frameTopRight").GetComponent<RawImage>();
				var levelTxt = go.transform.Find("levelTxt").GetComponent<Text>();
				var slotTxt = go.transform.Find("TextSlot").GetComponent<Text>();
				var heroBg = go.transform.Find("cardBg").GetComponent<Image>();
				if (hero != null)
				{
					go.SetActive(true);
					heroImage.LoadAsnyc(Res.HeroSprite(hero.itemId));
					starImage.LoadAsnyc(Res.Stars(hero.star));
					levelTxt.text = "Lv " + hero.level.ToString();
					// Labels by sorted index, so the third entry shows H3 whatever its pos value.
					slotTxt.text = "H" + (i + 1).ToString();
					// The background row is matched by star; when no row matches, the slot's
					// previous background stays.
					var bgCfg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.star == hero.star);
					if (bgCfg != null)
						heroBg.LoadAsnyc(Res.Items(bgCfg.pictureNumber));
					if (hero.evolveCount > 0)
					{
						var frameCfg = CfgService._sheets.TbCardEvolutionBackground.Find(x => x.evolutionTimes == hero.evolveCount);
						// The corner frames show only when a row matches the evolve count and its
						// frame number is not none; otherwise both are hidden.
						if (frameCfg != null && frameCfg.iconFrameNumber != "none")
						{
							bottomLeftTag.gameObject.SetActive(true);
							topRightTag.gameObject.SetActive(true);
							bottomLeftTag.LoadAsnyc(Res.Items(frameCfg.iconFrameNumber));
							topRightTag.LoadAsnyc(Res.Items(frameCfg.iconFrameNumber));
						}
						else
						{
							bottomLeftTag.gameObject.SetActive(false);
							topRightTag.gameObject.SetActive(false);
						}
					}
					else
					{
						bottomLeftTag.gameObject.SetActive(false);
						topRightTag.gameObject.SetActive(false);
					}

				}
				else
				{
					// A null hero hides its slot; slots past team.Count are not touched here.
					go.SetActive(false);
				}
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			changeAvatarBtn.onClick.RemoveAllListeners();
			changeNameBtn.onClick.RemoveAllListeners();
			changeFlagBtn.onClick.RemoveAllListeners();
			connectBtn.onClick.RemoveAllListeners();
			logoutBtn.onClick.RemoveAllListeners();
			descriptionInputField.onEndEdit.RemoveAllListeners();
			closeBtn.onClick.RemoveAllListeners();
		}


		#region career&arena

		public void SetArena(VoUserArena vo)
		{
			gradeTxt.text = vo.rank.ToString();
			scoreTxt.text = vo.score.ToString();
			rankTxt.text = vo.ranking.ToString();
		}

		public void SetCareer(VoUserCareer vo)
		{
			winCount.text = vo.arenaWinCount.ToString();
			loseCount.text = vo.arenaLoseCount.ToString();
			// The rate is a fraction scaled to percent, so 0.5 shows 50%.
			winRate.text = vo.arenaWinRate * 100 + "%";
		}
		#endregion
	}
}
