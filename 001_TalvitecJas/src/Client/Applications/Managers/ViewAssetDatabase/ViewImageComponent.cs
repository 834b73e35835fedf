/*
 * Named view component holding one sprite set in the Inspector.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    public class ViewImageComponent : ViewDescriptionComponent
    {
        [SerializeField]
        private Sprite image;
        
        public Sprite Image => image;
    }
}
