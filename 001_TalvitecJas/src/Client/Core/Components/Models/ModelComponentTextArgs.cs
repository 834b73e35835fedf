/*
 * Model holding an observable array of string arguments.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components.Models
{
    public class ModelComponentTextArgs : ModelComponentBase
    {
        public NotifierProperty<string[]> Args { get; } = new NotifierProperty<string[]>();
    }
}
