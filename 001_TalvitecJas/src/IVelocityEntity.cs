/*
 * Gives an entity a velocity component that holds a Unity Vector3, with add, replace and remove.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using UnityEngine;

public interface IVelocityEntity
{
    VelocityComponent velocity { get; }
    bool hasVelocity { get; }

    void AddVelocity(Vector3 newValue);
    void ReplaceVelocity(Vector3 newValue);
    void RemoveVelocity();
}
