/*
 * An arena equipment slot. SetEquipmentInfo shows the equipped item's icon (none when empty) and
 * SetUnLockInfo shows the lock with its unlock cost. Its button raises OnUnlock with the unlock
 * info while locked, else OnAddEquipment with the slot data.
 */
using System;
using Beast.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Arena
{
    public class EquipmentSlot : MonoBehaviour
    {
        [SerializeField]
        Image item;
        [SerializeField]
        GameObject theLock;
        [SerializeField]
        Text cost;
        [SerializeField]
        Button button;

        public Action<VoUserEquipmentSlot> OnAddEquipment;
        public Action<XlsEquipmentUnlock> OnUnlock;

        VoUserEquipmentSlot data;
        XlsEquipmentUnlock unlockInfo;

        void Awake()
        {
            button.onClick.AddListener(() =>
            {
                if (unlockInfo != null)
                {
                    OnUnlock.TryCall(unlockInfo);
                }
                else
                {
                    OnAddEquipment.TryCall(data);
                }
            });
        }

        public void SetEquipmentInfo(VoUserEquipmentSlot vo)
        {
            data = vo;
            unlockInfo = null;
            theLock.SetActive(false);
            item.gameObject.SetActive(vo.equipment != null);
            if (vo.equipment != null)
            {
                item.LoadAsnyc(Res.Items(vo.equipment.icon));
            }
        }

        public void SetUnLockInfo(XlsEquipmentUnlock info)
        {
            unlockInfo = info;
            theLock.SetActive(true);
            item.gameObject.SetActive(false);
            cost.text = info.number.ToString();
        }
    }
}
