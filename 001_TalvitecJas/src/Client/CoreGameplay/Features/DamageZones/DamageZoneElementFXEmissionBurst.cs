/*
 * FX property that rescales one emission burst of the particle system by intensity. The burst
 * counts are blended linearly between startParams and endParams, while the repeat interval is
 * blended through an editable curve. The other hooks do nothing.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DamageZones
{
    public class DamageZoneElementFXEmissionBurst : MonoBehaviour, IDamageZoneElementFXProperty
    {
        public ParticleSystem ps;
        public int burstIndex;
        public DamageZoneElementFXEmissionBurstParams startParams;
        public DamageZoneElementFXEmissionBurstParams endParams;
        public AnimationCurve curve = AnimationCurve.Linear(0,0,1,1);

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
            
            var emission = ps.emission;
            
            var burst = emission.GetBurst(burstIndex);
            
            // Linear blend with rounding. A countMin of 2 at start and 10 at end gives 6 at
            // intensity 0.5.
            burst.minCount = (short) Mathf.RoundToInt(Mathf.Lerp(startParams.countMin , endParams.countMin, intensity));
            burst.maxCount = (short) Mathf.RoundToInt(Mathf.Lerp(startParams.countMax , endParams.countMax, intensity));
            // Only the interval goes through the curve; the default linear 0→1 curve makes it
            // behave like the counts.
            burst.repeatInterval = Mathf.Lerp(startParams.interval , endParams.interval, curve.Evaluate(intensity));

            // The burst is a struct copy, so it must be written back at the same index to take
            // effect.
            emission.SetBurst(burstIndex, burst);
        }

        public void SetVisibility(float intensity) { }
    }

    [Serializable]
    public class DamageZoneElementFXEmissionBurstParams
    {
        public short countMin;
        public short countMax;
        public float interval;
    }
}
