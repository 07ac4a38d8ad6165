/*
 * Buff lifecycle events with implicit values 0 to 8, starting at Create.
 */
namespace Beast.Battle
{
    public enum BuffEvent
    {
        Create,

        CellBuff,

        Created,

        Remove,

        Removed,

        Update,

        Updated,

        Valid,

        Effect
    }
}
