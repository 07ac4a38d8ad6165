/*
 * Fills the level-up result popup once, at registration, from the selected equipment in
 * EquipmentReinforcementModel and the effect description of the config row matching that
 * equipment's id and level. It adds no listeners, so later equipment changes do not refresh it.
 */
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.Reinforcement
{
	public class EquipmentLevelUpResultViewMediator : Mediator
	{
		[Inject]
		public EquipmentLevelUpResultView view { get; set; }


		[Inject]
		public EquipmentReinforcementModel model { get; set; }



		//====================================================
		// override methods
		//====================================================
		public override void OnRegister()
		{
			base.OnRegister();
			Init();
		}

		public override void OnRemove()
		{
			base.OnRemove();
		}

		private void Init()
		{
			string des = CfgService._sheets.TbEquipment.Find(x => x.id == model.SelectedEquipment.itemId && x.level == model.SelectedEquipment.level).equipmentEffectDescribe;
	
			view.SetEquipment(model.SelectedEquipment, des);
		}
	}
}
