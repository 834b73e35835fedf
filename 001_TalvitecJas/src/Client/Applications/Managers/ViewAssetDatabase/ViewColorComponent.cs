/*
 * Named view component holding one color set in the Inspector.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ViewColorComponent : ViewDescriptionComponent
    {
        [SerializeField]
        private Color color;
        
        public Color Color => color;
    }
}
