/*
 * Prepares a client entity from the game config and a blueprint id; the alias pins BlueprintId to
 * the engine model type.
 */
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Engine.Model;
using BlueprintId = Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface IMetaDataSlave {
        void Prepare(JasGameConfig config, BlueprintId sourceId, ClientEntity entity);
    }
}
