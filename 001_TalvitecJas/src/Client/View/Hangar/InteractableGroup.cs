/*
 * Picks the hangar entity under the mouse cursor by casting a ray from the meta camera against one
 * physics layer. It then checks the tags of the entity that owns the nearest hit. Each group is
 * built for one layer name, and GetSelectedEntity reports whether the nearest hit belongs to an
 * entity that carries the requested tag.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.Features.Camera;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class InteractableGroup
    {
        [Inject]
        private IMetaCameraManager _cameraManager;

        private readonly int _castMask;

        private const float CastDistance = 1000f;

        /// <summary>
        /// Reused buffer for RaycastNonAlloc, so hits beyond ten are not reported.
        /// </summary>
        private readonly RaycastHit[] _hitsArray = new RaycastHit[10];

        public InteractableGroup(string castLayer)
        {
            _castMask = LayerMask.GetMask(castLayer);
        }

        private RaycastHit GetNearHit(int hitsCount, RaycastHit[] hits)
        {
            var hit = new RaycastHit();
            float currentDistance = float.MaxValue;

            // RaycastNonAlloc does not sort its results, so the smallest distance is searched for.
            // On a tie, the earlier hit is kept.
            for (int i = 0; i < hitsCount; i++)
            {
                RaycastHit h = hits[i];

                if (currentDistance > h.distance)
                {
                    hit = h;
                    currentDistance = h.distance;
                }
            }

            return hit;
        }

        public bool GetSelectedEntity(string tag, out RaycastHit hit, out MetaViewEntity entity)
        {
            hit = new RaycastHit();
            entity = null;

            Ray ray = _cameraManager.Camera.Camera.ScreenPointToRay(Input.mousePosition);

            int targetsCount = Physics.RaycastNonAlloc(ray, _hitsArray, CastDistance, _castMask);

            if (targetsCount == 0)
            {
                return false;
            }

            hit = GetNearHit(targetsCount, _hitsArray);

            var entityReference = hit.collider.GetComponent<MetaEntityReference>();

            if (entityReference == null)
            {
                return false;
            }

            entity = entityReference.Owner;

            // A reference without an owner throws instead of returning false.
            if (entity == null)
            {
                throw new Exception($"{this}. Owner entity null. " +
                                    $"Hit gameObject: {hit.collider.gameObject}");
            }

            var tagsContainer = entity.GetComponent<TagsContainer>();

            if (tagsContainer == null)
            {
                return false;
            }

            return tagsContainer.tags.Contains(tag);
        }
    }
}
