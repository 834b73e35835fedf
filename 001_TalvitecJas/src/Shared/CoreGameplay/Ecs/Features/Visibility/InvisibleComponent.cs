/*
 * A flag component that exists in both the server and client contexts, built on
 * BoolRIComponentBase.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Server, Client]
    public class InvisibleComponent : BoolRIComponentBase<InvisibleComponent>
    {
    }
}
