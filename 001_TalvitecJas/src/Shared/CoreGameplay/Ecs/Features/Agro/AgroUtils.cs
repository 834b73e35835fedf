/*
 * Keeps agro between pairs of server entities as a sliding window of time slices. AddAgro finds or
 * creates one replicated agro entity per victim and source pair, then adds the amount to that pair
 * total, to the victim's self total, and to the newest slice. RemoveObsoleteAgro takes slices
 * older than the window out of both totals. It destroys the agro entity when its owner is gone or
 * its total reaches zero.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
    using System.Collections.Generic;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;

    public static class AgroUtils
    {
        public static void AddAgro(this ServerEntity victim, Contexts contexts, CcgEntityId sourceId, int agroAmount, float now)
        {
            var agroDescription = victim.agroDescription;
            
            // The key is the victim and source pair, and the victim becomes the owner of the agro
            // entity.
            var agroId = new AgroId(victim.entityIdentity.value, sourceId);
            var agroEntity = contexts.server.GetEntityWithAgroId(agroId);
            if (agroEntity == null)
            {
                agroEntity = contexts.server.CreateEntity();
                agroEntity.AddAgro(agroId, agroId.ownerId, 0);
                agroEntity.AddReplication<AgroComponent>(ReplicationKind.Private);
            }
            
            var victimSelfAgro = victim.GetOrAdd<AgroSelfComponent>(v => v.amount.value = 0);
            
            var agroComponent = agroEntity.agro;
            var agroWindowComponent = agroEntity.GetOrAdd<AgroWindowComponent>(v =>
            {
                if (v.agro == null)
                {
                    v.agro = new LinkedList<AgroTimeSlice>();
                }
                v.agro.Clear();
            });
            
            AddAgro(victimSelfAgro, agroDescription, agroComponent, agroWindowComponent, agroAmount, now);
        }

        private static void AddAgro(AgroSelfComponent selfAgro, AgroDescriptionComponent agroDescription, AgroComponent agroComponent, AgroWindowComponent argoWindowComponent, int agroAmount, float now)
        {
            // Slice width in ms is the window size divided by the number of sections, which must
            // come to at least 1 ms. Example: 5 s over 10 sections gives 500 ms, and now = 12.3 s
            // gives stamp 12300 / 500 = 24.
            var timeSliceMs = (int)(agroDescription.agroWindowSizeSeconds.value / agroDescription.agroWindowSections.value * 1000);
            var timeStamp = (int)(now * 1000) / timeSliceMs;
            
            selfAgro.amount.value += agroAmount;
            agroComponent.amount += agroAmount;
            var agro = argoWindowComponent.agro;
            // An amount in the same stamp as the last slice is merged into it. Otherwise a new
            // slice is appended, which keeps stamps ascending as long as now never goes backwards.
            if (agro.Count == 0)
            {
                agro.AddLast(new AgroTimeSlice(timeStamp, agroAmount));
                return;
            }

            var agroTimeSlice = agro.Last.Value;
            if (agroTimeSlice.TimeStamp != timeStamp)
            {
                agro.AddLast(new AgroTimeSlice(timeStamp, agroAmount));
                return;
            }

            agroTimeSlice.Argo += agroAmount;
        }

        public static void RemoveObsoleteAgro(this ServerEntity entity, Contexts contexts, float now)
        {
            var agroComponent = entity.agro;
            // Without its owner the pair has no victim left, so the agro entity is destroyed.
            var ownerEntity = contexts.server.GetEntityWithEntityIdentity(agroComponent.id.ownerId);
            if (ownerEntity == null)
            {
                entity.Destroy();
                return;
            }
            
            var ownerSelfAgro = ownerEntity.GetOrAdd<AgroSelfComponent>(v =>
            {
                v.amount.value = 0;
            });
            
            var agroDescription = ownerEntity.agroDescription;
            var agroWindowComponent = entity.GetOrAdd<AgroWindowComponent>(v =>
            {
                if (v.agro == null)
                {
                    v.agro = new LinkedList<AgroTimeSlice>();
                }
                v.agro.Clear();
            });
            
            RemoveObsoleteAgro(ownerSelfAgro, agroDescription, agroComponent, agroWindowComponent, now);
            
            // Reached once every slice has expired or the amounts have cancelled out, which ends
            // the pair.
            if (agroComponent.amount == 0)
            {
                entity.Destroy();
            }
        }


        private static void RemoveObsoleteAgro(AgroSelfComponent selfAgro, AgroDescriptionComponent agroDescription, AgroComponent agroComponent, AgroWindowComponent argoWindowComponent, float now)
        {
            var slicePeriodMs = (int)(agroDescription.agroWindowSizeSeconds.value / agroDescription.agroWindowSections.value * 1000);
            
            // Oldest stamp kept is (now_ms − width × sections) / width. Example: width 500, 10
            // sections, now 12.3 s gives (12300 − 5000) / 500 = 14, so slices stamped below 14 are
            // dropped.
            var minimalTimeStamp = (((int)(now * 1000) - slicePeriodMs * agroDescription.agroWindowSections.value) / slicePeriodMs);
            var agro = argoWindowComponent.agro;

            while (agro.Count > 0)
            {
                var firstTimeSlice = agro.First.Value;
                if (firstTimeSlice.TimeStamp >= minimalTimeStamp)
                {
                    return;
                }
                
                // An expired amount leaves both the owner's self total and the pair total, which
                // keeps the two in step with the window.
                selfAgro.amount.value -= firstTimeSlice.Argo;
                agroComponent.amount -= firstTimeSlice.Argo;
                agro.RemoveFirst();
            }
        }
    }
}
