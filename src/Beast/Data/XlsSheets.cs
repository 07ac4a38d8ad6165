/*
 * Declares one plain row class per configuration table, plus XlsSheets, which holds one List field
 * for each row class. None of these types has methods or constructors, so every lookup and every
 * reading of a code value happens in the code that uses them. For example, FragmenMediator matches
 * a user shard's itemId against TbShard ids to read that row's star. Unassigned int and float
 * fields read as 0, and unassigned strings and arrays read as null. The same field name can have
 * different types in different classes, so a shared name does not mean the values compare
 * directly.
 */
using System.Collections.Generic;

namespace Beast.Data
{

/// <summary>
/// The Group-suffixed fields here, such as startTypeGroup and buffIdGroup, are single ints.
/// XlsHeroSkill declares fields with the same names as arrays, so code shared between the two row
/// types cannot treat these fields alike.
/// </summary>
public class XlsEquipment
{
    public int id;
    public int level;
    public string equipmentMeishuId;
    public string equipmentName;
    public string equipmentEffectEnname;
    public string iconNumber;
    public string pictureNumber;
    public string backgroundNumber;
    public string equipmentConditionDescribe;
    public string equipmentEffectDescribe;
    public string wariconNumber;
    public int equipmentGradeNumber;
    public int equipmentMaxlevel;
    public string effectStart;
    public string effectDirectivity;
    public string effectChange;
    public int initiativePassive;
    public int startTypeGroup;
    public int startAmountGroup;
    public int changeRule;
    public int changeScopeGroup;
    public int against;
    public int changeAmount;
    public int changeType;
    public int buffIdGroup;
    public int continuedTypeGroup;
    public int continuedAmountGroup;
}
/// <summary>
/// Every field is an int, so a cell that was never assigned reads as 0 rather than null.
/// </summary>
public class XlsEquipmentLevelUpgrade
{
    public int id;
    public int equipmentGrade;
    public int equipmentExpStart;
    public int equipmentExpEnd;
    public int equipmentConsumeid;
    public int equipmentExpportion;
    public int equipmentGoldportion;
}
/// <summary>
/// id and heroId are separate ints. skillId1 and skillId2 are ints, but XlsHeroSkill.skillId is a
/// string, so matching a hero's skill to a skill row needs a conversion on one side.
/// </summary>
public class XlsHero
{
    public int id;
    public int heroId;
    public string heroName;
    public string iconNumber;
    public int heroStarId;
    public int hpBase;
    public int hpIncrease;
    public int atkBase;
    public int atkIncrease;
    public int hpBaseSeed;
    public int atkBaseSeed;
    public int onSale;
    public int skillId1;
    public int skillId2;
    public int avatarId;
}

/// <summary>
/// Five fields are int[] and startValueGroup is float[]. Each stays null unless assigned, so
/// readers must handle null as well as an empty array.
/// </summary>
public class XlsHeroSkill
{
    public int id;
    /// <summary>
    /// skillId is a string here, while the int skillId1 and skillId2 of XlsHero and the int skillId
    /// of XlsMonster share the name.
    /// </summary>
    public string skillId;
    public string skillName;
    public int skillLevel;
    public string skillDescribe;
    public string skillEffcts;
    public string effectsSkillNumber;
    public string effectsPersistentNumber;
    public string sound;
    public int initiativePassive;
    public int[] startTypeGroup;
    public int startGroup;
    public float[] startValueGroup;
    public int[] againstTypeGroup;
    public int against;
    public int skillRepeat;
    public int[] skillTypeGroup;
    public int calculation;
    /// <summary>
    /// skillValueLowest and skillValueHighest are floats, unlike most numeric fields in these rows.
    /// </summary>
    public float skillValueLowest;
    public float skillValueHighest;
    public int[] actionTypeGroup;
    public int action;
    public int[] buffIdGroup;
}

/// <summary>
/// Five blocks of eight ints repeat for the ordinals First to Fifth. Each block holds two id/num
/// pairs, a consume/connum pair and a plusHp/plusAtk pair, for 43 fields in all with id, starLevel
/// and heroOneselfNumber. There is no array, so code that walks the blocks must name each field.
/// The plus fields use One to Five, while the others use First to Fifth.
/// </summary>
public class XlsHeroEvolve
{
    public int id;
    public int starLevel;
    public int heroOneselfNumber;
    public int heroEvoFirstid1;
    public int firstid1num;
    public int heroEvoFirstid2;
    public int firstid2num;
    public int heroEvoFirstconsume;
    public int firstconnum;
    public int plusHpOne;
    public int plusAtkOne;
    public int heroEvoSecondid1;
    public int secondid1num;
    public int heroEvoSecondid2;
    public int secondid2num;
    public int heroEvoSecondconsume;
    public int secondconnum;
    public int plusHpTwo;
    public int plusAtkTwo;
    public int heroEvoThirdid1;
    public int thirdid1num;
    public int heroEvoThirdid2;
    public int thirdid2num;
    public int heroEvoThirdconsume;
    public int thirdconnum;
    public int plusHpThree;
    public int plusAtkThree;
    public int heroEvoFourthid1;
    public int fourthid1num;
    public int heroEvoFourthid2;
    public int fourthid2num;
    public int heroEvoFourthconsume;
    public int fourthconnum;
    public int plusHpFour;
    public int plusAtkFour;
    public int heroEvoFifthid1;
    public int fifthid1num;
    public int heroEvoFifthid2;
    public int fifthid2num;
    public int heroEvoFifthconsume;
    public int fifthconnum;
    public int plusHpFive;
    public int plusAtkFive;
}
/// <summary>
/// There is no id field. Besides level, the row holds ten ints named star1Start/star1End through
/// star5Start/star5End, with no array to index by star number.
/// </summary>
public class XlsHeroStarLevelUpgrade
{
    public int level;
    public int star1Start;
    public int star1End;
    public int star2Start;
    public int star2End;
    public int star3Start;
    public int star3End;
    public int star4Start;
    public int star4End;
    public int star5Start;
    public int star5End;
}
/// <summary>
/// cdTime is the only string in the row; every other field is an int.
/// </summary>
public class XlsHeroSynthesis
{
    public int id;
    public int star;
    public int initial;
    public int expConsumed;
    public int synConsumeid;
    public int heroExpportion;
    public int heroGoldportion;
    public int combineCounter;
    public int combineNum;
    public string cdTime;
}
/// <summary>
/// FragmenMediator's star filter finds the row whose id equals a user shard's itemId and compares
/// that row's star with the chosen filter value.
/// </summary>
public class XlsShard
{
    public int id;
    public int dstId;
    public string name;
    public int heroUid;
    public int star;
    public int onSale;
}
/// <summary>
/// The *Describe fields are strings that sit beside the int materialGrade and materialUses fields
/// they are named after.
/// </summary>
public class XlsMaterial
{
    public int id;
    public string materialNumber;
    public string materialName;
    public string iconNumber;
    public string pictureNumber;
    public int materialGrade;
    public string materialGradeDescribe;
    public int materialUses;
    public string materialUsesDescribe;
    public int materialExp;
    public string materialDescribe;
}

/// <summary>
/// start/end, win/lose, fightWin/fightLose and revengeWin/revengeLose come as int pairs. displayId
/// is a string, while the other display and id fields are ints.
/// </summary>
public class XlsRankdata
{
    public int id;
    public string nameEn;
    public string pictureNumber;
    public int start;
    public int end;
    public int win;
    public int lose;
    public int rewardId;
    public int displayType;
    public string displayId;
    public int numberId;
    public int fightWin;
    public int fightLose;
    public int fightPlayerexpId;
    public int fightHeroexpExp;
    public int revengeWin;
    public int revengeLose;
};
/// <summary>
/// Declares the same five int fields, in the same order, as XlsHeroTeam, so only the list a row
/// sits in tells the two apart.
/// </summary>
public class XlsEquipmentUnlock
{
    public int id;
    public int type;
    public int place;
    public int unlock;
    public int number;
};
/// <summary>
/// The art and name fields (nameEn, iconNum, pictureNum, iconOpenNum) and displayId are strings;
/// every numeric field is an int.
/// </summary>
public class XlsIncubator
{
    public int id;
    public string nameEn;
    public string iconNum;
    public string pictureNum;
    public string iconOpenNum;
    public int level;
    public int energyStart;
    public int energyEnd;
    public int time;

