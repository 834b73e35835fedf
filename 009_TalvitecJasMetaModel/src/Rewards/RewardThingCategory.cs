/*
 * Reward categories, numbered from 1 to 7, so a default zero matches no member.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public enum RewardThingCategory
    {
        Currency = 1,
        FactionExp = 2,
        CharacterUnlock = 3,
        WeaponUnlock = 4,
        GameModeUnlock = 5,
        DropTeamSlotUnlock = 6,
        Nothing = 7,
    }
}
