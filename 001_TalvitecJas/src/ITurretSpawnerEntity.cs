/*
 * Gives an entity a turret spawner component that holds an array of weapon strings and an array of
 * unsigned damages.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret;

public interface ITurretSpawnerEntity
{
    TurretSpawnerComponent turretSpawner { get; }
    bool hasTurretSpawner { get; }

    void AddTurretSpawner(string[] newWeapons, uint[] newDamages);
    void ReplaceTurretSpawner(string[] newWeapons, uint[] newDamages);
    void RemoveTurretSpawner();
}
