/*
 * Records an unlocked thing as a reward of the account or faction progression levels that its
 * unlock requirements point to. For each requirement a visitor resolves the id of that level's
 * reward container. Link then adds the thing's id, under the given category, to every container
 * found.
 */
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public static class UnlocksToRewardsLinker
    {
        public static void Link(
            RewardThingCategory thingCategory,
            BlueprintId unlockedThingId,
            Requirements requirements, 
            RewardsIntermediateConfig rewards,
            AccountProgressionDescription accountProgression)
        {
            var resolver = new RewardContainerIdResolver(accountProgression);
            foreach (var requirement in requirements.Entries)
            {
                // Null means the requirement has no level reward container, as with a price, and
                // that requirement is skipped.
                var rewardContainerId = requirement.Accept(resolver);
                if (rewardContainerId != null)
                {
                    rewards.AddRewardToExistedContainer(
                        rewardContainerId, 
                        thingCategory,
                        unlockedThingId.Value);
                }
            }
        }
        
        private class RewardContainerIdResolver : IRequirementVisitor<string>
        {
            private readonly AccountProgressionDescription _accountProgression;
            public RewardContainerIdResolver(AccountProgressionDescription accountProgression)
            {
                _accountProgression = accountProgression;
            }
            
            public string Visit(AccountLevelRequirement requirement)
            {
                // The requirement's value indexes the account progression entries; the faction
                // case first selects that faction's own entries.
                var entry = _accountProgression.Entries[requirement.Value];
                return entry.Rewards.Id;
            }

            public string Visit(FactionLevelRequirement requirement)
            {
                var entry = _accountProgression.Factions[requirement.Faction].Entries[requirement.Value];
                return entry.Rewards.Id;
            }

            public string Visit(PriceRequirement requirement)
            {
                // not supported, there is price & merge rewards
                return null;
            }
        }
    }
}
