using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Meta.Model.Quests.Counter;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Quests.Parsing
{
    internal class QuestCounterValidationContext : IQuestCounterContext
    {
        /// <summary>
        /// Stays null until the first error, so null means no problem was found; it is never
        /// cleared, so one instance gathers errors across every call made on it.
        /// </summary>
        internal List<Error>? Errors;

        private readonly string _errorSource;
        private readonly string _errorLocation;

        private readonly IReadOnlyList<Blueprint> _characterDescriptions;
        private readonly IReadOnlyList<Blueprint> _weaponDescriptions;

        public QuestCounterValidationContext
        (
            string errorSource,
            string errorLocation,
            IReadOnlyList<Blueprint> characterDescriptions,
            IReadOnlyList<Blueprint> weaponDescriptions
        )
        {
            _errorSource = errorSource;
            _errorLocation = errorLocation;
            _characterDescriptions = characterDescriptions;
            _weaponDescriptions = weaponDescriptions;
        }

        public bool WeaponBought(string? weapon = null)
        {
            // A null argument means "any weapon" and is not checked. A weapon id counts as known
            // if any weapon blueprint has that id.
            if (weapon is not null
                && _weaponDescriptions.All(b => b.Id != BlueprintId.ValueOf(weapon)))
            {
                AddError($"WeaponBought(weapon='{weapon}'): unknown weapon id");
            }

            return true;
        }

        public bool WeaponUpgraded(string? weapon = null, string? faction = null)
        {
            if (weapon is not null
                && _weaponDescriptions.All(b => b.Id != BlueprintId.ValueOf(weapon)))
            {
                AddError($"WeaponUpgraded(weapon='{weapon}'): unknown weapon id");
            }

            // The faction is checked only by trying Faction.ValueOf; the ArgumentException message
            // it throws becomes part of the recorded error.
            if (faction is not null)
            {
                try
                {
                    Faction.ValueOf(faction);
                }
                catch (System.ArgumentException e)
                {
                    AddError($"WeaponUpgraded(faction='{faction}'): " + e.Message);
                }
            }

            return true;
        }

        public bool WeaponEquipped()
        {
            // Takes no arguments, so there is nothing to check.
            return true;
        }

        public bool CharacterBought(string? character = null)
        {
            if (character is not null
                && _characterDescriptions.All(b => b.Id != BlueprintId.ValueOf(character)))
            {
                AddError($"CharacterBought(character='{character}'): unknown character id");
            }

            return true;
        }

        public bool CharacterUpgraded(string? character = null)
        {
            if (character is not null
                && _characterDescriptions.All(b => b.Id != BlueprintId.ValueOf(character)))
            {
                AddError($"CharacterUpgraded(character='{character}'): unknown character id");
            }

            return true;
        }

        public bool CharacterEquipped()
        {
            return true;
        }

        /// <summary>
        /// Fixed values; nothing to validate.
        /// </summary>
        public bool GamePlayed => true;
        public bool GameWon => true;

        public bool PlayedFaction(string faction)
        {
            try
            {
                Faction.ValueOf(faction);
            }
            catch (System.ArgumentException e)
            {
                AddError($"PlayedFaction({faction}): " + e.Message);
            }

            return true;
        }

        /// <summary>
        /// Returns 1 rather than a real count; the value only lets the caller's expression go on.
        /// </summary>
        public int Kills(string? character = null, string? weapon = null, string? ability = null)
        {
            ValidateKillsDamageCall(nameof(Kills), character, weapon, ability);
            return 1;
        }

        public int Damage(string? character = null, string? weapon = null, string? ability = null)
        {
            ValidateKillsDamageCall(nameof(Damage), character, weapon, ability);
            return 1;
        }

        public int KillAssists(string? character = null)
        {
            ValidateKillsDamageCall(nameof(KillAssists), character, null, null);
            return 1;
        }

        public int CapturedBeacons(string? character = null)
        {
            ValidateKillsDamageCall(nameof(CapturedBeacons), character, null, null);
            return 1;
        }

        public int NeutralizedBeacons(string? character = null)
        {
            ValidateKillsDamageCall(nameof(NeutralizedBeacons), character, null, null);
            return 1;
        }

        /// <summary>
        /// Shared by the kill, damage, assist and beacon counters. Each argument that is present is
        /// checked on its own, so a call with an unknown character and an unknown weapon records
        /// two errors.
        /// </summary>
        private void ValidateKillsDamageCall(string methodName, string? character, string? weapon,
            string? ability)
        {
            if (character is not null
                && _characterDescriptions.All(b => b.Id != BlueprintId.ValueOf(character)))
            {
                AddError(MethodCall() + ": unknown character id");
            }

            if (weapon is not null
                && _weaponDescriptions.All(b => b.Id != BlueprintId.ValueOf(weapon)))
            {
                AddError(MethodCall() + ": unknown weapon id");
            }

            // Abilities have no list of their own: an ability id is known if any character
            // blueprint has it as its AbilityId value. The comparison is case-sensitive.
            if (ability is not null
                && _characterDescriptions.All(b => !b[global::Talvitec.Jas.Meta.Model.Keys.AbilityId].AsString()
                    .Equals(ability)))
            {
                AddError(MethodCall() + ": unknown character ability id");
            }

            return;

            // Rebuilds the call text from the arguments that are present only. For example Kills
            // with character "x" and weapon "y" gives "Kills(character='x', weapon='y')".
            string MethodCall()
            {
                var args = new List<string>();
                if (character is not null)
                {
                    args.Add($"character='{character}'");
                }

                if (weapon is not null)
                {
                    args.Add($"weapon='{weapon}'");
                }

                if (ability is not null)
                {
                    args.Add($"ability='{ability}'");
                }

                return methodName + "(" + string.Join(", ", args) + ")";
            }
        }

        private void AddError(string msg)
        {
            // Created on first use, in the same way as the error lists in the parsers.
            Errors ??= new List<Error>();
            Errors.Add(new Error(_errorSource, _errorLocation, msg));
        }
    }
}
