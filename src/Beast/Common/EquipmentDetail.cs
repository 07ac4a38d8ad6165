/*
 * Shows an equipment item's level as text, for example Lv 3/10 at level 3 of 10, and sets the
 * progress bar from its progress value.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;

namespace Beast.Common
{
    public class EquipmentDetail : MonoBehaviour
    {
        public Text level;
        public Text skill;
        public Text cond;
        public Text effect;
        public ProgressBar progress;

        public void SetData(VoUserEquipment vo)
        {
            level.text = "Lv " + vo.level + "/" + vo.maxLevel;

            progress.SetValue(vo.GetProgress(), 0);
        }

    }
}
