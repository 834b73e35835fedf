/*
 * Keeps the sound service and the player settings, and hooks its Update callback to the time
 * provider's ticks.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Interfaces;
using UnityEngine;

namespace Talvitec.Jas.Client.Sounds
{
    public sealed class EditorMuteController
    {
        private readonly ISoundService _soundService;
        private readonly IManagerPlayerSettings _playerSettings;

        public EditorMuteController(ISoundService soundService, IManagerPlayerSettings playerSettings,
            ITimeProvider timeProvider)
        {
            _soundService = soundService;
            _playerSettings = playerSettings;

            // Registration happens in the constructor, so the callback starts receiving ticks as
            // soon as the instance is created.
            timeProvider.Subscribe(Update);
        }

        private void Update(float deltaTime) { }
    }
}
