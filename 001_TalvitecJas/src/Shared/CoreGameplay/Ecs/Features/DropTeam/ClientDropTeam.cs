/*
 * Defines the replicated drop team member data and a Unity-side configurator for it.
 * DropTeamMemberComponent serializes a character followed by a byte-counted weapon list, and each
 * part writes its fields in the same order its ReadFrom reads them. DropTeamMember builds a
 * DropTeamMemberData from the names of its configured GameObjects.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam {
    [Client]
    [Server]
    public class DropTeamMemberComponent : IReplicationComponent, IComponent {
        
        public DropTeamMemberCharacter character;

        public List<DropTeamMemberWeapon> weapons;
        
        public void ReadFrom(IDataReader reader) {
            // ReadFrom always builds fresh character and weapon objects, so previously held values
            // are replaced rather than updated.
            character = new DropTeamMemberCharacter();
            character.ReadFrom(reader);

            // The weapon count is one byte on the wire, matching the cast in WriteTo, so the
            // format carries 0–255 weapons.
            var weaponsCount = (int)reader.ReadByte();
            weapons          = new List<DropTeamMemberWeapon>(weaponsCount);
            for (var weaponIndex = 0; weaponIndex < weaponsCount; weaponIndex++) {
                var weapon = new DropTeamMemberWeapon();
                weapon.ReadFrom(reader);
                weapons.Add(weapon);
            }
        }

        public void WriteTo(IDataWriter writer) {
            character.WriteTo(writer);

            writer.WriteByte((byte)weapons.Count);
            foreach (var weapon in weapons) {
                weapon.WriteTo(writer);
            }
        }

        public void CopyTo(IReplicationComponent component) {
            // CopyTo hands over references: source and destination end up sharing the same
            // character object and the same weapons list.
            var destination = (DropTeamMemberComponent)component;
            destination.character = character;
            destination.weapons   = weapons;
        }

        public bool EqualsTo(IReplicationComponent component) {
            // Returning true means CopyContextUtil treats an existing destination copy as
            // unchanged, so only a newly added component receives values from CopyTo.
            return true;
        }
    }

    public class DropTeamMemberCharacter {
        public BlueprintId                 id;
        public ItemId                      itemId;
        public int                         level;
        public IReadOnlyDictionary<int,int> perksLevels;

        public void ReadFrom(IDataReader reader) {
            id          = BlueprintId.ValueOf(reader.ReadString());
            // The leading bool picks the key form: true means an int key follows, false means a
            // string, mirroring the IsIndexKey branch in WriteTo.
            itemId      = reader.ReadBool() ? ItemId.ValueOf(reader.ReadInt()) : ItemId.ValueOf(reader.ReadString());
            level       = reader.ReadByte();
            perksLevels = PerksLevelsUtils.ReadPerksLevels(reader);
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteString(id.Value);
            if (itemId.IsIndexKey) {
                writer.WriteBool(true);
                writer.WriteInt(itemId.AsInt());
            } else {
                writer.WriteBool(false);
                writer.WriteString(itemId.AsString());
            }
            
            // The level is sent as one byte, so only 0–255 round-trips unchanged.
            writer.WriteByte((byte)level);
            PerksLevelsUtils.WritePerksLevels(writer, perksLevels);
        }
    }
    
    public class DropTeamMemberWeapon {
        public BlueprintId                 id;
        public SlotNumber                  slot;
        public int                         level;
        public IReadOnlyDictionary<int,int> perksLevels;
        
        public void ReadFrom(IDataReader reader) {
            id          = BlueprintId.ValueOf(reader.ReadString());
            // The slot travels as the byte of its Index and is rebuilt with FromIndex.
            slot        = SlotNumber.FromIndex(reader.ReadByte());
            level       = reader.ReadByte();
            perksLevels = PerksLevelsUtils.ReadPerksLevels(reader);
        }

        public void WriteTo(IDataWriter writer) {
            writer.WriteString(id.Value);
            writer.WriteByte((byte)slot.Index);
            writer.WriteByte((byte)level);
            PerksLevelsUtils.WritePerksLevels(writer, perksLevels);
        }
    }
    
    
    #region Configurator
    
    public class DropTeamMember : MonoBehaviour {
        public string           configurationName;
        public GameObject[]     weapons;
        public GameObject       character;
        public int              characterLevel = 1;

        /// <summary>
        /// GameObject names serve as the ids; character and weapons must be assigned, and an empty
        /// weapons array yields an empty list.
        /// </summary>
        public DropTeamMemberData GetData() {
            var weaponsId = new List<string>();
            foreach (var weapon in weapons) {
                weaponsId.Add(weapon.name);
            }

            return new DropTeamMemberData(configurationName, character.name, characterLevel, weaponsId);
        }
    }

    public class DropTeamMemberData {
        public readonly string                   ConfigurationName;
        public readonly string                   CharacterId;
        public readonly int                      CharacterLevel;
        public readonly IReadOnlyList<string>    WeaponsId;

        public DropTeamMemberData(string configurationName, string characterId, int characterLevel, IReadOnlyList<string> weaponsId) {
            ConfigurationName = configurationName;
            CharacterId       = characterId;
            CharacterLevel    = characterLevel;
            WeaponsId         = weaponsId;
        }
    }
    #endregion
}
