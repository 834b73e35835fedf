/*
 * For a server root entity, the system finds meta entities whose meta parent id equals the root's
 * meta reference. It creates a server weapon for each child that carries predefined weapon meta,
 * using that meta's weapon id, level and slot, with no perk levels. A creation error is logged and
 * only that child is skipped. Each created weapon gets the child's meta id as its meta reference
 * unless it already has one.
 */
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public class ServerWeaponCreatePipelineSystem : ISpawnChildrenSystem {
        private static readonly ILog Log = LogManager.CreateLog<ServerWeaponCreatePipelineSystem>();
        /// <summary>
        /// A single read-only empty map is shared by every weapon created here, since predefined
        /// weapons get no perk levels.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, int> EmptyPerksLevels = new Dictionary<int, int>();
        private readonly Contexts _contexts;
        private readonly IEntityIdentityFactory _entityIdentityFactory;
        private readonly JasGameConfig _gameConfig;

        public ServerWeaponCreatePipelineSystem(Contexts contexts, IEntityIdentityFactory entityIdentityFactory,
                                                JasGameConfig gameConfig) {
            _contexts = contexts;
            _entityIdentityFactory = entityIdentityFactory;
            _gameConfig = gameConfig;
        }

        public void Execute(ServerEntity root) {
            var rootMetaId = root.metaRef.value;
            var children = _contexts.meta.GetEntitiesWithMetaParentId(rootMetaId);
            if (children.Count == 0) 
                return;
            
            foreach (var child in children) {
                // Only children with predefined weapon meta produce weapons. Those children are
                // also expected to have weapon meta definitions.
                if(!child.hasWeaponPredefinedMeta)
                    continue;
                   
                CreateWeapon(root, child.metaId.value, child.weaponMetaDefinitions, child.weaponPredefinedMeta);
            }
        }

        private void CreateWeapon(ServerEntity root, MetaId metaId, 
                                  WeaponMetaDefinitionsComponent weaponDefs, 
                                  WeaponPredefinedMetaComponent predefined) {
            var spawnResult = SrvWeaponCompanion.CreateServerCharacterWeapon(_contexts,  _gameConfig, root, 
                _entityIdentityFactory, weaponDefs.weaponId, predefined.level.value, 
                EmptyPerksLevels, SlotNumber.ValueOf(predefined.slot.value));
            // The left side holds an error. It is logged, and no meta reference is attached.
            if (spawnResult.TryGetLeft(out var error)) {
                Log.Error(error);
                return;
            }
            
            var rightResult = spawnResult.GetRight();
            // An existing meta reference on the weapon is kept rather than overwritten.
            if(!rightResult.Entity.hasMetaRef)
                rightResult.Entity.AddMetaRef(metaId);
        }
    }
}
