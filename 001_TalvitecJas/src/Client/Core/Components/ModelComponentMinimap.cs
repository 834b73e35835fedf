/*
 * Model holding an observable 2D minimap position, created with the ValueChange dispatch mode.
 */
using UnityEngine;
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentMinimap : ModelComponentBase
    {
        public NotifierProperty<Vector2> Position { get; } =
            new NotifierProperty<Vector2>(TypeDispatchEventMode.ValueChange);
    }
}
