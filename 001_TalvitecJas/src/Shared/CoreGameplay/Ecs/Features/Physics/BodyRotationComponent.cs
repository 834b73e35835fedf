/*
 * Body rotation component for the client and server contexts; its quaternion data and behaviour
 * come from QuaternionRIComponentBase.
 */
using Entitas;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using MessagePack;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client, Server]
    public class BodyRotationComponent : QuaternionRIComponentBase<BodyRotationComponent>
    {
    }
}
