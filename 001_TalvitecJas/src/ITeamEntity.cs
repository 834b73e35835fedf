/*
 * Gives an entity a team component that holds a Team value.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;

public interface ITeamEntity
{
    TeamComponent team { get; }
    bool hasTeam { get; }

    void AddTeam(Team newValue);
    void ReplaceTeam(Team newValue);
    void RemoveTeam();
}
