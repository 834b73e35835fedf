/*
 * Gives an entity a view direction component that holds a Unity Vector3 direction.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using UnityEngine;

public interface IViewDirectionEntity
{
    ViewDirectionComponent viewDirection { get; }
    bool hasViewDirection { get; }

    void AddViewDirection(Vector3 newValue);
    void ReplaceViewDirection(Vector3 newValue);
    void RemoveViewDirection();
}
