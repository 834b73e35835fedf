/*
 * Model component holding one observable bool. ToString prints the class name together with that
 * value.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentBool : ModelComponentBase
    {
        public NotifierProperty<bool> Value { get; } = new NotifierProperty<bool>();

        public override string ToString()
        {
            return $"{nameof(ModelComponentBool)} [ {Value} ]";
        }
    }
}
