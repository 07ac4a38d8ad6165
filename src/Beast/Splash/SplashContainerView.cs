/*
 * The Splash scene's root view: holds the VS screen while the target scene is on its way.
 */
using System;
using System.Collections;
using Beast.MVC;
using UnityEngine;

namespace Beast.Splash
{
	public class SplashContainerView : View
	{
		public GameObject AddSplash(string path)
		{
			var prefab = Resources.Load<GameObject>(path);
			if (prefab == null) return null;
			var go = Instantiate(prefab);
			go.transform.SetParent(transform, false);
			return go;
		}

		public void After(float seconds, Action done)
		{
			StartCoroutine(Wait(seconds, done));
		}

		IEnumerator Wait(float seconds, Action done)
		{
			yield return new WaitForSeconds(seconds);
			done();
		}
	}
}
