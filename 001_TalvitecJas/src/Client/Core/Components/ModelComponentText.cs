/*
 * Model holding one observable string.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentText : ModelComponentBase
    {
        public NotifierProperty<string> Text { get; } = new NotifierProperty<string>();
    }
}
