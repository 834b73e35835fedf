/*
 * Owns one empty scene object, named AbilityGuidelines, that guideline views are placed under;
 * Initialize creates it and TearDown destroys it, so Parent is usable only between those calls.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities.Guidelines
{
    public class AbilityGuidelineParent : IInitializeSystem, ITearDownSystem
    {
        private GameObject _root;

        public Transform Parent => _root.transform;

        public void Initialize()
        {
            _root = new GameObject("AbilityGuidelines");
        }

        public void TearDown()
        {
            Object.Destroy(_root);
            
            _root = null;
        }
    }
}
