/*
 * Turns a reward into the amount text shown for it by double dispatch: the reward calls the Visit
 * overload for its own type, and that overload stores a string in Amount for the caller to read
 * afterwards. Currency and faction experience rewards give their number, unlock and empty rewards
 * give "0", and the premium reward gives a localized duration.
 */
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Rewards;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class AmountRewardResolver : IRewardThingVisitor
    {
        /// <summary>
        /// Holds the result of the most recent Visit call and stays null until one is made.
        /// </summary>
        public string Amount { get; private set; }
        private const string Zero = "0";

        [Inject]
        private readonly ILocalizationManager _localization;

        public void Visit(RewardThingCurrency thing)
        {
            Amount = thing.Amount.ToString();
        }

        public void Visit(RewardThingFactionExp thing)
        {
            Amount = thing.Amount.ToString();
        }

        public void Visit(RewardThingCharacterUnlock thing)
        {
            Amount = Zero;
        }

        public void Visit(RewardThingWeaponUnlock thing)
        {
            Amount = Zero;
        }

        public void Visit(RewardThingGameModeUnlock thing)
        {
            Amount = Zero;
        }

        public void Visit(RewardThingDropTeamSlotUnlock thing)
        {
            Amount = Zero;
        }

        public void Visit(RewardThingNothing thing)
        {
            Amount = Zero;
        }

        public void Visit(FakePremiumRewardThing thing)
        {
            // The injected localization manager is needed here only, to format the premium
            // duration as timer text.
            Amount = _localization.GetTimerText(thing.Duration);
        }
    }
}
