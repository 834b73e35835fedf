/*
 * Gives an entity a ticks component that holds an integer count.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;

public interface ITicksEntity
{
    TicksComponent ticks { get; }
    bool hasTicks { get; }

    void AddTicks(int newCount);
    void ReplaceTicks(int newCount);
    void RemoveTicks();
}
