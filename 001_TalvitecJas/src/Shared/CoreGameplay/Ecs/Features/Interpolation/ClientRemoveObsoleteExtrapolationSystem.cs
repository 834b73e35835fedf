/*
 * Each frame, removes ClientExtrapolation from client entities whose extrapolation started at
 * least maxExtrapolationTime ago, ending the extrapolation that ClientInterpolationSystem starts
 * when it reaches an actor's last snapshot.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation
{
    public class ClientRemoveObsoleteExtrapolationSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _extrapolationEntities;
        private readonly List<ClientEntity> _extrapolationEntitiesIterator;
        private readonly float _maxExtrapolationTime;

        public ClientRemoveObsoleteExtrapolationSystem(Contexts contexts, ITimeService timeService, float maxExtrapolationTime)
        {
            _timeService = timeService;
            _maxExtrapolationTime = maxExtrapolationTime;
            _extrapolationEntities = contexts.client.GetGroup(ClientMatcher.ClientExtrapolation);
            _extrapolationEntitiesIterator = new List<ClientEntity>();
        }

        public void Execute()
        {
            if (_extrapolationEntities.count == 0) return;
            float now = _timeService.TimeSinceStart;
            // Removing the component takes the entity out of this group during the walk, which
            // goes through IterateOver with a reusable list.
            foreach (ClientEntity e in _extrapolationEntities.IterateOver(_extrapolationEntitiesIterator, true))
            {
                ClientExtrapolationComponent extrapolation = e.clientExtrapolation;
                // Example: with a maximum of 0.5 and a start at 10.0, the component is kept at
                // 10.4 and removed at 10.5.
                if (now - extrapolation.startTime < _maxExtrapolationTime) continue;
                e.RemoveClientExtrapolation();
            }
        }
    }
}
