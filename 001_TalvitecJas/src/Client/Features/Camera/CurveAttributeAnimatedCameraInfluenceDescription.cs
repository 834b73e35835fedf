/*
 * Inspector-set description for curve-animated attribute influences that exposes base and modified
 * attribute names and a priority. Both factory overloads build the same influence.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class CurveAttributeAnimatedCameraInfluenceDescription : BaseFloatCameraInfluenceDescription
    {
        [SerializeField]
        private string baseAttributeName;
        
        [SerializeField]
        private string modifyAttributeName;
        
        [SerializeField]
        private int priority;

        public int Priority => priority;
        
        public string ModifyAttributeName => modifyAttributeName;
        
        public string BaseAttributeName => baseAttributeName;

        public override ICameraInfluence CreateInfluence()
        {
            return new Attributes.CurveAttributeAnimatedCameraInfluence(this);
        }

        /// <summary>
        /// The parameters are unused; the result is the same as the parameterless overload.
        /// </summary>
        public override ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new Attributes.CurveAttributeAnimatedCameraInfluence(this);
        }
    }
}
