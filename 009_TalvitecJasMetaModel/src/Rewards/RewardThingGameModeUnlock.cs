/*
 * Unlock reward for a game mode; Accept dispatches it to the visitor overload for this type.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class RewardThingGameModeUnlock : IRewardThing, IUnlockReward
    {
        public readonly GameMode GameMode;

        public RewardThingGameModeUnlock(GameMode gameMode)
        {
            GameMode = gameMode;
        }

        public void Accept(IRewardThingVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
