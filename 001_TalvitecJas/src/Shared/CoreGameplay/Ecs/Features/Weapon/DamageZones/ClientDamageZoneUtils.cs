/*
 * Builds client damage zone entities from meta data and defines that meta data at load time.
 * CreateDamageZoneFromMeta first looks up the group id that the weapon's server-side map assigns
 * to the link's asset name. It then finds the meta entities registered under the same link and
 * spawns a zone from the first one that has both a description and a generator. The new zone
 * entity takes the weapon's owner and identity, the generator's asset and lifetime, and copies of
 * both meta components. It also keeps a reference to the group id. DefineDamageZone is the
 * load-time side: it creates a meta entity tagged with the link that creation later searches by.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.DamageZones
{
    public static class ClientDamageZoneUtils
    {
        private static readonly ILog Log = LogManager.CreateLog(nameof(ClientDamageZoneUtils));

        public static bool CreateDamageZoneFromMeta(Contexts contexts,
                                                    ClientEntity weapon,
                                                    MetaSourceLink metaSourceLink,
                                                    Vector3 position)
        {
            // Without a group id from the weapon's map no zone is created. The hit tracker then
            // falls back to another link.
            if (!FindDamageZoneGroupId(contexts, weapon, metaSourceLink, out DamageZoneGroupId damageZoneGroupId))
                return false;
            
            HashSet<MetaEntity> metaEntities = contexts.meta.GetEntitiesWithMetaSourceLink(metaSourceLink);
            // An empty set means DefineDamageZone was never called for this link.
            if (metaEntities.Count == 0)
                return false;

            foreach (MetaEntity metaEntity in metaEntities)
            {
                bool hasDamageZoneDescription = metaEntity.hasDamageZoneDescription;
                bool hasDamageZoneGenerator = metaEntity.hasDamageZoneGenerator;
                // A meta entry that lacks either component is logged and skipped, and the loop
                // moves on to the next entry.
                if (!hasDamageZoneDescription || !hasDamageZoneGenerator)
                {
                    Log.Error("Damage zone group without one of required component (" +
                              $"description={hasDamageZoneDescription}," +
                              $"generator={hasDamageZoneGenerator})");
                    continue;
                }

                CreateDamageZone(contexts,
                                 weapon,
                                 position,
                                 damageZoneGroupId,
                                 metaEntity.damageZoneDescription,
                                 metaEntity.damageZoneGenerator);
                // Only the first complete entry spawns a zone. HashSet order is not defined, so if
                // several entries are complete, which one is used is not fixed.
                return true;
            }

            // Reached when every entry under the link was incomplete.
            return false;
        }

        private static bool FindDamageZoneGroupId(Contexts contexts,
                                                  ClientEntity weapon,
                                                  MetaSourceLink metaSourceLink,
                                                  out DamageZoneGroupId outDamageZoneGroupId)
        {
            // The group map lives on the server-context copy of the weapon. That copy is found
            // through the same entity identity as the client weapon.
            ServerEntity weaponOnServer = contexts.server.GetEntityWithEntityIdentity(weapon.entityIdentity.value);
            if (weaponOnServer == null)
            {
                outDamageZoneGroupId = default;
                return false;
            }

            if (!weaponOnServer.hasDamageZoneGroupsMap)
            {
                outDamageZoneGroupId = default;
                return false;
            }

            List<(string, DamageZoneGroupId)> groups = weaponOnServer.damageZoneGroupsMap.zones;
            if (groups.Count == 0)
            {
                outDamageZoneGroupId = default;
                return false;
            }

            // Linear search in which the first entry whose name matches wins.
            // string.Equals(string) is an ordinal, case-sensitive comparison, so the names must
            // match exactly.
            foreach ((string assetName, DamageZoneGroupId groupId) in groups)
            {
                if (assetName.Equals(metaSourceLink.AssetName))
                {
                    outDamageZoneGroupId = groupId;
                    return true;
                }
            }

            outDamageZoneGroupId = default;
            return false;
        }

        private static void CreateDamageZone(Contexts contexts,
                                             ClientEntity weapon,
                                             Vector3 position,
                                             DamageZoneGroupId damageZoneGroupId,
                                             DamageZoneDescriptionComponent damageZoneDescription,
                                             DamageZoneGeneratorComponent damageZoneGeneratorComponent)
        {
            ClientEntity zone = contexts.client.CreateEntity();
            zone.AddOwnerId(weapon.ownerId.Value);
            // The parent id and the group reference together let ClientDamageZoneViewController
            // build a group-based zone instance id for this zone.
            zone.AddParent(weapon.entityIdentity.value);
            zone.AddAsset(damageZoneGeneratorComponent.asset.value, "DamageZones", false);
            zone.AddPosition(position);
            zone.AddDamageZoneGroupRef(damageZoneGroupId);
            // The zone is destroyed after the lifetime value stored in the generator.
            zone.DestroyAfter(damageZoneGeneratorComponent.lifeTime.value);
            // The values are copied into the zone's own component instances, obtained with
            // GetOrAdd, instead of pointing the zone at the meta entity's components.
            damageZoneDescription.CopyTo(zone.GetOrAdd<DamageZoneDescriptionComponent>());
            damageZoneGeneratorComponent.CopyTo(zone.GetOrAdd<DamageZoneGeneratorComponent>());
        }

        public static void DefineDamageZone(MetaContext metaContext,
                                            IMetaIdProvider metaIdProvider,
                                            MetaId rootId,
                                            MetaSourceLink metaSourceLink,
                                            DamageZoneDescriptionBase damageZoneSettings)
        {
            // The zone definition gets its own meta id from the provider and is parented to the
            // weapon's root meta id.
            MetaId nestedMetaId = metaIdProvider.Next();
            MetaEntity damageZone = metaContext.CreateEntity();
            damageZone.AddMetaId(nestedMetaId);
            damageZone.AddMetaParentId(rootId);
            damageZone.AddMetaSourceLink(metaSourceLink);
            // CreateDamageZoneFromMeta later skips this entity unless CreateMeta added both a
            // description and a generator. The base DamageZoneDescriptionBase.CreateMeta adds only
            // the description.
            damageZoneSettings.CreateMeta(damageZone);
        }
    }
}
