/*
 * Looks up other players' meta models by id: singly as a Maybe that can be empty, or as a batch
 * returned as a read-only list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Meta
{
    public interface IPlayersProvider
    {
        Task<Maybe<MetaPlayerModel>> GetPlayer(PlayerId id);
        Task<IReadOnlyList<MetaPlayerModel>> GetPlayers(IReadOnlyCollection<PlayerId> players);
    }
}
