/*
 * Incubator widget with an energy progress bar and full-energy effect, a cooldown area with masks,
 * the egg image with an optional looping shake, and an egg info tip. Each setter updates one part
 * on its own. ShowEggEffect stores its tween so that StopEggEffect can kill it.
 */
using System.Collections.Generic;
using Beast.MVC;
using Beast.Managers;
using UnityEngine;
using UnityEngine.UI;
using Beast.Utils;
using Beast.i18n;
using DG.Tweening;

namespace Beast.Common
{
    public class IncubatorEnergyBar : View
    {
        [SerializeField]
        ProgressBar incubatorEnergyPb;

        [SerializeField]
        Text incubatorProgressTxt;

        [SerializeField]
        GameObject cdInfo;

        [SerializeField]
        Text cdTxt;

        [SerializeField]
        List<Image> maskImages;

        [SerializeField]
        Image eggImage;

        [SerializeField]
        public GameObject eggInfoTip;

        [SerializeField]
        public GameObject energyFullEffect;

        public Button StartBtn;

        public Button detailBtn;

        Sequence sequence;

        public void SetIncubatorEnergyProgress(float value, string progressStr)
        {
            incubatorEnergyPb.SetValue(value);
            // Only exactly 1f turns the effect on; 0.999 leaves it off.
            if (value == 1f)
            {
                energyFullEffect.SetActive(true);
            }
            else
            {
                energyFullEffect.SetActive(false);
            }

            incubatorProgressTxt.text = progressStr;
        }

        public void SetIncubatorEnable(bool value)
        {
            cdInfo.SetActive(!value);
            cdInfo.SetActive(true);
            // Masks show when the incubator is disabled and hide when it is enabled, opposite to
            // the progress text.
            maskImages.ForEach(
                x => {
                    x.gameObject.SetActive(!value);
                }
            );

            incubatorProgressTxt.gameObject.SetActive(value);
        }

        public void SetEgg(string icon)
        {
            // A null icon hides the egg and leaves its old sprite in place.
            if (icon == null)
            {
                eggImage.gameObject.SetActive(false);
                return;
            }
            eggImage.gameObject.SetActive(true);
            eggImage.sprite = Resources.Load<Sprite>(Res.Items(icon));
        }

        public void ShowEggEffect()
        {
            // Each cycle shakes for 2 s (strength 3 on x and y, 10 vibrations, randomness 90) then
            // waits 2 s, 4 s per cycle, repeated 999 times; only the latest sequence is kept for
            // StopEggEffect.
            sequence = DOTween.Sequence().Append(eggImage.transform.DOShakePosition(2f, new Vector3(3f, 3f, 0), 10, 90, false, true)).AppendInterval(2f).SetLoops(999).Play();
        }

        public void StopEggEffect()
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
        }

        public void SetEggCD(string cd)
        {
            if (cdTxt != null)
            {
                cdTxt.text = cd;
            }
        }

        public void SetEggItems(List<DataEggItem> list)
        {
            // Needs eggInfoTip assigned and carrying an EggInfoTip component.
            eggInfoTip.GetComponent<EggInfoTip>().SetInfos(list);
        }


        public void SetEggRetSetTime(string timeStr)
        {
            if (eggInfoTip != null)
            {
                eggInfoTip.GetComponent<EggInfoTip>().SetTime(timeStr);
            }
        }
    }
}
