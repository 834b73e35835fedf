/*
 * Event args holding one public Value; the implicit conversion wraps a bare T in a new instance
 * wherever these args are expected.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem.Args
{
    public class GameEventSimpleArg<T> : GameEventArgs
    {
        public T Value;

        public GameEventSimpleArg(T value)
        {
            Value = value;
        }

        public static implicit operator GameEventSimpleArg<T>(T value)
        {
            return new GameEventSimpleArg<T>(value);
        }
    }
}
