/*
 * Model holding one observable Vector3 value.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentVector3 : ModelComponentBase
    {
        public NotifierProperty<Vector3> Value { get; } = new NotifierProperty<Vector3>();
    }
}
