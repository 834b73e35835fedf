/*
 * Attaches shield ability settings, held as a byte list buffer, to an entity, with a presence
 * check and add, replace and remove.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield;

public interface IShieldAbilitySettingsEntity
{
    ShieldAbilitySettingsComponent shieldAbilitySettings { get; }
    bool hasShieldAbilitySettings { get; }

    void AddShieldAbilitySettings(List<byte> newSettingsBuffer);
    void ReplaceShieldAbilitySettings(List<byte> newSettingsBuffer);
    void RemoveShieldAbilitySettings();
}
