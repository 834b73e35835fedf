/*
 * A model component with a single observable float value.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentFloat : ModelComponentBase
    {
        public NotifierProperty<float> Value { get; } = new NotifierProperty<float>();
    }
}