    public int consumeId;
    public int timeScale;
    public int numScale;
    public int rewardId;
    public int displayType;
    public string displayId;
    public int numberId;
}
/// <summary>
/// rewardId is separate from the row's own id. An int field named rewardId also appears in
/// XlsRankdata, XlsIncubator, XlsStage, XlsBox, XlsMail and other rows.
/// </summary>
public class XlsRewardObject
{
    public int id;
    public int rewardId;
    public int objectId;
    public int objectNumber;
    public int objectTotal;
    public int objectProbability;
};

/// <summary>
/// XlsRewardPlayerExp and XlsRewardHeroExp declare identical int fields, so only the list a row
/// sits in tells them apart.
/// </summary>
public class XlsRewardPlayerExp
{
    public int id;
    public int rewardExpId;
    public int level;
    public int rewardExpNumber;
}
public class XlsRewardHeroExp
{
    public int id;
    public int rewardExpId;
    public int level;
    public int rewardExpNumber;
}

/// <summary>
/// The key field is named flagId rather than id. pictureNumber is an int here, although most other
/// rows declare it as a string.
/// </summary>
public class XlsFlag
{
    public int flagId;
    public string name;
    public int pictureNumber;
}
public class XlsCurrency
{
    public int id;
    public string nameEn;
    public string pictureNumber;
}

/// <summary>
/// id and key are both strings; value is the only number in the row.
/// </summary>
public class XlsConfig
{
    public string id;
    public string key;
    public int value;
}
public class XlsInitialItem
{
    public int id;
    public int itemId;
    public int amount;
}
public class XlsHeroTeam
{
    public int id;
    public int type;
    public int place;
    public int unlock;
    public int number;
};

/// <summary>
/// maxFighting is a float while minFighting is an int, and the apm fields are floats while
/// hpReduceRate is an int. The min1..3 and max1..3 star/level ids are six separate field pairs, not
/// arrays.
/// </summary>
public class XlsArenaBattleForTier
{
    public int id;
    public int rankId;
    public float maxFighting;
    public int minFighting;
    public int min1_heroStarId;
    public int min1_heroLevelId;
    public int min2_heroStarId;
    public int min2_heroLevelId;
    public int min3_heroStarId;
    public int min3_heroLevelId;
    public int max1_heroStarId;
    public int max1_heroLevelId;
    public int max2_heroStarId;
    public int max2_heroLevelId;
    public int max3_heroStarId;
    public int max3_heroLevelId;
    public int hpReduceRate;
    public float apmReduceRate;
    public float minApm;
    public float maxApm;
};
public class XlsIncubatorEnergy
{
    public int id;
    public int place;
    public int last;
    public int evaluate;
    public int evaluateNumber;
    public int energyNumber;
    public int evaluateStar;
}
public class XlsAvatar
{
    public int id;
    public string name;
    public string iconNumber;
    public string pictureNumber;
}
/// <summary>
/// minHeroLevelId is a string here, while the *_heroLevelId fields of XlsArenaBattleForTier are
/// ints.
/// </summary>
public class XlsWorld
{
    public int id;
    public int order;
    public string name;
    public string pictureNumber;
    public int quality;
    public int playId;
    public int level;
    public int stageNum;
    public int open;
    public int unlockTime;
    public int unlockObject;
    public int unlockFriend;
    public int unlockTimeProportion;
    public int unlockOneobProportion;
    public int unlockFriendProportion;
    public int unlockTwoobProportion;
    public string minHeroLevelId;
    public int displayType;
    public string displayId;
    public int descriptionId;
  };
public class XlsStage
{
    public int id;
    public string name;
    public int mark;
    public int monsterApm;
    public int attackRecommend;
    public int rewardId;
    public int fightPlayerExp;
    public int fightHeroExp;
    public int stageTimeLimit;
    public int playId;
    public int goalId;
}

public class XlsWorldStage
{
    public int id;
    public int worldId;
    public int stageId;
    public int index;
}
/// <summary>
/// heroId sits alongside the row's own id. skillId is an int, as in XlsHero, not a string as in
/// XlsHeroSkill.
/// </summary>
public class XlsMonster
{
    public int id;
    public int heroId;
    public string name;
    public string iconNumber;
    public int hp;
    public int atk;
    public int type;
    public int skillId;
}
/// <summary>
/// Holds fourteen separate ints: W1 to W7 with a capital W, and fw1 to fw7 in lower case. Code that
/// picks one by number must switch on the field name.
/// </summary>
public class XlsWorldBossWeight
{
    public int id;
    public int stageId;
    public int W1;
    public int W2;
    public int W3;
    public int W4;
    public int W5;
    public int W6;
    public int W7;
    public int fw1;
    public int fw2;
    public int fw3;
    public int fw4;
    public int fw5;
    public int fw6;
    public int fw7;
}


public class XlsStageMonster
{
    public int id;
    public int stageId;
    public int monsterId;
}


public class XlsStageHeroCd
{
    public int id;
    public int stageId;
    public int heroCd;
    public int firstFlag;
}

public class XlsDiamondShopPlace
{
    public int id;
    public int place;
    public int times;
    public int productId;
    public int packageDetermine;
}

/// <summary>
/// displayUsd is a float, while the price fields of the XlsCommodity* rows are ints.
/// </summary>
public class XlsDiamondCommodity
{
    public int id;
    public int objectPackageId;
    public int amount;
    public string displayImageId;
    public int displayType;
    public int relationId;
    public string displayPictureId;
    public string displayIconId;
    public int displayCommodityNumber;
    public float displayUsd;
}

public class XlsBundle
{
    public int id;
    public int packageId;
    public int amount;
}


/// <summary>
/// XlsCommodityApple, XlsCommodityPlaystore and XlsCommodityFacebook share field names and types
/// except the store id. That field is named commodityAppstoreId here and commodityStoreId in the
/// other two.
/// </summary>
public class XlsCommodityApple
{
    public int id;
    public int commodityId;
    public string name;
    public int price;
    public string currency;
    public string commodityAppstoreId;
}
public class XlsCommodityPlaystore
{
    public int id;
    public int commodityId;
    public string name;
    public int price;
    public string currency;
    public string commodityStoreId;
}
public class XlsCommodityFacebook
{
    public int id;
    public int commodityId;
    public string name;
    public int price;
    public string currency;
    public string commodityStoreId;
}

/// <summary>
/// timeStart and timeEnd are strings, so comparing them as times needs parsing first.
/// </summary>
public class XlsShopShard
{
    public int id;
    public int place;
    public string timeStart;
    public string timeEnd;
    public int type;
    public int currencyId;
    public int currencyNumber;
    public int merchandiseShardId;
    public int shardNumber;
}
public class XlsCommodityShard
{
    public int id;
    public int shardId;
    public int total;
    public int probability;
}
public class XlsShopShardRefresh
{
    public int id;
    public int refreshNumber;
    public int refreshPriceId;
    public int refreshPriceNumber;
}
public class XlsShopHeart
{
    public int id;
    public int commodityId;
    public int commodityAmount;
    public int buyTimes;
    public int currencyId;
    public int currencyAmount;
    public string pictureNumber;
}
public class XlsPlayerLevel
{
    public int id;
    public int level;
    public int startExp;
    public int endExp;
    public int maxHeart;
}
/// <summary>
/// id is a string here, and the push times, counts and switch are ints.
/// </summary>
public class XlsRealTimePush
{
    public string id;
    public int pushStartTime;
    public int pushEndTime;
    public int pushNumberTimes;
    public int pushInterval;
    public int pushSwitch;
    public string messageId;
}
public class XlsRevenge
{
    public int id;
    public int startNumberTimes;
    public int endNumberTimes;
}
public class XlsRevengeBoxGroup
{
    public int id;
    public int revengeId;
    public int boxId;
    public int total;
    public int probability;
}

/// <summary>
/// pictureNumber, pictureReceiveNumber and displayPictureId are strings; the display counts and
/// relationId are ints.
/// </summary>
public class XlsBox
{
    public int id;
    public int rewardId;
    public string pictureNumber;
    public string pictureReceiveNumber;
    public int displayType;
    public int relationId;
    public string displayPictureId;
    public int displayNumber;
}

public class XlsRevengeConsume
{
    public int id;
    public int winAtkNumber;
    public int currencyId;
    public int amount;
}

public class XlsFacebookFriendInvite
{
    public int id;
    public int start;
    public int end;
    public int rewardId;
    public int displayType;
    public int relationId;
    public string displayIconId;
    public int displayNumber;
}

public class XlsWorldRewardDescription
{
    public int id;
    public string nameEn;
    public int rewardId;
    public string descriptionEn;
};

public class XlsTaskDemand
{
    public int id;
    public int taskId;
    public int taskType;
    public int taskCompleteType;
    public int taskNumber;
};

/// <summary>
/// effectiveTimeStart and effectiveTimeLong are ints, while beingTimeStart and beingTimeEnd are
/// strings, so the two time pairs need different handling.
/// </summary>
public class XlsTaskSuccessData
{
    public int id;
    public int taskChain;
    public int taskRandomGroup;
    public int taskRandomNumber;
    public string nameEn;
    public string taskJumpDescription;
    public string pictureNumber;
    public int type;
    public int taskFrontType;
    public int taskFrontCondition;
    public int rewardId;
    public int taskResetTime;
    public int effectiveTimeStart;
    public int effectiveTimeLong;
    public string beingTimeStart;
    public string beingTimeEnd;
    public int repeatTimes;
    public int objectTotal;
    public int objectProbability;
    public string description;
    public int displayType;
    public int relationId;
    public string displayIconId;
    public int displayNumber;
};
public class XlsRewardFriend
{
    public int id;
    public int friendshipStart;
    public int friendshipEnd;
    public int winRewardId;
    public int loseRewardId;
    public int refreshTable;
    public int coolingTimes;
    public int addFriendshipValue;
};

/// <summary>
/// The send and effective times here are ints, unlike the string times of XlsShopShard.
/// </summary>
public class XlsMail
{
    public int id;
    public string nameEn;
    public int rewardId;
    public string description;
    public int type;
    public int sendStartTime;
    public int sendEndTime;
    public int effectiveTime;
    public int sendTimes;
    public int sendInterval;
    public int receiveId;
};
public class XlsMailReceive
{
    public int id;
    public int receiveGroup;
    public int receiveRegion;
    public int receivePlayerNumber;
};

/// <summary>
/// uid takes the place of id, and fighting is a float.
/// </summary>
public class XlsRobotFighting
{
    public int uid;
    public int heroStarUid;
    public int heroLevelUid;
    public float fighting;
};

public class XlsCardEvolutionBackground
{
    public int id;
    public int star;
    public int evolutionTimes;
    public string pictureNumber;
    public string pictureFrameNumber;
    public string iconNumber;
    public string iconFrameNumber;
};
public class XlsPlay
{
    public int id;
    public string name;
};

public class XlsTarget
{
    public int id;
    public int goalId;
    public int resType;
    public int resId;
    public int amount;
    public string iconNumber;
}

/// <summary>
/// iconNumber is an int here but a string in XlsTarget and most other rows.
/// </summary>
public class XlsLimitation{
    public int id;
    public int goalId;
    public int validId;
    public int display;
    public int iconNumber;
}

public class XlsTutorial{
    public int id;
    public int kid;
    public string part;
    public int index;
    public int kind;
    public int type;
    public int version;
    public string needData;
    public string description;
}

/// <summary>
/// Holds 59 List fields, one per row class, in the same order as the class declarations above. None
/// is initialized, so each list is null until assigned, and calling Find on an unassigned list
/// throws NullReferenceException.
/// </summary>
public class XlsSheets
{
	public List<XlsEquipment> TbEquipment;
	public List<XlsEquipmentLevelUpgrade> TbEquipmentLevelUpgrade;
	public List<XlsHero> TbHero;
	public List<XlsHeroSkill> TbHeroSkill;
	public List<XlsHeroEvolve> TbHeroEvolve;
	public List<XlsHeroStarLevelUpgrade> TbHeroStarLevelUpgrade;
	public List<XlsHeroSynthesis> TbHeroSynthesis;
	public List<XlsShard> TbShard;
	public List<XlsMaterial> TbMaterial;
	public List<XlsRankdata> TbRankdata;
	public List<XlsEquipmentUnlock> TbEquipmentUnlock;
	public List<XlsIncubator> TbIncubator;
	public List<XlsRewardObject> TbRewardObject;
	public List<XlsRewardPlayerExp> TbRewardPlayerExp;
	public List<XlsRewardHeroExp> TbRewardHeroExp;
	public List<XlsFlag> TbFlag;
	public List<XlsCurrency> TbCurrency;
	public List<XlsConfig> TbConfig;
	public List<XlsInitialItem> TbInitialItem;
	public List<XlsHeroTeam> TbHeroTeam;
	public List<XlsArenaBattleForTier> TbArenaBattleForTier;
	public List<XlsIncubatorEnergy> TbIncubatorEnergy;
	public List<XlsAvatar> TbAvatar;
	public List<XlsWorld> TbWorld;
	public List<XlsStage> TbStage;
	public List<XlsWorldStage> TbWorldStage;
	public List<XlsMonster> TbMonster;
	public List<XlsWorldBossWeight> TbWorldBossWeight;
	public List<XlsStageMonster> TbStageMonster;
	public List<XlsStageHeroCd> TbStageHeroCd;
	public List<XlsDiamondShopPlace> TbDiamondShopPlace;
        public List<XlsDiamondCommodity> TbDiamondCommodity;
	public List<XlsBundle> TbBundle;
	public List<XlsCommodityApple> TbCommodityApple;
	public List<XlsCommodityPlaystore> TbCommodityPlaystore;
	public List<XlsCommodityFacebook> TbCommodityFacebook;
	public List<XlsShopShard> TbShopShard;
	public List<XlsCommodityShard> TbCommodityShard;
	public List<XlsShopShardRefresh> TbShopShardRefresh;
	public List<XlsShopHeart> TbShopHeart;
	public List<XlsPlayerLevel> TbPlayerLevel;
	public List<XlsRealTimePush> TbRealTimePush;
	public List<XlsRevenge> TbRevenge;
	public List<XlsRevengeBoxGroup> TbRevengeBoxGroup;
	public List<XlsBox> TbBox;
	public List<XlsRevengeConsume> TbRevengeConsume;
	public List<XlsFacebookFriendInvite> TbFacebookFriendInvite;
	public List<XlsWorldRewardDescription> TbWorldRewardDescription;
	public List<XlsTaskDemand> TbTaskDemand;
	public List<XlsTaskSuccessData> TbTaskSuccessData;
	public List<XlsRewardFriend> TbRewardFriend;
	public List<XlsMail> TbMail;
	public List<XlsMailReceive> TbMailReceive;
	public List<XlsRobotFighting> TbRobotFighting;
	public List<XlsCardEvolutionBackground> TbCardEvolutionBackground;
	public List<XlsPlay> TbPlay;
	public List<XlsTarget> TbTarget;
	public List<XlsLimitation> TbLimitation;
	public List<XlsTutorial> TbTutorial;
}
}
