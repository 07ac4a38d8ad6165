/*
 * The battle's code tables. All values are this project's own choice, fitted to the codes the
 * battle code already spells out: groups 171 (self), 172 (opponent) and 173 (both), buff effects 221-235,
 * fight types 21 (go fight), 24 (attack), 28 (skill), 29 (die), 222 (heal) and 232 (damage) as GUIMediator,
 * BuffModel and BuffEffectCmd read them, condition 23 (gems killed) and Calc's 123 (divide). The battle data (Configs/BXlsSheet) is
 * written with these codes.
 */
using Beast.Common;

namespace Beast.Battle
{
	// Values: this project's own choice; LEFT and RIGHT are the two players' groups.
	public partial class GroupUtils
	{
		public const int SELF = 171;
		public const int OPPONNTE_ROBOT = 172;
		public const int BATTLE = 173;
		public const int LEFT = SELF;
		public const int RIGHT = OPPONNTE_ROBOT;
	}

	// Values: this project's own choice; fight types share one space (HeroBattleData.type), the
	// CONDITION_ON_* codes are the HeroUtil conditions that skills wait for.
	public static class CommonDict
	{
		public const int D1_SELF = GroupUtils.SELF;
		public const int D1_OPPONENT = GroupUtils.OPPONNTE_ROBOT;
		public const int D1_ALL = GroupUtils.BATTLE;
		public const int D1_SKILL_OBJECT_PLAYER = GroupUtils.SELF;
		public const int D1_FIGHT_OBJECT_SELF = GroupUtils.SELF;

		public const int D1_FIGHT_GO_FIGHT = 21;
		public const int D1_FIGHT_MAKE_DAMAGE = 232;
		public const int D1_FIGHT_ATTACK = 24;
		public const int D1_FIGHT_CHANGE_HP = 25;
		public const int D1_FIGHT_CHANGE_ATK = 26;
		public const int D1_FIGHT_RESURGENCE = 27;
		public const int D1_FIGHT_DIE = 29;
		public const int D1_FIGHT_HEAL = 222;
		public const int D1_FIGHT_CHANGE_SKILL = 28;

		public const int D1_FIGHT_BUFF_ATK = 221;
		public const int D1_FIGHT_BUFF_HP = 222;
		public const int D1_FIGHT_BUFF_ATK_CHANGE = 226;
		public const int D1_FIGHT_BUFF_ABSORB = 228;
		public const int D1_FIGHT_BUFF_RESURGE = 231;
		public const int D1_FIGHT_BUFF_HURT = 233;
		public const int D1_FIGHT_BUFF_LOST_HP = 234;
		public const int D1_FIGHT_BUFF_HP_CHANGE = 235;

		public const int CONDITION_ON_ATTACK = HeroUtil.COND_ATTACK;
		public const int CONDITION_ON_BEHIT = HeroUtil.COND_RATE_DAMAGE;
		public const int CONDITION_ON_HP_CHANGE = HeroUtil.COND_SINGLE_TARGET_HP;
		public const int CONDITION_ON_DIE = 51;
		public const int CONDITION_ON_LIVE_FIGHT_TIME = 52;
	}

	// Values: this project's own choice; SKILL is the fight type that HeroDataTransformCmd runs as a skill.
	public static class HeroUtil
	{
		public const int GROUP_ME = GroupUtils.SELF;
		public const int GROUP_ALL = GroupUtils.BATTLE;
		public const int SKILL = CommonDict.D1_FIGHT_CHANGE_SKILL;

		public const int COND_ATTACK = 41;
		public const int COND_RATE_DAMAGE = 42;
		public const int COND_SINGLE_TARGET_HP = 43;
		public const int COND_SKILL = 44;
		public const int COND_BEST_TARGET_HP = 45;
		public const int COND_WORST_TARGET_HP = 46;
		public const int COND_RANDOM_TARGET_HP = 47;
		public const int COND_REMAIN_HEALTH_RATE = 48;
		public const int COND_TOTAL_AP = 49;
		public const int COND_TOTAL_HP = 50;
	}

	// Values: this project's own choice, in the condition space of CommonDict and HeroUtil.
	public static class ConditionType
	{
		public const int BATTLE_CELL = 23;
		public const int BATTLE_SECOND = 29;
		public const int BATTLE_SECOND_AUTO = 30;
		public const int CONDITION_TYPE_LIMIT_TARGETS_SWAP_CHECK = 31;
	}

	// Values: this project's own choice.
	public static class ConditionID
	{
		public const int CONDITION_ID_LIMIT_TARGETS_55 = 55;
	}

	// Values: this project's own choice, beside Calc's 123 (divide).
	public static class CalcUtility
	{
		public const int ADD = 120;
		public const int SUB = 121;
		public const int MUL = 122;
	}

	// Values: this project's own choice; the tutorial battle's id is one no server battle has.
	public static class GlobalConf
	{
		public const int BATTLE_HAS_TUTORIAL = -1;
		public const int BATTLE_TIME_SEC_LIMIT = BattleModel.DEDAULT_TIME;
	}
}
