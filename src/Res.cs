using UnityEngine;

/// <summary>
/// 常量资源管理
/// </summary>
public sealed class Res {
	// 资源：场景
	public const string SCENE_GAME_STARTUP = "GameStartup"; //启动场景
	public const string SCENE_HOME = "Home";		 // 主场景
	public const string SCENE_LOADING = "Loading";	 // 加载场景
	public const string SCENE_LOGIN = "Login";		 // 登录场景
	public const string SCENE_REINFORCE = "Reinforce"; // 英雄祭坛场景
	public const string SCENE_ARENA = "Arena";		// 竞技场场景
	public const string SCENE_BATTLE_RESULT = "BattleResult"; // 战斗结算场景
	public const string SCENE_SATTLEMENT = "Sattlement"; // 结算场景
	public const string SCENE_WORLD = "World"; // 世界场景
	public const string SCENE_TRANSITION = "Transition"; // 场景过度层 用于场景卸载和场景数据清除
	public const string SCENE_SPLASH = "Splash";
	public const string SCENE_BATTLE = "Battle";
	public const string SCENE_INCUBATOR = "Incubator"; //孵化场景
	public const string SCENE_CARTOON = "Cartoon";

	public static readonly string CONFIG_DATA = Application.persistentDataPath + "/config";

	/// <summary>
	/// 获取英雄对应的人物形象动画名称，战斗使用，通常在战斗场景资源中
	/// </summary>
	/// <param name="id">配置表英雄Id</param>
	/// <returns>英雄动画名称</returns>
	public static string HeroSprite(int id)
	{
		return string.Format("hero/sprite/{0}/idle", id);
	}

	public static string HeroSprite(int id, string name)
	{
		return string.Format("hero/sprite/{0}/{1}", id, name);
	}

	/// <summary>
	/// 获取英雄的icon图片
	/// </summary>
	/// <param name="picId">配置表英雄ICON</param>
	/// <returns>英雄icon资源名称</returns>
	public static string HeroIcon(string picId)
	{
		return string.Format("items/{0}", picId);
	}

	/// <summary>
	/// 获取英雄的普通技能动画资源，战斗使用，通常在战斗场景资源中
	/// </summary>
	/// <param name="id">配置表技能Id</param>
	/// <returns>英雄技能动画资源名称</returns>
	public static string HeroActionAni(int id)
	{
		return string.Format("hero/action/{0}", id);
	}

	/// <summary>
	/// 获取英雄的大招动画资源，战斗使用，通常在战斗场景资源中
	/// </summary>
	/// <param name="id">配置表技能Id</param>
	/// <returns>英雄大招动画资源名称</returns>
	public static string HeroSuperAni(int id)
	{
		return string.Format("hero/super/{0}", id);
	}

	/// <summary>
	/// 获取战斗中需要的技能背景特效资源，战斗使用，通常在战斗场景资源中
	/// </summary>
	/// <param name="id">配置表技能Id</param>
	/// <returns>技能背景特效资源名称</returns>
	public static string Cell(int id)
	{
		return string.Format("cell/{0}", id);
	}

	/// <summary>
	/// 获取战斗中需要的背景图片，战斗使用，通常在战斗场景资源中
	/// </summary>
	/// <param name="id">配置表背景ID</param>
	/// <returns>背景图片资源名称</returns>
	public static string CellSprite(int id)
	{
		return string.Format("cell/sprite/{0}", id);
	}

	/// <summary>
	/// 获取战斗中要的构建，以及通用的背景特效，战斗使用，通常在战斗场景资源中
	/// </summary>
	/// <param name="name">该模型的名称</param>
	public static string Effect(string name)
	{
		return string.Format("effect/{0}", name);
	}
	#region 各类资源
	/// <summary>
	/// 获取道具、材料、英雄图片资源
	/// </summary>
	/// <param name="id">配置表ID</param>
	/// <returns>资源名称</returns>
	public static string Items(object id)
	{
		if (id == null)
			return string.Empty;
		return "Items/" + id.ToString();
	}

	/// <summary>
	/// 获取星级角标资源
	/// </summary>
	/// <param name="id">数值ID</param>
	/// <returns>资源名称</returns>
	public static string Stars(object id)
	{
		return "Stars/" + id.ToString();
	}

	/// <summary>
	/// 获取品级角标资源
	/// </summary>
	/// <param name="id">数值ID</param>
	/// <returns>资源名称</returns>
	public static string Tiers(object id)
	{
		return "Tiers/" + id.ToString();
	}

	/// <summary>
	/// 获取评级角标资源
	/// </summary>
	/// <param name="id">数值ID</param>
	/// <returns>资源名称</returns>
	public static string Grades(object id)
	{
		return "Grades/" + id.ToString();
	}
	#endregion
}
