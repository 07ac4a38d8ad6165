/*
 * Chooses which of the user's heroes appear on the home page and hands their item ids to
 * `HomeView` when the mediator starts.
 */
using Beast.Common;
using Beast.MVC;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.Home {
	public class HomeViewMediator : Mediator {
		[Inject]
		public HomeView view { get; set; }
		[Inject]
		public UserModel user { get; set; }
		[Inject]
		public CfgService cfg { get; set; }

		public override void OnRegister() {
			base.OnRegister();
		}

		public override void OnRemove() {
			base.OnRemove();
		}

		private void Start() {
			UpdateShowHeroes();
		}

		private void UpdateShowHeroes() {
			var count = 3;
			var heroCount = user.heroes.Count;
			List<Data.VoUserHero> sourceHeroes;
			// With more than three heroes, three distinct entries are drawn at random, retrying on
			// repeats; `Random.Range` excludes `heroCount`. With three or fewer, the user's list
			// is used as is.
			if (heroCount > count) {
				sourceHeroes = new List<Data.VoUserHero>();
				var newIdx = 0;
				while (count > 0) {
					newIdx = UnityEngine.Random.Range(0, heroCount);
					if (!sourceHeroes.Contains(user.heroes[newIdx])) {
						count--;
						sourceHeroes.Add(user.heroes[newIdx]);
					}
				}
			} else {
				sourceHeroes = user.heroes;
			}
			view.SetHeroes(sourceHeroes.ConvertAll(x => x.itemId));
		}
	}
}
