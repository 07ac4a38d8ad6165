/*
 * Keeps a content object's active state matching a Toggle, copied at Start and then on each value
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabStrip : MonoBehaviour {
	public GameObject content;
	public Toggle toggle;
	// Use this for initialization
	void Start () {
		if (toggle != null) {
			if (content != null) {
				content.SetActive (toggle.isOn);
			}

			toggle.onValueChanged.AddListener ((value) => {
				if (content != null) {
					content.SetActive (value);
				}
			});
		}
	}
}
