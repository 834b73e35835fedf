/*
 * Gives an entity a shoot frame component that stores an unsigned frame value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;

public interface IShootFrameEntity
{
    ShootFrameComponent shootFrame { get; }
    bool hasShootFrame { get; }

    void AddShootFrame(uint newValue);
    void ReplaceShootFrame(uint newValue);
    void RemoveShootFrame();
}
