/*
 * Gives an entity a turret component identified by an asset name string.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;

public interface ITurretEntity
{
    TurretComponent turret { get; }
    bool hasTurret { get; }

    void AddTurret(string newAssetName);
    void ReplaceTurret(string newAssetName);
    void RemoveTurret();
}
