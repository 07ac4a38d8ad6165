/*
 * Shows a hero's level as Lv 3/10, its attack and health, and sets the progress bar from its
 * progress value, as EquipmentDetail does for equipment.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;

namespace Beast.Common
{
    public class HeroDetail : MonoBehaviour
    {
        public Text level;
        public Text atk;
        public Text hp;
        public ProgressBar progress;

        public void SetData(VoUserHero vo)
        {
            level.text = "Lv " + vo.level + "/" + vo.maxLevel;
            atk.text = vo.atk.ToString();
            hp.text = vo.hp.ToString();
            progress.SetValue(vo.GetProgress(), 0);
        }
    }
}
