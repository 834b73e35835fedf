/*
 * Bonus carrying an integer limit, which HasRentContent returns through its out parameter.
 */
namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class RentContentBonus : ISubscriptionBonus
    {
        public readonly int Limit;

        public RentContentBonus(int limit)
        {
            Limit = limit;
        }
    }
}
