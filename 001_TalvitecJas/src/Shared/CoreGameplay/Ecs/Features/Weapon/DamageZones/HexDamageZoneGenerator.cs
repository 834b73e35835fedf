/*
 * Builds a hexagonal damage zone on the client from pooled prefab pieces laid over the ground
 * around the entity. InitializeView reads radius, height and ground-snap settings from the
 * entity's damage-zone generator component, then starts the CreatePoints coroutine. That coroutine
 * snaps each hex grid point to the ground, filters points by slope and spacing, and spawns and
 * scores a few elements per frame. A static registry keyed by prefab lets a new zone find
 * overlapping zones of the same prefab so their elements can be linked as trackers. ClearChildren
 * hands every element back to the pool whenever the zone is rebuilt or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Features.DamageZones;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    [RequireComponent(typeof(ClientDamageZoneViewController))]
    public class HexDamageZoneGenerator : ViewControllerBase, IViewControllerPart
    {
        /// <summary>
        /// Factor applied to squared search distances when looking for elements of other zones to
        /// link.
        /// </summary>
        private const float FindMul = 1.5f;
        /// <summary>
        /// Height above the zone centre from which each grid point's ground probe starts.
        /// </summary>
        private const float TopStartOffset = 4f;
        /// <summary>
        /// Share of the half-scale below which a new point counts as too close to an existing
        /// child.
        /// </summary>
        private const float MinScaleDist = 0.25f;
        /// <summary>
        /// Multiplier on the zone height giving the length of the downward line cast that snaps the
        /// centre to the ground.
        /// </summary>
        private const float GroundFindMul = 5f;

        /// <summary>
        /// Live generators grouped by prefab. A generator enters in EmbedToEntity and leaves on
        /// detach or destroy, and an emptied set is removed so its key does not linger.
        /// </summary>
        private static readonly Dictionary<GameObject, HashSet<HexDamageZoneGenerator>>
            DamageZoneViewControllers =
                new Dictionary<GameObject, HashSet<HexDamageZoneGenerator>>();

        /// <summary>
        /// Element prefab, also the key for the pool and for the registry, so only zones built from
        /// the same prefab can interact.
        /// </summary>
        public GameObject prefab;
        /// <summary>
        /// Number of elements spawned before the coroutine waits a frame, which spreads a large
        /// zone over several frames.
        /// </summary>
        public int spawnCountPerFrame = 10;
        /// <summary>
        /// Upper bound of the random delay before each element goes back to the pool, so a cleared
        /// zone's elements return at staggered times.
        /// </summary>
        public float returnDelay = 5f;
        [Range(0f, 90f), Tooltip("0 - floor, 90 - vertical wall")]
        public float slopeLimit = 45f;
        public bool useNormals;

        /// <summary>
        /// Maps a point's distance from the centre, normalised to 0..1, to its intensity. The
        /// default curve gives 1 at the centre, easing to 0.25 at the edge.
        /// </summary>
        [Header("Intensity")] public AnimationCurve intensity =
            AnimationCurve.EaseInOut(0f, 1f, 1f, 0.25f);

        public int maxNeighborCount = 6;
        /// <summary>
        /// Extra distance beyond the half-scale within which existing children count as neighbours
        /// of a new element.
        /// </summary>
        public float neighborRadius = 1f;

        private readonly List<IDamageZoneElement> _crossElements = new List<IDamageZoneElement>();
        private readonly List<IDamageZoneElement> _elements = new List<IDamageZoneElement>();
        private List<Vector3> _points;
        private float _maxHeight = 10f;
        /// <summary>
        /// Distance of the last hex point from the centre, in grid units. It normalises intensity
        /// and sizes the zone for overlap tests.
        /// </summary>
        private float _radius;
        /// <summary>
        /// Half the prefab's x scale, used to convert grid units to world distance.
        /// </summary>
        private float _scale;
        private bool _snapToGroundCenterPoint;
        private int _spawnCount;
        private Vector3 _startPosition;
        private float _timer;

        private void OnDestroy()
        {
            RemoveThisFromControllers();
        }


        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts,
             ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);

            var comp = entity.damageZoneGenerator;

            // The list is reused across re-initialisations and cleared, so points from an earlier
            // radius are not kept.
            _points ??= new List<Vector3>();
            _points.Clear();
            // The radius is rounded to a whole number of hex rings, so a configured 2.4 gives 2
            // rings.
            GridUtils.GetHexagonPoints(Mathf.RoundToInt(comp.zoneRadius.value), _points);

            _maxHeight = comp.zoneHeight.value;
            _snapToGroundCenterPoint = comp.zoneToGroundCenterPoint.value;

            // The point list must not be empty here; its last point sets the zone's extent.
            _radius = _points[^1].magnitude;
            _scale = prefab.transform.localScale.x * 0.5f;

            StartCoroutine(CreatePoints());
        }

        public override void DestroyView()
        {
            ClearChildren();
            Destroy(gameObject);
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            // Registers this generator under its prefab, creating the set on first use. Because
            // the set is a HashSet, registering twice has no effect.
            if (!DamageZoneViewControllers.TryGetValue(prefab, out var set))
            {
                DamageZoneViewControllers.Add(prefab, new HashSet<HexDamageZoneGenerator>{ this });
            }
            else
            {
                set.Add(this);
            }
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            RemoveThisFromControllers();
        }

        private void RemoveThisFromControllers()
        {
            if (DamageZoneViewControllers == null) return;
            if (!DamageZoneViewControllers.TryGetValue(prefab, out var set))
            {
                return;
            }

            set.Remove(this);
            if (set.Count == 0)
            {
                DamageZoneViewControllers.Remove(prefab);
            }
        }

        private IEnumerator CreatePoints()
        {
            // Elements from any earlier build are returned first, then the coroutine waits one
            // frame before reading transform.position.
            ClearChildren();
            yield return null;

            _startPosition = transform.position;
            // Overlapping zones are gathered before anything is spawned. This zone's own list was
            // just cleared, so only other generators' elements are collected.
            FindCrossZones();
            // With ground snapping on, the centre drops to the first hit on layer mask 1 within
            // five times the zone height below it. If nothing is hit, the centre stays where it
            // is.
            if (_snapToGroundCenterPoint &&
                UnityEngine.Physics.Linecast(_startPosition, _startPosition + _maxHeight * GroundFindMul * Vector3.down,
                    out RaycastHit info, 1))
            {
                _startPosition = info.point;
            }

            // Spacing threshold, compared against squared distances; with a half-scale of 0.5 it
            // is 0.125.
            float minDist = _scale * MinScaleDist;
            // Squared neighbour radius. With half-scale 0.5 and neighborRadius 1, children within
            // 1.5 units (2.25 squared) count as neighbours.
            float nearDist = (_scale + neighborRadius) * (_scale + neighborRadius);
            Vector3 topStart = _startPosition + Vector3.up * TopStartOffset;
            foreach (Vector3 p in _points)
            {
                // Each grid point is scaled to world units around the centre and passed to
                // SnapPointToGround. The probe starts 4 units above the centre and uses the zone
                // height and layer mask 1; a null result skips the point.
                RaycastHit? hit = GridUtils.SnapPointToGround(topStart,
                    _startPosition + new Vector3(p.x * _scale, p.y * _scale, p.z * _scale), _maxHeight,
                    1);

                if (hit.HasValue)
                {
                    if (slopeLimit < 90f)
                    {
                        // Angle between world up and the surface normal: 0 on flat ground, 90 on a
                        // vertical wall.
                        float angle = Vector3.Angle(Vector3.up, hit.Value.normal);
                        if (angle > slopeLimit)
                        {
                            continue;
                        }
                    }

                    bool tooClose = false;
                    for (int j = 1; j < transform.childCount; j++)
                    {
                        if ((transform.GetChild(j).position - hit.Value.point).sqrMagnitude < minDist)
                        {
                            tooClose = true;
                            break;
                        }
                    }

                    if (!tooClose)
                    {
                        // Each existing element within the neighbour radius has its neighbour
                        // count increased. The tally becomes the new element's own starting count,
                        // so neighbour counts grow on both sides.
                        int count = 0;
                        for (int j = 0; j < transform.childCount; j++)
                        {
                            Transform t = transform.GetChild(j);
                            if ((t.position - hit.Value.point).sqrMagnitude <= nearDist)
                            {
                                IDamageZoneElementIntensity neighbor = t.GetComponent<IDamageZoneElementIntensity>();
                                if (neighbor != null)
                                {
                                    neighbor.IncNeighborCount();
                                    count++;
                                }
                            }
                        }

                        GameObject spawned = DamageZoneElementPool.Instance.GetFromPool(prefab);
                        IDamageZoneElement element = spawned.GetComponent<IDamageZoneElement>();
                        IDamageZoneElementIntensity damageZoneIntensity = element.Intensity;

                        spawned.transform.position = hit.Value.point;
                        if (useNormals)
                        {
                            // Crossing the flipped normal with the generator's right axis gives a
                            // surface tangent. It is turned to point upward, so LookRotation aims
                            // along it with the surface normal as up.
                            Vector3 normal = Vector3.Cross(-hit.Value.normal, transform.right);
                            normal = normal.y < 0f ? -normal : normal;
                            spawned.transform.rotation =
                                Quaternion.LookRotation(normal, hit.Value.normal);
                        }

                        // Parenting happens after positioning, which keeps the world position. The
                        // spacing and neighbour checks above rely on new elements being children.
                        spawned.transform.SetParent(transform);

                        // Normalised distance from the centre: with _radius 2, a point at distance
                        // 1 gives 0.5 before the curve. A single-point zone, with radius 0, uses
                        // 0.
                        float intens =
                            _radius > 0f
                                ? p.magnitude / _radius
                                : 0f;
                        intens = intensity.Evaluate(intens);
                        damageZoneIntensity.Init(Contexts, intens, count, maxNeighborCount);
                        damageZoneIntensity.SetColliderState(true);
                        // Links the new element to nearby elements of overlapping zones within
                        // sqrt(1.5) half-scales, about 0.61 units for a half-scale of 0.5.
                        FindCrossElements(element, _scale * _scale * FindMul);
                        _elements.Add(element);
                        _spawnCount++;
                        // The counter is a field, so the budget carries across loop iterations.
                        // After spawnCountPerFrame spawns it resets and the coroutine resumes next
                        // frame.
                        if (_spawnCount >= spawnCountPerFrame)
                        {
                            _spawnCount = 0;
                            yield return null;
                        }
                    }
                }
            }
        }

        private void FindCrossZones()
        {
            _crossElements.Clear();
            if (!DamageZoneViewControllers.TryGetValue(prefab, out var set))
            {
                return;
            }

            // Squared reach for collecting elements from other zones: this zone's world radius
            // times sqrt(1.5). For example, a radius of 2 grid units at half-scale 0.5 reaches
            // about 1.22 units.
            var sqrDist = _radius * _radius * _scale * _scale * FindMul;
            foreach (var generator in set)
            {
                if (generator == this)
                {
                    continue;
                }

                var sqrFirthDist = (generator._startPosition - _startPosition).sqrMagnitude;
                var sumRadius = generator._radius * generator._scale + _radius * _scale;
                // Zones whose world circles (grid extent times half-scale) do not touch are
                // skipped. For example, centres 3 units apart with world radii of 1 each are
                // skipped.
                if (sqrFirthDist > sumRadius * sumRadius)
                {
                    continue;
                }

                // Reads the other generator's private element list, so only the elements that zone
                // has spawned so far are seen.
                generator.FillElements(_startPosition, sqrDist, _crossElements);
            }
        }

        private void FillElements(Vector3 center, float sqrDist, List<IDamageZoneElement> crossElements)
        {
            foreach (var element in _elements)
            {
                if ((element.Position - center).sqrMagnitude > sqrDist)
                {
                    continue;
                }

                crossElements.Add(element);
            }
        }

        private void FindCrossElements(IDamageZoneElement element, float sqrDist)
        {
            // With no overlapping elements there is nothing to link, and the intensity stays as
            // Init set it.
            if (_crossElements.Count == 0)
            {
                return;
            }

            Vector3 position = element.Position;
            IDamageZoneElementIntensity intensity = element.Intensity;
            foreach (IDamageZoneElement cross in _crossElements)
            {
                if ((cross.Position - position).sqrMagnitude > sqrDist)
                {
                    continue;
                }

                // Each nearby foreign element is registered as a tracker with the false flag.
                // UpdateIntensity then runs once after all are added, not once per tracker.
                intensity.AddTrackerElement(cross, false);
            }

            intensity.UpdateIntensity();
        }

        private void ClearChildren()
        {
            if (_elements.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _elements.Count; i++)
            {
                IDamageZoneElement element = _elements[i];
                // Each element is detached and scheduled back to the pool after a random delay of
                // up to returnDelay. Its collider is disabled and its intensity zeroed so it stops
                // acting while it waits.
                element.SetParent(null);
                DamageZoneElementPool.Instance.ReturnToPool(
                    prefab, element, Random.Range(0f, returnDelay));
                IDamageZoneElementIntensity damageZoneIntensity = element.Intensity;
                damageZoneIntensity.SetColliderState(false);
                damageZoneIntensity.SetIntensity(0f);
            }

            _elements.Clear();
        }
    }
}
