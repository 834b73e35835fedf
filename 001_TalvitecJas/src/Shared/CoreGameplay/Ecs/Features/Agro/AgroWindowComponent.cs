/*
 * Server-only list of agro time slices, oldest first, maintained by AgroUtils.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
    using System.Collections.Generic;

    [Server]
    public class AgroWindowComponent : IComponent
    {
        public LinkedList<AgroTimeSlice> agro;
    }
}
