/*
 * Describes the player's client settings: id, sensitivity, sound volume, nickname, consent,
 * full-screen mode, resolution, chosen faction and rate-us prompt state, each readable and
 * writable.
 */
using Talvitec.Jas.Client.RateUs;
using Talvitec.Jas.Meta.Model;
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.PlayerSettings
{
    public interface IManagerPlayerSettings
    {
        string Id { get; set; }
        float Sensitivity { get; set; }
        float SoundVolume { get; set; }
        string NickName { get; set; }
        bool GdprAccept { get; set; }
        bool IsFullScreen { get; set; }
        Vector2Int ScreenResolution { get; set; }
        Faction SelectedFaction { get; set; }

        /// <summary>
        /// Read-only defaults for sensitivity, volume, full-screen mode and resolution, which
        /// callers can use to reset those settings.
        /// </summary>
        float DefaultSensitivity { get; }
        float DefaultSoundVolume { get; }
        bool DefaultFullScreen { get; }
        Vector2Int DefaultScreenResolution { get; }
        public RateUsMode RateUsState { get; set; }
        public int BattlesCountRetryShowRateUs { get; set; }

        /// <summary>
        /// Raised so listeners can react when the player changes.
        /// </summary>
        public event Action OnPlayerChanged;
    }
}
