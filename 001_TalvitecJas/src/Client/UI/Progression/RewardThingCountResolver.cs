/*
 * Produces the count label shown beside a reward: a timer text for fake premium rewards, a
 * formatted amount for currency and faction experience, and an empty string for any other reward
 * type.
 */
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Meta.Model.Rewards;
using Talvitec.Jas.Client.Utils;
using Zenject;

namespace Talvitec.Jas.Client.UI.Progression
{
    public sealed class RewardThingCountResolver
    {
        [Inject]
        private readonly ILocalizationManager _localization;

        public string GetText(IRewardThing rewardItem)
        {
            switch (rewardItem)
            {
                // Cases are tested in order on the runtime type; a null reward matches no case and
                // yields an empty string.
                case FakePremiumRewardThing fakeThing:
                    return _localization.GetTimerText(fakeThing.Duration);

                case RewardThingCurrency currency:
                    return FormatInt(currency.Amount);

                case RewardThingFactionExp exp:
                    return FormatInt(exp.Amount);

                default:
                    return string.Empty;
            }
        }

        private static string FormatInt(int value)
        {
            // The amount becomes decimal text, which is then passed to TextUtils.ToSpaceStep with
            // a step of 3.
            return TextUtils.ToSpaceStep(value.ToString(), 3);
        }
    }
}
