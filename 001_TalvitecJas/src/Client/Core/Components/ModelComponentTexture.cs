/*
 * Model holding one observable Texture image.
 */
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentTexture : ModelComponentBase
    {
        public NotifierProperty<Texture> Img { get; } = new NotifierProperty<Texture>();
    }
}
