/*
 * Editor-placed beacon that draws its capture cylinder as gizmos and, when meta objects are built,
 * turns its inspector values into one beacon meta entity plus spawn-point entities for both teams.
 * CreateMetaObjects derives a numeric beacon id from the one-character name. It gives that id to
 * any BeaconUnityView on the same object and writes it, with the capture settings, onto the new
 * entity. The same id goes to the spawn-point loader for both team arrays, which ties those spawn
 * points to this beacon.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Beacons;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.SpawnPoints;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Beacons
{
    public class BeaconUnityDefinition : MonoBehaviour, IMetaRootDescriptionProvider
    {
        private enum OwnerType
        {
            None,
            TeamA,
            TeamB
        }

        /// <summary>
        /// The radius is squared before it is written to the description, so the default 20 is
        /// stored as 400.
        /// </summary>
        public float radius = 20;
        public float height = 10;
        public float teamPoints = 50;
        public float pointsCapacity = 30;
        public float pointsPerInvader = 1;
        public float pointsReverse = 1.5f;
        /// <summary>
        /// This public field hides the inherited Object.name. NameToId and AddName read this
        /// inspector value, not the GameObject's name.
        /// </summary>
        public string name;
        [SerializeField] private OwnerType initialOwner;
        public SpawnPointViewController[] spawnPointsTeamA;
        public SpawnPointViewController[] spawnPointsTeamB;

        /// <summary>
        /// Maps the private inspector enum onto the shared Team type; an enum value outside the
        /// three cases throws.
        /// </summary>
        public Team InitialTeam =>
            initialOwner switch
            {
                OwnerType.None => Team.None,
                OwnerType.TeamA => Team.A,
                OwnerType.TeamB => Team.B,
                _ => throw new ArgumentOutOfRangeException()
            };

        /// <summary>
        /// Draws three rings of the same radius at the base, at mid-height and at the top,
        /// outlining the capture cylinder in the Scene view.
        /// </summary>
        private void OnDrawGizmos()
        {
            var transform = this.transform;
            var position = transform.position;
            var forward = transform.forward;
            
            DebugUtils.DrawEllipseGizmo(position, forward, Vector3.up, radius, radius, 20, Color.red);
            DebugUtils.DrawEllipseGizmo(position + Vector3.up * (height / 2), forward, Vector3.up, radius, radius, 20, Color.red);
            DebugUtils.DrawEllipseGizmo(position + Vector3.up * height, forward, Vector3.up, radius, radius, 20, Color.red);
        }

        public void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider)
        {
            var metaEntity = metaContext.CreateEntity();
            var beaconId = NameToId();

            // The view component is optional; when present it receives the same id the meta entity
            // gets.
            var beaconView = GetComponent<BeaconUnityView>();
            if (beaconView != null)
            {
                beaconView.beaconId = beaconId;
            }

            metaEntity.AddMetaId(metaIdProvider.Next());
            metaEntity.AddBeacon(beaconId);
            metaEntity.AddName(name);
            metaEntity.AddPosition(transform.position);
            // Only the radius is transformed (squared); every other capture value is copied
            // unchanged, and the initial team comes from InitialTeam, which throws on an unknown
            // owner.
            metaEntity.AddBeaconDescription(
                newSqrRadius: radius * radius,
                newHeight: height,
                newTeamPoints: teamPoints,
                newPointsCapacity: pointsCapacity,
                newPointsPerInvader: pointsPerInvader,
                newPointsReverse: pointsReverse,
                newInitialTeam: InitialTeam);

            // Both calls share this beacon's id, metaContext and metaIdProvider, so spawn points
            // take meta ids from the same sequence as the beacon.
            SpawnPointsClientLoader.LoadSpawnPoints(spawnPointsTeamA, Team.A, beaconId, metaContext, metaIdProvider);
            SpawnPointsClientLoader.LoadSpawnPoints(spawnPointsTeamB, Team.B, beaconId, metaContext, metaIdProvider);

        }

        /// <summary>
        /// Accepts exactly one character that appears in Alphabet.Chars and returns its index plus
        /// one. The first alphabet character gives 1, so 0 is never returned; any other length or
        /// character throws.
        /// </summary>
        private uint NameToId()
        {
            if (name.Length != 1)
            {
                throw new Exception(
                    $"Beacon name must be 1 character long, but was {name.Length}.");
            }

            var i = Alphabet.Chars.IndexOf(name[0]);
            if (i == -1)
            {
                throw new Exception(
                    $"Beacon name must be a character from the alphabet, but was {name[0]}.");
            }

            return (uint)(i + 1);
        }
    }
}
