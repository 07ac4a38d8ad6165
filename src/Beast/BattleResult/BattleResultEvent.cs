/*
 * A battle-complete event with Success and Failed results, visible only inside its assembly.
 */
namespace Beast.BattleResult
{
    internal enum BattleResultEvent
    {

        BattleComplete,

        BattleCompleteSuccess,

        BattleCompleteFailed
    }
}
