/*
 * Value wrapper with a settable Value and an OnValueChanged event; TypeDispatchEventMode lists two
 * dispatch choices, Always and ValueChange.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.ExtendedTypes
{
    public interface INotifierProperty<T>
    {
        IGameEvent<GenericEventArg<T>> OnValueChanged { get; }

        T Value { get; set; }
    }

    public enum TypeDispatchEventMode
    {
        Always,
        ValueChange
    }
}
