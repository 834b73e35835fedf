/*
 * Runs once at initialization to prepare map content on the client. In beacon game modes it loads
 * the BeaconRushSettings prefab from Resources. It adds the win settings to the client game
 * entity, and it also creates a separate entity carrying the same settings with Init replication.
 * It then turns every DummyViewController in the scene into a client entity with a sequential
 * entity id, health, view and aim-point position. Beacon settings are loaded before dummies, but
 * neither step reads the other's output.
 */
using System.Linq;
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams.BeaconRush;
using Talvitec.Jas.Shared.CoreGameplay.Rooms.GameModes;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class LoadMapSystem : IInitializeSystem
    {
        private readonly Contexts _contexts;

        public LoadMapSystem(Contexts contexts)
        {
            _contexts = contexts;
        }

        public void Initialize()
        {
            LoadBeaconRushSettings();
            LoadDummies();
        }

        private void LoadDummies()
        {
            var any = Object.FindObjectsOfType<DummyViewController>();
            if (any == null || any.Length == 0)
            {
                return;
            }

            int dummyEntityId = Constants.DummyEntityId;
            // Sorting by x, then y, then z makes id assignment independent of scene search order.
            // Example: dummies at x = 5, -2, 0 receive DummyEntityId+2, DummyEntityId and
            // DummyEntityId+1.
            foreach (var v in any.OrderBy(a => a.transform.position.x).ThenBy(a => a.transform.position.y).ThenBy(a => a.transform.position.z))
            {
                var e = _contexts.client.CreateEntity();
                e.AddEntityIdentity(CcgEntityId.ValueOf(dummyEntityId));
                e.AddHealth(9999999);
                // The view is initialized with the entity before being attached as its View
                // component. Position is then taken from the view's AimPoint.
                v.InitializeView(HierarchyLocator.Empty, _contexts, e);
                e.AddView(v);
                e.AddPosition(v.AimPoint);
                dummyEntityId++;
            }
        }

        private void LoadBeaconRushSettings()
        {
            // Non-beacon modes skip all beacon settings, leaving neither entity with
            // BeaconRushGameSettings.
            if (!GameMode.Parse(_contexts.client.game.gameMode).HasBeacons())
            {
                return;
            }

            var settings = Resources.Load<GameObject>("Settings/BeaconRushSettings")
                .GetComponent<BeaconRushSettings>();

            // The game entity copy is local to the client context.
            _contexts.client.gameEntity.AddBeaconRushGameSettings(settings.winPoints, settings.winPointsCoefficient);

            var newEntity = _contexts.client.CreateEntity();
            newEntity.AddBeaconRushGameSettings(settings.winPoints, settings.winPointsCoefficient);
            // The second entity marks BeaconRushGameSettingsComponent for Init-kind replication.
            newEntity.AddReplication().Add<BeaconRushGameSettingsComponent>(ReplicationKind.Init);
        }
    }
}
