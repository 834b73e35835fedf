/*
 * Adds auth factors to an existing player through the repository. It refuses when no factors are
 * given or when the player already has a factor of any of the given types.
 */
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Auth
{
    public class BindPlayerService
    {
        private readonly IAuthRepository _repository;
        public BindPlayerService(IAuthRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Bind(PlayerId playerId, AuthFactors factors)
        {
            if (factors.Count == 0)
            {
                return false;
            }
            
            // A single existing factor of a matching type blocks the whole set, not only that one
            // factor.
            if (await _repository.GetPlayerAuthFactorCountForTypes(playerId, factors) > 0)
            {
                return false;
            }
            
            return await _repository.AddAuthFactors(playerId, factors);
        }
    }
    
    public class BindResult
    {
        public readonly bool IsSuccess;

        public BindResult(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }
    }
}
