/*
 * A model component with one observable DateTime property that views can subscribe to for date
 * changes.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using System;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentDate : ModelComponentBase
    {
        public NotifierProperty<DateTime> Value { get; } = new NotifierProperty<DateTime>();
    }
}
