/*
 * Lists the application-wide events: startup and errors, loading screens, user data updates,
 * popups and tips, music, navigation jumps, and visual effects. No member has an explicit value,
 * so each takes its position counted from 0 (Startup is 0, StartGame is 1). Inserting or
 * reordering members renumbers everything after the change.
 */
namespace Beast.Common
{
    public enum GlobalEvent
    {
        Startup,

        StartGame,

        Error,

        HttpError,

        OffLine,

        Login,

        Alert,

        Popup,

        LoadScene,

        ShowView,

        UnLoadReinforce,

        ShowLoading,

        HideLoading,

        ShowBigLoading,

        HideBigLoading,

        RemoveLoading,

        ShowSettingView,

        HttpServiceLoading,

        HttpServiceLoaded,

        AccountNoteRebind,

        ShowTip,

        ShowRebind,

        ShowUserProfile,

        SnsLoginSuccess,

        /// <summary>
        /// UserUpdateProfile through UserUpdateHints form one run of 29 members.
        /// </summary>
        UserUpdateProfile,

        UserUpdateArena,

        UserUpdateArenaRankRewards,

        UserUpdateHeroTeam,

        UserUpdateEquipments,

        UserUpdateArenaEquipments,

        UserUpdateWorldEquipments,

        UserUpdateBattleLogs,

        UserUpdateMails,

        UserUpateProperties,

        UserUpdateAvatars,

        UserUpdateShards,

        UserUpdateHeroes,

        UserUpdateHeroEvolveMaterials,

        UserUpdateEuipmentUpgradeMaterials,

        UserUpdateIncubator,

        UserUpdateWorlds,

        UserUpdateWorldCDHeroes,

        UserUpdateShopGem,

        UserUpdateShopHeart,

        UserUpdateShopShard,

        UserUpdateShardRefresh,

        UserUpdateRevange,

        UserUpdateFriends,

        UserUpdateMileStones,

        UserUpdateNewMailNum,

        UserUpdateAchievements,

        UserUpdateQuests,

        UserUpdateHints,

        ShowItems,

        ShowFlags,

        ShowChangeName,

        GetFacebookBindToken,

        FacebookShareCmd,

        /// <summary>
        /// BattleCompleteSuccess and BattleCompleteFailed share names with BattleResultEvent
        /// members but belong to a separate type with different numbers. Converting between the two
        /// types needs an explicit cast, which maps by number, not by name.
        /// </summary>
        BattleCompleteSuccess,

        BattleCompleteFailed,

        /// <summary>
        /// IncubatorEvent also has a ClaimSuccess, but there it is 2 and here it is 60.
        /// </summary>
        ClaimSuccess,

        Notification,

        SetBGM,

        PlayNormalBGM,

        PlayBattleBGM,

        UIPopup,

        JumpToArena,

        JumpToWorld,

        JumpToHome,

        SelectFriendHero,

        WorldJumpNext,

        WorldJumpPre,

        /// <summary>
        /// From here most members come as Show/Hide pairs; no *OnceEffect member has a Hide
        /// partner.
        /// </summary>
        ShowBaseUIEffect,

        HideBaseUIEffect,

        ShowIncubatorViewEffect,

        HideIncubatorViewEffect,

        ShowWorldViewEffect,

        HideWorldViewEffect,

        ShowStaticViewEffect,

        HideStaticViewEffect,

        ShowIncubatingEffect,

        HideIncubatingEffect,

        ShowIncubatedEffect,

        HideIncubatedEffect,

        ShowWorldCompleteOnceEffect,

        ShowWorldCompleteEffect,

        HideWorldCompleteEffect,

        ShowWorldUnlockOnceEffect,

        ShowStageCompleteOnceEfffect,

        ShowStageUnlockEffect,

        HideStageUnlockEffect,

        ShowHeroUnlockOnceEffect,

        ShowIncubatorEnergyAddOnceEffect,

        ShowIncubatorEnergyFullEffect,

        HideIncubatorEnergyFullEffect,

        ShowEggCreateOnceEffect,

        ShowNewRevangeEffect,

        HideNewRevangeEffect,

        ShowEquipmentUnlockOnceEffect,

        ShowAddHeroOnceEffect,

        ShowCreateEgg,

        /// <summary>
        /// Appending new members after Firebase keeps every existing value unchanged.
        /// </summary>
        Firebase,
    }
}
