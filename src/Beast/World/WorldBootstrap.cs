/*
 * Builds a new WorldContext around this view when Unity calls Awake.
 */
using Beast;
using Beast.MVC;
using UnityEngine;

namespace Beast.World
{
    public class WorldBootstrap : ContextView
    {
        void Awake()
        {
            context = new WorldContext(this);
        }
    }
}
