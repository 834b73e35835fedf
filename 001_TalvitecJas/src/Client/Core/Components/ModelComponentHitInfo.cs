/*
 * Hit data kept per integer key (power, a timer and the source position) in an observable
 * dictionary, alongside a camera reference.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class HitInfo
    {
        public float power;
        public float timer;
        public Vector3 sourcePosition;
    }

    public class ModelComponentHitInfo : ModelComponentBase
    {
        public Camera camera;
        public NotifierDictionary<int, HitInfo> HitDict { get; } = new NotifierDictionary<int, HitInfo>();
    }
}
