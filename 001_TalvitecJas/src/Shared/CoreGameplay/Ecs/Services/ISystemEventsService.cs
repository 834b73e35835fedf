using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.SystemEvents;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    /// <summary>
    /// Gives the system events gathered since the last call, in the order they are to be handled.
    /// </summary>
    public interface ISystemEventsService
    {
        IReadOnlyCollection<ICcgSystemEvent> GetEvents();
    }
}
