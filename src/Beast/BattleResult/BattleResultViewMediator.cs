/*
 * Runs the battle result screen. The view stays hidden until the BattleCompleteSuccess event
 * arrives; it is then shown and filled from the battle result, user, battle and global models. A
 * win fills in rewards, the account and hero experience bars, and then either the arena details or
 * the world details; a loss only switches the view to its lose state. Each exit button calls
 * battleModel.Leave and then dispatches a scene load. The share button either posts a screenshot
 * or first sends the player through the social login.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

using Beast.Common;
using Beast.MVC;

namespace Beast.BattleResult
{
	public class BattleResultViewMediator : Mediator 
	{
		public BattleResultViewMediator ()
		{
		}
		
		[ Inject ]
		public BattleResultView view { get; set; }

		[ Inject ]
		public SNSService sns { get; set; }
		
		[ Inject ]
		public CfgService cfg { get; set; }
		
		[ Inject ]
		public UserModel user { get; set; }
		
		[ Inject ]
		public BattleResultModel model { get; set; }
		
		[ Inject ]
		public BattleModel battleModel { get; set; }
		
		[ Inject ]
		public GlobalModel globalModel { get; set; }
		
		[ Inject ]
		public Beast.Login.AccountModel account { get; set; }

		/// <summary>
		/// Listeners are attached before Hide, so the screen stays invisible until the completion
		/// event runs ShowView.
		/// </summary>
		public override void OnRegister ()
		{
			AddEventListener();
			view.Hide ();
		}
		
		public override void OnRemove ()
		{	
			base.OnRemove ();
			dispatcher.RemoveListener (BattleResultEvent.BattleCompleteSuccess, ShowView);
			
			view.OnBack -= Back;
			view.OnReinForce -= ShowReinforce;
			
			// RemoveAllListeners also drops any other listener added to these three buttons.
			view.shopBtn.onClick.RemoveAllListeners();
			view.shardBtn.onClick.RemoveAllListeners();
			view.reinforceBtn.onClick.RemoveAllListeners();
		}
		
		private void AddEventListener()
		{
			Debug.Log ("Battle result register");
			dispatcher.AddListener (BattleResultEvent.BattleCompleteSuccess, ShowView);
			
			view.OnBack += Back;
			view.OnReinForce += ShowReinforce;
			view.OnShare +=FBShare;
			
			// All three shop buttons set a GlobalModel flag, leave the battle and load Home.
			// GlobalModel is a cross-context singleton, so the flag is still set after the scene
			// switch.
			view.shopBtn.onClick.AddListener(()=>{
					globalModel.isFailToGemShop = true;
					battleModel.Leave();
	                dispatcher.Dispatch(GlobalEvent.LoadScene , "Home");
            	});
			
			view.shardBtn.onClick.AddListener(()=>{
					globalModel.isFailToShardShop = true;
					battleModel.Leave();
	                dispatcher.Dispatch(GlobalEvent.LoadScene , "Home");
            	});
			
			view.reinforceBtn.onClick.AddListener(()=>{
					globalModel.isFailToHero = true;
					battleModel.Leave();
	                dispatcher.Dispatch(GlobalEvent.LoadScene , "Home");
            	});
		}
		
		private void ShowView()
		{
			Debug.Log ("Show Battle Result");
			view.Show ();

			Initialized();
		}
		
		private void Initialized()
		{
			if(model.IsWin())
			{
				view.SetWin ();
				SetUserRewards(model.BattleReward.awards);
				SetUserSummary();
				SetHeros ();

				// Arena wins pass the win streak and the streak divided by 5, so a streak of 3
				// gives 0.6. Other wins pass timeLeft divided by 40, so 20 gives 0.5. The stars
				// earned are stored on GlobalModel as ArenaGotStar or WorldGotStar.
				if (model.battle.battleType == BattleType.Arena) 
				{
					Debug.Log("Set arena got star");
					view.SetArenaStar(model.BattleReward.star);
					view.SetWinStreak (model.BattleReward.winningStreak, model.BattleReward.winningStreak / 5f);
					globalModel.ArenaGotStar = model.BattleReward.star;
					SetGradeInfo ();
					SetOppentGradeInfo ();
					view.SetOppentSummary (globalModel.oppentProfile);
				} 
				else 
				{
					Debug.Log("Set world got star");
					view.SetStar(model.BattleReward.star);
					view.SetTimeLeft (battleModel.timeLeft, battleModel.timeLeft / 40f);
					globalModel.WorldGotStar = model.BattleReward.star;
					// Friend rewards and the friend's picture and name are shown only when a
					// friend hero was used. The friend is matched by the stored id in the social
					// friend list.
					if(globalModel.FriendHero!=null)
					{
						view.SetFriendRewards (CfgExt.ItemsToRewards(model.BattleReward.friendAwards));
						var friend = sns.friends.Find(x =>x.id == globalModel.friendFacebookId);
						view.SetFriendInfo (friend.picture,friend.name);
					}
				}
			}
			else
			{
				view.SetLose (model.battle.battleType == BattleType.Arena);
			}
		}
		
		private void SetStar(int star)
		{
			view.SetStar (star);
		}

		private void SetUserSummary()
		{
			// oldProgress is read from the current profile. newProgress is computed at the same
			// level with the battle's account experience removed, so exp 150 with accountExp 30
			// gives the progress at 120. newProgress is passed first to the bar effect.
			var oldProgress = CfgExt.GetProgress (user.profile);
			var newProgress = CfgExt.GetProgress (new Data.VoUserProfile{ exp = user.profile.exp - model.BattleReward.accountExp, level = user.profile.level });

			if (model.battle.battleType == BattleType.Arena) 
			{
				Debug.Log("Arena battle result");
				view.SetArenaUserSummary (user.profile);
				view.SetSelfLevelBarEffect (newProgress, oldProgress, model.BattleReward.accountLevel);
				view.SetArenaAddExp(model.BattleReward.accountExp);
			} 
			else 
			{
				view.SetWorldUserSummary(user.profile);
				view.SetSelfWorldLevelBarEffect (newProgress, oldProgress, model.BattleReward.accountLevel);
			}
		}

		private void SetHeros()
		{
			if (model.battle.battleType == BattleType.Arena) 
			{
				view.SetArenaHeroes (model.ArenaBattleHeroes());
				// Current progress comes from the user model's hero, and earlier progress from its
				// exp minus the award, with the level recomputed for that smaller exp. The last
				// argument is 1 unless current progress is greater, so 0.2 now against 0.8 before
				// gives 1. The index is the last matching position in the list, or 0 if no hero
				// matches.
				model.BattleReward.expHeroes.ForEach( x => {
					var before = user.heroes.Find (hero => hero.id == x.id);
					var increaseProgress = CfgExt.GetProgress(before);
					var decreaseProgress = CfgExt.GetHeroProgress(before.star,CfgExt.GetLevel(before.star,before.exp - x.exp),before.exp - x.exp);
					var list = model.ArenaBattleHeroes();
					int index = 0;
					for (int i=0;i<list.Count;i++)
					{
						if(before.id == list[i].id)
						{
							index = i;
						}
					}

					view.SetArenaHeroBarEffect(index,decreaseProgress, increaseProgress ,
						increaseProgress > decreaseProgress ? 0 : 1);
				});
			} 
			else 
			{
				view.SetWorldHeroes (model.WorldBattleHeroes());
				model.BattleReward.expHeroes.ForEach( x => {
					var before = user.heroes.Find (hero => hero.id == x.id);
					var increaseProgress = CfgExt.GetProgress(before);
					var decreaseProgress = CfgExt.GetHeroProgress(before.star,CfgExt.GetLevel(before.star,before.exp - x.exp),before.exp - x.exp);

					var list = model.WorldBattleHeroes();
					// List.IndexOf returns -1 when the hero is absent from the world hero list.
					var index = list.IndexOf(before);
					view.SetWorldHeroBarEffect (index, decreaseProgress, increaseProgress ,
						increaseProgress > decreaseProgress ? 0 : 1);
				});
			}
		}

		private void SetUserRewards(System.Collections.Generic.List<Data.VoUserItem> list)
		{
			view.SetUserRewards (CfgExt.ItemsToRewards(list));
		}
		
		private void SetFriendRewards(System.Collections.Generic.List<Data.VoUserItem> list)
		{
		}
		
		private void SetGradeInfo()
		{
			Data.VoUserArena arena = user.arena;
			// Ranks below 1 look up row 1.
			Data.XlsRankdata newGradeInfo = CfgService._sheets.TbRankdata.Find(x=>x.id==Mathf.Max(arena.rank,1));
			// If the rank rose above the rank stored on GlobalModel, the old grade is shown
			// alongside the new one with true. Otherwise the new grade fills both sides with
			// false.
			if(arena.rank>globalModel.ArenaRank)
			{
				Data.XlsRankdata oldGradeInfo = CfgService._sheets.TbRankdata.Find(x=>x.id==Mathf.Max(globalModel.ArenaRank,1));
				Debug.Log("oldGradeInfo"+oldGradeInfo);
				view.SetGradeInfo(oldGradeInfo.pictureNumber,globalModel.ArenaScore,oldGradeInfo.end,
				                   true,newGradeInfo.pictureNumber,arena.score,newGradeInfo.end);
			}
			else
			{
				view.SetGradeInfo(newGradeInfo.pictureNumber,globalModel.ArenaScore,
				                   newGradeInfo.end,false,newGradeInfo.pictureNumber,arena.score,newGradeInfo.end);
			}
		}
		
		private void SetOppentGradeInfo()
		{
			var arena = model.BattleReward.defenderArena;
			// An opponent rank of 0 leaves the opponent grade untouched.
			if(arena.rank == 0)
				return;
			var gradeInfo = CfgService._sheets.TbRankdata.Find(x=>x.id==arena.rank);
			var gradeInfoNext = CfgService._sheets.TbRankdata.Find(x=>x.id==arena.rank+1);
			// When no row follows the opponent's rank, 0 and 1 replace the row's start and end
			// values.
			if(gradeInfoNext!=null)
				view.SetOppentGradeInfo(arena.ranking,gradeInfo.pictureNumber,arena.score,gradeInfo.start,gradeInfo.end);
			else
				view.SetOppentGradeInfo(arena.ranking,gradeInfo.pictureNumber,arena.score,0,1);
		}
		
		private void Back()
		{
			Debug.Log ("Back to home");
			battleModel.Leave ();
            dispatcher.Dispatch(GlobalEvent.LoadScene , "Home");
		}
		
		private void ShowReinforce()
		{
			battleModel.Leave ();
            dispatcher.Dispatch(GlobalEvent.LoadScene , "Reinforce");
		}

		private void FBShare()
		{
			// Without a login the share is dropped and the login flow runs instead. Without
			// publish permission, the share runs only inside the permission callback.
			if(!sns.isLogin)
			{
				FacebookLogin();
				return;
			}
			if(!sns.IsPublishActionPermission())
			{
				Debug.Log ("Publish action permission =  false");
				sns.LoginWithPublishPermissions(()=>
            	{
					Debug.Log ("Publish action permission login success.");
                	sns.ShootScreenShare(null, string.Empty, string.Empty);
            	});
			}
			else 
			{
				sns.ShootScreenShare(null, string.Empty, string.Empty);
			}
		}
		
		private void FacebookLogin()
		{
			// Clears the user model, resets the HTTP connection and starts the social login before
			// loading the Login scene.
			user.Reset ();
			account.http.Disconnect ();
			account.http.isOpen = true;
			account.SnsLogin ();
            dispatcher.Dispatch(GlobalEvent.LoadScene , "Login");
		}
	}
}
