/*
 * Builds one meta entity of static settings for each BigTurretBossDescription found in the loaded
 * scenes. For each description it takes a fresh id from the provider and registers the
 * description's game object as the meta root. It then copies the death sequence, health HUD, boss
 * stats and activation time onto the entity. The server spawn system later looks up this entity
 * through the BigTurretBoss matcher, and it keeps retrying until the entity exists.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    public class BigTurretBossClientLoadDataSystem: IMetaLoadRootsSystem, IMetaLoadSystem
    {
        public void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider)
        {
            var metaContext = contexts.meta;
            // Passing true makes the search include inactive objects, so a boss placed on a
            // disabled object still gets a meta entity.
            foreach (var bossDescription in Object.FindObjectsOfType<BigTurretBossDescription>(true))
            {
                var metaId = metaIdProvider.Next();
                var metaEntity = metaContext.CreateEntity();
                
                metaEntity.AddMetaId(metaId);
                metaEntity.AddMetaRoot(bossDescription.gameObject, null);
                metaEntity.AddBossDeathSequenceSettings(bossDescription.name, bossDescription);
                metaEntity.AddBossHealthHudSettings(bossDescription.HealthHudShowDistance);
                AddBossComponent(metaEntity, bossDescription);
                AddActivationSettings(bossDescription, metaEntity);
            }
        }

        /// <summary>
        /// GetOrAdd returns the existing component or a new one, and every field is then
        /// overwritten. The model and aiBehaviour references must be assigned, or reading their
        /// names throws.
        /// </summary>
        private static void AddBossComponent(MetaEntity bossMeta, BigTurretBossDescription bossDescription)
        {
            var boss = bossMeta.GetOrAdd<BigTurretBossComponent>();
            boss.modelAssetName.value = bossDescription.model.name;
            boss.aiAssetName.value = bossDescription.aiBehaviour.name;
            boss.hitPoints.value = bossDescription.hitPoints;
            boss.hitPointsRegeneratePerTick.value = bossDescription.hitPointsRegeneratePerTick;
            boss.hitPointsRegenerateTickTime.value = bossDescription.hitPointsRegenerateTickTime;
            boss.regenerationSegments.value = bossDescription.healthSegmentCount;
            boss.scoreForDamage.value = bossDescription.ScoreForBossDamage;
            boss.scoreForKill.value = bossDescription.ScoreForBossKill;
            boss.name.value = bossDescription.BossName;
            // Position and forward are read in world space at load time and become the server
            // spawn position and facing.
            var bossTransform = bossDescription.transform;
            boss.initialPosition.value = bossTransform.position;
            boss.initialDirection.value = bossTransform.forward;
        }

        private static void AddActivationSettings(
            BigTurretBossDescription bossDescription, 
            MetaEntity bossMeta)
        {
            // The result is used without a null check; RequireComponent on the description keeps
            // this component on the same object.
            var actDescription = bossDescription.GetComponent<BossActivationDescription>();
            bossMeta.GetOrAdd<BossActivationSettingsComponent>()
                                    .activationTime.value = actDescription.TimeFromStart;
        }
    }
}
