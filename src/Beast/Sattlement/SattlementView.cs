/*
 * Loads the chosen settlement screen prefab from Resources by path and places the instance under
 * this view.
 */
using UnityEngine;
using Beast.MVC;
using DG.Tweening;

namespace Beast.Sattlement {

    /// <summary>
    /// 结算界面/视图
    /// </summary>
    public class SattlementView : View {

        public void LoadSattlementArenaWinView() {
            LoadView("UI/SattlementWinArenaView");
        }

        public void LoadSattlementWorldWinView() {
            LoadView("UI/SattlementWinWorldView");
        }

        public void LoadSattlementLoseView() {
            LoadView("UI/SattlementLoseView");
        }

        private void LoadView(string res) {
            var prefab = Resources.Load<GameObject>(res);
            var obj = GameObject.Instantiate(prefab);
            var rst = obj.transform as RectTransform;
            rst.SetParent(this.transform);
            // Zero offsets stretch the instance to its parent's anchors. Position and scale are
            // reset after SetParent so the instance sits at the parent's origin at scale 1.
            rst.offsetMax = rst.offsetMin = Vector2.zero;
            rst.localPosition = Vector2.zero;
            rst.localScale = Vector2.one;
        }
    }
}
