/*
 * Feeds the equipment detail popup from the selected equipment in EquipmentReinforcementModel and
 * keeps it current. On registration it turns the view's upgrade event into a request to open the
 * level-up popup, subscribes to equipment updates and fills the view. Later enables refill it as
 * well.
 */
using Beast.Data;
using Beast.Hero;
using Beast.MVC;
using Beast.Common;

namespace Beast.Reinforcement {
  public class EquipmentDetailViewMediator : Mediator {

    [Inject]
    public EquipmentDetailView view { get; set; }

    [Inject]
    public EquipmentReinforcementModel model { get; set; }

    bool registered;
    public override void OnRegister() {
      base.OnRegister();

      //视图事件监听
			view.onUpgrade.AddListener(() => {
				dispatcher.Dispatch (GlobalEvent.UIPopup, "UI/EquipmentLevelUpView");
			});
      dispatcher.AddListener(GlobalEvent.UserUpdateEquipments, InitView);
      registered = true;
			InitView ();
    }

    /// <summary>
    /// registered stays false until OnRegister has run, so an enable that comes before registration
    /// does not call InitView with an unset model.
    /// </summary>
    void OnEnable(){
      if (registered) {
        InitView ();
      }
    }

    public override void OnRemove() {
      base.OnRemove();
      //移除监听
			view.onUpgrade.RemoveAllListeners ();
			dispatcher.RemoveListener (GlobalEvent.UserUpdateEquipments, InitView);
    }

		void InitView()
		{
      // Picks the config row whose id and level both match the selected equipment, so the effect
      // texts follow its current level.
      XlsEquipment equipmetData = CfgService._sheets.TbEquipment.Find(x=>x.id==model.SelectedEquipment.itemId && x.level==model.SelectedEquipment.level);
      string name = equipmetData.equipmentEffectEnname;
      string condition = equipmetData.equipmentConditionDescribe;
      string des = equipmetData.equipmentEffectDescribe;

				view.SetEquipment (model.SelectedEquipment);
				view.SetEffect (name, condition, des);
		}
  }
}
