/*
 * Direction vector component shared by the client, server and meta contexts; its storage and
 * behaviour come from Vector3RIComponentBase.
 */
using Entitas;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using MessagePack;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Client, Server, Meta]
    public class DirectionComponent : Vector3RIComponentBase<DirectionComponent>
    { }
}
