/*
 * Server component whose PlayerId is an Entitas primary entity index, so each id maps to one
 * entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server
{
    [Server]
    public class SrvPlayerIdentityComponent : IComponent
    {
        [PrimaryEntityIndex]
        public PlayerId Value;
    }
}
