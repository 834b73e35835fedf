/*
 * Private-replicated component that groups hits by ClientHitKey in a dictionary of HitsHolder
 * values. Each holder keeps its key, a weapon meta id, a status, a waiting-for-client flag, a
 * running damage total and a list of timed hit entries, each with an amount and a target.
 */
using System;
using System.Collections.Generic;
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.HermitDot;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Component(Cache = true)]
    [Constructor(nameof(HitsAccumulatorComponent.Hits))]
    [Replicate("Private")]
    public class HitsAccumulatorComponent
    {
        public Dictionary<ClientHitKey, HitsHolder> Hits;

        /// <summary>
        /// HitsHolder is a struct, so reading it from the dictionary yields a copy. Changes to its
        /// fields persist only when the holder is stored back under its key.
        /// </summary>
        [Serializable]
        public struct HitsHolder
        {
            public ClientHitKey HitKey;
            public uint WeaponMetaId;
            public ClientHit DamageOrderByTime;
            public bool WaitingForClientResponse;
            public IndexState Status;
            public uint TotalAccumulatedDamage;
            /// <summary>
            /// The list inside the struct is a reference, so adding entries through a copied holder
            /// still changes the shared list.
            /// </summary>
            public List<AccumulatedHitData> Hits;
        }

        [Serializable]
        public struct AccumulatedHitData
        {
            public float Time;
            public ClientHit Damage;
            public uint Amount;
            public TargetHit Target;
        }
    }
}
