/*
 * Runs the Puskar activation life cycle on the server, but only while the game is in battle state.
 * Each frame it first tears down abilities deactivated in this frame (stopping their tick and
 * removing any auto-deactivate), then starts newly activated ones with a self-damage tick, an
 * auto-deactivate after the configured duration and the active flag. Finally, it applies self
 * damage to each ticking ability's living parent.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time;
using Vector3 = UnityEngine.Vector3;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Puskar
{
    public sealed class ServerPuskarAbilitySystem: Entitas.IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly Entitas.IGroup<ServerEntity> _activatedAbilitiesInThisFrame;
        private readonly Entitas.IGroup<ServerEntity> _deactivatedAbilitiesInThisFrame;
        private readonly Entitas.IGroup<ServerEntity> _applySelfDamage;
        
        public ServerPuskarAbilitySystem(Contexts contexts)
        {
            _contexts = contexts;
            _activatedAbilitiesInThisFrame = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.PuskarAbility, ServerMatcher.ActivatedInThisFrame));
            _deactivatedAbilitiesInThisFrame = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.PuskarAbility, ServerMatcher.DeactivatedInThisFrame));
            // Abilities that have a Ticks component this frame; ApplySelfDamage charges their
            // parent.
            _applySelfDamage = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.PuskarAbility, ServerMatcher.Ticks));
        }
        
        public void Execute()
        {
            if (!GameUtils.IsBattleState(_contexts))
                return;
            
            // Deactivation runs before activation, so an ability flagged both ways in one frame
            // ends the frame running, with a new tick and active flag.
            DeactivateAbilities();
            ActivateAbilities();
            ApplySelfDamage();
        }

        private void ActivateAbilities()
        {
            if (_activatedAbilitiesInThisFrame.count == 0)
                return;

            foreach (var ability in _activatedAbilitiesInThisFrame)
            {
                var spec = ability.puskarAbility;
                // The tick period is selfDamageTickTime, and the ticks it produces drive
                // ApplySelfDamage.
                ability.StartTick(spec.selfDamageTickTime.value);
                // Both arguments receive the configured duration.
                ability.AddAutoDeactivate(spec.duration.value, spec.duration.value);
                ability.isActive = true;
            }
        }

        private void DeactivateAbilities()
        {
            if (_deactivatedAbilitiesInThisFrame.count == 0)
                return;
            
            foreach (var ability in _deactivatedAbilitiesInThisFrame)
            {
                ability.StopTick();

                // The check guards removal, since Entitas throws when an entity lacks the
                // component being removed.
                if (ability.hasAutoDeactivate)
                {
                    ability.RemoveAutoDeactivate();
                }
            }
        }
        
        private void ApplySelfDamage()
        {
            if (_applySelfDamage.count == 0)
                return;
            
            var serverContext = _contexts.server;
            
            foreach (var ability in _applySelfDamage)
            {
                // The parent entity is the character that receives the self damage; its
                // entityIdentity becomes the target below.
                var owner = serverContext.GetEntityWithEntityIdentity(ability.parent.Value);
                
                // A dead parent takes no further self damage.
                if (owner.hasDead)
                    continue;
                    
                // Damage is scaled by ticks.count and dealt as a single hit: 40 per tick with
                // ticks.count 3 gives 120.
                var amount = ability.puskarAbility.selfDamageAmountPerTick.value * ability.ticks.count;
                
                DamageUtils.DoDamage(_contexts, 
                    sourceActorId: ability.ownerId.Value,
                    sourceId: ability.parent.Value,
                    targetId: owner.entityIdentity.value, 
                    DamageKind.Kinetic, 
                    isEffect: false, 
                    hitsCount: 1, 
                    damageAmount: (uint)amount);
            }
        }
    }
}
