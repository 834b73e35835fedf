/*
 * Loads the project's GameSettings asset from Resources and exposes its values through
 * IGameSettings. Most gameplay values come from the GameEnvironment entry matching the selected
 * environment kind, which is looked up again on every property read. Languages, legal links,
 * locked content and timer messages come from fields on the asset itself. GetTargetFPS adds a
 * platform choice on top of the environment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.CoreGameplay;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.Settings;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(fileName = "GameSetting", menuName = "JAS/JAS Game setting")]
    public class GameSettings : ScriptableObject, IGameSettings
    {
        /// <summary>
        /// volatile so the unlocked first check in Instance sees a fully assigned reference.
        /// </summary>
        private static volatile GameSettings _instance;

        public static IGameSettings Instance
        {
            get
            {
                // Double-checked locking: the fast path skips the lock once loaded, and the second
                // check inside the lock stops two threads from both loading.
                if (_instance != null)
                {
                    return _instance;
                }

                lock (SyncRoot)
                {
                    if (_instance != null)
                    {
                        return _instance;
                    }

                    // Resources.Load returns null if the asset is missing, so later reads try
                    // loading again.
                    return _instance = Resources.Load<GameSettings>("Settings/GameSettings");
                }
            }
        }

        /// <summary>
        /// Casts Instance back to the concrete type to read the serialized environment field.
        /// </summary>
        public static bool IsSimulation => ((GameSettings)Instance).environment == GameEnvironmentKind.Simulation;

        public uint NetworkFPS => GetCurrentEnvironment().networkFps;
        public float MaxInterpolationDeltaTolerance => GetCurrentEnvironment().maxInterpolationDeltaTolerance;
        public bool OverridePcControls => GetCurrentEnvironment().overridePcControls;
        public bool AllowForceStart => GetCurrentEnvironment().allowForceStart;
        public int AllowForceStartSeconds => GetCurrentEnvironment().allowForceStartSeconds;
        public uint MinPlayersInRoom => GetCurrentEnvironment().minPlayersInRoom;
        public uint MaxPlayersInRoom => GetCurrentEnvironment().maxPlayersInRoom;
        public uint WaitPlayersTimeSeconds => GetCurrentEnvironment().waitPlayersTimeSeconds;
        /// <summary>
        /// Read from the asset itself, not from the environment entry.
        /// </summary>
        public float MobileFireTouchTimeOut => mobileFireTouchTimeOut;

        public uint OpenToJoinTimeSeconds => GetCurrentEnvironment().openToJoinTimeSeconds;

        public bool InfluencersLobby => GetCurrentEnvironment().influencersLobby;

        public bool SkipTutor => GetCurrentEnvironment().skipTutor;

        public bool SkipMetaTutor => GetCurrentEnvironment().skipMetaTutor;

        /// <summary>
        /// Seconds become a TimeSpan; for example, 2 gives two seconds.
        /// </summary>
        public TimeSpan SpawnPanelAfterDeathDelay =>
            TimeSpan.FromSeconds(GetCurrentEnvironment().afterDeathSpawnPanelDelaySeconds);

        public IReadOnlyList<SystemLanguage> AvailableLanguages => availableLanguages;
        public string EmailForAccountDeletion => emailForAccountDeletion;
        public string GdprLink => gdprLink;
        public string EulaLink => eulaLink;
        public IReadOnlyCollection<LockableContent> LockedContent => lockedContent;
        public IReadOnlyCollection<RemainingTimeMessagesConfig> RemainingTimeMessages => remainingTimeMessages;

        private static readonly object SyncRoot = new object();
        [SerializeField] private float mobileFireTouchTimeOut = 1f;
        [SerializeField] private SystemLanguage[] availableLanguages;
        [SerializeField] private string emailForAccountDeletion;
        [SerializeField] private string gdprLink;
        [SerializeField] private string eulaLink;
        
        [Space] [SerializeField] public GameEnvironmentKind environment;
        [SerializeField] private GameEnvironment[] environments;
        [SerializeField] private LockableContent[] lockedContent;
        [SerializeField] private RemainingTimeMessagesConfig[] remainingTimeMessages;

        /// <summary>
        /// Single throws unless exactly one entry matches, so each kind must appear once in
        /// environments.
        /// </summary>
        public GameEnvironment GetCurrentEnvironment() =>
            environments.Single(env => env.environment == environment);


        public uint GetTargetFPS()
        {
            GameEnvironment settings = GetCurrentEnvironment();

            // iPhone and Android get their own rates; every other platform, editors included, uses
            // renderFps.
            return Application.platform switch
            {
                RuntimePlatform.IPhonePlayer => settings.renderIPhoneFps,
                RuntimePlatform.Android => settings.renderAndroidFps,
                _ => settings.renderFps
            };
        }
    }
}
