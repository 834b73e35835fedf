/*
 * A model component holding the observable start and end colors of a gradient.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentGradient : ModelComponentBase
    {
        public NotifierProperty<Color> StartColor { get; } = new NotifierProperty<Color>();
        public NotifierProperty<Color> EndColor { get; } = new NotifierProperty<Color>();
    }
}
