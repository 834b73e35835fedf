/*
 * A visitor with one overload per reward thing type, so callers handle each reward kind without
 * type checks; a new reward type needs a new overload here.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public interface IRewardThingVisitor
    {
        void Visit(RewardThingCurrency thing);

        void Visit(RewardThingFactionExp thing);

        void Visit(RewardThingCharacterUnlock thing);

        void Visit(RewardThingWeaponUnlock thing);

        void Visit(RewardThingGameModeUnlock thing);

        void Visit(RewardThingDropTeamSlotUnlock thing);

        void Visit(RewardThingNothing thing);

        void Visit(FakePremiumRewardThing thing);
    }
}
