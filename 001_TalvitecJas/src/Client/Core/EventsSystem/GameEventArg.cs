/*
 * Event argument carriers: one holds a single Value, and the pair version adds a Key. The
 * parameterless constructors let NotifierList create them empty and refill the fields before each
 * dispatch.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public class GenericEventArg<TValue> : IEventArgs
    {
        public TValue Value;

        public GenericEventArg()
        {
        }

        public GenericEventArg(TValue value)
        {
            Value = value;
        }
    }

    public class GenericPairEventArgs<TKey, TValue> : GenericEventArg<TValue>
    {
        public TKey Key;

        public GenericPairEventArgs()
        {
        }

        public GenericPairEventArgs(TKey key, TValue value) : base(value)
        {
            Key = key;
        }

        public void SetContent(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
