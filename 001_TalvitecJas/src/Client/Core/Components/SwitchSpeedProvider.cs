/*
 * Speed provider that forwards Speed to a swappable inner provider. Consumers can keep one
 * reference while the source behind it changes through the public setter.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public class SwitchSpeedProvider : ISpeedProvider
    {
        public SwitchSpeedProvider(ISpeedProvider currentProvider)
        {
            CurrentProvider = currentProvider;
        }

        public ISpeedProvider CurrentProvider { private get; set; }

        public float Speed => CurrentProvider.Speed;
    }
}
