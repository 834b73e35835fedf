/*
 * Runs once at initialization. It finds every active zone component in the loaded scenes and
 * creates a client entity for each. Zones with no collider or no force direction are logged and
 * skipped, so the force system can use both without null checks.
 */
using Entitas;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone
{
    public class TravolatorZoneLoadSystem : IInitializeSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<TravolatorZoneLoadSystem>();
		
        private readonly Contexts _contexts;

        public TravolatorZoneLoadSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Initialize()
        {
            var views = Object.FindObjectsOfType<global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone.TravolatorZone>();
            // With no zones, no entities are made, and the force system returns early every frame.
            if (views.IsNullOrEmpty())
            {
                return;
            }
            
            var context = _contexts.client;
            foreach (var view in views)
            {
                
                // Unity's overloaded null check also catches references to objects that have been
                // destroyed.
                if (view.bounds == null)
                {
                    Log.Error("TravolatorZone without bounds: " + view.name);
                    continue;
                }

                if (view.forceDirection == null)
                {
                    Log.Error("TravolatorZone without force direction: " + view.name);
                    continue;
                }
                
                // Each valid zone gets its own entity that holds only the zone reference.
                context.CreateEntity().AddTravolatorZone(view);
            }
        }
    }
}
