/*
 * A model component with two independent observable float values, Value1 and Value2.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentDoubleFloat : ModelComponentBase
    {
        public NotifierProperty<float> Value1 { get; } = new NotifierProperty<float>();
        public NotifierProperty<float> Value2 { get; } = new NotifierProperty<float>();
    }
}
