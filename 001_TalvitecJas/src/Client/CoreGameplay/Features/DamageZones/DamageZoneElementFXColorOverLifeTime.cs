/*
 * FX property that uses the intensity to choose one colorParams gradient and sets it as the
 * particle system's color over lifetime. The other hooks do nothing.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementFXColorOverLifeTime : MonoBehaviour, IDamageZoneElementFXProperty
    {
        public ParticleSystem ps;
        public DamageZoneElementFXColorOverLifeTimeParams[] colorParams;

        private void OnValidate()
        {
            if (ps == null)
            {
                ps = GetComponent<ParticleSystem>();
            }
        }
        
        public void OnInit(Contexts contexts) { }

        public void OnStart() { }

        public void OnEnd() { }

        public void SetIntensity(float intensity)
        {
            if (ps == null)
            {
                return;
            }
            
            var colorOverLifetime = ps.colorOverLifetime;
            // Rounds intensity times the last index. With 3 gradients, intensity 0.3 gives 0.6,
            // which rounds to index 1.
            var index = Mathf.RoundToInt(intensity * (colorParams.Length-1));
            
            // The color is a struct copy, so the gradient is set on it and then assigned back to
            // the module.
            var color = colorOverLifetime.color;
            color.gradient = colorParams[index].gradient;
            
            colorOverLifetime.color = color;
        }

        public void SetVisibility(float intensity) { }
    }
    
    [Serializable]
    public class DamageZoneElementFXColorOverLifeTimeParams
    {
        public Gradient gradient;
    }
}
