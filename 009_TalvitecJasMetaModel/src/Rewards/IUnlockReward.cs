namespace Talvitec.Jas.Meta.Model.Rewards
{
    /// <summary>
    /// Marks the rewards that unlock content (characters, weapons, game modes, drop-team slots).
    /// </summary>
    public interface IUnlockReward
    {
    }
}
