/*
 * ScriptableObject with watch-camera tuning values, which Attributes() exposes as named
 * FloatAttribute entries. defaultVerticalPosition is not among the exported attributes.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public class WatchCharacterCameraSettings : ScriptableObject
    {
        public float cameraDistance = -12;

        [Tooltip("Дефолтное положение позиции камеры по вертикали. Значение задается о 0 до 1, где 0 - самая нижняя часть, 1 - самая высокая")]
        public float defaultVerticalPosition = 0.65f;
        public float fov = 40;

        public float lookAtAdditionalDistance = 10;

        public float lookAtAdditionalYHigh = 1;

        public float lookAtHighScrolling = -2;

        public float verticalHeight = 10;

        public float verticalOffset = 1;

        /// <summary>
        /// Yields 13 attributes in a fixed order. Six fields appear twice, once under a "base" name
        /// and once under the plain name, both starting from the same field value; fov appears
        /// once. Being an iterator, each enumeration reads the fields again at that moment, so
        /// asset edits show up on the next pass.
        /// </summary>
        public IEnumerable<IAttribute> Attributes()
        {
            yield return new FloatAttribute("verticalHeight", verticalHeight);
            yield return new FloatAttribute("baseVerticalHeight", verticalHeight);
            
            yield return new FloatAttribute("baseVerticalOffset", verticalOffset);
            yield return new FloatAttribute("verticalOffset", verticalOffset);

            yield return new FloatAttribute("baseLookAtAdditionalDistance", lookAtAdditionalDistance);
            yield return new FloatAttribute("lookAtAdditionalDistance", lookAtAdditionalDistance);

            yield return new FloatAttribute("baseLookAtAdditionalYHigh", lookAtAdditionalYHigh);
            yield return new FloatAttribute("lookAtAdditionalYHigh", lookAtAdditionalYHigh);

            yield return new FloatAttribute("baseCameraDistance", cameraDistance);
            yield return new FloatAttribute("cameraDistance", cameraDistance);

            yield return new FloatAttribute("baseLookAtHighScrolling", lookAtHighScrolling);
            yield return new FloatAttribute("lookAtHighScrolling", lookAtHighScrolling);
            
            yield return new FloatAttribute("fov", fov);
        }
    }
}
