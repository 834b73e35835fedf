/*
 * Event args holding a public Key field alongside the inherited Value.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem.Args
{
    public class GameEventPairtArgs<TKey, TValue> : GameEventSimpleArg<TValue>
    {
        public TKey Key;

        public GameEventPairtArgs(TKey key, TValue value) : base(value)
        {
            Key = key;
        }
    }
}
