/*
 * Scene-side boss configuration, edited in the Unity inspector and read once at load. Public
 * fields give the core stats. Private serialized fields are exposed through read-only properties,
 * some of which convert on each access: asset names come from prefab names lowercased with the
 * invariant culture, and animation state names are hashed with Animator.StringToHash. The
 * BossActivationDescription required on the same object supplies the activation time.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Bosses.BigTurretBoss
{
    /// <summary>
    /// The load system reads the activation time through GetComponent without a check, so this
    /// attribute keeps that component present.
    /// </summary>
    [RequireComponent(typeof(BossActivationDescription))]
    public class BigTurretBossDescription : MonoBehaviour, IWeaponMetaDataProvider, IBigTurretBossSettings
    {
        public GameObject model;
        public GameObject aiBehaviour;
        /// <summary>
        /// With these defaults the boss regains 500 hit points every 1 second tick, out of 100000.
        /// </summary>
        public uint hitPoints = 100000;
        public float hitPointsRegenerateTickTime = 1f;
        public uint hitPointsRegeneratePerTick = 500;
        /// <summary>
        /// Becomes both the maximum and starting regeneration segment count, and the length of the
        /// team ownership list.
        /// </summary>
        public uint healthSegmentCount = 4;

        [SerializeField]
        private GameObject [] weapons;
        
        [SerializeField] private string bossDeathAnimationName;
        [SerializeField] private float explosionTime;
        [SerializeField] private float explosionDestroyTimer;
        [SerializeField] private GameObject explosionPrefab;
        [SerializeField] private uint explosionDamage;
        [SerializeField] private float explosionRadius;
        [SerializeField] private GameObject deathExplosionArea;
        [SerializeField] private string deathAnimationShowState;
        [SerializeField] private string deathAnimationHideState;
        
        [SerializeField]
        private float healthHudShowDistance;
        
        [SerializeField]
        private uint scoreForBossDamage;
        
        [SerializeField]
        private uint scoreForBossKill;
        
        [SerializeField]
        private string bossName;

        public GameObject[] Weapons => weapons;

        public float ExplosionTime => explosionTime;
        
        public uint Damage => explosionDamage;

        public float ExplosionRadius => explosionRadius;
        
        /// <summary>
        /// The explosion prefab must be assigned, or reading its name throws.
        /// </summary>
        public string ExplosionAssetName => explosionPrefab.name.ToLowerInvariant();
        public float ExplosionTimer => explosionDestroyTimer;
        /// <summary>
        /// Lowercased with the current culture, unlike ExplosionAssetName. The area object must be assigned.
        /// </summary>
        public string DeathExplosionArea => deathExplosionArea.name.ToLower();
        /// <summary>
        /// The hash is recomputed on every access, so the result is an int state hash, not the
        /// serialized name.
        /// </summary>
        public int DeathAnimationShowState => Animator.StringToHash(deathAnimationShowState);
        public int DeathAnimationHideState => Animator.StringToHash(deathAnimationHideState);
        public int DeathAnimation => Animator.StringToHash(bossDeathAnimationName);
        /// <summary>
        /// Both score values are copied into the boss component at load.
        /// </summary>
        public uint ScoreForBossDamage => scoreForBossDamage;
        public uint ScoreForBossKill => scoreForBossKill;
        
        public float HealthHudShowDistance => healthHudShowDistance;
        public string BossName => bossName;
    }
}
