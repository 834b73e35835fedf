/*
 * Turns leg IK step callbacks into footstep sounds played at each foot's game object. Each handler
 * sends FootStepOnGround or FootStepOffGround plus a StepStrength value. Before that, it makes
 * sure the foot is registered with the sound service, marked as first-view or not. The landing
 * tracker switches canPlayEvent off for a short time after a landing. OnDeactivate stops and
 * unregisters every registered foot and empties the set, so the next activation registers them
 * again.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerStepSubViewController : SubViewBehaviour, ISubViewOnInit, IHybridLegIKStepEventHandler, ISubViewOnDeactivate
    {
        /// <summary>
        /// Runtime-only switch; while false, step callbacks neither send events nor register feet.
        /// </summary>
        [NonSerialized]
        public bool canPlayEvent = true;

        private readonly HashSet<GameObject> _foots = new HashSet<GameObject>();

        private const float Range = 100f;

        private Contexts _contexts;

        private ClientEntity _entity;

        /// <summary>
        /// Read once from the parent SoundMapControllerPart and reused for every foot.
        /// </summary>
        private bool _isFirstView;

        private bool _isFirstViewReady;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
        }

        public void StepOnHandle(Contexts contexts, ClientEntity entity, Vector3 position, GameObject go, float force)
        {
            if (!canPlayEvent)
            {
                return;
            }
            // The handler's own contexts and entity arguments go unused; the events use the ones
            // stored in OnInit.
            AddGameObject(go);
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.FootStepOnGround, go);
            SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.StepStrength, MathExt.CheckInRangeAndClampValue(force, Range), go);
        }

        public void StepOffHandle(Contexts contexts, ClientEntity entity, Vector3 position, GameObject go, float force)
        {
            if (!canPlayEvent)
            {
                return;
            }
            AddGameObject(go);
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.FootStepOffGround, go);
            SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.StepStrength, MathExt.CheckInRangeAndClampValue(force, Range), go);
        }

        private void AddGameObject(GameObject go)
        {
            // Each foot is registered with the sound service once per activation. The set also lists the feet to
            // stop on deactivation.
            if (_foots.Contains(go))
            {
                return;
            }

            if (!_isFirstViewReady)
            {
                SoundMapControllerPart componentInParent = GetComponentInParent<SoundMapControllerPart>();
                if (componentInParent == null)
                {
                    // Without a parent SoundMapControllerPart the foot stays unregistered and the
                    // lookup is retried on the next step, while the step events are still sent.
                    return;
                }
                _isFirstView = componentInParent.IsFirstView;
                _isFirstViewReady = true;
            }
            _contexts.client.soundService.value.RegisterObject(go, _isFirstView);
            _foots.Add(go);
        }

        public void OnDeactivate(ClientEntity entity)
        {
            foreach (GameObject foot in _foots)
            {
                // Sounds on the foot are stopped before it is unregistered.
                SoundMapComponentHelper.StopAllSounds(_contexts.client, _entity, foot);
                SoundMapComponentHelper.UnregisterObject(_contexts.client, _entity, foot);
            }
            _foots.Clear();
        }
    }
}
