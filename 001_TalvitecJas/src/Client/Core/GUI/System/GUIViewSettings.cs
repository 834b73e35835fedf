/*
 * Unity component that exposes pool settings assigned in the inspector as a read-only property.
 */
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public class GUIViewSettings : MonoBehaviour
    {
        [SerializeField]
        PoolSettings _settings;

        public PoolSettings Settings => _settings;
    }
}
