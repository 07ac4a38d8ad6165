/*
 * Builds the battle context when Unity calls Awake, passing itself along.
 */
using UnityEngine;
using Beast.MVC;
namespace Beast.Battle
{
    public class BattleBootstrap : ContextView
    {
        void Awake()
        {
            context = new BattleContext(this, strange.extensions.context.api.ContextStartupFlags.MANUAL_LAUNCH);
        }

        // The battle launches once the scene's views have registered, so their mediators hear GameStartup.
        void Start()
        {
            ((BattleContext)context).Launch();
        }
    }
}
