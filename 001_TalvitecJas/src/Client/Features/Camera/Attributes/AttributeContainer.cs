/*
 * Holds the camera's named attributes and runs camera influences on its own clock, deciding which
 * influences are active on each attribute channel. AddInfluence registers an influence with an id
 * and creation time. For prioritized influences it keeps only the highest-priority one active on a
 * channel, and it makes every non-prioritized one active. Execute, called once per frame, gives
 * each pending influence its elapsed time, runs only the active ones, drops those that reported
 * Completed and promotes a waiting prioritized influence on channels that lost one. Influences
 * read and write attributes through GetAttributeValue and SetAttributeValue, and each influence
 * decides for itself when it is done.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.Exceptions;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public class AttributeContainer : IAttributeContainer
    {
        /// <summary>
        /// Pairs a registered influence with the container time at registration, so Execute can
        /// hand it the time elapsed since then.
        /// </summary>
        private readonly struct InfluenceExtensionData
        {
            public ICameraInfluence Influence { get; }
            public float TimeCreated { get; }

            public InfluenceExtensionData(ICameraInfluence influence, float timeCreated)
            {
                Influence = influence;
                TimeCreated = timeCreated;
            }
        }
        

        private readonly CameraReferences _cameraReferences;
        /// <summary>
        /// Ids whose influences Execute actually runs, a subset of _influences; an influence
        /// outranked on its channel stays registered but absent here until promoted.
        /// </summary>
        private readonly Dictionary<int, ICameraInfluence> _activeInfluences = new Dictionary<int, ICameraInfluence>();
        private readonly Dictionary<string, IAttribute> _attributes = new Dictionary<string, IAttribute>();
        /// <summary>
        /// Scratch collections reused and cleared at the start of every Execute: channels that lost
        /// an influence, and the completed influences to drop.
        /// </summary>
        private readonly HashSet<string> _cachedHashSet = new HashSet<string>();
        private readonly Dictionary<int, ICameraInfluence> _cachedInfluencesDictionary = new Dictionary<int, ICameraInfluence>();
        private readonly Dictionary<int, InfluenceExtensionData> _influences = new Dictionary<int, InfluenceExtensionData>();
        /// <summary>
        /// Ids count up from int.MinValue, one per AddInfluence call.
        /// </summary>
        private int _counter = int.MinValue;
        /// <summary>
        /// The container's own clock, the sum of every deltaTime passed to Execute; creation and
        /// elapsed times are measured against it.
        /// </summary>
        private float _time;

        public AttributeContainer(CameraReferences cameraReferences)
        {
            _cameraReferences = cameraReferences;
        }

        /// <summary>
        /// Enumerates every registered influence, active or not, lazily over the live dictionary,
        /// so adding or removing influences while iterating throws.
        /// </summary>
        public IEnumerable<ICameraInfluence> Influences
        {
            get
            {
                foreach (var pair in _influences)
                {
                    yield return pair.Value.Influence;
                }
            }
        }

        /// <summary>
        /// Throws if nothing is stored under id or the stored value is not a TAttribute, so every
        /// attribute read must have been set beforehand.
        /// </summary>
        public TAttribute GetAttributeValue<TAttribute>(string id) where TAttribute : IAttribute
        {
            return (TAttribute) _attributes[id];
        }

        public void SetAttributeValue<TAttribute>(string id, TAttribute attribute) where TAttribute : IAttribute
        {
            // Replaces any value under the same id; influences write an updated attribute back
            // here so later readers see it.
            _attributes[id] = attribute;
        }

        public int AddInfluence(ICameraInfluence influence)
        {
            var id = GetId();

            // Setup runs before registration, so the influence has the container and references
            // before its first Execute.
            influence.Setup(this, _cameraReferences);
            // Stamps creation with the current clock: added while _time is 3.0, the influence gets
            // Time 0 in the next Execute and 0.02 in the one after if deltaTime is 0.02.
            _influences.Add(id, new InfluenceExtensionData(influence, _time));

            if (influence is IPrioritizedCameraInfluence current)
            {
                if (TryGetActiveInfluenceByAttribute(influence.AttributeInfluence, out var active, out var keyActive))
                {
                    if (active is IPrioritizedCameraInfluence activePrioritized)
                    {
                        // Only a strictly higher priority takes over. An equal or lower one stays
                        // registered but inactive, and the displaced influence also stays
                        // registered and can be promoted again when the channel frees up.
                        if (current.Priority > activePrioritized.Priority)
                        {
                            _activeInfluences.Remove(keyActive);
                            _activeInfluences.Add(id, influence);
                        }
                    }
                    else
                    {
                        // Adding a prioritized influence throws when the channel's active entry is
                        // not prioritized.
                        throw new JasException($"{this}. Try add influence: {current.GetType()}," +
                                               $"but {active.GetType()} is not {nameof(IPrioritizedCameraInfluence)}");
                    }
                }
                else
                {
                    _activeInfluences.Add(id, influence);
                }
            }
            else
            {
                // Non-prioritized influences are made active with no check, so several can run at
                // once on one channel.
                _activeInfluences.Add(id, influence);
            }

            return id;
        }

        public void RequestRemoveInfluence(int influenceId)
        {
            // Unknown ids are ignored; the entry is dropped only once the influence sets
            // Completed, which the influences shown here do inside their own Execute.
            if (_influences.TryGetValue(influenceId, out var influence))
            {
                influence.Influence.RemoveRequest();
            }
        }

        public void Execute(float deltaTime)
        {
            _cachedInfluencesDictionary.Clear();
            _cachedHashSet.Clear();
            
            // Completed influences are only collected in this pass, because removing entries from
            // a dictionary while enumerating it throws.
            foreach (var pair in _influences)
            {
                // Completed is checked before running, so an influence that completes during this
                // frame's Execute is removed on the next call.
                if (pair.Value.Influence.Completed)
                {
                    _cachedInfluencesDictionary.Add(pair.Key, pair.Value.Influence);
                    if (!_cachedHashSet.Contains(pair.Value.Influence.AttributeInfluence))
                    {
                        _cachedHashSet.Add(pair.Value.Influence.AttributeInfluence);
                    }
                }
                else
                {
                    // Every pending influence gets its elapsed time, even an inactive one, so a
                    // promoted influence resumes with time counted from its creation rather than
                    // from its promotion.
                    pair.Value.Influence.SetTime(_time - pair.Value.TimeCreated, deltaTime);
                    if (_activeInfluences.ContainsKey(pair.Key))
                    {
                        pair.Value.Influence.Execute();
                    }
                }
            }

            // A removed id may have been the active one on its channel, which the promotion loop
            // below then refills.
            foreach (var pair in _cachedInfluencesDictionary)
            {
                _influences.Remove(pair.Key);
                _activeInfluences.Remove(pair.Key);
            }
            
            // For each channel that lost an influence and has no active prioritized influence left, the
            // highest-priority remaining one is made active; on a tie the first one enumerated wins.
            foreach (var item in _cachedHashSet)
            {
                var adding = false;
                var current = int.MinValue;
                var keyPriority = 0;
                ICameraInfluence value = null;

                // Non-prioritized influences on the channel are not considered here, since
                // AddInfluence already made each of them active.
                foreach (var pair in _influences)
                {
                    if (pair.Value.Influence.AttributeInfluence != item)
                    {
                        continue;
                    }

                    if (pair.Value.Influence is IPrioritizedCameraInfluence prioritized)
                    {
                        if (_activeInfluences.ContainsKey(pair.Key))
                        {
                            adding = false;
                            break;
                        }

                        if (prioritized.Priority > current)
                        {
                            adding = true;
                            current = prioritized.Priority;
                            keyPriority = pair.Key;
                            value = pair.Value.Influence;
                        }
                    }
                }

                if (adding)
                {
                    _activeInfluences.Add(keyPriority, value);
                }
            }

            _time += deltaTime;
        }

        /// <summary>
        /// Returns the first active influence on the channel in dictionary enumeration order; when
        /// several non-prioritized ones are active, AddInfluence compares only against that first
        /// one.
        /// </summary>
        private bool TryGetActiveInfluenceByAttribute(string attribute, out ICameraInfluence influence, out int id)
        {
            foreach (var pair in _activeInfluences)
            {
                if (pair.Value.AttributeInfluence == attribute)
                {
                    id = pair.Key;
                    influence = pair.Value;
                    return true;
                }
            }

            id = 0;
            influence = null;
            return false;
        }

        private int GetId()
        {
            return _counter++;
        }
    }
}
