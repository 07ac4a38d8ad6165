/*
 * Holds integer codes in separate groups: cell flags, initiative and passive codes, conditions,
 * targets, methods, operators, groups, effects, skill limits, continuation codes and effect
 * durations. Only the cell constants are distinct single bits that can be ORed into a mask. The
 * other groups are runs of consecutive numbers. Values repeat across groups, so a code's meaning
 * depends on the field that holds it.
 */
namespace Beast.Battle
{
    public static class FieldConst
    {
        /// <summary>
        /// Set to -1, below every other constant here; all the others are 0 or more.
        /// </summary>
        public const int Nil = -1;

        /// <summary>
        /// CELL_ALL through CELL_YELLOW2 each use a different bit (1, 2, 4, 8, 16, 32, 64, 128,
        /// 256, 512 and 1024), so a mask such as CELL_RED | CELL_BLUE (10) can hold several.
        /// </summary>
        public const int CELL_ALL = 0b00001;

        public const int CELL_BOMB = 0b100000;

        public const int CELL_TNT = 0b1000000;

        public const int CELL_CANNON = 0b10000000;

        public const int CELL_RED = 0b00010;

        public const int CELL_GREEN = 0b00100;

        public const int CELL_BLUE = 0b01000;

        public const int CELL_YELLOW = 0b10000;

        public const int CELL_GREEN2 = 0b000100000000;

        public const int CELL_BLUE2 = 0b001000000000;

        public const int CELL_YELLOW2 = 0b010000000000;

        /// <summary>
        /// INITIATIVE is 11 and PASSIVE is 12; neither is a single bit, so they are not cell flags.
        /// </summary>
        public const int INITIATIVE = 0b01011;

        public const int PASSIVE = 0b01100;

        /// <summary>
        /// The COND_* codes run from 21 to 33 in declaration order.
        /// </summary>
        public const int COND_HERO_GO_FIGHT = 0b010101;

        public const int COND_BATTLE_START = 0b010110;

        public const int COND_ON_TIMER = 0b010111;

        public const int COND_HERO_ATTACK = 0b011000;

        public const int COND_CELL_KILL = 0b011001;

        public const int COND_CELL_SWAP = 0b011010;

        public const int COND_EQUIPMENT_STARTUP = 0b011011;

        public const int COND_SKILL_STARTUP = 0b011100;

        public const int COND_HERO_DIE = 0b011101;

        public const int COND_HERO_BE_ATTACKED = 0b011110;

        public const int COND_RANDOM_FOR_WHAT = 0b011111;

        /// <summary>
        /// Has the same value as CELL_BOMB (32), so the two cannot be told apart by number alone.
        /// </summary>
        public const int COND_HERO_HP = 0b100000;

        public const int COND_PROPABILITY = 0b100001;

        /// <summary>
        /// TARGET_* codes are 71 to 76, METHOD_* 101 and 102, OPERATOR_* 121 to 124, and GROUP_*
        /// 171 to 173.
        /// </summary>
        public const int TARGET_HERO = 0b1000111;

        public const int TARGET_EQUIPMENT = 0b1001000;

        public const int TARGET_CELL_OF_ROW = 0b1001001;

        public const int TARGET_CELL_OF_COLUMN = 0b1001010;

        public const int TARGET_HOER_ON_STAGE = 0b1001011;

        public const int TARGET_CELL_SELF = 0b1001100;

        public const int METHOD_ALL = 0b1100101;

        public const int METHOD_RANDOM = 0b1100110;

        public const int OPERATOR_MUL = 0b1111001;

        public const int OPERATOR_ADD = 0b1111010;

        public const int OPERATOR_DIV = 0b1111011;

        public const int OPERATOR_SUB = 0b1111100;

        public const int GROUP_SELF = 0b10101011;

        public const int GROUP_OPPONENT = 0b10101100;

        public const int GROUP_BOTH = 0b10101101;

        /// <summary>
        /// The EFFECT_* codes run from 221 to 234 without gaps.
        /// </summary>
        public const int EFFECT_ATK_ADD = 0b11011101;

        //回复英雄HP
        public const int EFFECT_HP_HEAL = 0b11011110;

        //增加金币
        public const int EFFECT_GOLD_ADD = 0b11011111;

        //神力庇护
        public const int EFFECT_GOD = 0b11100000;

        //反弹伤害
        public const int EFFECT_REFLECT_ATK = 0b11100001;

        //减伤效果
        public const int EFFECT_WEAK_ATK = 0b11100010;

        //反弹伤害
        public const int EFFECT_REFLECT_DAMAGE = 0b11100011;

        public const int EFFECT_LL = 0b11100100;

        //无法使用技能
        public const int EFFECT_SILENCE = 0b11100101;

        //无法使用特效
        public const int EFFECT_SKILL_SEAL = 0b11100110;

        //复活英雄
        public const int EFFECT_RESURGENCE = 0b11100111;

        //对敌伤害
        public const int EFFECT_DAMAGE = 0b11101000;

        //自爆
        public const int EFFECT_SELF_DESTRUCTION = 0b11101001;

        public const int EFFECT_ADD_HP_CAP = 0b11101010;



        /// <summary>
        /// The SKILL_LIMIT_* codes are 451 to 453.
        /// </summary>
        public const int SKILL_LIMIT_NO = 0b111000011;

        public const int SKILL_LIMIT_COUNT = 0b111000100;

        public const int SKILL_LIMIT_WHAT_TO_DO = 0b111000101;

        /// <summary>
        /// Set to 0, unlike the other CONTINUE_IN_* codes (462 to 464), so it also matches an int
        /// that was never set.
        /// </summary>
        public const int CONTINUE_IN_TIMER = 0b00000000;

        public const int CONTINUE_IN_CELL_KILL = 0b111001110;

        public const int CONTINUE_IN_CELL_MOVE = 0b111001111;

        public const int CONTINUE_IN_TRIGGER = 0b111010000;

        /// <summary>
        /// EFFECT_FOREVER is 501 and EFFECT_TEMPORARY is 502.
        /// </summary>
        public const int EFFECT_FOREVER = 0b111110101;

        public const int EFFECT_TEMPORARY = 0b111110110;
    }
}
