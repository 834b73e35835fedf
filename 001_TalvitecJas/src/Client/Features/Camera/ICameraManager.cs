/*
 * Disposable camera manager that exposes an ICamera and has an Execute step taking a delta time.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;

namespace Talvitec.Jas.Client.Features.Camera
{
    public interface ICameraManager : IDisposable
    {
        ICamera Camera { get; }
        void Execute(float deltaTime);
    }
}
