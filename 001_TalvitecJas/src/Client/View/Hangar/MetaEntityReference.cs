/*
 * Points from this object to a MetaViewEntity chosen in the inspector, exposed read-only.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class MetaEntityReference : MonoBehaviour
    {
        [SerializeField] private MetaViewEntity owner;
        
        public MetaViewEntity Owner => owner;
    }
}
