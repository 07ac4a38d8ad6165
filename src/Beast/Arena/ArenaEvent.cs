/*
 * Names the arena events. Most come in threes: a request followed by its Success and Failed
 * results. Values are implicit and count from 0 in declaration order, so adding a member mid-list
 * renumbers every member after it.
 */
namespace Beast.Arena
{
    public enum ArenaEvent
    {
        ViewProfile,
        ViewProfileSuccess,
        ViewProfileFailed,

        BattleStart,
        BattleStartSuccess,
        BattleStartFailed,

        BattleResultCommit,
        BattleResultCommitSuccess,
        BattleResultCommitFailed,

        ViewGlobalRank,
        ViewGlobalRankSuccess,
        ViewGlobalRankFailed,

        ViewFriendRank,
        ViewFriendRankSuccess,
        ViewFriendRankFailed,

        ViewRecord,
        ViewRecordSuccess,
        ViewRecordFailed,

        UnlockEquipmentSlot,
        UnlockEquipmentSlotSuccess,
        UnlockEquipmentSlotFailed,

        ChangeHero,
        ChangeHeroSuccess,
        ChangeHeroFailed,

        ChangeEquipment,
        ChangeEquipmentSuccess,
        ChangeEquipmentFailed,

        ClaimRankReward,
        ClaimRankRewardSuccess,
        ClaimRankRewardFailed,

        /// <summary>
        /// ShowRankView, ShowEquipmentSelectView and ShowHeroSelectView have no Success or Failed
        /// partners.
        /// </summary>
        ShowRankView,

        ShowEquipmentSelectView,

        ShowHeroSelectView,
    }
}
