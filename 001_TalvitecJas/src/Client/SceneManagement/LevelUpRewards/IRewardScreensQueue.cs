/*
 * Queues reward and level-up screens: account and faction level-ups, and rewards taken from a
 * container, from a container with specific things, or from a collection with view options.
 * HasScreensInQueue reports pending screens and OnAllScreensShowed is the completion event.
 * WaitForScreensFinish returns an IEnumerator, so a Unity coroutine can yield on it.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Rewards;

namespace Talvitec.Jas.Client.SceneManagement.LevelUpRewards
{
    public interface IRewardScreensQueue
    {
        void ShowAccountLevelUp(AccountProgression progression, int level);
        void ShowFactionLevelUp(AccountProgression progression, Faction faction, int level);
        void ShowRewards(RewardsContainer container);
        GameEvent<GameEventArgs> OnAllScreensShowed { get; }
        bool HasScreensInQueue { get; }
        void ShowRewards(RewardsContainer container, IEnumerable<IRewardThing> things);
        void ShowRewards(RewardsCollection rewardsCollection, RewardScreenViewOptions viewOptions);
        IEnumerator WaitForScreensFinish();
    }
}
