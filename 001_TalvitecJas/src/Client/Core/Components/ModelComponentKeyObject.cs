/*
 * Stores a string key with an untyped value and raises OnChange on every call to Set.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentKeyObject : ModelComponentBase
    {
        public string Key { get; private set; }
        public object Value { get; private set; }

        /// <summary>
        /// ExistValue becomes true on the first Set and stays true. Before that, Key and Value are
        /// null.
        /// </summary>
        public bool ExistValue { get; private set; }

        public void Set(string key, object value)
        {
            Key = key;
            Value = value;
            ExistValue = true;
            OnChange.Dispatch(this, GameEventArgs.Empty);
        }

        public GameEvent<GameEventArgs> OnChange { get; } = new GameEvent<GameEventArgs>();
    }
}
