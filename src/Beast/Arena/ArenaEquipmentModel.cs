/*
 * Keeps the player's arena equipment team in step with the server. Slot positions come from the
 * arena rows of the equipment-unlock config. Change and unlock requests are posted over HTTP, and
 * their callbacks report success or failure through the dispatcher. UnlockSlotVerify checks the
 * configured unlock cost against the user's items, and UnlockEquipmentSlotCmd calls it before
 * UnlockSlot.
 */
using UnityEngine;
using strange.extensions.dispatcher.api;
using strange.extensions.command.api;
using LitJson;
using Beast.Data;
using System.Collections.Generic;
using Beast.Common;
using Beast.MVC;



namespace Beast.Arena{
	public class ArenaEquipmentModel :HttpModel{
		
		public int selectedSlot;

		const int TEAM_TYPE = 1;
		const int ARENA_TYPE = 1;

		[Inject]
		public UserModel user{ get; set; }
		[Inject]
		public CfgService cfg{ get; set; }

		/// <summary>
		/// Builds a new list on every read, with one entry per configured arena slot for positions
		/// 1 to count. It uses the user's saved slot where one exists and a blank slot otherwise.
		/// Example: three config rows and saved slots at 1 and 3 give [saved 1, blank 2, saved 3].
		/// </summary>
		public List<VoUserEquipmentSlot> slots{
			get{
				List<XlsEquipmentUnlock> slotCfg=cfg.sheets.TbEquipmentUnlock.FindAll(x=>x.type==ARENA_TYPE);
				var usrEquips=user.arenaEquipments;
				var retLst=new List<VoUserEquipmentSlot>();
				int count=slotCfg.Count;
				for(int i=1;i<=count;i++){
					var slot= usrEquips.Find(x=>x.pos==i);
					if(slot==null){
						slot=new VoUserEquipmentSlot();
						slot.pos=i;
					}
					retLst.Add(slot);
				}
				return retLst;
			}
		}
		
		public void Change(int pos, int id)
		{
			WWWForm form = new WWWForm();
			form.Add ("pos", pos);
			form.Add ("equipment_id", id);
			form.Add ("team_type", TEAM_TYPE);
			
			http.Post ("04003", form, false)
				.Success (OnChangeEquipment);
		}
		
		/// <summary>
		/// Same endpoint as the overload above, but the form carries no equipment_id.
		/// </summary>
		public void Change(int pos){
			WWWForm form = new WWWForm();
			form.Add ("pos", pos);
			form.Add ("team_type", TEAM_TYPE);
			
			http.Post ("04003", form, false)
				.Success (OnChangeEquipment);
		}
		
		void OnChangeEquipment (JsonData res)
		{
			if (Success (res)) {
				dispatcher.Dispatch (ArenaEvent.ChangeEquipmentSuccess, ResDisplay (res));
			} else {
				dispatcher.Dispatch (ArenaEvent.ChangeEquipmentFailed);
				dispatcher.Dispatch (GlobalEvent.Notification, "Change equipment failed.");
			}

		}
		
		public void UnlockSlot(int pos)
		{
			http.Post("04004",
			          new WWWForm().Add("pos",pos),
			          false)
				.Success(OnUnlockEquipmentSlot);
		}
		
		/// <summary>
		/// Finds the arena config row for this slot position. With no matching row, itemId and
		/// itemAmount keep whatever the result's construction gives them.
		/// </summary>
		public UnlockEquipmentSlotResult TryUnlockSlot(int pos){
			
			var result=new UnlockEquipmentSlotResult();
			
			var slotCfg=cfg.sheets.TbEquipmentUnlock.Find(x=>x.place==pos && x.type==ARENA_TYPE);
			if(slotCfg!=null){
				result.itemId=slotCfg.unlock;
				result.itemAmount=slotCfg.number;
			}
			return result;
		}
		
		/// <summary>
		/// A cost of zero or less needs no items. Otherwise the user must hold an item of the
		/// configured id in at least that amount. Example: a cost of 50 with 40 held returns false,
		/// and so does an item the user lacks.
		/// </summary>
		public bool UnlockSlotVerify(int pos){
			UnlockEquipmentSlotResult slotTry=TryUnlockSlot(pos);
			if(slotTry.itemAmount<=0) return true;
			
			int itemId=slotTry.itemId;
			int itemAmount=slotTry.itemAmount;
			var item=user.properties.CatergeryOf<VoUserItem>(itemId);
			if(item==null) return false;
			return item.amount>=itemAmount;
		}
		
		void OnUnlockEquipmentSlot (JsonData res)
		{
			if (Success (res)) 
			{
				dispatcher.Dispatch (ArenaEvent.UnlockEquipmentSlotSuccess, ResDisplay (res));
				
			} else 
			{
				dispatcher.Dispatch (ArenaEvent.UnlockEquipmentSlotFailed, res);
				dispatcher.Dispatch (GlobalEvent.Notification, "Unlock equipment slot failed.");
				Debug.Log ("Arena Unlock Equipment Slot Failed.");
			}
		}
	}
}
