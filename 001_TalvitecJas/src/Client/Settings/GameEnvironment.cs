/*
 * Holds one environment's tunables, edited in the inspector as an entry of GameSettings'
 * environments array; the entry whose environment matches the selected kind is the one used. It
 * covers logging and tutorial switches, render and network frame rates, room sizing and timing,
 * and interpolation limits. It also holds per-scene scenario objects and performance tracking,
 * which becomes an optional PerformanceSettings when read.
 */
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Performance;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [System.Serializable]
    public class GameEnvironment
    {
        public GameEnvironmentKind environment;
        public bool disableLogs;

        [SerializeField]
        public bool overridePcControls;


        [SerializeField]
        public bool influencersLobby;

        [SerializeField]
        public bool skipTutor;
        
        [SerializeField]
        public bool skipMetaTutor;

        public GameMode gameMode = GameMode.BeaconRush;

        [SerializeField]
        public bool enableConsole = true;

        /// <summary>
        /// Range only limits the inspector slider to 24 to 120; GameSettings.GetTargetFPS picks one
        /// of these three by platform.
        /// </summary>
        [Range(24, 120)] [SerializeField]
        public uint renderFps = 60;
        [Range(24, 120)] [SerializeField]
        public uint renderIPhoneFps = 30;
        [Range(24, 120)] [SerializeField]
        public uint renderAndroidFps = 30;

        /// <summary>
        /// Inspector slider limited to 10 to 60; read through GameSettings.NetworkFPS.
        /// </summary>
        [Range(10, 60)] [SerializeField]
        public uint networkFps = 20;

        [SerializeField]
        public float
            maxInterpolationDeltaTolerance = 400;

        public bool allowForceStart = true;
        public int allowForceStartSeconds = 60;
        public uint minPlayersInRoom = 6;
        public uint maxPlayersInRoom = 10;
        public uint waitPlayersTimeSeconds = 15;
        public uint openToJoinTimeSeconds = 30;

        [SerializeField]
        public float extrapolationTime = 1f;
        [SerializeField]
        public float afterDeathSpawnPanelDelaySeconds = 2f;
        
        [SerializeField]
        public GameEnvironmentScenario[] scenarios;
        
        [Header("Performance tracking")]
        public bool trackPerformance;
        public bool deepProfile;
        public float performanceReportPeriod = 30.0f;
        public string analyticsServiceAddress;
        
        /// <summary>
        /// Builds a new PerformanceSettings on every read while trackPerformance is set, copying
        /// deepProfile and the report period (for example 30 seconds). Otherwise it returns None,
        /// so tracking stays off.
        /// </summary>
        public Maybe<PerformanceSettings> PerformanceSettings
        {
            get
            {
                if (trackPerformance)
                {
                    return Maybe<PerformanceSettings>.Some(new PerformanceSettings
                    {
                        deepProfile = deepProfile, reportPeriod = performanceReportPeriod
                    });
                }

                return Maybe<PerformanceSettings>.None;
            }
        }
    }

    [System.Serializable]
    public class GameEnvironmentScenario
    {
        public string sceneName;
        public GameObject scenarios;
    }
}
