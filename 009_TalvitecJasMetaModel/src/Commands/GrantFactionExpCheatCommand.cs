/*
 * Cheat command granting experience to a faction named by string. Create defaults SkipLevelRewards
 * to true, so the flag is set unless the caller passes false.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class GrantFactionExpCheatCommand : ICommand
    {
        public string Faction;
        public int Amount;
        public bool SkipLevelRewards;

        public static GrantFactionExpCheatCommand Create(Faction faction, int amount, bool skipLevelRewards = true)
        {
            return new GrantFactionExpCheatCommand{Faction = faction.Name, Amount = amount, SkipLevelRewards = skipLevelRewards};
        }
    }
}
