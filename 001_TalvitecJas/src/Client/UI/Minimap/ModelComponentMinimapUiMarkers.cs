/*
 * Model component with one notifier property that carries a pair of 2D vectors for minimap
 * markers.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class ModelComponentMinimapUiMarkers : ModelComponentBase
    {
        public readonly NotifierProperty<Tuple<Vector2, Vector2>> Markers = new NotifierProperty<Tuple<Vector2, Vector2>>();
    }
}
