/*
 * Disposable input hub: each service registered through RegisterInputService gets an int id, which
 * is later passed to RemoveInputService; Execute and Cleanup are separate calls.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input
{
    public interface IInputManager : IDisposable
    {
        InputConfig Config { get; }

        void Execute();

        void Cleanup();

        int RegisterInputService(IInputService service);

        void RemoveInputService(int id);
    }
}
