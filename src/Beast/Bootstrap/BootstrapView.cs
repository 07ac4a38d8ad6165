/*
 * Preloads a fixed list of UI prefabs one at a time in a coroutine started from Start, advancing
 * the progress bar after each load and raising onLoaded after the last one; SetProgress lets the
 * mediator set the same bar directly.
 */
using System.Collections;
using System.Collections.Generic;
using Beast.Common;
using Beast.MVC;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Bootstrap
{
	public class BootstrapView : View
    {
		[SerializeField]
		private ProgressBar progress;

		public readonly UnityEvent onLoaded = new UnityEvent ();
		private string[] preloadPrfab = {
			"UI/GemShopView",
            "UI/ShardShopView", "UI/ArenaView", "UI/WorldView", "UI/HeroView", "UI/FragmentView"
		};

		protected override void Awake(){
			base.Awake ();
		}

		protected override void Start () {
            StartCoroutine(LoadPrefab());
		}

		private IEnumerator LoadPrefab(){
			for (int i = 0; i < preloadPrfab.Length; i++) {
				var req = Resources.LoadAsync (preloadPrfab [i]);
				yield return req;
                // Fraction of prefabs done so far, e.g. after the 3rd of 6 loads the bar is set to
                // 3/6 = 0.5.
                progress.SetValue((i + 1) * 1.0f / preloadPrfab.Length, 0.0f);
			}
            onLoaded.Invoke();
		}

        public void SetProgress(float value)
        {
            progress.SetValue(value, 0.0f);
        }
    }
}
