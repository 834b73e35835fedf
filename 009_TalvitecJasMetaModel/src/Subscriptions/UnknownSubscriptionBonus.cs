/*
 * Bonus type with no data; no Extensions query matches it, so it has no effect on any of them.
 */
namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class UnknownSubscriptionBonus : ISubscriptionBonus
    {
    }
}
