/*
 * Model holding an observable Transform target, either created with ValueChange dispatch or shared
 * from a property passed in. A viewport-mover variant adds a Camera field.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentTransform : ModelComponentBase
    {
        public NotifierProperty<Transform> Target { get; }

        public ModelComponentTransform()
        {
            Target = new NotifierProperty<Transform>(TypeDispatchEventMode.ValueChange);
        }

        public ModelComponentTransform(NotifierProperty<Transform> property)
        {
            // The given property object itself is stored, so components built from one property
            // share it.
            Target = property;
        }
    }

    public class ModelComponentViewportMover : ModelComponentTransform
    {
        public Camera camera;
    }
}
