/*
 * Exposes a single read-only float, Speed, for any consumer that needs one.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public interface ISpeedProvider
    {
        float Speed { get; }
    }
}
