/*
 * Cooldown description with a minimum cooldown, visitor dispatch, and serialization to a data
 * writer.
 */
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns {
    public interface ICooldownDescription {
        float MinCooldown { get; }
        T Accept<T>(ICooldownDescriptionVisitor<T> visitor);
        void Write(IDataWriter writer);
    }
}
