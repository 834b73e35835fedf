/*
 * Editor-placed death zone that draws a box or cylinder gizmo and, when meta objects are built,
 * adds one death-zone meta entity with its position, size, shape, start state and string id. The
 * id is either the GameObject's name or its full hierarchy path, computed on first use and then
 * cached. An id that already has a death-zone entity in the meta context is logged as an error and
 * skipped, so only the first zone with that id is registered.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.DeathZone
{
    public class DeathZoneUnityDefinition : MonoBehaviour, IMetaRootDescriptionProvider
    {
        private static readonly ILog Log = LogManager.CreateLog<DeathZoneUnityDefinition>();

        [SerializeField] private Vector3 size = Vector3.one;
        [SerializeField] private DeathZoneComponent.Type type;
        [SerializeField] private bool activeAtStart;
        /// <summary>
        /// Turn this on when sibling zones share a name; the path id tells them apart.
        /// </summary>
        [SerializeField] private bool idFromPath;

        private Contexts _contexts;
        
        private string _id;
        /// <summary>
        /// Cached after the first read, so renaming or moving the object later does not change the
        /// id.
        /// </summary>
        public string Id => _id ?? (_id = GenerateId());
        
        private void OnDrawGizmos()
        {
            var position = transform.position;
            
            switch (type)
            {
                case DeathZoneComponent.Type.Box:
                    DebugUtils.DrawBoxGizmo(position, size, Color.red);
                break;
                case DeathZoneComponent.Type.Cylinder:
                    DebugUtils.DrawCapsule(position, size, Color.red);
                break;
                // A shape value other than Box or Cylinder throws while gizmos are drawn.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider)
        {
            var id = Id;
            // Duplicates are not created: the error is logged and the method returns before any
            // entity is made.
            if (metaContext.GetEntitiesWithDeathZone(id).Count > 0)
            {
                Log.Error($"Found duplicate deathzone gameobject name {id}. Each deathzone should have unique gameobject name");
                return;
            }
            
            var metaEntity = metaContext.CreateEntity();
            metaEntity.AddMetaId(metaIdProvider.Next());
            metaEntity.AddDeathZone(transform.position, size, type, activeAtStart, id);
        }

        private string GenerateId()
        {
            if (!idFromPath)
            {
                return gameObject.name;
            }

            return GetObjectPath();
        }

        /// <summary>
        /// Walks from this transform up to the root, prepending each name and a separator. A zone
        /// named Zone under Zones under the root Level gives "Level/Zones/Zone".
        /// </summary>
        private string GetObjectPath()
        {
            var id = new System.Text.StringBuilder();
            
            var parent = transform;
            while (parent != null)
            {
                if (id.Length > 0)
                {
                    id.Insert(0, "/");
                }
            
                id.Insert(0, parent.gameObject.name);

                parent = parent.parent;
            }

            return id.ToString();
        }
    }
}
