/*
 * Converts between the FactionType enum and Faction values in both directions and exposes every
 * declared FactionType. Only Bastion, Hermit and Empyreal map; any other value in either direction
 * throws NotImplementedException naming the unmapped faction.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Meta.Model;

namespace Talvitec.Jas.Shared.Model
{
    public static class FactionUtils
    {
        /// <summary>
        /// Filled once from Enum.GetValues, so it lists every declared FactionType, including any
        /// value with no mapping below.
        /// </summary>
        static readonly FactionType[] FactionsList = (FactionType[])Enum.GetValues(typeof(FactionType));
        public static IReadOnlyCollection<FactionType> AllFactions => FactionsList;

        public static Faction ToFaction(this FactionType faction)
        {
            switch (faction)
            {
                case FactionType.Bastion:
                    return Faction.Bastion;
                case FactionType.Hermit:
                    return Faction.Hermit;
                case FactionType.Empyreal:
                    return Faction.Empyreal;
                
                default:
                    throw new NotImplementedException($"{nameof(FactionUtils)}. Can't convert: {faction} faction");
            }
        }

        /// <summary>
        /// Matches with == against the three known Faction values, trying Bastion, Empyreal, then
        /// Hermit.
        /// </summary>
        public static FactionType ToFactionType(this Faction faction)
        {
            if (faction == Faction.Bastion) return FactionType.Bastion;
            if (faction == Faction.Empyreal) return FactionType.Empyreal;
            if (faction == Faction.Hermit) return FactionType.Hermit;

            throw new NotImplementedException($"{nameof(FactionUtils)}. Can't convert: {faction.Name} faction");
        }
    }
}
