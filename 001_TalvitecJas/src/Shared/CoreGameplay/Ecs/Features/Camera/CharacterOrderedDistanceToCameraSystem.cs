/*
 * Roughly once per second, writes each character's squared distance to the camera into its
 * OrderedDistanceToCamera component, then ranks the characters so that orderNumber 0 is the
 * nearest one. Only entities that also have Position, View and Character are ranked. The camera
 * transform is looked up lazily through CameraComponentHelper and cached after the first success.
 * A single list is filled, sorted and cleared on every run, so each update reuses the same
 * storage.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public class CharacterOrderedDistanceToCameraSystem : IExecuteSystem
    {
        private const float TimeBetweenUpdates = 1f;
        private readonly ClientContext _clientContext;
        private readonly IGroup<ClientEntity> _entities;
        private readonly ITimeService _timeService;

        private float _time;
        private Transform _cameraTransform;
        private readonly List<ClientEntity> _list = new List<ClientEntity>(10);

        public CharacterOrderedDistanceToCameraSystem(Contexts contexts, ITimeService timeService)
        {
            _clientContext = contexts.client;
            _entities = contexts.client.GetGroup(ClientMatcher.AllOf(ClientMatcher.OrderedDistanceToCamera,
                ClientMatcher.Position, ClientMatcher.View, ClientMatcher.Character));
            _timeService = timeService;
            // Starting at one second means the first ranking happens only after about a second of
            // frame time has accumulated.
            _time = TimeBetweenUpdates;
        }

        public void Execute()
        {
            // The timer is checked first, so a due tick that finds no camera is used up and the
            // next try waits another second.
            if (!CheckTimer() || !CheckCameraTransform())
            {
                return;
            }

            var cameraPosition = _cameraTransform.position;
            foreach (ClientEntity entity in _entities)
            {
                // Squared magnitude avoids a square root, and the order is the same as it would be
                // for true distances.
                entity.orderedDistanceToCamera.sqrDistance = (entity.position.value - cameraPosition).sqrMagnitude;
            }

            _list.AddRange(_entities.AsEnumerable());
            _list.Sort((a, b) =>
            {
                var sqrA = a.orderedDistanceToCamera.sqrDistance;
                var sqrB = b.orderedDistanceToCamera.sqrDistance;
                // Equal distances compare as 0, and List.Sort is not stable, so tied characters
                // may swap order numbers between runs.
                return sqrA < sqrB ? -1 : (sqrA > sqrB) ? 1 : 0;
            });

            for (var i = 0; i < _list.Count; i++)
            {
                _list[i].orderedDistanceToCamera.orderNumber = i;
            }

            _list.Clear();
        }

        private bool CheckTimer()
        {
            _time -= _timeService.TimeSinceLastFrameSeconds;
            if (_time > 0)
            {
                return false;
            }

            // Adding one instead of resetting carries any overshoot forward: at -0.2 the timer
            // becomes 0.8 and the next run comes 0.8 s later. After a 3 s frame it becomes -1, so
            // the next frame runs again.
            _time++;
            return true;
        }

        private bool CheckCameraTransform()
        {
            // Once cached, the transform is kept for good, even if the camera component is
            // replaced later.
            if (_cameraTransform != null)
            {
                return true;
            }

            var hasComponent = CameraComponentHelper.GetCamera(_clientContext, out var camera);
            if (!hasComponent)
            {
                return false;
            }

            _cameraTransform = camera.transform;
            return true;
        }
    }
}
