/*
 * Runs the shared home screen: currency and heart counters, the profile header, the bottom
 * navigation, and the friend and mail badges. Taps, tab changes, swipes from `view.tv` and global
 * jump events all end up doing the same three things. They set the nav index on the view, store it
 * in `globalModel.NavId` and show that sub-page. Then `EffectController` shows or hides the
 * incubator and world effects for that page. `user` and `cfg` data are pushed into the view on
 * start and whenever the matching update events arrive. A single heart countdown timer is tracked
 * in `tid`.
 */
using Beast.Common;
using Beast.MVC;
using Beast.Utils;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Beast.Home {

	public class HomeCommonMediator : Mediator {

		[Inject]
		public HomeCommonView view { get; set; }
		[Inject]
		public UserModel user { get; set; }
		[Inject]
		public CfgService cfg { get; set; }
		[Inject]
		public GlobalModel globalModel { get; set; }

		public override void OnRegister() {
			base.OnRegister();
			view.gemBtn.onClick.AddListener(OnGem);
			view.heartBtn.onClick.AddListener(OnHeart);
			view.profileBtn.onClick.AddListener(OnProfile);
			view.nav.onChange.AddListener(OnNav);

			this.dispatcher.AddListener(GlobalEvent.UserUpdateProfile, OnUpdateProfile);
			this.dispatcher.AddListener(GlobalEvent.UserUpateProperties, OnUpdateProperties);

			this.dispatcher.AddListener(GlobalEvent.JumpToArena, JumpToArena);
			this.dispatcher.AddListener(GlobalEvent.JumpToWorld, JumpToWorld);
			this.dispatcher.AddListener(GlobalEvent.JumpToHome, JumpToHome);

			//FB
			view.tv.jumpNext.AddListener(JumpNext);
			view.tv.jumpPre.AddListener(JumpPre);

			// `hasNewFriend` is set by `SetHints` from the hint whose `hintId` is 4, and the id of
			// that same hint is sent with `ClearHint` before the friend popup opens.
			view.fbBtn.onClick.AddListener(() => {
				if (hasNewFriend) {
					this.dispatcher.Dispatch(HomeEvent.ClearHint, user.hints.Find(x=> { return x.hintId == 4; }).id);
				}
				this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/FriendView");
			});
			// Same pattern as the friend button, using the mail hint (`hintId` 1).
			view.mailBtn.onClick.AddListener(()=> {
				if (hasNewMail) {
					this.dispatcher.Dispatch(HomeEvent.ClearHint, user.hints.Find(x => { return x.hintId == 1; }).id);
				}
				this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/InboxView");
			});

			this.dispatcher.AddListener(GlobalEvent.UserUpdateNewMailNum, SetNewMailNum);
			this.dispatcher.AddListener(GlobalEvent.UserUpdateHints, SetHints);
		}

		public override void OnRemove() {
			base.OnRemove();
			view.gemBtn.onClick.RemoveAllListeners();
			view.heartBtn.onClick.RemoveAllListeners();
			view.profileBtn.onClick.RemoveAllListeners();
			view.nav.onChange.RemoveAllListeners();

			view.tv.jumpNext.RemoveListener(JumpNext);
			view.tv.jumpPre.RemoveListener(JumpPre);

			this.dispatcher.RemoveListener(GlobalEvent.UserUpdateProfile, OnUpdateProfile);
			this.dispatcher.RemoveListener(GlobalEvent.UserUpateProperties, OnUpdateProperties);

			this.dispatcher.RemoveListener(GlobalEvent.JumpToArena, JumpToArena);
			this.dispatcher.RemoveListener(GlobalEvent.JumpToWorld, JumpToWorld);
			this.dispatcher.RemoveListener(GlobalEvent.JumpToHome, JumpToHome);

			view.fbBtn.onClick.RemoveAllListeners();
			this.dispatcher.RemoveListener(GlobalEvent.UserUpdateNewMailNum, SetNewMailNum);
			this.dispatcher.RemoveListener(GlobalEvent.UserUpdateHints, SetHints);
		}

		private void JumpNext() {
			int curIdx = view.nav.idx;
			//此处留意：只能用于从战士界面切换到aren界面
			if (curIdx == 0) {
				// Page 1 is the arena tab, so only a swipe from 0 to 1 can enter it and needs the
				// level gate. Example: level 4 with `ArenaUnlockLevel` 5 sets `passLock` true.
				view.tv.passLock = user.profile.level < globalModel.ArenaUnlockLevel;
			} else {
				view.tv.passLock = false;
			}
			// `SetNavIdx` returns false past either end, so a swipe at the first or last tab
			// leaves `NavId` and the sub-page unchanged.
			if (view.SetNavIdx(curIdx + 1)) {
				globalModel.NavId = curIdx + 1;
				view.subPage.ShowPageIdx(curIdx + 1);
				EffectController(globalModel.NavId);
			}
		}

		private void JumpPre() {
			int curIdx = view.nav.idx;
			//此处留意：只能用于从home界面切换到aren界面
			if (curIdx == 2) {
				// Going back from page 2 lands on arena page 1, so the same level gate applies as
				// in `JumpNext`.
				view.tv.passLock = user.profile.level < globalModel.ArenaUnlockLevel;
			} else {
				view.tv.passLock = false;
			}
			if (view.SetNavIdx(curIdx - 1)) {
				globalModel.NavId = curIdx - 1;
				view.subPage.ShowPageIdx(curIdx - 1);
				EffectController(globalModel.NavId);
			}
		}

		/// <summary>
		/// Unlike the swipe handlers, this ignores the `SetNavIdx` result and always stores index 1
		/// and shows that page.
		/// </summary>
		private void JumpToArena() {
			view.SetNavIdx(1);
			view.tv.passLock = user.profile.level < globalModel.ArenaUnlockLevel;
			globalModel.NavId = 1;
			view.subPage.ShowPageIdx(1);
			EffectController(1);
		}

		private void JumpToWorld() {
			view.SetNavIdx(3);
			view.tv.passLock = false;
			globalModel.NavId = 3;
			view.subPage.ShowPageIdx(3);
			EffectController(3);
		}

		private void JumpToHome() {
			view.SetNavIdx(2);
			view.tv.passLock = false;
			globalModel.NavId = 2;
			view.subPage.ShowPageIdx(2);
			EffectController(2);
		}

		private void Start() {
			Init();
		}

		/// <summary>
		/// Counters and profile are filled first. Then the saved `NavId` is restored, unless
		/// `isFailToHero` forces page 0.
		/// </summary>
		private void Init() {
			OnUpdateProperties();
			OnUpdateProfile();
            // Each `isFail*` flag is cleared as soon as it is read, so the redirect or popup
            // happens once per flag set.
            if (globalModel.isFailToHero) {
                globalModel.isFailToHero = false;
                globalModel.NavId = 0;
            }
			// The view index, the effects and the sub-page are all driven from the same `NavId`,
			// so they agree after start.
			view.SetNavIdx(globalModel.NavId);
			EffectController(globalModel.NavId);
			view.subPage.ShowPageIdx(globalModel.NavId);

			if (globalModel.isFailToShardShop) {
				globalModel.isFailToShardShop = false;
				this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/ShardShopView");
			}
			if (globalModel.isFailToGemShop) {
				globalModel.isFailToGemShop = false;
				this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/GemShopView");
			}
			SetHints();
			SetNewMailNum();
        }

		private void OnHeart() {
			this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/HeartShopView");
        }

		private void OnGem() {
			this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/GemShopView");
        }

		private void OnProfile() {
			this.dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/UserProfilePopup");
		}

		/// <summary>
		/// Runs after the view has already stored the tapped toggle's index in `nav.idx`. The level
		/// gate here applies when the tapped tab is 1.
		/// </summary>
		private void OnNav() {
			int curIdx = view.nav.idx;
			globalModel.NavId = curIdx;
			if (curIdx == 1) {
				view.tv.passLock = user.profile.level < globalModel.ArenaUnlockLevel;
			} else {
				view.tv.passLock = false;
			}
			view.subPage.ShowPageIdx(curIdx);
			view.SetWorldTouchView(curIdx == 3);
			
			EffectController(globalModel.NavId);
		}

		/// <summary>
		/// Index 2 shows the incubator effect, and index 3 shows the world effect while hiding the
		/// incubator one. Every other listed page only hides the incubator effect, and unknown
		/// indexes do nothing.
		/// </summary>
		private void EffectController(int navIndex) {
			switch (navIndex) {
				case 0:
					ShowHeroEffect();
					break;
				case 1:
					ShowArenaEffect();
					break;
				case 2:
					ShowHomeEffect();
					break;
				case 3:
					ShowWorldEffect();
					break;
				case 4:
					ShowEquipmentEffect();
					break;
				default:
					break;
			}
		}

		private void ShowHomeEffect() {
			dispatcher.Dispatch(GlobalEvent.ShowIncubatorViewEffect);
			dispatcher.Dispatch(GlobalEvent.HideWorldViewEffect);
		}

		private void ShowWorldEffect() {
			dispatcher.Dispatch(GlobalEvent.HideIncubatorViewEffect);
			dispatcher.Dispatch(GlobalEvent.ShowWorldViewEffect);
		}

		private void ShowArenaEffect() {
			dispatcher.Dispatch(GlobalEvent.HideIncubatorViewEffect);
		}

		private void ShowHeroEffect() {
			dispatcher.Dispatch(GlobalEvent.HideIncubatorViewEffect);
		}

		private void ShowEquipmentEffect() {
			dispatcher.Dispatch(GlobalEvent.HideIncubatorViewEffect);
		}

		private void OnUpdateProfile() {
			var profile = user.profile;
			// Picks the level row whose range holds the current exp, with `startExp` inclusive and
			// `endExp` exclusive.
			var curLevel = cfg.sheets.TbPlayerLevel.Find(x => { return x.startExp <= profile.exp && x.endExp > profile.exp; });
			var expRatio = 0f;
			// A missing row or a zero-width range leaves the bar at 0 and avoids dividing by zero.
			if (curLevel != null && curLevel.startExp != curLevel.endExp) {
				// Example: `startExp` 100, `endExp` 300 and exp 150 give (150 - 100) / 200 = 0.25.
				// The `* 1f` forces float division and `Min` caps the result at 1.
				expRatio = System.Math.Min(1, (user.profile.exp - curLevel.startExp) / ((curLevel.endExp - curLevel.startExp) * 1f));
			}
			var sourceAvatar = cfg.sheets.TbAvatar.Find(x => x.id == user.profile.avatar);
			// The avatar row's `iconNumber` is what the view loads as the avatar image, not the
			// raw avatar id.
			var iconNum = sourceAvatar.iconNumber;
			view.SetProfile(profile.name, user.profile.flag.ToString(), iconNum, profile.level, expRatio);
		}

		private void OnUpdateProperties() {
			view.SetCoinNum(user.coin.amount);
			view.SetGemNum(user.gem.amount);
			view.SetHeartNum(user.heart.amount);
			// Stops any running heart countdown before `SetHeartCD` decides whether a new one is
			// needed. Otherwise a stale timer could keep writing to the label.
			TimerManager.Remove(tid);
			SetHeartCD();
		}

		private int tid;
		/// <summary>
		/// The heart cap comes from the level table row matching the player's current level. At or
		/// above the cap the label reads "Full" and no timer starts.
		/// </summary>
		private void SetHeartCD() {
            var x = CfgService._sheets.TbPlayerLevel.Find(_ => {
                return _.level == user.profile.level;
            });
            var max = x.maxHeart;
			if (user.heart.amount >= max) {
				view.SetHeartCdInfo("Full");
			} else {
				// The countdown starts only when `TimeUtils.CD` reports true for `heartUpdatedAt`.
				// Otherwise the label keeps its previous text.
				if (TimeUtils.CD(user.profile.heartUpdatedAt)) {
					SetRefresh();
                }
			}
		}

		private void SetRefresh() {
			TimerManager.Remove(tid);
			tid = Config.TimerID.HEART;
			// Shows five characters of the formatted offset, starting at index 3. The timer
			// callback below repeats the same expression so the label format stays the same on
			// each tick.
			view.SetHeartCdInfo(string.Format("{0}", TimeUtils.Offset(user.profile.heartUpdatedAt)).Substring(3, 5));
			// Registered under the fixed `Config.TimerID.HEART` id, so `Remove(tid)` in
			// `OnUpdateProperties`, here and in `OnDestroy` always targets this one timer.
			TimerManager.Register(tid, 1, () => {
                view.SetHeartCdInfo(string.Format("{0}", TimeUtils.Offset(user.profile.heartUpdatedAt)).Substring(3, 5));
				// On expiry the timer removes itself before `globalModel.SynHeart()`, so the sync
				// is requested once per countdown.
				if (TimeUtils.Expired(user.profile.heartUpdatedAt)) {
					TimerManager.Remove(tid);
					globalModel.SynHeart();
				}
			});
		}

		/// <summary>
		/// Removes the timer so its callback does not keep touching this view after destruction.
		/// </summary>
		private void OnDestroy() {
			TimerManager.Remove(tid);
		}

		/// <summary>
		/// Counters for the badge numbers. `SetHints` resets them at the start of each call so
		/// repeated calls do not add up.
		/// </summary>
		private int mailNum = 0;
		private int friendNotHandleNum = 0;
		private bool hasNewFriend = false;
		private bool hasNewMail = false;
		private void SetHints() {
			mailNum = 0;
			friendNotHandleNum = 0;
			// Hint 1 drives the mail badges and hint 4 drives the friend badges. If several hints
			// share an id, the last one in the list decides `hasNewMail` or `hasNewFriend`.
			user.hints.ForEach(x => {
				if (x.hintId == 1) {
					view.SetHasNewMail(x.amount > 0);
					hasNewMail = x.amount > 0;
					// The pending-mail count is computed only when there is no new-mail hint. In
					// that case mails with status below 4 are counted.
					if (x.amount == 0) {
                        user.userMails.ForEach(mail => {
                            if (mail.status < 4) {
                                mailNum++;
                            }
                        });
                        view.SetHandleMail(mailNum > 0, mailNum);
                    }
				}

				if (x.hintId == 4) {
					view.SetHasNewFriend(x.amount > 0);
					hasNewFriend = x.amount > 0;
					//未处理的好友
					user.friends.ForEach(friend => {
						// A friend's task is matched to the hint through the hint's `id`. The same
						// `id` selects the `TbTaskDemand` row that gives the required count.
						var task = friend.friendTask.Find(t => t.taskId == x.id);
						if (task != null) {
							var progress = task.progress;
							var taskNum = CfgService._sheets.TbTaskDemand.Find(d => {
								return d.id == x.id;
							}).taskNumber;
							// Example: `taskNumber` 5, `progress` 5 and `status` false count as
							// one friend to handle. A task with `status` true is not counted.
							if (progress >= taskNum && !task.status) {
								friendNotHandleNum++;
							}
							
						}

					});
					view.SetHandleFriend(friendNotHandleNum > 0, friendNotHandleNum);
				}
			});
		}

		private void SetNewMailNum() {
			view.SetNewMailNum(user.newMailNum);
		}
	}
}
