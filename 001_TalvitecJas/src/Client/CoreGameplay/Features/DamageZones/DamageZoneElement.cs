/*
 * Pooled piece of a damage zone that pushes one 0..1 intensity and one 0/1 visibility value to
 * every IDamageZoneElementFXProperty under it. Init sets the base intensity and neighbor counts,
 * starts the FX properties and pushes values; IncNeighborCount and SetIntensity recompute and push
 * again. Elements can also link to each other: AddTrackerElement stores another element here and
 * registers this one on that element's disable list, and visibility is 0 while any tracker is
 * stored. OnReturnedToPool, also run from OnDestroy, asks each element on the disable list to drop
 * this one, ends the FX properties and clears both lists.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElement : MonoBehaviour, IDamageZoneElement, IDamageZoneElementIntensity
    {
        public Collider elementCollider;
        
        private float _intensity;
        /// <summary>
        /// Serialized so the current visibility shows in the inspector: 1 with no tracker elements
        /// held, 0 otherwise.
        /// </summary>
        [SerializeField] private float _intensityTracking;

        private int _neighborCount;
        private int _maxNeighborCount;

        private float _result;

        private readonly Lazy<Transform> _transform;
        private readonly Lazy<GameObject> _gameObject;
        
        private readonly List<IDamageZoneElement> _trackingElements = new();
        private readonly List<IDamageZoneElement> _subscribeOnDisable = new();

        private IDamageZoneElementFXProperty[] _properties;

        private Contexts _contexts;

        public DamageZoneElement()
        {
            // The lambdas defer reading transform and gameObject until first use, after the
            // component has been created.
            _transform = new Lazy<Transform>(() => transform);
            _gameObject = new Lazy<GameObject>(() => _transform.Value.gameObject);
        }

        private void OnValidate()
        {
            if (elementCollider == null)
            {
                elementCollider = GetComponent<Collider>();
            }
        }

        GameObject IDamageZoneElement.Object => _gameObject.Value;
        Transform IDamageZoneElement.Transform => _transform.Value;
        Vector3 IDamageZoneElement.Position => _transform.Value.position;
        IDamageZoneElementIntensity IDamageZoneElement.Intensity => this;
        
        void IDamageZoneElement.SetParent(Transform parentTransform) => transform.SetParent(parentTransform);

        public void Init(Contexts contexts, float intensity, int neighborCount, int maxNeighborCount)
        {
            _contexts = contexts;
            _intensity = intensity;
            _neighborCount = neighborCount;
            _maxNeighborCount = maxNeighborCount;
            _intensityTracking = 1;
            
            _trackingElements.Clear();
            
            // Properties are gathered and given OnInit only on the first Init, or again if none
            // were found. A reused pooled element keeps them, while OnStart runs on every Init.
            if (_properties == null || _properties.Length==0)
            {
                _properties = GetComponentsInChildren<IDamageZoneElementFXProperty>();
                foreach (var p in _properties)
                {
                    p.OnInit(_contexts);
                }
            }
            
            foreach (var p in _properties)
            {
                p.OnStart();
            }

            UpdateIntensity();
        }
        
        public void IncNeighborCount()
        {
            _neighborCount++;

            // The count never exceeds the maximum, so the neighbor factor in UpdateResultIntensity
            // stays at or below 1.
            if (_neighborCount > _maxNeighborCount)
            {
                _neighborCount = _maxNeighborCount;
            }
            
            UpdateResultIntensity();
        }

        public void SetIntensity(float intensity)
        {
            _intensity = intensity;
            
            UpdateResultIntensity();
        }

        public void OnReturnedToPool()
        {
            foreach (var trackingPs in _subscribeOnDisable)
            {
                // Entries on the disable list can be null, so they are skipped.
                if (trackingPs == null)
                    continue;

                // Each element that holds this one as a tracker drops it and recomputes its own
                // visibility.
                trackingPs.RemoveTrackerElement(this, true);
            }
            
            // Values are pushed once more before OnEnd, using the tracker list as it stands before
            // it is cleared below.
            UpdateIntensity();

            foreach (var p in _properties)
            {
                p.OnEnd();
            }
            
            _trackingElements.Clear();
            _subscribeOnDisable.Clear();
        }

        private void OnDestroy()
        {
            OnReturnedToPool();
        }

        public void AddTrackerElement(IDamageZoneElement element, bool updateTrackingList)
        {
            _trackingElements.Add(element);
            // Links both ways. The tracked element puts this one on its disable list so that, when
            // it returns to the pool, it removes itself from this list.
            element.Intensity.SubscribeOnDisable(this);
            
            if (updateTrackingList)
            {
                UpdateIntensity();
            }
        }

        public void RemoveTrackerElement(IDamageZoneElement element, bool updateTrackingList)
        {
            _trackingElements.Remove(element);
            
            if (updateTrackingList)
            {
                UpdateIntensity();
            }
        }

        public void UpdateIntensity()
        {
            // Any tracker hides the FX (0); with none it is shown (1).
            _intensityTracking = _trackingElements.Count > 0 ? 0 : 1;
            
            UpdateResultIntensity();
        }

        public void SubscribeOnDisable(IDamageZoneElement element)
        {
            _subscribeOnDisable.Add(element);
        }
        
        public void SetColliderState(bool state)
        {
            elementCollider.enabled = state;
        }

        private void UpdateResultIntensity()
        {
            // Example: intensity 0.8 with 3 of 4 neighbors gives 0.6. Intensity 2 with 4 of 4
            // gives 2, which the clamp lowers to 1.
            _result = _intensity * _neighborCount / _maxNeighborCount;
            _result = Mathf.Clamp01(_result);

            foreach (var p in _properties)
            {
                p.SetIntensity(_result);
                p.SetVisibility(_intensityTracking);
            }
        }
    }
}
