/*
 * Advances one damage-over-time effect each frame. Elapsed time builds up in tick, and each full
 * tickDuration deals poison equal to the smaller of damagePerTick and the remaining damage. Each
 * hit is credited to the hermit passive of the source actor's last spawned character. The process
 * ends when damageToDeal reaches zero, the battle ends, or the victim is gone or dead.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.AnnihilationPerk;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot
{
    public class HermitDotEffectProcess : IProcessHandler
    {
        private static readonly ILog Log = LogManager.CreateLog<HermitDotEffectProcess>();

        public static readonly Symbol ProcessName = Symbol.ValueOf("Process." + nameof(HermitDotEffectProcess));
        public static readonly HermitDotEffectProcess Instance = new HermitDotEffectProcess();

        public ProcessState Handle(Contexts contexts, Entitas.IEntity process, float deltaTime)
        {
            if (!GameUtils.IsBattleState(contexts))
            {
                return ProcessState.Terminate;
            }

            ServerContext server = contexts.server;
            HermitDotEffect dotEffect = ((ServerEntity)process).hermitDotEffect;
            CcgEntityId victimId = dotEffect.victimId;

            ServerEntity victimEntity = server.GetEntityWithEntityIdentity(victimId);
            
            if (victimEntity == null || victimEntity.hasDead)
            {
                return ProcessState.Terminate;
            }
            
            dotEffect.tick += deltaTime;

            // The loop handles every whole tick in this frame: with a 1 second tick and 2.5
            // seconds elapsed, two hits land and 0.5 carries over.
            while (dotEffect.tick >= dotEffect.tickDuration)
            {
                dotEffect.tick -= dotEffect.tickDuration;
                // Clamping to the remainder makes the last hit smaller: 75 total at 7 per tick
                // gives ten hits of 7 and a final hit of 5.
                uint dotDamage = System.Math.Min(dotEffect.damageToDeal, dotEffect.damagePerTick);

                // Zero means nothing is left, so the loop stops instead of consuming the remaining
                // ticks.
                if (dotDamage <= 0)
                {
                    break;
                }

                dotEffect.damageToDeal -= dotDamage;

                // The actor is looked up only to attribute the damage in statistics.
                ServerEntity sourceActorEntity = contexts.server.GetEntityWithActor(dotEffect.sourceActorId);
                DamageUtils.DoDamage(
                    contexts,
                    dotEffect.sourceActorId,
                    dotEffect.sourceId,
                    dotEffect.victimId,
                    DamageKind.Poison,
                    true,
                    1,
                    dotDamage,
                    Statistics.DamageSourceInfo.Ability(sourceActorEntity.lastSpawnedCharacter.characterMetaId, Abilities.Passive.HermitDot));
            }

            // Continue keeps the process for the next frame; Terminate ends it once the whole
            // total has been dealt.
            if (dotEffect.damageToDeal != 0)
            {
                return ProcessState.Continue;
            }

            return ProcessState.Terminate;
        }
    }
}
