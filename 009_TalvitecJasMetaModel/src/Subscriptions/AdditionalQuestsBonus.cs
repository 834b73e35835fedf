/*
 * Bonus type with no data; HasAdditionalQuests reports true when a bonus list contains one.
 */
namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class AdditionalQuestsBonus : ISubscriptionBonus
    {
    }
}
