namespace Talvitec.Jas.Meta.Model.Subscriptions.Config
{
    /// <summary>
    /// Values start at 1, so an unset 0 names no bonus type.
    /// </summary>
    public enum SubscriptionBonusType
    {
        WeeklyCalendar = 1,
        Quests = 2,
        RentContent = 3,
        ContinuousWeeklyCalendar = 4
    }
}
