namespace Talvitec.Jas.Client.Core.ObjectsPoolingSystem.System
{
    /// <summary>
    /// The owner that universal pools are created for; pool errors name it as their context.
    /// </summary>
    public class PoolManager
    {
    }
}
