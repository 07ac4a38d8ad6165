/*
 * Holds the bootstrap progress value; StartupCmd sets it to 1 when its first request succeeds, and
 * the mediator copies it into the view each frame.
 */
using System;
using Beast.MVC;

namespace Beast.Bootstrap
{
    public class BootstrapModel : Model
    {
        public float Progress { get; set; }
    }
}
