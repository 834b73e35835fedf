/*
 * Types that carry turret-drop settings: a fixed name/damage pair for one turret weapon, a mutable
 * settings object that the inspector description refills and reuses, and a replicated component
 * holding the serialized settings bytes. The component writes a byte count followed by each byte
 * and reads them back in the same layout, reusing its list after clearing it. CopyTo fills the
 * target's own list instead of sharing the list instance.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem.DropItemTurret
{
    public struct AbilityWeapon
    {
        public readonly string Name;
        public readonly uint Damage;

        public AbilityWeapon(string name, uint damage)
        {
            Name = name;
            Damage = damage;
        }
    }
    
    /// <summary>
    /// Plain property bag with no checks, so whatever the description writes is what the asset
    /// factory serializes.
    /// </summary>
    public class ReusableDropItemTurretAbilitySettings : IDropItemTurretAbilitySettings
    {
        public AbilityWeapon[] Weapons { get; set; }
        public uint HitPoints { get; set; }
        public bool CanBeAttackedByAlly { get; set; }
        public float SpawnDelay { get; set; }
        public string AssetName { get; set; }
        public float LifeTime { get; set; }
        public float ForwardDist { get; set; }
        public float MinForwardDist { get; set; }
        public float MaxHeight { get; set; }
        public float DownDist { get; set; }
    }
    
    [Client]
    [Server]
    public class DropItemTurretAbilitySettingsComponent : ReplicationImmutableComponentBase<DropItemTurretAbilitySettingsComponent>
    {
        public List<Byte> settingsBuffer;
        
        public override void ReadFrom(IDataReader reader)
        {
            // A fresh component may have no list yet, so one is created on demand and then reused
            // on later reads.
            if (settingsBuffer == null)
            {
                settingsBuffer = new List<byte>();
            }
            
            settingsBuffer.Clear();
            // The count matches what WriteTo wrote. A count of zero leaves an empty list.
            var count = reader.ReadInt();
            for (var i = 0; i < count; i++)
            {
                settingsBuffer.Add(reader.ReadByte());
            }
        }
        
        public override void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(settingsBuffer.Count);
            foreach (var b in settingsBuffer)
            {
                writer.WriteByte(b);
            }
        }
        
        public override void CopyTo(DropItemTurretAbilitySettingsComponent component)
        {
            // The target may lack a list, so one is created before copying.
            if (component.settingsBuffer == null)
            {
                component.settingsBuffer = new List<byte>();
            }

            // Clearing and then calling AddRange gives the target its own copy of the bytes, so
            // later changes to either list leave the other untouched.
            component.settingsBuffer.Clear();
            component.settingsBuffer.AddRange(settingsBuffer);
        }
    }
}
