/*
 * Holds a player's summary references for battle: the country flag image and the nickname text.
 */
using UnityEngine;
using UnityEngine.UI;
using Beast.MVC;

namespace Beast.Battle
{
    public class BattlePlayerSummary : MonoBehaviour
    {
        /// <summary>
        /// 我方-国家旗帜
        /// </summary>
        public Image flag;
        /// <summary>
        /// 玩家昵称
        /// </summary>
        public Text playerName;
    }
}
