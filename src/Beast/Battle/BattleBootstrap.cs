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
            context = new BattleContext(this);
        }
    }
}
