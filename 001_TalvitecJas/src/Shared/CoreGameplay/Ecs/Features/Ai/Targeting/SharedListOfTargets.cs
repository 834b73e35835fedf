/*
 * Concrete serializable SharedList of AiTarget, so behavior trees can hold lists of targets as
 * shared variables.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCollections;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
////////////////////////////////////////////////////////////
{
    [Serializable]
    public class SharedListOfTargets : SharedList<AiTarget>
    {
    }
}
