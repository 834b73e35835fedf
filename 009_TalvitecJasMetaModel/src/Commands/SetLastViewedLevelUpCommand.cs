/*
 * Records a last viewed level either for the account or for a faction; ForAccount leaves Faction
 * null, so a null Faction marks the account form.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class SetLastViewedLevelUpCommand : ICommand
    {
        public string Faction;
        public int Level;

        public static SetLastViewedLevelUpCommand ForAccount(int level)
        {
            return new SetLastViewedLevelUpCommand{Level = level};
        }
        
        public static SetLastViewedLevelUpCommand ForFaction(Faction faction, int level)
        {
            return new SetLastViewedLevelUpCommand{Faction = faction.Name, Level = level};
        }
    }
}
