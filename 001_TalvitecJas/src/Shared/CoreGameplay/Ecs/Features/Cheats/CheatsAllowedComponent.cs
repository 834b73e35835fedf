/*
 * Server component whose data and behaviour come entirely from BoolRIComponentBase.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cheats
{
    [Server]
    public class CheatsAllowedComponent : BoolRIComponentBase<CheatsAllowedComponent>
    {
    }
}
