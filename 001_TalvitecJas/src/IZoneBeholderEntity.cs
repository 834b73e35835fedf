/*
 * Gives an entity a zone beholder component that holds a population number for each zone instance
 * id and a set of populated damage-zone units.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Zones;
using System.Collections.Generic;

public interface IZoneBeholderEntity
{
    ZoneBeholderComponent zoneBeholder { get; }
    bool hasZoneBeholder { get; }

    void AddZoneBeholder(Dictionary<ZoneInstanceId, int> newZonePopulation, HashSet<DamageZoneBeholderUnit> newPopulatedZones);
    void ReplaceZoneBeholder(Dictionary<ZoneInstanceId, int> newZonePopulation, HashSet<DamageZoneBeholderUnit> newPopulatedZones);
    void RemoveZoneBeholder();
}
