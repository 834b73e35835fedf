/*
 * Aim-point component for client and server with no members of its own; its storage and behavior
 * come from Vector3RIComponentBase.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming
{
    [Client, Server]
    public class AimPointComponent : Vector3RIComponentBase<AimPointComponent>
    {
    }
}
