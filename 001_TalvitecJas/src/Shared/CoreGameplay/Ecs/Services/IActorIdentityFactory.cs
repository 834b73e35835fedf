namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Hands out actor ids, a new one on every call.
    /// </summary>
    public interface IActorIdentityFactory
    {
        CcgActorId Next();
    }
}
