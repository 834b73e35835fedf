using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Settings;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public interface IGameSettings
    {
        uint NetworkFPS { get; }
        float MaxInterpolationDeltaTolerance { get; }
        bool OverridePcControls { get; }
        bool AllowForceStart { get; }
        /// <summary>
        /// Signed, unlike the other counts here, so a negative value is representable.
        /// </summary>
        int AllowForceStartSeconds { get; }

        /// <summary>
        /// Минимально требуемое количество игроков в группе
        /// </summary>
        uint MinPlayersInRoom { get; }

        /// <summary>
        /// Максимально требуемое количество игроков в группе
        /// </summary>
        uint MaxPlayersInRoom { get; }

        /// <summary>
        /// Время ожидания игроков в секундах
        /// </summary>
        uint WaitPlayersTimeSeconds { get; }

        /// <summary>
        /// Время открытия комнаты для подключения по сценарию с возможностью досоединения в бой в секундах
        /// </summary>
        uint OpenToJoinTimeSeconds { get; }
        
        /// <summary>
        /// Таймаут отрисовки панели спауна после смерти
        /// </summary>
        TimeSpan SpawnPanelAfterDeathDelay { get; }

        bool SkipTutor { get; }
        
        IReadOnlyList<SystemLanguage> AvailableLanguages { get; }
        bool SkipMetaTutor { get; }

        string EmailForAccountDeletion { get; }
        
        string GdprLink { get; }
        
        string EulaLink { get; }
        
        GameEnvironment GetCurrentEnvironment();
        
        /// <summary>
        /// Get target FPS based on current settings in general settings
        /// </summary>
        uint GetTargetFPS();

        /// <summary>
        /// Units are not stated here, so check the implementation before tuning.
        /// </summary>
        float MobileFireTouchTimeOut { get; }
    
        IReadOnlyCollection<LockableContent> LockedContent { get; }
        
        IReadOnlyCollection<RemainingTimeMessagesConfig> RemainingTimeMessages { get; }
    }
}
