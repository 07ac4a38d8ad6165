/*
 * Creates the settlement scene's context when Unity wakes this component, and passes the component
 * itself to the context's constructor.
 */
using Beast.MVC;
using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Beast.Sattlement
{
    public class SattlementBootstrap : ContextView
    {
        public SattlementBootstrap()
        {
            

        }

        private void Awake()
        {
            // Awake runs before any Start call in the scene, so the context held in the inherited
            // context member exists before other scripts start.
            context = new SattlementContext(this);
        }
    }
}
