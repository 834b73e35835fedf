/*
 * Serializable entry that links one UI layer to its draw order and root Transform.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.System.GUIVisualiser
{
    [Serializable]
    public class DrowOrderSettings
    {
        public UILayers layer;
        public int order;
        public Transform root;
    }
}
