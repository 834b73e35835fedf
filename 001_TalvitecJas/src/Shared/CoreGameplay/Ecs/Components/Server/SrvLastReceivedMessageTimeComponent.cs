/*
 * Server-context component that stores a single TimeSpan and nothing else.
 */
using System;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server
{
    [Server]
    public class SrvLastReceivedMessageTimeComponent : IComponent
    {
        public TimeSpan Value;
    }
}
