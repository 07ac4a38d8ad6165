/*
 * Parses the configuration tables from a JSON resource and provides extension helpers that read
 * them. CfgService's constructor stores the parsed XlsSheets in the static _sheets field, and the
 * CfgExt helpers read that field, so a CfgService must be constructed before those helpers run.
 * The helpers look up rows by id, sort user heroes and equipment, and convert experience into
 * levels and 0–1 progress. They also map item ids to reward display data, using the id's
 * ten-thousands part as its category.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using LitJson;
using Beast.Data;
using System.IO;

namespace Beast.Common
{
	public static class CfgExt
	{
		/// <summary>
		/// Returns the last row of that star whose combineCounter is at most combinedCount, or
		/// null. For example, counters 0, 5 and 10 in that order with combinedCount 7 pick the row
		/// with 5.
		/// </summary>
		public static XlsHeroSynthesis Of(this List<XlsHeroSynthesis> list, int star, int combinedCount)
		{
			return list.FindLast(x => x.star == star && x.combineCounter <= combinedCount);
		}

		/// <summary>
		/// This and the other Of overloads return the first row whose id matches, or null when none
		/// does. The star-upgrade overload matches on level instead of id.
		/// </summary>
		public static XlsShard Of(this List<XlsShard> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsIncubator Of(this List<XlsIncubator> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsHero Of(this List<XlsHero> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsHeroSkill Of(this List<XlsHeroSkill> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsAvatar Of(this List<XlsAvatar> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsMaterial Of(this List<XlsMaterial> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsEquipment Of(this List<XlsEquipment> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsHeroEvolve Of(this List<XlsHeroEvolve> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsHeroStarLevelUpgrade Of(this List<XlsHeroStarLevelUpgrade> list, int level)
		{
			return list.Find(x => x.level == level);
		}

		public static XlsEquipmentLevelUpgrade Of(this List<XlsEquipmentLevelUpgrade> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsWorld Of(this List<XlsWorld> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsCurrency Of(this List<XlsCurrency> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsWorldStage Of(this List<XlsWorldStage> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsStage Of(this List<XlsStage> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsStageHeroCd Of(this List<XlsStageHeroCd> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		public static XlsShopHeart Of(this List<XlsShopHeart> list, int id)
		{
			return list.Find(x => x.id == id);
		}

		/// <summary>
		/// Sorts the list in place with higher levels first and equal levels by ascending id, and
		/// returns the same list for chaining.
		/// </summary>
		public static List<VoUserEquipment> SortByLevel(this List<VoUserEquipment> list)
		{
			list.Sort((a, b) => {
				if (a.level == b.level)
				{
					return a.id - b.id;
				}
				else
				{
					return b.level - a.level;
				}
			});

			return list;
		}

		/// <summary>
		/// Sorts the list in place by star descending, then level descending, then id ascending,
		/// and returns the same list.
		/// </summary>
		public static List<VoUserHero> SortByStar(this List<VoUserHero> list)
		{
			list.Sort((a, b) => {
				if (a.star == b.star)
				{
					if (a.level == b.level)
					{
						return a.id - b.id;
					}
					else
					{
						return b.level - a.level;
					}
				}
				else
				{
					return b.star - a.star;
				}
			});

			return list;
		}

		/// <summary>
		/// Looks up the equipment's grade table through itemId and takes that table's row for the
		/// current level. It returns where exp lies between the row's start and end. It returns 0
		/// when no row matches; otherwise the result is not clamped.
		/// </summary>
		public static float GetProgress(this VoUserEquipment data)
		{
			//获取物品等级
			XlsEquipment equipmentConf = CfgService._sheets.TbEquipment.Find(delegate(XlsEquipment x)
			{
				return x.id == data.itemId;
			});

			//根据物品等级获取经验
			XlsEquipmentLevelUpgrade equipmentLevelUpgrade = CfgService._sheets.TbEquipmentLevelUpgrade.Find(delegate(XlsEquipmentLevelUpgrade x)
			{
				return x.id == equipmentConf.equipmentGradeNumber && x.equipmentGrade == data.level;
			});

			//计算进度
			if (equipmentLevelUpgrade == null)
			{
				return 0;
			}
		
			int totalExp = equipmentLevelUpgrade.equipmentExpEnd - equipmentLevelUpgrade.equipmentExpStart;
			int exp = data.exp - equipmentLevelUpgrade.equipmentExpStart;

			// For example, start 100, end 300 and exp 150 give 50 / 200 = 0.25.
			return exp * 1.0f / totalExp;
		}

		/// <summary>
		/// Computes progress within a hero level from the star's start and end columns, clamped to
		/// 0..1. A zero span returns 1, and this includes a star outside 1 to 5, where totalExp
		/// stays 0.
		/// </summary>
		public static float GetHeroProgress(int star, int level, int exp)
		{
			//根据物品等级获取经验
			XlsHeroStarLevelUpgrade starLevel = CfgService._sheets.TbHeroStarLevelUpgrade.Find(delegate(XlsHeroStarLevelUpgrade x)
				{
					return level == x.level;
				});

			int totalExp = 0;
			switch (star)
			{
				case 1:
					totalExp = starLevel.star1End - starLevel.star1Start;
					exp -= starLevel.star1Start;
					break;
				case 2:
					totalExp = starLevel.star2End - starLevel.star2Start;
					exp -= starLevel.star2Start;
					break;
				case 3:
					totalExp = starLevel.star3End - starLevel.star3Start;
					exp -= starLevel.star3Start;
					break;
				case 4:
					totalExp = starLevel.star4End - starLevel.star4Start;
					exp -= starLevel.star4Start;
					break;
				case 5:
					totalExp = starLevel.star5End - starLevel.star5Start;
					exp -= starLevel.star5Start;
					break;
			}

			if (exp < 0)
			{
				exp = 0;
			}

			if (totalExp < 0)
			{
				totalExp = 0;
			}

			// For example, star 2 with star2Start 100, star2End 300 and exp 250 gives 150 / 200 =
			// 0.75.
			return totalExp == 0? 1 : Mathf.Min(1, exp * 1.0f / totalExp);
		}

		public static string AvatarIcon(this VoUserProfile vo)
		{
			XlsAvatar avatar = CfgService._sheets.TbAvatar.Of(vo.avatar);
			return avatar.iconNumber;
		}

		/// <summary>
		/// Integer division drops the lowest four digits, so 20015 is category 2 and 5003 is
		/// category 0.
		/// </summary>
		public static int GetItemCategory(this int itemId)
		{
			return itemId / 10000;
		}

		public static float GetProgress(this VoUserHero userHero)
		{
			return GetHeroProgress(userHero.star, userHero.level, userHero.exp);
		}

		/// <summary>
		/// Uses the player-level row whose range [startExp, endExp) contains the profile's exp. It
		/// gives 0 when no row matches or the range is empty, and caps the result at 1.
		/// </summary>
		public static float GetProgress(this VoUserProfile profile)
		{
			var playerLevel = CfgService._sheets.TbPlayerLevel.Find(delegate(XlsPlayerLevel x)
			{
				return x.startExp <= profile.exp && x.endExp > profile.exp;
			});

			var progress = 0.0f;
			if (playerLevel != null && playerLevel.startExp != playerLevel.endExp)
			{
				progress = Math.Min(1.0f, (profile.exp - playerLevel.startExp) / ((playerLevel.endExp - playerLevel.startExp) * 1.0f));
			}

			return progress;
		}

		/// <summary>
		/// Builds one ShowItemData per item with its amount, taking the image and star from the
		/// table for the item's category. Items in categories not listed are still added, with
		/// default fields.
		/// </summary>
		public static List<ShowItemData> ItemsToRewards(this List<VoUserItem> list)
		{
			List<ShowItemData> rewards = new List<ShowItemData>();

			list.ForEach(x =>
			{
                ShowItemData data = new ShowItemData();
				data.amount = x.amount;

				switch (x.itemId.GetItemCategory())
				{
					case 0:
						data.itemImage = CfgService._sheets.TbCurrency.Of(x.itemId).pictureNumber;
						break;
                    case 1:
                        {
                            // A shard entry shows the hero named by its dstId. Missing shard or
                            // hero rows leave the images unset, but displayType is set to 16
                            // either way.
                            XlsShard shard = CfgService._sheets.TbShard.Of(x.itemId);
                            if(shard != null ) {
                                XlsHero hero = CfgService._sheets.TbHero.Of(shard.dstId);
                                if(hero != null ) {
                                    data.heroImage = hero.iconNumber;
                                    data.star = hero.heroStarId;
                                }
                            }
                            data.displayType = 16;
                            break;

                        }
					case 2:
						data.heroImage = CfgService._sheets.TbHero.Of(x.itemId).iconNumber;
						data.star = CfgService._sheets.TbHero.Of(x.itemId).heroStarId;
						break;
					case 7:
					case 9:
						data.itemImage = CfgService._sheets.TbMaterial.Of(x.itemId).iconNumber;
						break;
					case 5:
						data.itemImage = CfgService._sheets.TbEquipment.Of(x.itemId).iconNumber;
						break;
						
				}

				rewards.Add(data);
			});


			return rewards;
		}

        /// <summary>
        /// Applies the same category mapping as ItemsToRewards to a single id, without an amount.
        /// </summary>
        public static ShowItemData ItemIdToShowItem(this int itemId)
        {
            ShowItemData data = new ShowItemData();
            
            switch (itemId.GetItemCategory())
            {
                case 0:
                    data.itemImage = CfgService._sheets.TbCurrency.Of(itemId).pictureNumber;
                    break;
                case 1:
                    {
                        XlsShard shard = CfgService._sheets.TbShard.Of(itemId);
                        if (shard != null)
                        {
                            XlsHero hero = CfgService._sheets.TbHero.Of(shard.dstId);
                            if (hero != null)
                            {
                                data.heroImage = hero.iconNumber;
                                data.star = hero.heroStarId;
                            }
                        }
                        data.displayType = 16;
                        break;
                    }
                case 2:
                    data.heroImage = CfgService._sheets.TbHero.Of(itemId).iconNumber;
                    data.star = CfgService._sheets.TbHero.Of(itemId).heroStarId;
                    break;
                case 7:
                case 9:
                    data.itemImage = CfgService._sheets.TbMaterial.Of(itemId).iconNumber;
                    break;
                case 5:
                    data.itemImage = CfgService._sheets.TbEquipment.Of(itemId).iconNumber;
                    break;
            }
            return data;
        }


		/// <summary>
		/// Returns the level of the first row in list order whose end threshold for the star is at
		/// least exp. It returns -1 when no row qualifies or the star is outside 1 to 5. The result
		/// is the lowest such level only when rows are ordered by ascending thresholds.
		/// </summary>
		public static int GetLevel(int star, int exp)
		{
			XlsHeroStarLevelUpgrade starLevel = CfgService._sheets.TbHeroStarLevelUpgrade.Find(delegate(XlsHeroStarLevelUpgrade x)
				{
					switch (star)
					{
						case 1:
							return x.star1End >= exp;
						case 2:
							return x.star2End >= exp;
						case 3:
							return x.star3End >= exp;
						case 4:
							return x.star4End >= exp;
						case 5:
							return x.star5End >= exp;
					}

					return false;
				});

			return starLevel == null ? -1 : starLevel.level;
		}

		/// <summary>
		/// Adds addExp to the hero's exp and derives the new level and progress. A level past the
		/// table (-1), or at or above maxLevel, becomes maxLevel with progress 1; for example,
		/// maxLevel 30 and a computed level 32 give 30 and 1.
		/// </summary>
		public static void TryLevelUp(this VoUserHero userHero, int addExp, out int newLevel, out float newProgress)
		{
			int totalExp = addExp + userHero.exp;
			newLevel = GetLevel(userHero.star, totalExp);
			if (newLevel == -1 || newLevel >= userHero.maxLevel)
			{
				newLevel = userHero.maxLevel;
				newProgress = 1;
			}
			else
			{
				newProgress = GetHeroProgress(userHero.star, newLevel, totalExp);
			}
		}

		/// <summary>
		/// Uses the first synthesis row for the hero's star. expGet is that row's expConsumed, and
		/// cost is expConsumed scaled by heroGoldportion / heroExpportion and truncated, so 100
		/// with portions 3 and 2 costs 150. Without a matching row, both outputs are 0.
		/// </summary>
		public static void TryConvert2Exp(this VoUserHero hero, out int cost, out int expGet)
		{
			XlsHeroSynthesis syntheris = CfgService._sheets.TbHeroSynthesis.Find(delegate(XlsHeroSynthesis x)
			{
				return x.star == hero.star;
			});

			if (syntheris != null)
			{
				cost = (int)(syntheris.expConsumed * ((float)syntheris.heroGoldportion/ (float)syntheris.heroExpportion));
                expGet = syntheris.expConsumed;
			}
			else
			{
				cost = 0;
                expGet = 0;
			}
		}

	}

	/// <summary>
	/// Owns the parsed configuration, which the constructor reads synchronously from the TextAsset
	/// at Resources path Configs/XlsConf.
	/// </summary>
	public sealed class CfgService
	{
        public string version { get; private set;}
        public XlsSheets sheets;

        internal static XlsSheets _sheets;

        public CfgService() {
           
            TextAsset ta = Resources.Load("Configs/XlsConf") as TextAsset;
            string str = ta.text;
            // Registered before parsing so that JSON numbers, which LitJson reads as double, can
            // fill float fields of the sheet classes.
            JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
 
            this.sheets = JsonMapper.ToObject<XlsSheets>(str);
            CfgService._sheets = this.sheets;
        }

        /// <summary>
        /// Deletes the file at Res.CONFIG_DATA if it exists, and logs any exception instead of
        /// propagating it.
        /// </summary>
        void RemoveDataFile()
        {
            try {
                if(File.Exists(Res.CONFIG_DATA)) {
                    File.Delete(Res.CONFIG_DATA);
                }
			} catch(Exception e) 
            {
                Debug.Log("删除本地静态数据表失败->" +e);
			}
        }


	}	
}
