/*
 * A click model: an event component that carries empty game event arguments.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentClicked : ModelComponentEvent<GameEventArgs>
    {
    }
}
