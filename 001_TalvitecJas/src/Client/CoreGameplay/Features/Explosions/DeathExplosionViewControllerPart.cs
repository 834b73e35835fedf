/*
 * Unity part that, when embedded into a client entity, adds a death-explosion component with the
 * explosion prefab's name and the timer, and removes it on detach. The _embedded flag links the
 * two calls, so detach removes only what a successful embed added.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using ILog = Talvitec.Jas.Shared.Logging.ILog;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Explosions
{
    public class DeathExplosionViewControllerPart : MonoBehaviour, IViewControllerPart
    {
        private static readonly ILog Log = LogManager.CreateLog<DeathExplosionViewControllerPart>();

        private const float DefaultTimer = 5f;

        public GameObject explosionPrefab;
        public float timer = DefaultTimer;

        private bool _embedded;

        /// <summary>
        /// Editor validation resets a zero or negative timer to DefaultTimer (5).
        /// </summary>
        private void OnValidate()
        {
            if (timer <= 0)
                timer = DefaultTimer;
        }
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            try
            {
                 entity.AddDeathExplosion(explosionPrefab.name, timer);
                _embedded = true;
            }
            catch (Exception e)
            {
                // A failed add, such as an unset prefab or a component already on the entity, is
                // logged and leaves the part unembedded.
                Log.Error(e, "Error on embed DeathExplosionViewControllerPart");
                _embedded = false;
            }
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            if (!_embedded)
                return;
            
            entity.RemoveDeathExplosion();
            _embedded = false;
        }
    }
}
