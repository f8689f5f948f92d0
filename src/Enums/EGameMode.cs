/// <summary>
/// The lobby's modes. Global, as callers also write global::EGameMode. ButtonNavigation indexes
/// its 17-slot array by the value, so there must be no more than 17 members.
/// </summary>
public enum EGameMode
{
    lobby,
    pvp,
    pvpSelect,
    shop,
    selectGunship,
    module,
    gunshipTree,
    gunshipBuy,
    hangarMode,
    profile,
    campaignAct,
    campaignEpisode,
    campaignStage,
    campaignMissionSetting,
    hangarGunshipSetting,
    hangarWeaponSetting,
}
