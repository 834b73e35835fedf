/*
 * Serializable settings with deep profiling off by default and a 30-second report period.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Shared.Performance
{
    [Serializable]
    public class PerformanceSettings
    {
        [SerializeField]
        public bool deepProfile;

        [SerializeField]
        public float reportPeriod = 30.0f;
    }
}
