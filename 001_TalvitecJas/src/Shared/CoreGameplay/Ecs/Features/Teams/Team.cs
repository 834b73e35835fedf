/*
 * Value type naming a team by integer id, with fixed instances for Evil (-2), None (-1) and the
 * two player teams A (0) and B (1). Equality, operators and hashing use only the id. The string
 * forms are looked up by offsetting the id by Evil's id.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams
{
    public readonly struct Team : IEquatable<Team>
    {
        public const int PlayerTeamsCount = 2;
        /// <summary>
        /// Both tables are indexed by Id minus Evil.Id, so ids -2 to 1 map to entries 0 to 3; B (1)
        /// maps to entry 3. Other ids have no string form.
        /// </summary>
        private static readonly string[] StringRepresentation = { "Team(Enemy)", "Team(None)", "Team(A)", "Team(B)" };
        private static readonly string[] StringShortRepresentation = { "E", "N", "A", "B" };

        public static readonly Team Evil = new Team(-2);
        public static readonly Team None = new Team(-1);

        public static readonly Team A = new Team(0);
        public static readonly Team B = new Team(1);

        /// <summary>
        /// Only A and B appear in this list, and IsPlayerTeam checks against it.
        /// </summary>
        public static readonly Team[] PlayerTeamList = { A, B };

        /// <summary>
        /// Числовой id команды
        /// </summary>
        public readonly int Id;

        public Team(int id)
        {
            Id = id;
        }

        public bool Equals(Team other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            return obj is Team other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public static bool operator ==(Team left, Team right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Team left, Team right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return StringRepresentation[Id - Evil.Id];
        }

        public string ToShortString()
        {
            return StringShortRepresentation[Id - Evil.Id];
        }
    }
}
