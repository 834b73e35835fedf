/*
 * FX property that fades a float shader property on the particle renderer's material toward 1 when
 * visibility is positive and toward 0 when it is zero. It moves at separate per-second speeds in
 * each direction. OnInit resolves the property id and material once. OnStart reads the current
 * value as the starting point and registers a client process, and each process tick steps the
 * value. OnEnd removes and destroys the process entity.
 */
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementFXEnableFloatMaterial : MonoBehaviour, IDamageZoneElementFXProperty, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.DamageZoneElementFXEnableFloatMaterial");
        
        public ParticleSystem ps;
        public string propertyName;
        
        public float disableSpeed = 1f;
        public float enableSpeed = 1f;

        private Contexts _contexts;
        private ClientEntity _clientEntity;

        private int _propertyId;
        private Material _material;

        private float _currentValue;
        private float _targetValue;
        
        private void OnValidate()
        {
            if (ps == null)
            {
                ps = GetComponent<ParticleSystem>();
            }
        }

        public void OnInit(Contexts contexts)
        {
            _contexts = contexts;
            
            _propertyId = Shader.PropertyToID(propertyName);
            // Renderer.material returns an instance owned by this renderer, so the changes do not
            // reach other objects that share the original material.
            _material = ps.GetComponent<Renderer>().material;
        }
        
        public void OnStart()
        {
            _clientEntity = _contexts.client.CreateEntity();
            _clientEntity.AddProcess(ProcessName, this);

            // Current and target both start at the material's present value, so nothing changes
            // until SetVisibility sets a different target.
            _currentValue = GetOpacity();
            _targetValue = _currentValue;
        }

        public void OnEnd()
        {
            if (_clientEntity != null && _clientEntity.isEnabled)
            {
                if (_clientEntity.hasProcess)
                {
                    _clientEntity.RemoveProcess();
                }
                _clientEntity.Destroy();
            }
        }

        public void SetIntensity(float intensity) { }

        public void SetVisibility(float intensity)
        {
            // Only the sign matters; any positive visibility fades in fully.
            _targetValue = intensity > 0 ? 1 : 0;
        }

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            Execute(deltaTime);
            
            return ProcessState.Continue;
        }

        private void Execute(float deltaTime)
        {
            // Once the target is reached, ticks return early and stop writing the material.
            if (FloatUtils.AlmostEqual(_targetValue, _currentValue))
                return;
            
            // Fading down uses disableSpeed and fading up uses enableSpeed. With enableSpeed 2 and
            // a 0.1 s frame, the value rises by 0.2, and MoveTowards stops exactly at the target.
            var speed = _targetValue < _currentValue ? disableSpeed : enableSpeed;
            
            _currentValue = Mathf.MoveTowards(_currentValue, _targetValue, deltaTime * speed);
            
            ApplyOpacity(_currentValue);
        }
        
        private float GetOpacity()
        {
            return _material.GetFloat(_propertyId);
        }

        private void ApplyOpacity(float newOpacity)
        {
            _material.SetFloat(_propertyId, newOpacity);
        }
    }
}
