/*
 * Updates a player's name through a single SaveTransaction call on the players repository. The
 * call carries two operations in order: the name change, then the given transaction.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Core.Engine.Persistence;


namespace Talvitec.Meta.Engine.TestKit
{
    public class TestKitPlayerNamesUpdater : IPlayerNameUpdater
    {
        private readonly IPlayersRepository _playersRepository;


        public TestKitPlayerNamesUpdater(IPlayersRepository playersRepository)
        {
            _playersRepository = playersRepository;
        }
        
        public void UpdatePlayerName(PlayerId playerId, Transaction transaction, string newPlayerName)
        {
            _playersRepository.SaveTransaction(playerId, new ITransactionOperation[]
            {
                new UpdatePlayerNameOperation(newPlayerName),
                new SaveTransactionOperation(transaction),
            });
        }
    }
}
