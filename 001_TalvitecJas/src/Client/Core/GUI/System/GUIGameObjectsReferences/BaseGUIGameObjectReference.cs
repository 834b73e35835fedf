/*
 * Scene component that maps each UI layer to a draw order and a root Transform through a
 * serialized settings list, and exposes the UI camera; both lookups scan the list in order and use
 * the first entry whose layer matches.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System.GUIVisualiser;
using UnityEngine;


namespace Talvitec.Jas.Client.Core.GUI.System.GUIGameObjectsReferences
{
    public abstract class BaseGUIGameObjectReference : MonoBehaviour
    {
        [SerializeField] protected List<DrowOrderSettings> _orderSettings;
        [SerializeField] protected Camera _uiCamera;
        
        public Camera UiCamera => _uiCamera;

        /// <summary>
        /// Falls back to 0 when no entry matches the layer, so an unconfigured layer draws at order
        /// 0.
        /// </summary>
        public int GetDrowOrder(UILayers layer)
        {
            var result = 0;
            foreach (var drowOrder in _orderSettings)
            {
                if (drowOrder.layer == layer)
                {
                    result = drowOrder.order;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when no entry matches, so a caller that parents objects to the result must
        /// handle a missing layer.
        /// </summary>
        public Transform GetRoot(UILayers layer)
        {
            foreach (var drowOrder in _orderSettings)
            {
                if (drowOrder.layer == layer)
                {
                    return drowOrder.root;
                }
            }

            return null;
        }
    }
}
