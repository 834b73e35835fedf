/// <summary>
/// Entity access to a life time component that holds one float value.
/// </summary>
public interface ILifeTimeEntity
{
    Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time.LifeTimeComponent lifeTime { get; }
    bool hasLifeTime { get; }

    void AddLifeTime(float newValue);
    void ReplaceLifeTime(float newValue);
    void RemoveLifeTime();
}
