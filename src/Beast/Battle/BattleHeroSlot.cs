/*
 * Holds the references for one hero slot on our side: the small portrait image and the fighting
 * indicator.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.Data;

namespace Beast.Battle
{
    public class BattleHeroSlot : MonoBehaviour
    {
        /// <summary>
        /// 我方战场展示_小头像
        /// </summary>
        [SerializeField]
        public Image hero;

        /// <summary>
        /// 我方战场战斗指示器
        /// </summary>
        public GameObject fighting;
    }
}
