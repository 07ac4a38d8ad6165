/*
 * Spins the loading image clockwise at speed degrees per second, frame-rate independent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Loading {
    public class LoadingCircle : MonoBehaviour {
		[SerializeField] Image circle;
		[SerializeField] int speed = 360;
		void Update () {
			circle.transform.Rotate(0,0,-Time.deltaTime * speed);
		}
    }
}
