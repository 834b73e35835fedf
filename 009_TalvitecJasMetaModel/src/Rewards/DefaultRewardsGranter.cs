/*
 * Grants the contents of a reward container to one player. Grant opens the container, sends each
 * resulting item back through its typed Visit overload, and records what was paid out in one
 * analytics event that is sent after the loop. The player, grant reason and source are fixed per
 * instance. The event field is replaced on each Grant call, so one instance must not run two
 * grants at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Jas.Meta.Model.Progressions;
using Talvitec.Jas.Meta.Model.Wallets;

namespace Talvitec.Jas.Meta.Model.Rewards
{
    public class DefaultRewardsGranter : IRewardsGranter, IRewardThingVisitor
    {
        private readonly Random _rnd;
        private readonly JasPlayer _player;
        private readonly RewardGrantReason _reason;
        private readonly RewardSource _source;
        
        private RewardReceivedEvent _analyticsEvent;

        public DefaultRewardsGranter(JasPlayer player, RewardGrantReason reason, RewardSource source)
        {
            _rnd = new Random();
            _player = player;
            _reason = reason;
            _source = source;
        }

        /// <summary>
        /// Uses a fresh Random for each call rather than the _rnd field.
        /// </summary>
        public IReadOnlyList<IRewardThing> Grant(RewardsContainer rewardsContainer) => 
            Grant(rewardsContainer, new System.Random());

        public IReadOnlyList<IRewardThing> Grant(RewardsContainer rewardsContainer, Random random)
        {
            _analyticsEvent = new RewardReceivedEvent(_source, rewardsContainer.Id);
            // ToList runs Open only once, so the items visited below are exactly the ones returned
            // to the caller.
            var items = rewardsContainer.Open(random).ToList();

            foreach (var item in items)
            {
                item.Accept(this);
            }

            // This runs only after every item has been visited, so a Visit that throws leaves the
            // event unsent.
            _analyticsEvent.TrackTo(_player.Analytics);
            return items;
        }

        public void Visit(RewardThingCurrency thing)
        {
            int amount = thing.Amount;
            // A zero amount is skipped and touches neither the wallet nor analytics. A negative
            // amount is passed to Put unchanged.
            if (amount != 0)
            {
                _player.Wallet.Put(thing.Currency, amount, _reason);
                _analyticsEvent.RegisterGrantedCurrency(thing.Currency, amount);
            }
        }

        public void Visit(RewardThingFactionExp thing)
        {
            var exp = thing.Amount;
            // The factory builds a separate granter with the same player and reason but with the
            // source that GrantExp supplies, so grants made through it do not replace this
            // instance's event while its loop is still running.
            _player.AccountProgression.GrantExp(
                thing.Faction, exp, source => new DefaultRewardsGranter(_player, _reason, source), _player.Analytics, _reason);
            _analyticsEvent.RegisterGrantedFactionExp(thing.Faction, exp);
        }

        public void Visit(RewardThingCharacterUnlock thing)
        {
        }

        public void Visit(RewardThingWeaponUnlock thing)
        {
        }

        public void Visit(RewardThingGameModeUnlock thing)
        {
        }

        public void Visit(RewardThingDropTeamSlotUnlock thing)
        {
        }

        public void Visit(RewardThingNothing thing)
        {
            // Items already put in the wallet before this one stay granted, because the throw
            // leaves Grant partway through its loop.
            throw new InvalidOperationException("Nothing thing can't be granted");
        }

        public void Visit(FakePremiumRewardThing thing)
        {
            
        }

        private int GetRandomInt(int from, int to, int step)
        {
            if (from == to)
            {
                return from;
            }

            int minStep = (int) Math.Ceiling((double) from / step);
            int maxStep = (int) Math.Floor((double) to / step);
            
            if (minStep > maxStep)
            {
                return 0;
            }
            
            return _rnd.Next(minStep, maxStep + 1) * step;
        }
    }
}
