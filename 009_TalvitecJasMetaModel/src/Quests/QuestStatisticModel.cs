/*
 * Defines two serializable, field-only data classes for one player's statistics. They combine
 * string-keyed counters, a time dictionary, lists of DamageSource records and scalar totals with
 * win and draw flags. DamageSource pairs a character, weapon and ability id with an unsigned
 * value.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Quests
{
    /// <summary>
    /// Public mutable fields with no logic, so a serializer can fill them directly.
    /// </summary>
    [Serializable]
    public sealed class QuestStatisticModel
    {
        public string characterIdFromPlayerDropTeam;
        public string playerId;

        public List<DamageSource> kills;
        public Dictionary<string, uint> assists;
        public List<DamageSource> damage;
        public Dictionary<string, uint> beaconCaptured;
        public Dictionary<string, uint> beaconNeutralized;
        public List<DamageSource> beaconDefended;
        public Dictionary<string, float> abilityTime;
        public Dictionary<string, uint> abilityActivation;
        public uint healthRegen;
        public float gamePoints;
        public bool isWinner;
        public bool isDraw;
    }

    [Serializable]
    public sealed class DamageSource
    {
        public string character;
        public string weaponId;
        public string abilityId;
        public uint value;
    }
}
