/*
 * Client-only flag component with no data. Its presence on an entity is the whole signal.
 */
using Entitas;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Targeting
////////////////////////////////////////////////////////////
{
    [Client]
    public class RestrictOverrideAimPoint : IComponent
    {
    }
}
