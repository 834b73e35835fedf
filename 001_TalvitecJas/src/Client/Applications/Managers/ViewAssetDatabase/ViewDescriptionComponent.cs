/*
 * Base class for named view components; Id is the key an entity uses to find the component.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public abstract class ViewDescriptionComponent : MonoBehaviour
    {
        [SerializeField]
        private string id;
        
        public string Id => id;
    }
}
