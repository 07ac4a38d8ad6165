/*
 * Slides a background object sideways when the selected nav toggle changes, giving each tab its
 * own x position spread around the middle one.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Home {
	public class HomeParallelScroller : MonoBehaviour {
		[SerializeField]
		private GameObject target;
		[SerializeField]
		private List<Toggle> navs;
		float[] xpos;

		private float envWidth = 2048f;

		void Start() {
			var root = GameObject.Find("Canvas");
			// Example: screen width 1024 gives `rootW` = 1024 and `rootW` / 100 = 10.24. With 5
			// navs, `preDelt` is 2.56 and `middle` is 2, so `xpos` is -5.12, -2.56, 0, 2.56, 5.12.
			var rootW = envWidth - Screen.width;
			var preDelt = rootW / 100 / (navs.Count - 1);
			var offSet = (rootW / 100) / 2;
			var middle = navs.Count / 2;
			xpos = new float[navs.Count];
			for (int i = 0; i < navs.Count; i++) {
				navs[i].onValueChanged.AddListener(OnSelectChange);
				xpos[i] = (i - middle) * preDelt;
			}
			var idx = navs.FindIndex(x => x.isOn);
			// Moves to the toggle that is on at start. Later changes go through `OnSelectChange`
			// with the same 0.3 s `DOMoveX` tween.
			target.transform.DOMoveX(xpos[idx], 0.3f);
		}

		private void OnSelectChange(bool value) {
			if (value) {
				var idx = navs.FindIndex(x => x.isOn);
				target.transform.DOMoveX(xpos[idx], 0.3f);
			}
		}

		void Update() {

		}
	}
}
