/*
 * List cell for an owned hero. It loads the star, level label, portrait and star-based background,
 * and shows matching left and right frames only for evolved heroes.
 */
using Beast.Common;
using Beast.Data;
using Beast.i18n;
using NSUListView;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Home
{
	public class ItemHeroRenderer : IUListItemView
	{
		public Image bg;

		public Image star;

		public Image hero;

		public Image frameL;

		public Image frameR;

		public Text level;

		public override void SetData(object data)
		{
			VoUserHero userHero = data as VoUserHero;
			star.LoadAsnyc(Res.Stars(userHero.star));
			level.text = "Lv".i18n() + userHero.level;
			hero.LoadAsnyc(Res.HeroSprite(userHero.itemId));
			XlsCardEvolutionBackground background = CfgService._sheets.TbCardEvolutionBackground.Find((XlsCardEvolutionBackground x) => x.star == userHero.star);
			bg.LoadAsnyc(Res.Items(background.pictureNumber));
			if (userHero.evolveCount > 0)
			{
				// The frame row is chosen by evolution count, separately from the star row used
				// for the background; a missing row or the value "none" hides both frames.
				XlsCardEvolutionBackground frame = CfgService._sheets.TbCardEvolutionBackground.Find((XlsCardEvolutionBackground x) => x.evolutionTimes == userHero.evolveCount);
				if (frame != null && frame.iconFrameNumber != "none")
				{
					frameL.LoadAsnyc(Res.Items(frame.iconFrameNumber));
					frameR.LoadAsnyc(Res.Items(frame.iconFrameNumber));
					frameL.gameObject.SetActive(value: true);
					frameR.gameObject.SetActive(value: true);
				}
				else
				{
					frameL.gameObject.SetActive(value: false);
					frameR.gameObject.SetActive(value: false);
				}
			}
			else
			{
				// Every branch sets the visibility of both frames, so no frame shown for an
				// earlier hero stays visible.
				frameL.gameObject.SetActive(value: false);
				frameR.gameObject.SetActive(value: false);
			}
		}
	}
}
