/*
 * Serializable snapshot of one beacon for AI decisions: its id, side flags, position and distance.
 * A beacon that is neither ally nor enemy counts as neutral.
 */
using System;
using UnityEngine;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
////////////////////////////////////////////////////////////
{
    [Serializable]
    public struct AiBeacon
    {
        public CcgEntityId beaconId;
        public bool isAlly;
        public bool isEnemy;
        public Vector3 position;
        public float distance;
        public bool isNeutral => !isAlly && !isEnemy;
        public bool isUnderContest;
    }
}
