/*
 * Loading overlay that activates at once but shows its content only after half a second. Brief
 * loads therefore never flash the spinner.
 */
using System.Collections;
using System.Collections.Generic;
using Beast.MVC;
using Beast.Unity.UI;
using UnityEngine;
using UnityEngine.Events;
namespace Beast.Loading {
	public class LoadingView : View {
		public GameObject content;
		protected override void Awake() {
			base.Awake();
		}

		public void Show(){
			// An already-active overlay is left alone, so repeated calls do not restart the delay.
			if(this.gameObject.activeSelf == false){
				gameObject.SetActive(true);
				content.SetActive(false);
				StartCoroutine(DelayShowLoading());
			}
		}

        IEnumerator DelayShowLoading()
        {
            yield return new WaitForSeconds(0.5f);
            content.SetActive(true);
        } 

		public void Hide(){
			gameObject.SetActive(false);
			content.SetActive(false);
			// Stops a pending delay so content cannot appear after hiding.
			StopAllCoroutines();
		}
	}
}
