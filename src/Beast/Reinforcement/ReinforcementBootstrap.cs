/*
 * When Unity wakes the object, it builds a ReinforcementContext that is given this view.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Reinforcement
{
    class ReinforcementBootstrap : ContextView
    {
        public ReinforcementBootstrap()
        {

        }

        // Use this for initialization
        void Awake()
        {
            // Sets the context member inherited from ContextView.
            context = new ReinforcementContext(this);
        }
    }
}
