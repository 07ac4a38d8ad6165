/*
 * Clicking the button on this object hides its parent object, so the button must sit directly
 * under the panel it closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Arena
{
    public class RewardToolTip : MonoBehaviour
    {
        private Button btn;

        void Awake()
        {
            btn = GetComponent<Button>();
            btn.onClick.AddListener(OnCancel);
        }

        private void OnCancel()
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
