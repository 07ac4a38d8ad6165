/*
 * Grid events: simulated swap and tap, kill, and touch lock and unlock.
 */
namespace Beast.Battle
{
    public enum GridEvent
    {
        SimulateSwap,

        SimulateTap,

        Kill,

        TouchLock,

        TouchUnlock
    }
}
