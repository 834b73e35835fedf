/*
 * FX property that uses the intensity to choose one sizeParams entry and writes that entry's min
 * and max sizes into the particle system's per-axis start size. The start, end and visibility
 * hooks do nothing.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementFX3DStartSize : MonoBehaviour, IDamageZoneElementFXProperty
    {
        public ParticleSystem ps;
        public DamageZoneElementFX3DStartSizeParams[] sizeParams;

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
            
            var mainModule = ps.main;
            // Maps 0..1 onto the array. With 5 entries, intensity 0.6 gives 2.4, which rounds to
            // index 2; 0 picks the first entry and 1 the last.
            var index = Mathf.RoundToInt(intensity * (sizeParams.Length-1));
            
            // MinMaxCurve is a struct, so each axis curve is copied, edited and assigned back to
            // the main module, which writes it through to the particle system.
            var startSize = mainModule.startSizeX;
            
            startSize.constantMin = sizeParams[index].minSize.x;
            startSize.constantMax = sizeParams[index].maxSize.x;
            
            mainModule.startSizeX = startSize;
            
            startSize = mainModule.startSizeY;
            
            startSize.constantMin = sizeParams[index].minSize.y;
            startSize.constantMax = sizeParams[index].maxSize.y;
            
            mainModule.startSizeY = startSize;
            
            startSize = mainModule.startSizeZ;
            
            startSize.constantMin = sizeParams[index].minSize.z;
            startSize.constantMax = sizeParams[index].maxSize.z;
            
            mainModule.startSizeZ = startSize;
        }

        public void SetVisibility(float intensity) { }
    }

    [Serializable]
    public class DamageZoneElementFX3DStartSizeParams
    {
        public Vector3 minSize;
        public Vector3 maxSize;
    }
}
