/*
 * Settings data for the contest zone: phase durations, how many events run, animation hashes,
 * scoring values and, for each team, the ordered list of areas that team loses, one per win of the
 * enemy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    public class ContestZoneSettings
    {
        public float startTime;
        public float activateTime;
        public float contestTime;
        public float endingTime;
        public uint repeatCount;

        public string activateObjectId;
        public int activateAnimation;
        public int deactivateAnimation;
        public uint maxScore;
        public float timeBetweenScoreChanges;
        public List<uint> pointerPerDifference;

        public List<BlockedAreaMap> blockedAreasTeamA;
        public List<BlockedAreaMap> blockedAreasTeamB;

        public int blockedMapAreaAnimation;
        public int warningAnimation;

        /// <summary>
        /// Turns a team difference into a signed score change from pointerPerDifference, indexed by
        /// the absolute difference minus one and capped at the last entry. With [1, 2, 4], -2 gives
        /// -2 and 5 gives 4; zero always gives 0. Any non-zero difference needs a non-empty list.
        /// </summary>
        public int GetScoreChangeForTeamDifference(int teamDifference)
        {
            if (teamDifference == 0)
            {
                return 0;
            }

            var absDelta = Math.Abs(teamDifference);
            return Math.Sign(teamDifference) * (int)
                (absDelta > pointerPerDifference.Count ? pointerPerDifference.Last() : pointerPerDifference[absDelta - 1]);
        }

        /// <summary>
        /// One area to block: objects to animate, death zones to activate, beacons to disable,
        /// replacement spawn points for the losing team, and the id and position used for the
        /// replicated marker entity.
        /// </summary>
        public class BlockedAreaMap
        {
            public List<string> animatableObjectIds;
            public List<string> deathZoneIds;
            public List<string> beacons;
            public List<SpawnPointDescription> spawnPoints;
            public string areaId;
            public Vector3 position;

            public struct SpawnPointDescription
            {
                public Vector3 pos;
                public Vector3 dir;
            }
        }
    }
}
