using Entitas;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication.RegistrationInfoComponents;
using Talvitec.Meta.Engine.Core.RegistrationInfo;
using MessagePack;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    /// <summary>
    /// Registered for client and server. All data and behavior come from QuaternionRIComponentBase.
    /// </summary>
    [Client, Server]
    public class BodyRotationComponent : QuaternionRIComponentBase<BodyRotationComponent>
    {
    }
}
