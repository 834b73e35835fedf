/*
 * Gives an entity a time component that holds an unsigned value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;

public interface ITimeEntity
{
    TimeComponent time { get; }
    bool hasTime { get; }

    void AddTime(uint newValue);
    void ReplaceTime(uint newValue);
    void RemoveTime();
}
