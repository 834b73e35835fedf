/*
 * View for a dropped wall shield that also acts as the entity's hit visualizer. Initialization
 * prepares the energy shield controller. Embedding registers the hit visualizer and starts the
 * enable curve. Detaching removes the visualizer, switches off the collider, picks a closing curve
 * and lets the shield finish animating before it is destroyed. Each hit moves a particle system to
 * the hit point and emits a burst there.
 */
using Talvitec.Jas.Client.VFX.EnergyShield;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class DropItemWallShieldViewController : ViewControllerBase, IViewControllerPart, IHitVisualizer, IHierarchyMountCallback
    {
        [SerializeField] private ParticleSystem hitParticle;
        [SerializeField] private EnergyShieldController shieldViewController;
        [SerializeField] private Collider shieldCollision;
        [SerializeField] private int emitCount = 1;

        public HitVisualizerKind visualizerKind;
        
        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
            shieldViewController.Init(false, contexts.client);
        }

        /// <summary>
        /// One particle system is shared by all hits, so it is moved to each hit position before
        /// emitting emitCount particles. The configured kind is returned to the caller.
        /// </summary>
        public HitVisualizerKind Visualize(HitViewData hit)
        {
            hitParticle.transform.position = hit.Position;
            hitParticle.Emit(emitCount);
            return visualizerKind;
        }

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddHitVisualizer(this);
            shieldViewController.ChangeCurveMode(EnergyShieldController.CurveToUse.Enable);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            // The collider is switched off first so the shield stops blocking while its closing
            // animation plays.
            entity.RemoveHitVisualizer();
            if (shieldCollision != null)
            {
                shieldCollision.enabled = false;
            }

            // Zero health selects the destruction curve, and any other value selects the disable
            // one.
            var isDead = Entity.health.value == 0;
            shieldViewController.ChangeCurveMode(isDead
                ? EnergyShieldController.CurveToUse.Destruct
                : EnergyShieldController.CurveToUse.Disable
            ); 
            // Runs after the curve is chosen, so the finishing animation uses the destroy or
            // disable curve.
            shieldViewController.FinishAnimationAndDestroy();
        }

        public void OnMounted(IHierarchyNode mountNode)
        {
            transform.position = mountNode.Transform.position;
        }
    }
}
