/*
 * Fills one hero tile from a VoUserHero: icon and star sprites loaded from Resources, a "Lv"
 * label, and the progress bar when one is assigned.
 */
namespace Beast.BattleResult
{
	using Beast.Common;
	using Beast.Data;
	using UnityEngine;
	using UnityEngine.UI;

	public class BattleResultHeroSummary : MonoBehaviour
	{
		public Text level;
		public Image star;
		public Image hero;
		public ProgressBar progressBar;
		public void SetData(VoUserHero vo)
		{
			// A null hero leaves the tile's earlier contents in place.
			if (vo != null)
			{
				hero.sprite = Resources.Load<Sprite>(Res.Items(vo.icon));
				star.sprite = Resources.Load<Sprite>(Res.Stars(vo.star));
				level.text = "Lv " + vo.level;
				if (progressBar != null)
				{
					progressBar.SetValue(vo.GetProgress(), 0f);
				}
			}
		}
	}
}
