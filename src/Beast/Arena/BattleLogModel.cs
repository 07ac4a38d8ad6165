/*
 * Exposes a records list that callers cannot reassign. LoadRecord writes a debug log line and
 * sends no HTTP request.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.dispatcher.api;
using LitJson;
using System.Collections.Generic;
using Beast.Common;
using Beast.MVC;


namespace Beast.Arena{ 
	public class BattleLogModel :HttpModel {

		public List<object> records{get;private set;}
		
		public void LoadRecord()
		{
			Debug.Log("后台未实现");
		}
	}
}
