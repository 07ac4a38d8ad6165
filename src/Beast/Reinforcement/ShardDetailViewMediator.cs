/*
 * Binds ShardDetailView to the selected shard. On register it listens for shard updates and
 * combine success, wires the view's compose and close events, and fills the view once. InitView
 * resolves the shard config and its target hero, asks reinforceModel for the number of shards
 * needed, and pushes art, count, skills and compose visibility to the view. OnRemove takes these
 * listeners off again.
 */
using UnityEngine.Events;
using Beast.MVC;
using Beast.Common;
using Beast.Data;
using Beast.Arena;

namespace Beast.Reinforcement {
	public class ShardDetailViewMediator:Mediator {

		[Inject]
		public ShardDetailView view {get;set;}

		[Inject]
		public HeroReinforcementModel reinforceModel {get;set;}

		[Inject]
		public CfgService cfg {get;set;}

		[Inject]
		public ShardModel model{get;set;}

		[Inject]
		public GlobalModel globalModel{get;set;}

		/// <summary>
		/// This is the shard count required by the latest InitView. The compose handler checks
		/// against it, so it is only current after InitView has run.
		/// </summary>
		int consumeNum;

		/// <summary>
		/// Set at the end of OnRegister so that OnEnable does not call InitView before the injected
		/// members are wired.
		/// </summary>
		bool registered;

		public override void OnRegister() {
			base.OnRegister();

			dispatcher.AddListener(GlobalEvent.UserUpdateShards,this.InitView);

			view.onCompose.AddListener(()=>{
				// Combining needs a selected shard and enough of it. For example, holding 8 with
				// consumeNum 10 dispatches the notification instead of Combine.
				if(model.SelectedShard != null && model.SelectedShard.amount >= consumeNum){
					dispatcher.Dispatch(HeroReinforcementEvent.Combine,model.SelectedShardItemId);
				}else{
					dispatcher.Dispatch(GlobalEvent.Notification,"Shard not enough!");
				}
			});

			view.onClose.AddListener(()=>{
				// Closing clears IsFromShardShop, so the next InitView passes false to SetCompose
				// and shows the compose area.
				globalModel.IsFromShardShop = false;
			});

			dispatcher.AddListener(HeroReinforcementEvent.CombineSuccess,this.OnCombineSuccess);

			registered = true;

			InitView();
		}

		void OnEnable(){
			if(registered){
				InitView();
			}
		}

		public override void OnRemove() {
			base.OnRemove();

			view.onCompose.RemoveAllListeners();

			dispatcher.RemoveListener(GlobalEvent.UserUpdateShards,this.InitView);
			dispatcher.RemoveListener(HeroReinforcementEvent.CombineSuccess,this.OnCombineSuccess);

			view.onClose.RemoveAllListeners();
			
		}

		private void InitView(){
			XlsShard shard = cfg.sheets.TbShard.Find(xlsShard => {
				return xlsShard.id == model.SelectedShardItemId;
			});

			// The hero shown is the shard's dstId target, not the shard item itself.
			XlsHero hero = cfg.sheets.TbHero.Find(xlsHero=>{
				return xlsHero.id == shard.dstId;
			});

			consumeNum = reinforceModel.TryCombine(model.SelectedShardItemId);
			
			view.SetInfo(hero.heroName,hero.id,hero.heroStarId);

			// When no shard is selected, the held amount is shown as 0.
			view.SetNum(model.SelectedShard==null?0:model.SelectedShard.amount,consumeNum);

			this.SetSkill(hero.id);

			view.SetCompose(globalModel.IsFromShardShop);
		}

		/// <summary>
		/// The first skill supplies the name, the condition and the effect. A second skill appends
		/// its name and effect after " , ", and the condition always comes from the first skill
		/// only. If neither skill is found, empty strings are sent.
		/// </summary>
		private void SetSkill(int heroItemId){
			string skillName = string.Empty,skillDes1 = string.Empty,skillDes2 = string.Empty;

			XlsHero hero = CfgService._sheets.TbHero.Of(heroItemId);

			XlsHeroSkill skill1 = CfgService._sheets.TbHeroSkill.Of(hero.skillId1);
			XlsHeroSkill skill2 = CfgService._sheets.TbHeroSkill.Of(hero.skillId2);

			if(skill1!=null){
				skillName = skill1.skillName.i18n();
				skillDes1 = skill1.skillDescribe;
				skillDes2 = skill1.skillEffcts.i18n();
			}

			if(skill2!=null){
				skillName = skillName + " , " + skill2.skillName.i18n();
				skillDes2 = skillDes2 + " , " + skill2.skillEffcts.i18n();
			}

			view.SetSkills(skillName,skillDes1,skillDes2);

		}

		/// <summary>
		/// Combine success only plays the particle effect; the refreshed counts arrive through the
		/// UserUpdateShards listener.
		/// </summary>
		private void OnCombineSuccess(){
			view.ShowComposeEffect();
		}


	}
}
