namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// The random source gameplay draws from (projectile deviation, picking one of several items).
    /// </summary>
    public interface IRandomService
    {
        int Int();

        float FloatBetween(float a, float b);
    }
}
