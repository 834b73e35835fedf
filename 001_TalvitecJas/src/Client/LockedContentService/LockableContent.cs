/*
 * Lists the thirteen content areas whose lock state the locked content managers query and change.
 */
namespace Talvitec.Jas.Client.LockedContentService
{
    public enum LockableContent
    {
        Quests,
        Squads,
        Factions,
        Armory,
        Shop,
        NicknameWidget,
        WeaponUpgrades,
        CharacterUpgrades,
        WeaponUnEquip,
        CharacterSwitch,
        GoToNextBattle,
        MetaTutorialFinished,
        WeeklyCalendar
    }
}
