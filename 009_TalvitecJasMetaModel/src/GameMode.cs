/*
 * Closed set of four game modes identified by short codes. TryParse and Parse map a code to its
 * instance while ignoring case, and Parse throws ArgumentException for an unknown code. The mixed
 * string operators also compare a mode against a code without regard to case. Equality between two
 * GameMode values compares their codes exactly.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model {
    public sealed class GameMode : IEquatable<GameMode> {
        public static readonly GameMode FreeForAll = new GameMode("ffa");
        public static readonly GameMode TeamDeathMatch = new GameMode("tdm");
        public static readonly GameMode BeaconRush = new GameMode("br");
        public static readonly GameMode Tutorial = new GameMode("tutor");

        public static readonly IReadOnlyList<GameMode> All = new[] { 
            FreeForAll,
            TeamDeathMatch,
            BeaconRush,
            Tutorial
        };

        public readonly string Code;

        public static GameMode Parse(string code) {
            if (TryParse(code, out var gameMode)) {
                return gameMode;
            }
            throw new ArgumentException("Unexpected game mode: " + code);
        }

        public static bool TryParse(string code, out GameMode gameMode) {
            // Checks the codes one by one in a fixed order, so "TDM" matches TeamDeathMatch. A
            // null code throws NullReferenceException here instead of returning false.
            if (code.Equals(FreeForAll.Code, StringComparison.OrdinalIgnoreCase)) {
                gameMode = FreeForAll;
                return true;
            }
            if (code.Equals(TeamDeathMatch.Code, StringComparison.OrdinalIgnoreCase)) {
                gameMode = TeamDeathMatch;
                return true;
            }
            if (code.Equals(BeaconRush.Code, StringComparison.OrdinalIgnoreCase)) {
                gameMode = BeaconRush;
                return true;
            }
            if (code.Equals(Tutorial.Code, StringComparison.OrdinalIgnoreCase)) {
                gameMode = Tutorial;
                return true;
            }
            // On failure the out value is null, so callers must check the return value before
            // using it.
            gameMode = null;
            return false;
        }
        
        private GameMode(string code) {
            Code = code;
        }

        public bool Equals(GameMode other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return Code == other.Code;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // The pattern check rejects null and any object that is not a GameMode. A string with
            // the same code is therefore not equal here, unlike with the mixed operators below.
            return obj is GameMode other && Equals(other);
        }

        public override int GetHashCode() {
            return Code != null ? Code.GetHashCode() : 0;
        }

        public static bool operator ==(GameMode left, GameMode right) {
            return Equals(left, right);
        }

        public static bool operator !=(GameMode left, GameMode right) {
            return !Equals(left, right);
        }

        /// <summary>
        /// Ignores case, so FreeForAll == "FFA" is true. A null left mode throws
        /// NullReferenceException because its Code is read directly.
        /// </summary>
        public static bool operator ==(GameMode left, string right) {
            return string.Equals(left.Code, right, StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(GameMode left, string right) {
            return !string.Equals(left.Code, right, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Mirror of the operator above; a null right mode likewise throws.
        /// </summary>
        public static bool operator ==(string left, GameMode right) {
            return string.Equals(left, right.Code, StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(string left, GameMode right) {
            return !string.Equals(left, right.Code, StringComparison.OrdinalIgnoreCase);
        }
    }
}
