/*
 * Answers the predicate and counting questions used to advance quest counters, from facts the
 * caller assigns before asking. Write-only properties hold the weapon or character just bought,
 * upgraded or equipped, and the finished game's statistics. Each query reads only those facts. An
 * unset fact makes a predicate return false and a count return 0. Optional string filters left
 * null mean "any".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Counter
{
    public class QuestCounterContext : IQuestCounterContext
    {
        /// <summary>
        /// Used only by PlayedFaction, to map the played character's id to its faction.
        /// </summary>
        private readonly IReadOnlyDictionary<BlueprintId, CharacterDescription> _characterDescriptions;

        public QuestCounterContext(IReadOnlyDictionary<BlueprintId, CharacterDescription> characterDescriptions)
        {
            _characterDescriptions = characterDescriptions;
        }
        
        public WeaponDescription BoughtWeapon { private get; set; }
        public WeaponDescription UpgradedWeapon { private get; set; }
        public WeaponDescription EquippedWeapon { private get; set; }
        
        public CharacterDescription BoughtCharacter { private get; set; }
        public CharacterDescription UpgradedCharacter { private get; set; }
        public CharacterDescription EquippedCharacter { private get; set; }
        
        public QuestStatisticModel GameStatistic { private get; set; }
        
        /// <summary>
        /// With no argument, true for any purchase. With an id, true only when that blueprint was
        /// bought.
        /// </summary>
        public bool WeaponBought(string weapon = null)
        {
            if (BoughtWeapon == null)
            {
                return false;
            }
            
            if (weapon != null && BoughtWeapon.Id != BlueprintId.ValueOf(weapon))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Each supplied filter must match, so WeaponUpgraded(faction: "x") checks only the
        /// faction.
        /// </summary>
        public bool WeaponUpgraded(string weapon = null, string faction = null)
        {
            if (UpgradedWeapon == null)
            {
                return false;
            }

            if (weapon != null && UpgradedWeapon.Id != BlueprintId.ValueOf(weapon))
            {
                return false;
            }
            
            if (faction != null && UpgradedWeapon.Faction != Faction.ValueOf(faction))
            {
                return false;
            }

            return true;
        }

        public bool WeaponEquipped()
        {
            return EquippedWeapon != null;
        }

        public bool CharacterBought(string character = null)
        {
            if (BoughtCharacter == null)
            {
                return false;
            }
            
            if (character != null && BoughtCharacter.Id != BlueprintId.ValueOf(character))
            {
                return false;
            }
            
            return true;
        }

        public bool CharacterUpgraded(string character = null)
        {
            if (UpgradedCharacter == null)
            {
                return false;
            }
            
            if (character != null && UpgradedCharacter.Id != BlueprintId.ValueOf(character))
            {
                return false;
            }
            
            return true;
        }

        public bool CharacterEquipped()
        {
            return EquippedCharacter != null;
        }

        /// <summary>
        /// Whether any game statistics are present at all.
        /// </summary>
        public bool GamePlayed => GameStatistic != null;

        /// <summary>
        /// False when there are no statistics.
        /// </summary>
        public bool GameWon => GameStatistic?.isWinner ?? false;

        /// <summary>
        /// Takes the character from the player's drop team and looks up its faction. A missing
        /// statistic or an unknown character id gives false.
        /// </summary>
        public bool PlayedFaction(string faction)
        {
            var characterId = GameStatistic?.characterIdFromPlayerDropTeam;
            if (characterId == null)
            {
                return false;
            }

            if (!_characterDescriptions.TryGetValue(BlueprintId.ValueOf(characterId), out var characterDescription))
            {
                return false;
            }

            return characterDescription.Faction == Faction.ValueOf(faction);
        }
        
        public int Kills(string character = null, string weapon = null, string ability = null)
        {
            return CalculateKillsDamage(GameStatistic?.kills, character, weapon, ability);
        }
        
        public int Damage(string character = null, string weapon = null, string ability = null)
        {
            return CalculateKillsDamage(GameStatistic?.damage, character, weapon, ability);
        }
        
        /// <summary>
        /// Without a character, sums assists across all characters. With one, takes the first key
        /// that matches case-insensitively. No match yields the default pair, whose value makes the
        /// result 0.
        /// </summary>
        public int KillAssists(string character = null)
        {
            if (GameStatistic?.assists == null)
            {
                return 0;
            }

            return character == null 
                ? (int)GameStatistic.assists.Sum(kv => kv.Value)
                : (int)GameStatistic.assists.FirstOrDefault(kv => character.Equals(kv.Key, StringComparison.OrdinalIgnoreCase)).Value;
        }

        /// <summary>
        /// Same summing and case-insensitive single-key rule as KillAssists, applied to captured
        /// beacons.
        /// </summary>
        public int CapturedBeacons(string character = null)
        {
            if (GameStatistic?.beaconCaptured == null)
            {
                return 0;
            }

            return character == null 
                ? (int)GameStatistic.beaconCaptured.Sum(kv => kv.Value)
                : (int)GameStatistic.beaconCaptured.FirstOrDefault(kv => character.Equals(kv.Key, StringComparison.OrdinalIgnoreCase)).Value;
        }

        /// <summary>
        /// Same rule again, applied to neutralized beacons.
        /// </summary>
        public int NeutralizedBeacons(string character = null)
        {
            if (GameStatistic?.beaconNeutralized == null)
            {
                return 0;
            }

            return character == null 
                ? (int)GameStatistic.beaconNeutralized.Sum(kv => kv.Value)
                : (int)GameStatistic.beaconNeutralized.FirstOrDefault(kv => character.Equals(kv.Key, StringComparison.OrdinalIgnoreCase)).Value;
        }

        /// <summary>
        /// Sums the value of every entry that passes all supplied filters (case-insensitive). For
        /// entries (A, rifle, 3), (B, rifle, 5) and (A, knife, 2): character "a" gives 5, weapon
        /// "rifle" gives 8, and A with rifle gives 3.
        /// </summary>
        private static int CalculateKillsDamage(List<DamageSource> source, string character, string weapon, string ability)
        {
            if (source == null)
            {
                return 0;
            }

            // Accumulates in uint to match the entries' value type, and converts to int only on
            // return.
            var value = 0u;
            for (var i = 0; i < source.Count; ++i)
            {
                var killSource = source[i];
                if (character != null && !character.Equals(killSource.character, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                
                if (weapon != null && !weapon.Equals(killSource.weaponId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                
                if (ability != null && !ability.Equals(killSource.abilityId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                value += killSource.value;
            }

            return (int)value;
        }
    }
}
