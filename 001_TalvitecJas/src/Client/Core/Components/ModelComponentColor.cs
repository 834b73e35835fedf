/*
 * A model component exposing one observable color value for views to bind to.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentColor : ModelComponentBase
    {
        public NotifierProperty<Color> Value { get; } = new NotifierProperty<Color>();
    }
}
