/*
 * Searches upward from a transform through its parents for the nearest view controller whose
 * entity passes a filter, returning null once the root has been passed.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    internal static class ClientEntityUtil {
        private static readonly ILog Log = LogManager.CreateLog(nameof(ClientEntityUtil));
        
        public static ClientEntity FindViewEntityInParent(Transform view, Func<ClientEntity, bool> filter) {
            while (view != null) {
                var controller = view.GetComponent<IViewController>();
                if (controller != null) {
                    var entity = controller.Entity;
                    // A controller with no entity ends the whole search with an error log and
                    // null, instead of continuing to the ancestors.
                    if (entity == null) {
                        Log.Error($"ViewController without Entity (controller={controller.GetType().Name})");
                        return null;
                    }
                    if (filter(entity)) {
                        return entity;
                    }
                }
                view = view.parent;
            }
            return null;
        }
    }
}
