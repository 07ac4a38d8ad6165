using System.Collections.Generic;
using UnityEngine;

namespace Beast.Data
{
    /// <summary>
    /// Sheet xml
    /// </summary>
    public class BXlsSheet
    {
        public List<Equipment> Equipment;

        public List<Skill> Skill;

        public List<Buff> Buff;
    }



    public class Equipment
    {
        public int id;

        public int level;

        /// <summary>
        /// 装备-技能图标名
        /// </summary>
        public string equipmentMeishuId;

        /// <summary>
        /// 装备-技能名
        /// </summary>
        public string equipmentName;

        /// <summary>
        /// 装备-技能英文名
        /// </summary>
        public string equipmentEffectEnname;

        /// <summary>
        /// 图标-技能图标(游戏列表中展示)
        /// </summary>
        public string iconNumber;

        /// <summary>
        /// 备用-装备展示图
        /// </summary>
        public string pictureNumber;

        /// <summary>
        /// 备用-装备背景图
        /// </summary>
        public string backgroundNumber;

        /// <summary>
        /// 装备-触发条件说明
        /// </summary>
        public string equipmentConditionDescribe;

        /// <summary>
        /// 装备-装备效果说明
        /// </summary>
        public string equipmentEffectDescribe;

        public string wariconNumber;

        /// <summary>
        /// 装备-装备运用阶段
        /// </summary>
        public int equipmentGradeNumber;

        /// <summary>
        /// 装备最大等级
        /// </summary>
        public int equipmentMaxlevel;

        /// <summary>
        /// 风格说明-装备效果风格说明-开始
        /// </summary>
        public string effectStart;

        /// <summary>
        /// 风格说明-装备效果风格说明-指向
        /// </summary>
        public string effectDirectivity;

        /// <summary>
        /// 风格说明-装备效果风格说明-变化
        /// </summary>
        public string effectChange;

        /// <summary>
        /// 装备-装备技能为主动技能还是被动技能
        /// </summary>
        public int initiativePassive;

        /// <summary>
        /// 装备-装备效果开始条件-类型
        /// </summary>
        public int[] startTypeGroup;

        /// <summary>
        /// 装备-装备效果开始条件-数值
        /// </summary>
        public int[] startAmountGroup;

        /// <summary>
        /// 装备-装备效果变化——规则
        /// </summary>
        public int changeRule;

        /// <summary>
        /// 装备-装备效果变化——方向
        /// </summary>
        public int[] changeScopeGroup;

        /// <summary>
        /// 装备-装备效果变化-针对对象
        /// </summary>
        public int against;

        /// <summary>
        /// 装备-装备效果变化——数值
        /// </summary>
        public int changeAmount;

        /// <summary>
        /// 装备-装备效果变化——类型
        /// </summary>
        public int changeType;

        /// <summary>
        /// 装备-装备效果Buff
        /// </summary>
        public int[] buffIdGroup;

        /// <summary>
        /// 装备-技能额外结算次数-类型
        /// </summary>
        public int[] continuedTypeGroup;

        /// <summary>
        /// 装备-技能额外结算次数-数值
        /// </summary>
        public int[] continuedAmountGroup;

    }

    public class Skill
    {
        public int id;

        public string skillId;

        public string skillName;

        public int skillLevel;

        /// <summary>
        /// 英雄-技能说明
        /// </summary>
        public string skillDescribe;

        /// <summary>
        /// 英雄-技能效果
        /// </summary>
        public string skillEffcts;

        public string effectsSkillNumber;

        public string effectsPersistentNumber;

        /// <summary>
        /// 英雄-技能音效(预留位置不使用
        /// </summary>
        public string sound;

        /// <summary>
        /// 使用rule2表示-装备-装备技能为主动技能还是被动技能
        /// </summary>
        public int initiativePassive;

        /// <summary>
        /// 装备-装备技能（触发条件）
        /// 使用rule2表示 英雄-技能开始条件-类型
        /// </summary>
        public int[] startTypeGroup;

        /// <summary>
        /// 装备-装备技能（触发范围）
        /// </summary>
        public int startGroup;

        /// <summary>
        ///使用rule2表示 英雄-技能开始条件-数值
        /// </summary>
        public float[] startValueGroup;

        /// <summary>
        /// 装备-装备技能-针对对象
        /// </summary>
        public int[] againstTypeGroup;

        public int against;

        /// <summary>
        /// 英雄-技能效果-技能重复内部运算
        /// </summary>
        public int skillRepeat;

        /// <summary>
        /// 装备-装备效果变化——类型
        /// </summary>
        public int[] skillTypeGroup;

        /// <summary>
        /// 装备-装备效果变化——数值
        /// </summary>
        public int calculation;

        /// <summary>
        ///英雄-技能效果变化——规则
        /// </summary>
        public float skillValueLowest;

        /// <summary>
        /// 英雄-技能效果变化——方向
        /// </summary>
        public float skillValueHighest;

        /// <summary>
        /// 英雄-技能效果变化——类型
        /// </summary>
        public int[] actionTypeGroup;

        public int action;

        /// <summary>
        /// 英雄-技能效果Buff
        /// </summary>
        public int[] buffIdGroup;

    }

    public class Buff
    {
        public int id;

        public string assetMain;

        public string assetFlight;

        public string assetEffect;

        public string sound;

        public int startType;

        public int startValue;

        public int selfObject;

        public int selfGroup;

        public int launchType;

        public int launchValue;

        public int launchGroup;

        public int inputObject;

        public int inputGroup;

        public int inputValue;

        public int effectType;

        public int effectOperator;
        public float effectValue;

        public int outputObject;
        public int outputGroup;

        public int loopType;

        public int loopCount;

        public int loopInterval;
    }
}
