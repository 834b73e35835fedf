/*
 * Empty client-context marker component whose presence is its only data.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client {
    [Client]
    public class DisableRemoveViewWithParent : IComponent {
    }
}
