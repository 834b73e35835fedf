/*
 * Speed provider that holds a mutable speed, set first by the constructor.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public class SpeedProvider : ISpeedProvider
    {
        public SpeedProvider(float speed)
        {
            Speed = speed;
        }

        public float Speed { get; set; }
    }
}
