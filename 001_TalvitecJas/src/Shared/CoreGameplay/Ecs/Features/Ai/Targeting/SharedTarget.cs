/*
 * Serializable shared behavior-tree variable holding one CcgEntityId, which lets tasks pass a
 * single target's id to each other.
 */
using System;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCollections;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
////////////////////////////////////////////////////////////
{
    [Serializable]
    public class SharedTarget : SharedVariable<CcgEntityId>
    {
    }
}
