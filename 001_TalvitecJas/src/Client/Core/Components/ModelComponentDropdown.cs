/*
 * Model for a dropdown: a text property and a list of option strings, both notifying listeners
 * when they change.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentDropdown : ModelComponentBase
    {
        public NotifierProperty<string> Text { get; } = new NotifierProperty<string>(TypeDispatchEventMode.ValueChange, null, null);

        public NotifierList<string> Options { get; } = new NotifierList<string>();
    }
}
