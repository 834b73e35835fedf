/*
 * Cached component pairing a spawned character's entity id with its blueprint id. It is replicated
 * in the Init set, and the entity id field is marked Index for lookups by that id.
 */
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    [Component(Cache = true)]
    [Constructor(nameof(CharacterEntityId), nameof(CharacterMetaId))]
    [Replicate("Init")]
    public class LastSpawnedCharacterComponent
    {
        [Index]
        public CcgEntityId CharacterEntityId;
        public BlueprintId CharacterMetaId;
    }
}
