/*
 * Starts arena and revenge battles. Both post the same endpoint, and on success they copy the
 * battle id and the opponent's profile, arena record and hero team from the response into the
 * shared BattleModel. They then fill the player's own side from UserModel and dispatch
 * BattleStartSuccess. BattleId is static, so the last started battle id is shared across
 * instances.
 */
using UnityEngine;
using Beast.Common;
using LitJson;
using Beast.Data;
using System.Collections.Generic;
using Beast.MVC;

namespace Beast.Arena{
	public class ArenaModel : HttpModel {

		public bool isRevenge{ get; private set;} 

		public static int BattleId{ get; private set;}
		public static int RevengeId{ get; private set;}

		[Inject]
		public BattleLogModel batttleLog{ get; set;}
		
		[Inject]
		public GlobalRankModel globalRank{ get; set;}

		[Inject]
		public FriendRankModel friendRank{ get; set;}

		[Inject]
		public ArenaEquipmentModel equipment{ get; set;}

		[Inject]
		public ArenaHeroModel hero{ get; set;}
	
		[Inject]
		public RewardModel reward{ get; set;}

		[Inject]
		public GlobalModel globalModel{ get; set;}
		
		[Inject]
		public BattleModel battleModel{ get; set;}

		[Inject]
		public UserModel user{get;set;}
		
		public void ArenaBattleStart()
		{
			// This is cleared before the request is sent, so any arena start attempt leaves
			// isRevenge false whether or not the server accepts.
			isRevenge = false;

			battleModel.battleType = BattleType.Arena;

			http.Post("07001", null,false)
				.Success(OnBattleStart);
		}
		
		private void OnBattleStart (JsonData res)
		{
			if(Success(res)){
				BattleId = (int)ResDisplay(res)["battleId"];
				battleModel.battleId = (int)ResDisplay(res)["battleId"];
				battleModel.battleType = BattleType.Arena;
				battleModel.battleId = (int)ResDisplay(res)["battleId"];
				
				var opponent = ResDisplay(res)["opponent"];
				var profile = JsonDataStaticExtension.ToObject<VoUserProfile>(opponent["profile"]);
				var arena = JsonDataStaticExtension.ToObject<VoUserArena>(opponent["arena"]);
				var lst =  JsonDataStaticExtension.ToObject<List<VoUserHeroSlot>>(opponent["arenaHeroTeam"]);
	
				battleModel.opponent.profile = profile;
				battleModel.opponent.arena = arena;
				battleModel.opponent.heroes = BuildBattleDatas(lst);
				battleModel.self.profile = user.profile;
				battleModel.self.arena = user.arena;
				battleModel.self.heroes = BuildBattleDatas(user.heroTeam);
				globalModel.oppentProfile = profile;
				dispatcher.Dispatch(ArenaEvent.BattleStartSuccess);
			}else{
				dispatcher.Dispatch(ArenaEvent.BattleStartFailed);
				dispatcher.Dispatch(GlobalEvent.Notification,"Arena battle start failed.");
				Debug.LogWarning("battle start Failed.");
			}
		}


		/// <summary>
		/// Drops empty slots, sorts the rest by their original position, then renumbers them 1, 2,
		/// 3 so gaps close up. Example: heroes at positions 2 and 5 become positions 1 and 2. The
		/// list is new, but each hero is the same object held by its slot.
		/// </summary>
		private List<DataBattleHero> BuildBattleDatas(List<VoUserHeroSlot> lst)
		{	
			var heros=new List<DataBattleHero>();
			foreach (VoUserHeroSlot item in lst) {
				if(item.hero!=null){
					var bh=new DataBattleHero();
					bh.hero=item.hero;
					bh.pos=item.pos;
					heros.Add(bh);
				}			
			}
			heros.Sort((x,y)=>{
				if(x.pos>y.pos)
					return 1;
				else
					return -1;
			});
			int index=1;
			for(int i=0;i<heros.Count;i++){
				if(heros[i].hero!=null)
					heros[i].pos=index++;
			}

			return heros;
		}

		/// <summary>
		/// Sends revenge_id to the same endpoint that ArenaBattleStart calls with no form.
		/// </summary>
		public void Revenge(int revangeId)
		{
			WWWForm form = new WWWForm();
			form.Add("revenge_id",revangeId);
			http.Post("07001", form,false)
				.Success(OnRevengeStart);
		}
		
		private void OnRevengeStart (JsonData res)
		{
			if (Success(res))
			{
				// Set only after the server accepts, unlike ArenaBattleStart, which clears the
				// flag before posting.
				isRevenge = true;
				BattleId =  (int)ResDisplay(res)["battleId"];
				battleModel.battleId = (int)ResDisplay(res)["battleId"];
				// Only the revenge response is read for revengeId.
				battleModel.revengeId = (int)ResDisplay(res)["revengeId"];
				battleModel.battleType = BattleType.Arena;
				battleModel.battleId = (int)ResDisplay(res)["battleId"];
				
				var opponent = ResDisplay(res)["opponent"];
				var profile = JsonDataStaticExtension.ToObject<VoUserProfile>(opponent["profile"]);
				var arena = JsonDataStaticExtension.ToObject<VoUserArena>(opponent["arena"]);
				var lst =  JsonDataStaticExtension.ToObject<List<VoUserHeroSlot>>(opponent["arenaHeroTeam"]);
				
				battleModel.opponent.profile = profile;
				battleModel.opponent.arena = arena;
				battleModel.opponent.heroes = BuildBattleDatas(lst);
				battleModel.self.profile = user.profile;
				battleModel.self.arena = user.arena;
				battleModel.self.heroes = BuildBattleDatas(user.heroTeam);
				globalModel.oppentProfile = profile;
				dispatcher.Dispatch(ArenaEvent.BattleStartSuccess);
				
			}else{
				dispatcher.Dispatch(ArenaEvent.BattleStartFailed);
				dispatcher.Dispatch(GlobalEvent.Notification,"Revenge start failed.");
				Debug.LogWarning("revenge start Failed.");
			}
		}

	}
}
