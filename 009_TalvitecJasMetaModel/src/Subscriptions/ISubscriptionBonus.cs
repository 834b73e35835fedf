namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    /// <summary>
    /// Marks what a subscription tier grants; callers look for a bonus by its type.
    /// </summary>
    public interface ISubscriptionBonus
    {
    }
}
