/**
 * @file   AudioRes.cs
 */
using UnityEngine;

/**
 * @brief 音效  
 */
public class AudioRes  {	
	//////////////////////////////////////////////////////////////////////////
	/// 音乐
	public const string BackgroundBGM = "Audios\\BackgroundBGM";
	/// <summary>
	/// Every value is a const string, so it is inlined into calling code at compile time, and
	/// changing a path here means rebuilding those callers. The escaped \\ yields one backslash, so
	/// this value is Audios\FightingBGM.
	/// </summary>
	public const string FightingBGM = "Audios\\FightingBGM";
	//////////////////////////////////////////////////////////////////////////
	/// 音效
	public const string BigButton = "Audios\\BigButton";
	/// <summary>
	/// Effect paths follow the same Audios\Name pattern as the music paths, all in the one Audios
	/// folder. Renaming a constant leaves the path string unchanged, and the path must still name
	/// the asset as it is stored.
	/// </summary>
	public const string BossNotice = "Audios\\BossNotice";
	public const string BuffAddGold = "Audios\\BuffAddGold";
	public const string BuffRebound = "Audios\\BuffRebound";
	public const string BuffRestoreHP = "Audios\\BuffRestoreHP";
	public const string BuySuccess = "Audios\\BuySuccess";
	public const string Click = "Audios\\Click";
	/// <summary>
	/// Here the path keeps the lower-case i in Clickinvalid, matching the constant name exactly.
	/// </summary>
	public const string Clickinvalid = "Audios\\Clickinvalid";
	/// <summary>
	/// Each combo step has its own constant, One through Six plus Ace, with no indexed lookup. Code
	/// that maps a combo count to a sound has to choose among them itself.
	/// </summary>
	public const string ComboAce = "Audios\\ComboAce";
	public const string ComboFive = "Audios\\ComboFive";
	public const string ComboFour = "Audios\\ComboFour";
	public const string ComboOne = "Audios\\ComboOne";
	public const string ComboSix = "Audios\\ComboSix";
	public const string ComboThree = "Audios\\ComboThree";
	public const string ComboTwo = "Audios\\ComboTwo";
	public const string EggFall = "Audios\\EggFall";
	public const string EggReward = "Audios\\EggReward";
	/// <summary>
	/// The Fighting and Settlement win/lose pairs are four distinct paths, so each one names a
	/// separate asset.
	/// </summary>
	public const string FightingLose = "Audios\\FightingLose";
	public const string FightingWin = "Audios\\FightingWin";
	public const string GetStar = "Audios\\GetStar";
	public const string HeroCompose = "Audios\\HeroCompose";
	public const string HeroDie = "Audios\\HeroDie";
	public const string HeroLevelUP = "Audios\\HeroLevelUP";
	public const string Hit = "Audios\\Hit";
	public const string Increase = "Audios\\Increase";
	public const string IncreaseATK = "Audios\\IncreaseATK";
	public const string Match = "Audios\\Match";
	public const string MatchAvatar = "Audios\\MatchAvatar";
	public const string Popup = "Audios\\Popup";
	public const string SettlementLose = "Audios\\SettlementLose";
	public const string SettlementWin = "Audios\\SettlementWin";
	/// <summary>
	/// Skill sounds share the Skill prefix in both the constant name and the path.
	/// </summary>
	public const string SkillCounterattack = "Audios\\SkillCounterattack";
	public const string SkillFist = "Audios\\SkillFist";
	public const string SkillFlameSpray = "Audios\\SkillFlameSpray";
	public const string SkillGambling = "Audios\\SkillGambling";
	public const string SkillShield = "Audios\\SkillShield";
	public const string SocialReward = "Audios\\SocialReward";
	public const string Super = "Audios\\Super";
	/// <summary>
	/// The Use constants follow the same naming rule, with the constant name repeated after the
	/// folder separator.
	/// </summary>
	public const string UseBomb = "Audios\\UseBomb";
	public const string UseCannon = "Audios\\UseCannon";
	public const string UseHeart = "Audios\\UseHeart";
	public const string UseTNT = "Audios\\UseTNT";
	
}
