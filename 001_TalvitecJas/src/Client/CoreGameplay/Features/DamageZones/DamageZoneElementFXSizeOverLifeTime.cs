/*
 * FX property that uses the intensity to choose one sizeParams entry and sets its min and max
 * curves as the particle system's size over lifetime. The other hooks do nothing.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementFXSizeOverLifeTime : MonoBehaviour, IDamageZoneElementFXProperty
    {
        public ParticleSystem ps;
        public DamageZoneElementFXSizeOverLifeTimeParams[] sizeParams;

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
            
            var sizeOverLifeTime = ps.sizeOverLifetime;
            // Rounds intensity times the last index. With 2 entries, intensity below 0.5 picks the
            // first and 0.5 or above picks the second.
            var index = Mathf.RoundToInt(intensity * (sizeParams.Length-1));
            
            // The MinMaxCurve is copied, both curves are replaced, and the copy is assigned back
            // so the module takes effect.
            var size = sizeOverLifeTime.size;
            size.curveMin = sizeParams[index].curveMin;
            size.curveMax = sizeParams[index].curveMax;
            
            sizeOverLifeTime.size = size;
        }

        public void SetVisibility(float intensity) { }
    }
    
    [Serializable]
    public class DamageZoneElementFXSizeOverLifeTimeParams
    {
        public AnimationCurve curveMin;
        public AnimationCurve curveMax;
    }
}
