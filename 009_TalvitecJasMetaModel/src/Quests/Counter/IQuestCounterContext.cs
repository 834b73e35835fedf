/*
 * The facts a quest counter reads. Bool checks cover weapon and character purchase, upgrade and
 * equip, games played or won, and faction played. Int tallies cover kills, damage, assists and
 * beacons. Most checks can be narrowed by optional string arguments that default to null.
 */
namespace Talvitec.Jas.Meta.Model.Quests.Counter
{
    public interface IQuestCounterContext
    {
        bool WeaponBought(string weapon = null);

        bool WeaponUpgraded(string weapon = null, string faction = null);

        bool WeaponEquipped();

        bool CharacterBought(string character = null);

        bool CharacterUpgraded(string character = null);

        bool CharacterEquipped();

        bool GamePlayed { get; }

        bool GameWon { get; }

        bool PlayedFaction(string faction);

        int Kills(string character = null, string weapon = null, string ability = null);

        int Damage(string character = null, string weapon = null, string ability = null);

        int KillAssists(string character = null);

        int CapturedBeacons(string character = null);

        int NeutralizedBeacons(string character = null);
    }
}
