/// <summary>
/// Holds five-character request codes as string constants. Names with a shared prefix mostly share
/// the first two digits: the ARENA_ battle and rank codes start 07, and the WORLD_ codes start 08.
/// Some names share a value, so the code alone cannot tell them apart: GET_DAILY_QUEST_REWARD and
/// CLAIM_INCUBATOR_REWARD are both 11001, and PURCHASE and BUY_HEART are both 09001. LOCKS lists
/// the codes as literals, including HEARTBEAT's value. It repeats 11001 and 09001 and leaves out
/// CONNECT, SYN, SET_UNREAD, READ_MAIL, TUTORIAL and CLEAR_HINT.
/// </summary>
public class Protocol {
	public const string CONNECT = "01000";
	public const string HEARTBEAT = "?????";
	public const string LOCAL_LOGIN = "01001";
	public const string FACEBOOK_LOGIN = "01002";
	public const string FACEBOOK_INFO = "01004";
	public const string SYN = "01006";
	public const string GET_DAILY_LOGIN_REWARD = "10001";
	public const string GET_DAILY_QUEST_REWARD = "11001";
	public const string CHANGE_NAME = "02001";
	public const string CHANGE_DESCRIPTION = "02005";
	public const string CHANGE_PHOTO = "02002";
	public const string CHANGE_FLAG = "02003";
	public const string DAILY_CHEST_REWARD = "12001";
	public const string HERO_STREGTHEN = "03001";
	public const string HERO_EVOLVE = "03002";
	public const string HERO_COMBINE = "03004";
	public const string EQUIPMENT_LEVEL_UP = "04001";
	public const string EQUIPMENT_ACC_LEVEL_UP = "04002";
	public const string FRIEND = "13001";
	public const string PURCHASE = "09001";
	public const string VIEW_PROFILE = "01007";
	public const string CHANGE_EQUIPMENT = "04003";
	public const string ARENA_UNLOCK_EQUIPMENT_SLOT = "04004";
	public const string ARENA_BATTLE_START = "07001";
	public const string ARENA_BATTLE_COMPLETE = "07002";
	public const string ARENA_CLAIM_RANK_REWARD = "07003";
	public const string ARENA_VIEW_GLOBAL_RANK = "07004";
	public const string ARENA_VIEW_FRIEND_RANK = "07005";
	public const string ARENA_CHANGE_HEARO = "03003";
	public const string CLAIM_INCUBATOR_REWARD = "11001";
	public const string FINISH_INCUBATOR = "11002";
	public const string START_INCUBATOR = "11003";
	public const string WORLD_UNLOCK = "08001";
	public const string WORLD_BATTLE_START = "08002";
	public const string WORLD_BATTLE_COMPLETE = "08003";
	public const string HERO_CD_FINISH = "08004";
	public const string WORLD_CD_FINISH = "08005";
	public const string WORLD_UNLOCK_FRIEND = "08006";
	public const string BUY_HEART = "09001";
	public const string BUY_GEM_APPLE = "09002";
	public const string BUY_GEM_PLAYSTORE = "09003";
	public const string BUY_SHARD = "09006";
	public const string REFRESH_SHARD_SHOP = "09007";
	public const string REVANGE_CLAIM_REWARD = "07008";
	public const string CLAIM_FRIEND_TASK_REWARD = "13002";
	public const string CLAIM_MILE_STONES_REWARD = "13003";
	public const string SET_UNREAD = "06001";
	public const string READ_MAIL = "06002";
	public const string HANDLE_MAIL = "06005";
	public const string HANDLE_ALl_MAIL = "06003";
	public const string GET_MAILS = "06004";
	public const string CLAIM_QUEST_REWARD = "14001";
	public const string TUTORIAL = "16001";
	public const string CLEAR_HINT = "15001";
	
	public static readonly string[] LOCKS = {
		"?????",
		"01001",
		"01002",
		"01004",
		"10001",
		"11001",
		"02001",
		"02005",
		"02002",
		"02003",
		"06005",
		"06003",
		"06004",
		"12001",
		"03001",
		"03002",
		"03004",
		"04001",
		"04002",
		"13001",
		"09001",
		"01007",
		"04003",
		"04004",
		"07001",
		"07002",
		"07003",
		"07004",
		"07005",
		"03003",
		"11003",
		"11001",
		"11002",
		"08001",
		"08002",
		"08003",
		"08004",
		"08005",
		"09006",
		"09001",
		"09007",
		"09002",
		"09003",
		"07008",
		"08006",
		"13002",
		"13003",
		"14001",
	};
}
