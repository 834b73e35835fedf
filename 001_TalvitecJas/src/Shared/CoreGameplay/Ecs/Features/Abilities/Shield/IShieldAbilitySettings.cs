/*
 * Read-only shield tuning on top of IAbilitySettings: speed factor, box size, hit points and their
 * regeneration, the percent thresholds for starting regeneration and for reactivating, and whether
 * an empty shield is destroyed.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield {
    public interface IShieldAbilitySettings : IAbilitySettings {
        float SpeedFactor { get; }
        Vector3 Size { get; }
        uint HitPoints { get; }
        uint HitPointRegeneration { get; }
        float RegenerationStartPercent { get; }
        float ActivationAfterRegenerationPercent { get; }
        bool DestroyEmpty { get; }
    }
}
