/*
 * Routes every player, whatever the id, to one shared in-memory players repository, and enumerates
 * only that single repository.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory {

    public sealed class InMemoryPlayersRepositoryManager : IPlayersRepositoryManager {

        public IReadOnlyCollection<IPlayersRepository> EnumerateRepositories() {
            return new[] {_repository};
        }

        public IPlayersRepository GetPlayerRepository(PlayerId id) {
            return _repository;
        }

        /// <summary>
        /// A single instance created with the manager, so every player lives in this same store.
        /// </summary>
        private readonly InMemoryPlayersRepository _repository = new InMemoryPlayersRepository();
    }

}
