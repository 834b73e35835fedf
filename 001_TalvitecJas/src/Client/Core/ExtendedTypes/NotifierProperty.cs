/*
 * Observable value that dispatches OnValueChanged and then calls an optional change action when
 * Value is set, subject to the dispatch mode and the equality comparer. Get and Set are plain
 * wrappers around Value. One argument object is reused and overwritten for each dispatch.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.ExtendedTypes
{
    public class NotifierProperty<T> : INotifierProperty<T>
    {
        #region Fields

        private readonly GenericEventArg<T> _args;

        private readonly Action _onChangeAction;

        private T _value;

        private readonly object _sender;

        private IEqualityComparer<T> _comparer;

        /// <summary>
        /// Every constructor replaces this initializer default.
        /// </summary>
        private readonly TypeDispatchEventMode _dispatchEventMode = TypeDispatchEventMode.ValueChange;

        #endregion

        #region Events
        public IGameEvent<GenericEventArg<T>> OnValueChanged { get; }

        #endregion

        #region Properties
        public T Get() => Value;

        public void Set(T newValue) => Value = newValue;

        public T Value
        {
            get => _value;
            set
            {
                // Always dispatches on every set, even when the value is equal. Otherwise a set
                // only takes effect when the comparer says the value differs.
                if (_dispatchEventMode == TypeDispatchEventMode.Always || !_comparer.Equals(value, _value))
                {
                    _value = value;
                    _args.Value = _value;
                    // Dispatch runs before the change action, so subscribers are notified first.
                    OnValueChanged.Dispatch(_sender, _args);
                    _onChangeAction?.Invoke();
                }
            }
        }
        #endregion

        #region Constructors

        public NotifierProperty(TypeDispatchEventMode dispatchEventMode = TypeDispatchEventMode.ValueChange,
            Action onChangeAction = null, IEqualityComparer<T> comparer = null)
        {
            OnValueChanged = new GameEvent<GenericEventArg<T>>();
            _dispatchEventMode = dispatchEventMode;
            _args = new GenericEventArg<T>(default);
            _onChangeAction = onChangeAction;
            _sender = this;
            InitComparer(comparer);
        }

        private void InitComparer(IEqualityComparer<T> comparer)
        {
            // A null comparer falls back to EqualityComparer<T>.Default, which uses T's own
            // Equals.
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public NotifierProperty(T value, TypeDispatchEventMode dispatchEventMode = TypeDispatchEventMode.ValueChange,
            Action onChangeAction = null, IEqualityComparer<T> comparer = null) : this(dispatchEventMode, onChangeAction, null)
        {
            _value = value;
            _args = new GenericEventArg<T>(value);
            InitComparer(comparer);
        }

        public NotifierProperty(object sender, TypeDispatchEventMode dispatchEventMode = TypeDispatchEventMode.ValueChange,
            Action onChangeAction = null, IEqualityComparer<T> comparer = null) : this(dispatchEventMode, onChangeAction, null)
        {
            _sender = sender;
            InitComparer(comparer);
        }

        #endregion

        public override string ToString()
        {
            // For non-nullable value types this test is false, so their own ToString result is
            // returned.
            if (_value == null)
                return "NULL value";
            return _value.ToString();
        }
    }
}
