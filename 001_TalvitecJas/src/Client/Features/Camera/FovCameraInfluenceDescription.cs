/*
 * Description that builds a field-of-view camera influence and exposes a serialized priority. Both
 * factory overloads produce the same influence.
 */
namespace Talvitec.Jas.Client.Features.Camera
{
    using Shared.CoreGameplay.Ecs.Features.Camera;
    using UnityEngine;

    public class FovCameraInfluenceDescription : BaseFloatCameraInfluenceDescription
    {
        [SerializeField]
        private int priority;
        public int Priority => priority;
        
        public override ICameraInfluence CreateInfluence()
        {
            return new Attributes.FovCameraInfluence(this);
        }
        
        /// <summary>
        /// The parameters are ignored; the result is the same as the parameterless overload.
        /// </summary>
        public override ICameraInfluence CreateInfluence(InfluenceParams data)
        {
            return new Attributes.FovCameraInfluence(this);
        }
    }
}
