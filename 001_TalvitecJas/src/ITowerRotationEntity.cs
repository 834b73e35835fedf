/*
 * Gives an entity a tower rotation component that holds a Unity Quaternion, with add, replace and
 * remove.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

public interface ITowerRotationEntity
{
    TowerRotationComponent towerRotation { get; }
    bool hasTowerRotation { get; }

    void AddTowerRotation(Quaternion newValue);
    void ReplaceTowerRotation(Quaternion newValue);
    void RemoveTowerRotation();
}
