namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Hands out entity ids, a new one on every call.
    /// </summary>
    public interface IEntityIdentityFactory
    {
        CcgEntityId Next();
    }
}
