/*
 * Event payloads that name an animator parameter. The generic subclass also carries the value to
 * set, and the plain form carries only the name, as trigger events use it.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class AnimatorArgs : IEventArgs
    {
        public string name;

        public AnimatorArgs(string name)
        {
            this.name = name;
        }
    }

    public class AnimatorArgs<T> : AnimatorArgs
    {
        public T value;

        public AnimatorArgs(string name, T value) : base(name)
        {
            this.value = value;
        }
    }
}
