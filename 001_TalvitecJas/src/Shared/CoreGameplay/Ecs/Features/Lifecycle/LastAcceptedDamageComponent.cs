/*
 * Server-only component holding the damage source info of the most recent damage an entity took.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle
{
    /// <remarks>
    /// A component that is used to save info about a last damage taken by a character.
    /// </remarks>
    [Server]
    public sealed class LastAcceptedDamageComponent : IComponent
    {
        public DamageSourceInfo lastDamageInfo;
    }
}
