/*
 * A model component with one observable value of any type. The property is constructed with this
 * component passed as its argument.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentGeneric<TValue> : ModelComponentBase
    {
        public ModelComponentGeneric()
        {
            Value = new NotifierProperty<TValue>(this);
        }

        public NotifierProperty<TValue> Value { get; }
    }
}
