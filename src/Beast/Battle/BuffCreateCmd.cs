using Beast.MVC;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Beast.Battle
{
	public class BuffCreateInfo
	{
		/// <summary>
		/// 释放者
		/// </summary>
		public int fromGroup;

		/// <summary>
		/// buff Id, BattleConf中的配置Id
		/// </summary>
		public int buffId;

		/// <summary>
		/// 英雄是 heroid, 装备成功是装备的id
		/// </summary>
		/// <value>The instance identifier.</value>
		public int instanceId = -1;
	}

	public class BuffCreateCmd : Command
	{
		public BuffCreateCmd ()
		{

		}

		[Inject]
		public BuffModel buffModel { get; set; }

		public override void Execute ()
		{
			var key = (BuffEvent)evt.type;
			switch (key) {
			case BuffEvent.Create:
				BuffCreateInfo info = evt.data as BuffCreateInfo;
				buffModel.Create (info.fromGroup, info.buffId, info.instanceId);
				break;
			}
		}
	}
}
