/*
 * Immutable pair of a VFX name and a GameObject. HitClientVisualizeSystem passes it into a
 * VfxRequest as the fallback hit effect.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits
{
    public struct HitVisual
    {
        public readonly string HitVfx;
        public readonly GameObject HitObject;

        public HitVisual(string hitVfx, GameObject hitObject)
        {
            HitVfx = hitVfx;
            HitObject = hitObject;
        }
    }
}
