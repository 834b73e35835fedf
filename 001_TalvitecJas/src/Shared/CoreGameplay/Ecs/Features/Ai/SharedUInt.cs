using System;
using BehaviorDesigner.Runtime;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    /// <summary>
    /// Shared variable holding an unsigned number, such as the raw value of a target's entity id.
    /// </summary>
    [Serializable]
    public class SharedUInt : SharedVariable<uint>
    {
    }
}
