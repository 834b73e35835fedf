/*
 * FX property that switches particle emission on when intensity is above zero and off at zero. It
 * tracks the time since OnStart through a client process entity. When emission turns back on, the
 * system is restarted with its duration and start lifetimes shortened by that elapsed time. OnInit
 * captures the original values once; OnStart resets the timer and registers the process, and OnEnd
 * removes and destroys it.
 */
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementFXEnableEmission : MonoBehaviour, IDamageZoneElementFXProperty, IProcessHandler
    {
        private static readonly Symbol ProcessName = Symbol.ValueOf("Process.DamageZoneElementFXEnableEmission");
        
        public ParticleSystem ps;

        /// <summary>
        /// Captured in OnInit, which DamageZoneElement calls only once per component, so these stay
        /// the prefab's values even after SetIntensity has shortened the live ones.
        /// </summary>
        private float _savedDuration;
        private float _savedLifeTimeMin;
        private float _savedLifeTimeMax;
        
        private float _timer;
        
        private Contexts _contexts;
        private ClientEntity _clientEntity;
        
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
            
            var mainModule = ps.main;
            
            _savedDuration = mainModule.duration;
            _savedLifeTimeMin = mainModule.startLifetime.constantMin;
            _savedLifeTimeMax = mainModule.startLifetime.constantMax;
        }

        public void OnStart()
        {
            // Resets on every start, so the shortening after each reuse from the pool counts only
            // time since that start.
            _timer = 0;
            
            _clientEntity = _contexts.client.CreateEntity();
            _clientEntity.AddProcess(ProcessName, this);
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

        public void SetIntensity(float intensity)
        {
            if (ps == null)
            {
                return;
            }
            
            var emission = ps.emission;
            // Despite the name, this holds the emission state from before the change.
            var stateChanged = emission.enabled;
            emission.enabled = intensity > 0;
            
            // Restarts only on an off-to-on change; staying on or turning off leaves the running
            // system alone.
            if (!stateChanged && emission.enabled)
            {
                ps.Stop();

                var mainModule = ps.main;
                // Shortens from the saved values, not from the current ones, so repeated restarts
                // do not add up. A saved duration of 5 with a timer of 2 gives 3, and a saved
                // lifetime of 4 gives 2.
                mainModule.duration = _savedDuration - _timer;

                var lifeTimeConfig = mainModule.startLifetime;
                lifeTimeConfig.constantMin = _savedLifeTimeMin - _timer;
                lifeTimeConfig.constantMax = _savedLifeTimeMax - _timer;

                mainModule.startLifetime = lifeTimeConfig;
                
                ps.Play();
            }
        }

        public void SetVisibility(float intensity) { }

        public void Execute(float deltaTime)
        {
            _timer += deltaTime;
        }

        /// <summary>
        /// Always returns Continue, so the timer keeps running until OnEnd removes the process.
        /// </summary>
        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            Execute(deltaTime);
            
            return ProcessState.Continue;
        }
    }
}
