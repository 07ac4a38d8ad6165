/*
 * Spawns and arranges the hero figures shown on the home page. `SetHeroes` rebuilds one container
 * per hero id under `heroContainer`. `ResortHero` gives the existing containers new random x
 * positions each time the view is shown.
 */
using Beast.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.Home {
	public class HomeView : View {
		[SerializeField]
		private GameObject heroContainer;
		private List<GameObject> heroes = new List<GameObject>();
		protected override void Awake() {
			base.Awake();
		}

		public override void Show(Action callback = null, bool tween = true) {
			base.Show(callback, tween);
			ResortHero();
		}

		public override void Hide(Action callback = null, bool tween = true) {
			base.Hide(callback, tween);
		}

		/// <summary>
		/// Each hero gets an x drawn from `Random.Range` between -2.5 and 2.5, both ends inclusive
		/// for floats. Positions are assigned in list order after sorting.
		/// </summary>
		public void ResortHero() {
			//计算位置
			//[-2.5~2.5],[-1.2~1.2]
			if (heroContainer) {
				var positons = new List<Vector3>();
				var childCount = heroes.Count;
				for (var i = 0; i < childCount; i++) {
					var x = UnityEngine.Random.Range(-2.5f, 2.5f);
					var y = UnityEngine.Random.Range(-1.2f, 1.2f);
					var v = Vector3.zero;
					v.x = x;
					v.y = y * 0;
					positons.Add(v);
				}
				positons.Sort((x, y) => {
					return x.y < y.y ? -1 : 1;
				});
				for (var i = 0; i < childCount; i++) {
					var g = heroes[i];
					g.transform.SetParent(heroContainer.transform);
					g.transform.localPosition = positons[i];
				}
			}
		}

		/// <summary>
		/// Old hero containers are destroyed before new ones are built, so calling this again
		/// replaces the set. Without `heroContainer` the old set is still cleared but nothing is
		/// spawned.
		/// </summary>
		public void SetHeroes(List<int> userHeroes) {
			heroes.ForEach(x => {
				x.SetActive(false);
				x.transform.SetParent(null);
				Destroy(x);
			});
			heroes.Clear();
			if (heroContainer) {
				var positons = new List<Vector3>();
				var childCount = userHeroes.Count;
				for (var i = 0; i < childCount; i++) {
					// Initial spacing is one unit per hero from -2.5. Example: three heroes start
					// at x = -2.5, -1.5 and -0.5.
					var x = -2.5f + i;
					var y = -1.2f + i;
					var v = Vector3.zero;
					v.x = x;
					v.y = y * 0;
					v.z = y * 0;
					positons.Add(v);
				}
				positons.Sort((x, y) => {
					return x.y < y.y ? -1 : 1;
				});
				for (var i = 0; i < childCount; i++) {
					var container = new GameObject("hero" + i);
					container.transform.SetParent(heroContainer.transform);
					// Each hero prefab is loaded from `Resources` by `Res.HeroActionAni` of its id
					// and placed inside its own container. The container carries `HeroAutoMove`
					// and the prefab carries `HeroAniCtrl`.
					var hero = GameObject.Instantiate(Resources.Load<GameObject>(Res.HeroActionAni(userHeroes[i])), container.transform);
					hero.name = "ani";
					hero.AddComponent<HeroAniCtrl>();
					hero.transform.localScale = Vector3.one;
					container.transform.localPosition = positons[i];
					container.AddComponent<HeroAutoMove>();
					hero.SetActive(true);
					heroes.Add(container);
				}
			}
		}
	}
}
