/*
 * A model component with one observable sprite for image views.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentImage : ModelComponentBase
    {
        public NotifierProperty<Sprite> Img { get; } = new NotifierProperty<Sprite>();
    }
}
