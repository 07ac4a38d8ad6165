/*
 * Shows one equipment slot in battle: Init sets the lock and, when equipment is present, its icon
 * and a near-empty progress bar, and SetProgress later moves that bar.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;

namespace Beast.Battle
{
    public class BattleEquipmentSlot : MonoBehaviour
    {
        [SerializeField]
        ProgressBar progress;
        [SerializeField]
        RawImage item;
        [SerializeField]
        GameObject theLock;

        public BattleEquipmentSlot()
        {
        }

        public void Init(VoUserEquipmentSlot data)
        {
            // A status of zero or below shows the lock, and a null equipment hides both the icon
            // and the progress bar.
            bool locked = data.status <= 0;
            bool available = data.equipment != null;
            theLock.SetActive(locked);
            item.gameObject.SetActive(available);
            progress.gameObject.SetActive(available);
            if (available)
            {
                item.Load(Res.Items(data.equipment.icon));
                progress.SetValue(0.0001f, 0);
            }
        }

        public void SetProgress(float value)
        {
            if (progress)
            {
                progress.SetValue(value, 0);
            }
        }
    }
}
