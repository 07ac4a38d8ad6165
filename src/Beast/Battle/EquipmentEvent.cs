/*
 * Equipment events: Start/End pairs for startup, emit and valid, then Update and Run.
 */
namespace Beast.Battle
{
    public enum EquipmentEvent
    {
        StartupStart,

        StartupEnd,

        EmitStart,

        EmitEnd,

        ValidStart,

        ValidEnd,

        Update,

        Run
    }
}
