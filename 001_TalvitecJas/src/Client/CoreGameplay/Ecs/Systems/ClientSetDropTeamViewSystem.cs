/*
 * Passes the player's drop team to the spawn screen service once. It waits until DropTeamMember
 * entities exist, wraps each in a DropTeamEntity, orders them by slot number and hands over a
 * PlayerDropTeam. Changes to membership after that are not forwarded.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Client.UI.SpawnPanel;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientSetDropTeamViewSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly ISpawnScreenService _spawnScreenService;
        private readonly IGroup<ServerEntity> _dropTeamMembers;
        /// <summary>
        /// Latched after the first successful hand-over, so later Execute calls do nothing.
        /// </summary>
        private bool _initialized;

        public ClientSetDropTeamViewSystem(Contexts contexts, ISpawnScreenService spawnScreenService)
        {
            _contexts = contexts;
            _spawnScreenService = spawnScreenService;
            _dropTeamMembers = contexts.server.GetGroup(ServerMatcher.DropTeamMember);
        }

        public void Execute()
        {
            if (_initialized || _dropTeamMembers.count == 0)
            {
                return;
            }

            var entities = _dropTeamMembers
                .AsEnumerable()
                .Select(a => new DropTeamEntity<ServerEntity>(a))
                .OrderBy(a => a.Slot.Number)
                .ToArray();
            
            if (entities.Length == 0)
            {
                return;
            }
            _spawnScreenService.SetDropTeam(new PlayerDropTeam(entities));
            _initialized = true;
        }
    }
    
}
