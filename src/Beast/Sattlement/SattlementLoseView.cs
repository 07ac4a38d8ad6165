/*
 * Shows the defeat screen's star slots and exposes its four buttons for the mediator to wire.
 */
using UnityEngine;
using Beast.MVC;
using UnityEngine.UI;

namespace Beast.Sattlement {
    /// <summary>
    /// 结算界面 失败界面视图
    /// </summary>
    public class SattlementLoseView : View{
        [SerializeField]
        GameObject[] stars;

        public Button gemBtn;
        public Button shardBtn;
        public Button reinforceBtn;
        public Button backBtn;

        public void SetWorldMode()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                // World mode shows at most the first three stars; arena mode shows all of them.
                stars[i].SetActive(i < 3);
            }
        }

        public void SetArenaMode()
        {
            for(int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(true);
            }
        }
    }
}
