/*
 * Drives a hero's action animation (the hero/action prefab it is added to) by playing the attack,
 * beated and die states of the Animator under it; without an Animator it does nothing.
 */
using UnityEngine;

namespace Beast
{
    public class HeroAniCtrl : MonoBehaviour
    {
        Animator animator;

        void Awake()
        {
            animator = GetComponentInChildren<Animator>();
        }

        public void Attack()
        {
            Play("attack");
        }

        public void Beated()
        {
            Play("beated");
        }

        public void Die()
        {
            Play("die");
        }

        void Play(string state)
        {
            if (animator != null)
            {
                animator.Play(state);
            }
        }
    }
}
