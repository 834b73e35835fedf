/*
 * Drives the client view of an energy shield ability: it tints the shield by whether its owner is
 * on the local player's team, plays the shield's enable, disable or break curves, toggles its
 * collider and spawns hit particles. InitializeView must run first so the shield controller gets
 * its enemy flag and client context. SetActive then switches the curve mode and the collider
 * together, and records the state that IsActive reports. When embedded into an entity it registers
 * itself as that entity's hit visualizer, and it removes itself on detach.
 */
using UnityEngine;
using Talvitec.Jas.Client.VFX.EnergyShield;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Abilities
{
    public class AbilityEnergyShieldController : ViewControllerBase, IViewControllerPart, IHitVisualizer, IHierarchyMountCallback
    {
        [SerializeField] private ParticleSystem hitParticle;
        [SerializeField] private int emitCount = 1;
        [SerializeField] EnergyShieldController shieldViewController;
        [SerializeField] private Collider shieldCollision;

        public HitVisualizerKind visualizerKind;
        
        private bool _isActive;

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);

            // Shields with no owner skip Init entirely, so the shield controller never receives an
            // enemy flag or client context.
            if (!entity.hasOwnerId)
            {
                return;
            }

            var ownerActorId = entity.ownerId.Value;
            var localPlayerActorId = contexts.client.localPlayer.Id;
            // GetTeam gives -1 for a missing entity or a missing team, so if both sides lack a
            // team they compare equal and the shield counts as friendly.
            var isEnemy = GetTeam(ownerActorId) != GetTeam(localPlayerActorId);
            
            shieldViewController.Init(isEnemy, this.Contexts.client);
        }

        private int GetTeam(CcgActorId actorId)
        {
            var serverEntity = this.Contexts.server.GetEntityWithActor(actorId);

            if (serverEntity == null)
            {
                return -1;
            }

            if (!serverEntity.hasTeam)
            {
                return -1;
            }

            return serverEntity.team.value.Id;
        }

        public HitVisualizerKind Visualize(HitViewData hit)
        {
            // The one hit particle system is moved to each hit and emits emitCount particles
            // there, so all hits share a single emitter.
            hitParticle.transform.position = hit.Position;
            hitParticle.Emit(emitCount);

            return visualizerKind;
        }

        public override void SetActive(bool state)
        {
            if (state)
            {
                shieldViewController.ChangeCurveMode(EnergyShieldController.CurveToUse.Enable);
            }
            else
            {
                // A deactivation counts as a break when the owning entity has zero health or is
                // marked destroyed or dead; otherwise the shield fades with the Disable curve.
                var isShieldBreak = Entity.health.value == 0U || Entity.hasDestroy || Entity.hasDead;
                var mode = isShieldBreak ? EnergyShieldController.CurveToUse.Destruct : EnergyShieldController.CurveToUse.Disable;
                shieldViewController.ChangeCurveMode(mode);
            }
            
            // The collider follows the visual state, so a hidden shield no longer takes hits.
            shieldCollision.enabled = state;
            _isActive = state;
        }

        public override bool IsActive => _isActive;
        
        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddHitVisualizer(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveHitVisualizer();
        }

        private void OnValidate()
        {
            if (shieldViewController == null)
            {
                UnityEngine.Debug.LogError("shieldViewController is null");
            }

            if (hitParticle == null)
            {
                UnityEngine.Debug.LogError("hitParticle is null");
            }

            if (shieldCollision == null)
            {
                UnityEngine.Debug.LogError("shieldCollision is null");
            }
        }

        public void OnMounted(IHierarchyNode mountNode)
        {
            // Only the position is copied from the mount node; rotation and parenting are left as
            // they are.
            transform.position = mountNode.Transform.position;
        }
    }
}
