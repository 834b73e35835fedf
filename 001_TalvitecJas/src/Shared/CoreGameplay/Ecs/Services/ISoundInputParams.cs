namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// What a sound event needs; each sound service implementation has its own kind.
    /// </summary>
    public interface ISoundInputParams
    {
    }
}
