/*
 * Result panel that slides the win or lose image vertically, then lets the player confirm. Show
 * hides both images and places the chosen one at local y moveFrom. It then activates the panel and
 * tweens the image to moveTo over 0.5 seconds, revealing the continue text when the tween
 * completes. A click on the panel's own Button hides it, drops all of its click listeners and
 * raises onConfirm.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beast.Battle
{
    /// <summary>
    /// 游戏界面: 游戏胜负
    /// </summary>
    public class WinOrLose : MonoBehaviour
    {
        [SerializeField]
        private GameObject imgWin;
        [SerializeField]
        private GameObject imgLose;

        [SerializeField]
        private float moveFrom;
        [SerializeField]
        private float moveTo;

        [SerializeField]
        private Text txtContinue;

        private Button confirmButton;

        private bool isShowComplete;

        public readonly UnityEvent onConfirm = new UnityEvent();

        private void Awake()
        {
            confirmButton = GetComponent<Button>();
            confirmButton.onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            confirmButton.onClick.RemoveListener(OnClick);
        }

        public void Show(bool isWin)
        {
            txtContinue.gameObject.SetActive(false);

            imgWin.SetActive(false);
            imgLose.SetActive(false);

            var target = isWin ? imgWin : imgLose;
            target.SetActive(true);

            var position = target.transform.localPosition;
            position.y = moveFrom;
            target.transform.localPosition = position;
            gameObject.SetActive(true);

            target.transform.DOLocalMoveY(moveTo, 0.5f).
                   OnComplete(() =>
            {
                isShowComplete = true;
                txtContinue.gameObject.SetActive(true);
            });
        }

        private void OnClick()
        {
            gameObject.SetActive(false);
            // After all listeners are removed the button has no click handler left, so onConfirm
            // fires at most once for this component.
            confirmButton.onClick.RemoveAllListeners();
            onConfirm.Invoke();
        }
    }
}
