/*
 * Reactive server system that builds a part for each entity gaining a Character component. It
 * looks up the character's config entry and switches to the remapped asset id when one is present.
 * Then it scans client entities indexed as meta parts of that id and takes the first one the
 * constructor's predicate accepts. The match goes to the subclass's CreatePart as a blueprint.
 * Characters with no matching blueprint are skipped without logging. After each part is created, a
 * debug line lists the blueprint's component type names.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics.Movements;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities;
using UnityEngine;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public abstract class InitPartOfCharacterBase : ReactiveSystem<ServerEntity>
    {
        private readonly ILog _log;
        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;
        /// <summary>
        /// Decides which of a character's meta-part blueprints this subclass builds from. The first
        /// entity it accepts wins.
        /// </summary>
        private readonly Func<ClientEntity, bool> _partPredicate;

        protected InitPartOfCharacterBase(Contexts contexts, JasGameConfig gameConfig, Func<ClientEntity, bool> partPredicate)
            : base(contexts.server)
        {
            // Logs under the concrete subclass's full name, so each derived system gets its own
            // log.
            _log = LogManager.CreateLog(GetType().FullName);
            _contexts = contexts;
            _gameConfig = gameConfig;
            _partPredicate = partPredicate;
        }

        /// <summary>
        /// The collector gathers server entities when their Character component is added. Filter
        /// checks hasCharacter again because the component can be removed before Execute runs.
        /// </summary>
        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher.Character);
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasCharacter;
        }

        protected override void Execute(List<ServerEntity> newCharacters)
        {
            var clientContext = _contexts.client;
            foreach (var character in newCharacters)
            {
                // A character whose asset has no blueprint passing the predicate gets no part and
                // produces no log line.
                if (!FindPartDescription(clientContext, _gameConfig, character.character.id).TryGet(out var blueprint))
                    continue;

                CreatePart(_contexts, character, blueprint);

                if (_log.IsDebugEnabled())
                {
                    _log.Debug(
                        "Part of character created (" +
                        $"game_id={_contexts.server.game.id.Value}," +
                        $"actor_id={character.ownerId.Value}," +
                        $"character_meta_id={character.character.id.Value}" +
                        $",entity={GetEntityComponents(blueprint)})");
                }
            }
        }
        
        /// <summary>
        /// Returns the first client entity under the character's asset id that passes the
        /// predicate, or None when none does.
        /// </summary>
        private Maybe<ClientEntity> FindPartDescription(ClientContext context,
            JasGameConfig gameConfig,
            BlueprintId characterId)
        {
            var character = gameConfig.Characters[characterId];

            var characterAssetId = characterId.Value;
            // When the config declares an asset remap, the lookup uses the remapped id instead of
            // the character's own id.
            if (character.AssetRemap.TryGet(out var metaId)) characterAssetId = metaId;

            var characterEntities = context.GetEntitiesWithMetaPartOf(characterAssetId);
            foreach (var entity in characterEntities)
            {
                // The entity index's iteration order decides which blueprint is picked if several
                // pass.
                var predicate = _partPredicate(entity);
                if (predicate)
                    return Maybe<ClientEntity>.Some(entity);
            }

            return Maybe<ClientEntity>.None;
        }

        private string GetEntityComponents(IEntity entity)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append('[');
            foreach (var component in entity.GetComponents())
            {
                // A length above 1 means a name already follows the '[', so commas go only between
                // names. An entity with no components yields "[]".
                if (sb.Length > 1)
                    sb.Append(',');
                sb.Append(component.GetType().Name);
            }

            sb.Append(']');
            return sb.ToString();
        }

        /// <summary>
        /// Called once per collected character for which a blueprint was found.
        /// </summary>
        protected abstract void CreatePart(Contexts contexts, ServerEntity character, ClientEntity blueprint);
    }
}
