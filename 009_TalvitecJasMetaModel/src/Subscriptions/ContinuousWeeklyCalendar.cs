/*
 * Bonus type with no data; HasContinuousWeeklyCalendar reports true when a bonus list holds one.
 */
namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    public sealed class ContinuousWeeklyCalendar : ISubscriptionBonus
    {
    }
}
