/*
 * Closed set of three factions, each with a name and a tag built from the same text. ValueOf maps
 * a name to its instance with an exact, case-sensitive match and throws for any other name. Of
 * returns the first faction in All order whose tag the blueprint carries, or None. Equality and
 * hashing use the name only.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model {
    public class Faction: IEquatable<Faction> {
        public static readonly Faction Bastion = new Faction("bastion");
        public static readonly Faction Hermit = new Faction("hermit");
        public static readonly Faction Empyreal = new Faction("empyreal");

        public static readonly IReadOnlyCollection<Faction> All = new[] { Bastion, Hermit, Empyreal };

        public readonly string Name;
        public readonly Tag Tag;
        
        public static Faction ValueOf(string factionName) {
            foreach (var faction in All) {
                if (faction.Name == factionName) {
                    return faction;
                }
            }
            throw new ArgumentException("Unknown faction name: " + factionName);
        }
        
        /// <summary>
        /// If a blueprint carries several faction tags, the order of All decides: Bastion wins over
        /// Hermit, which wins over Empyreal.
        /// </summary>
        public static Maybe<Faction> Of(Blueprint blueprint) {
            foreach (var faction in Faction.All) {
                if (blueprint.HasTag(faction.Tag)) {
                    return Maybe<Faction>.Some(faction);
                }
            }
            return Maybe<Faction>.None;
        }
        
        private Faction(string name) {
            Name = name;
            Tag = Tag.ValueOf(name);
        }

        public bool Equals(Faction other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return Name == other.Name;
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // Requires exactly the same runtime type, not just an object assignable to Faction.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((Faction)obj);
        }

        public override int GetHashCode() {
            return Name.GetHashCode();
        }

        public static bool operator ==(Faction left, Faction right) {
            // Calls object.Equals(object, object), which handles null on either side before
            // reaching the override above, so two nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(Faction left, Faction right) {
            return !Equals(left, right);
        }

        public override string ToString() => Name;
    }
}
