/*
 * The home screen's effect layers, shown and hidden by UIEffectCtrlMediator on the global effect
 * events.
 */
using Beast.MVC;
using UnityEngine;

namespace Beast.Common
{
    public class UIEffectCtrl : View
    {
        [SerializeField]
        GameObject baseUIEffect;
        [SerializeField]
        GameObject incubatorEffect;
        [SerializeField]
        GameObject staticViewEffect;
        [SerializeField]
        GameObject incubatingEffect;
        [SerializeField]
        GameObject incubatedEffect;

        public void ShowBaseUIEffect() { baseUIEffect.SetActive(true); }
        public void HideBaseUIEffect() { baseUIEffect.SetActive(false); }
        public void ShowIncubatorEffect() { incubatorEffect.SetActive(true); }
        public void HideIncubatorEffect() { incubatorEffect.SetActive(false); }
        public void ShowStaticViewEffect() { staticViewEffect.SetActive(true); }
        public void HideStaticViewEffect() { staticViewEffect.SetActive(false); }
        public void ShowIncubatingEffect() { incubatingEffect.SetActive(true); }
        public void HideIncubatingEffect() { incubatingEffect.SetActive(false); }
        public void ShowIncubatedEffect() { incubatedEffect.SetActive(true); }
        public void HideIncubatedEffect() { incubatedEffect.SetActive(false); }
    }
}
