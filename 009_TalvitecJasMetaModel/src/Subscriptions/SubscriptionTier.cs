namespace Talvitec.Jas.Meta.Model.Subscriptions
{
    /// <summary>
    /// Casting 0 gives a value outside the named members, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum SubscriptionTier
    {
        // should start from 1
        // 0 represents NO_SUBSCRIPTION state
        Tier1 = 1,
        Tier2 = 2,
    }
}
