/*
 * Fills an arena hero card from a hero slot: portrait from Resources, name, level text such as
 * Lv:5, and the star count as the slider value.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;

namespace Beast.Common
{
    public class ArenaHeroSummary : MonoBehaviour
    {
        [SerializeField]
        Slider starProgress;
        [SerializeField]
        Image hero;
        [SerializeField]
        Text name;
        [SerializeField]
        Text level;

        public void SetData(VoUserHeroSlot data)
        {
            hero.sprite = Resources.Load<Sprite>(Res.Items(data.hero.image));
            name.text = data.hero.name;
            level.text = "Lv:" + data.hero.level;
            // A Slider clamps its value to its min and max, so the slider's range caps the stars
            // it can show.
            starProgress.value = (float)data.hero.star;
        }
    }
}
