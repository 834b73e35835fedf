/*
 * Throttles projectile-hit sounds by space and time. HitSoundVolumeProcessor keeps two
 * HitSoundVolumeUnitPool instances under a shared parent GameObject, one for projectiles owned by
 * the local player and one for all others. A hit is snapped to a grid cell, and each occupied cell
 * holds one HitSoundVolumeUnit: an empty GameObject registered with the sound service that carries
 * the ProjectileHit event. Every accepted hit refreshes the unit's one-second timer, and a hit
 * arriving within 0.1 s of the last refresh is dropped. Execute must be called each frame so
 * expired units are unregistered and returned to the pool.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound {
    public class HitSoundVolumeProcessor {
        /// <summary>
        /// Cell edge in world units; together with Timer and TimerDelay this lets each cell emit
        /// roughly one ProjectileHit per 0.1 s at most.
        /// </summary>
        private const int BoxSize = 10;
        private const int OurCapacity = 200;
        private const int EnemyCapacity = 500;
        private const float Timer = 1;

        private readonly Contexts _contexts;
        private readonly HitSoundVolumeUnitPool[] _unitPools;

        public HitSoundVolumeProcessor(Contexts contexts) {
            _contexts = contexts;

            var poolParent = new GameObject("HitSoundVolumePool").transform;
            // Index 0 holds the local player's pool and index 1 everyone else's; GetPool relies on
            // this order.
            _unitPools = new HitSoundVolumeUnitPool[2];
            _unitPools[0] = new HitSoundVolumeUnitPool(_contexts.client.soundService.value, poolParent, true, OurCapacity, BoxSize, Timer);
            _unitPools[1] = new HitSoundVolumeUnitPool(_contexts.client.soundService.value, poolParent, false, EnemyCapacity, BoxSize, Timer);
        }

        public void Execute(float deltaTime) {
            foreach (HitSoundVolumeUnitPool currentPool in _unitPools) {
                currentPool.Execute(deltaTime);
            }
        }
        
        public void AddProjectileHit(ClientEntity projectile) {
            // The owner decides which pool is used, so projectiles without an owner id make no
            // sound here.
            if (!projectile.hasOwnerId) {
                return;
            }

            bool isOur = projectile.ownerId.Value == _contexts.client.localPlayer.Id;
            Vector3 position = projectile.position.value;
            // Fails when the pool has no unit to give, or when the cell's unit was refreshed less
            // than 0.1 s ago. A fresh or recycled unit has a timer at or below zero, so its first
            // hit passes.
            if (!TryGetVolumeUnit(isOur, position, out HitSoundVolumeUnit volumeUnit) || volumeUnit.IsFullTimer) {
                return;
            }

            // Moves the cell's unit to the exact hit point and rearms its timer, so the unit lives
            // for another Timer seconds after the latest hit.
            volumeUnit.SetPosition(position);
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, projectile, SoundEvents.ProjectileHit, volumeUnit.Go, true);
        }

        private bool TryGetVolumeUnit(bool isOur, Vector3 position, out HitSoundVolumeUnit volumeUnit) 
            => GetPool(isOur).TryGetVolumeUnit(position, out volumeUnit);

        private HitSoundVolumeUnitPool GetPool(bool isOur) => _unitPools[isOur ? 0 : 1];
    }

    /// <summary>
    /// Maps grid cells to live volume units for one side and recycles them through an ObjectsPool
    /// once their timers run out.
    /// </summary>
    public class HitSoundVolumeUnitPool {
        private readonly ObjectsPool<HitSoundVolumeUnit> _pool;
        private readonly Dictionary<Vector3Int, HitSoundVolumeUnit> _mapUnits = new Dictionary<Vector3Int, HitSoundVolumeUnit>();
        private readonly List<Vector3Int> _listToReturn = new List<Vector3Int>();
        private readonly Transform _poolParent;
        /// <summary>
        /// Set once the pool refuses a returned unit; from then on a failed lease means no unit
        /// instead of a new one.
        /// </summary>
        private bool _isPoolFull;
        private readonly int _boxSize;
        private readonly float _invertBoxSize;
        private readonly float _timer;
        private readonly ISoundService _soundService;
        private readonly bool _isOur;

        public HitSoundVolumeUnitPool(ISoundService soundService, Transform poolParent, bool isOur, int capacity, int boxSize, float timer) {
            _soundService = soundService;
            _poolParent = poolParent;
            _isOur = isOur;
            _pool = new ObjectsPool<HitSoundVolumeUnit>(capacity, System.TimeSpan.MaxValue, _ => { });
            _boxSize = boxSize;
            _invertBoxSize = 1 / (float)_boxSize;
            _timer = timer;
        }

        public bool TryGetVolumeUnit(Vector3 position, out HitSoundVolumeUnit volumeUnit) {
            // Snaps to the nearest multiple of the box size on each axis. Example: (14, 0, -26) *
            // 0.1 = (1.4, 0, -2.6), which rounds to (1, 0, -3), and times 10 gives key (10, 0,
            // -30).
            Vector3Int key = Vector3Int.RoundToInt(position * _invertBoxSize) * _boxSize;
            if (_mapUnits.TryGetValue(key, out volumeUnit)) {
                return true;
            }

            // A pooled unit is reused first; a new GameObject is built only while the pool has not
            // overflowed.
            if (!_pool.Lease().TryGet(out volumeUnit)) {
                if (_isPoolFull) {
                    return false;
                }
                
                volumeUnit = new HitSoundVolumeUnit(_poolParent, _timer, _pool);
            }

            _mapUnits.Add(key, volumeUnit);
            volumeUnit.GetFromPool();
            // Registration lasts until ReturnUnitsToPool unregisters the unit when its timer
            // expires.
            _soundService.RegisterObject(volumeUnit.Go, _isOur);
            return true;
        }

        public void Execute(float deltaTime) {
            if (_mapUnits.Count == 0) {
                return;
            }

            // Two passes, because entries cannot be removed from _mapUnits while it is being
            // enumerated.
            FillListToReturn(deltaTime);
            ReturnUnitsToPool();
        }

        private void FillListToReturn(float deltaTime) {
            _listToReturn.Clear();
            foreach (KeyValuePair<Vector3Int, HitSoundVolumeUnit> point in _mapUnits) {
                point.Value.timer -= deltaTime;
                if (point.Value.timer > 0) {
                    continue;
                }

                _listToReturn.Add(point.Key);
            }
        }

        private void ReturnUnitsToPool() {
            if (_listToReturn.Count == 0) {
                return;
            }
            
            foreach (Vector3Int pos in _listToReturn) {
                HitSoundVolumeUnit loudSpeaker = _mapUnits[pos];
                _soundService.UnregisterObject(loudSpeaker.Go);
                // A unit the pool will not take back is destroyed rather than kept.
                if (!loudSpeaker.ReturnToPool()) {
                    _isPoolFull = true;
                    loudSpeaker.Destroy();
                }

                _mapUnits.Remove(pos);
            }
        }
    }

    public class HitSoundVolumeUnit {
        private const float TimerDelay = 0.1f;
        /// <summary>
        /// Seconds left before the unit is returned. SetPosition resets it to the default and the
        /// owning pool counts it down.
        /// </summary>
        public float timer;

        private readonly GameObject _gameObject;
        private readonly Transform _transform;
        private readonly float _defaultTimer;
        private readonly ObjectsPool<HitSoundVolumeUnit> _pool;

        public GameObject Go => _gameObject;
        /// <summary>
        /// True during the first TimerDelay seconds after SetPosition; with defaultTimer 1 that is
        /// while timer is between 0.9 and 1.
        /// </summary>
        public bool IsFullTimer => timer >= _defaultTimer - TimerDelay;

        public HitSoundVolumeUnit(Transform parent, float defaultTimer, ObjectsPool<HitSoundVolumeUnit> pool) {
            _gameObject = new GameObject("HitSoundVolumeUnit");
            _transform = _gameObject.transform;
            _transform.SetParent(parent);
            _defaultTimer = defaultTimer;
            _pool = pool;
        }

        /// <summary>
        /// Deactivates the GameObject first; the pool's bool tells the caller whether the unit was
        /// accepted.
        /// </summary>
        public bool ReturnToPool() {
            _gameObject.SetActive(false);
            return _pool.Return(this);
        }

        public void GetFromPool() {
            _gameObject.SetActive(true);
        }

        public void SetPosition(Vector3 position) {
            _transform.position = position;
            timer = _defaultTimer;
        }

        public void Destroy() {
            Object.Destroy(_gameObject);
        }
    }

    /// <summary>
    /// Per-entity sound data: the GameObject sounds play on, plus lookup tables from SoundEvents
    /// values and custom names to strings.
    /// </summary>
    [Client]
    public class SoundMapComponent : IComponent {
        public GameObject go;
        public IReadOnlyDictionary<SoundEvents, string> eventMaps;
        public IReadOnlyDictionary<string, string> customEventMaps;
    }
}
