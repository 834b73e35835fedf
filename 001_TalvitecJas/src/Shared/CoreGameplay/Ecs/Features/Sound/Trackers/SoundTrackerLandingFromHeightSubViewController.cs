/*
 * Plays the landing-from-height sound when the HighGroundCorrector reports a landing, and mutes
 * the footstep tracker for BlockStepTime seconds afterwards. OnActivate and OnDeactivate add and
 * remove the OnLanding handler, so they must stay paired or one landing is handled more than once.
 * The jump tracker clears canPlayEvent while a jump is open, which silences landings until
 * FinishJump.
 */
using System;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Client.CoreGameplay.LegsIK;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerLandingFromHeightSubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnActivate, ISubViewOnDeactivate, ISubViewOnExecute
    {
        /// <summary>
        /// Runtime-only switch set by the jump tracker; not saved with the component.
        /// </summary>
        [NonSerialized]
        public bool canPlayEvent = true;

        [SerializeField]
        private HighGroundCorrector highGroundCorrector;

        [SerializeField]
        private SoundTrackerStepSubViewController stepSubViewController;

        private const float Range = 100f;

        private const float BlockStepTime = 0.35f;

        private Contexts _contexts;

        private ClientEntity _entity;

        private float _blockStepTime;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
        }

        public void OnActivate(ClientEntity entity)
        {
            highGroundCorrector.onLanding += OnLanding;
        }

        public void OnDeactivate(ClientEntity entity)
        {
            highGroundCorrector.onLanding -= OnLanding;
        }

        private void OnLanding(float strength)
        {
            if (!canPlayEvent)
            {
                return;
            }
            if ((bool)stepSubViewController)
            {
                stepSubViewController.canPlayEvent = false;
                // A second landing inside the window restarts the 0.35 s countdown.
                _blockStepTime = 0.35f;
            }
            SoundMapComponentHelper.TrySendSoundEventValue(_contexts.client, _entity, SoundEvents.StepStrength, MathExt.CheckInRangeAndClampValue(strength, Range));
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.LandingFromHeight);
        }

        public void OnExecute(float deltaTime)
        {
            // Countdown that re-enables steps once it crosses zero; at 60 frames per second that
            // is about 21 frames.
            if (!(_blockStepTime <= 0f))
            {
                _blockStepTime -= deltaTime;
                if (_blockStepTime <= 0f)
                {
                    stepSubViewController.canPlayEvent = true;
                }
            }
        }
    }
}
