/*
 * Model holding one observable TimeSpan value.
 */
using System;
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentTimeSpan : ModelComponentBase
    {
        public NotifierProperty<TimeSpan> Value { get; } = new NotifierProperty<TimeSpan>();
    }
}
