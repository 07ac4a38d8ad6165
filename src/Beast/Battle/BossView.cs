/*
 * Show spawns an effect prefab at the view's origin and destroys the view, and the child effect
 * with it, two seconds later.
 */
using Beast.MVC;
using UnityEngine;

namespace Beast.Battle
{
    public class BossView : View
    {
        public BossView()
        {

        }

        public void Show()
        {
            GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>(@"effect/UI_effect_067"), transform);
            effect.transform.localPosition = Vector3.zero;

            Animator an = effect.GetComponent<Animator>();
            GameObject.Destroy(this.gameObject, 2f);
        }
    }
}
