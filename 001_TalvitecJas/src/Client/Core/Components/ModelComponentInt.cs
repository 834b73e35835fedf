/*
 * A model component with a single observable integer value.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentInt : ModelComponentBase
    {
        public NotifierProperty<int> Value { get; } = new NotifierProperty<int>();
    }
}
