/*
 * The "egg created" effect: shows the egg's icon, grows it in, holds it a second and shrinks it
 * away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Beast.Common
{
    public class EggCreate : MonoBehaviour
    {
        [SerializeField]
        Image icon;

        public void Play(string icon)
        {
            gameObject.SetActive(true);
            this.icon.LoadAsnyc(Res.Items(icon));
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() => gameObject.SetActive(false));
            });
        }
    }
}
