/*
 * List cell for a hero shard. It shows the star background, the target hero's icon, the star
 * image, the collected amount against the amount needed to combine, and a compose marker when
 * enough shards are held.
 */
using Beast.Common;
using Beast.Data;
using NSUListView;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Home
{
	public class ItemFragmentRenderer : IUListItemView
	{
		public Image bg;

		public Image star;

		public Image frameL;

		public Image frameR;

		public Image item;

		public ProgressBar progress;

		public Text amount;

		public GameObject compose;

		public override void SetData(object data)
		{
			VoUserHeroShard shard = data as VoUserHeroShard;
			XlsShard conf = CfgService._sheets.TbShard.Find((XlsShard x) => x.id == shard.itemId);
			XlsCardEvolutionBackground background = CfgService._sheets.TbCardEvolutionBackground.Find((XlsCardEvolutionBackground x) => x.star == conf.star);
			bg.Load(Res.Items(background.iconNumber));
			frameL.gameObject.SetActive(value: false);
			frameR.gameObject.SetActive(value: false);
			item.Load(Res.Items(CfgService._sheets.TbHero.Find((XlsHero x) => x.id == conf.dstId).iconNumber));
			star.Load(Res.Stars(conf.star));
			// The needed amount comes from the synthesis table for this star and the next combine
			// count, so a shard already combined once reads the row for count 2.
			int combineNum = CfgExt.Of(CfgService._sheets.TbHeroSynthesis, conf.star, shard.combinedCount + 1).combineNum;
			amount.text = shard.amount + "/" + combineNum;
			bool canCompose = combineNum <= shard.amount;
			if (canCompose)
			{
				progress.SetValue(0f, 1f);
			}
			else
			{
				// Multiplying by 1f forces float division, so 3 of 10 gives 0.3 instead of integer
				// 0.
				progress.SetValue(shard.amount * 1f / combineNum, 0f);
			}
			compose.SetActive(canCompose);
		}
	}
}
