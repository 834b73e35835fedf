/*
 * Server-only game clock that stores elapsed battle time and total game duration as replicated
 * float fields, and derives the time remaining from the two.
 */
using Entitas.CodeGeneration.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    [Server]
    public class GameTimeComponent : AutoReplicationBase
    {
        public FloatField timeFromStart;
        public FloatField gameDuration;
        
        /// <summary>
        /// Clamped at zero, so a duration of 300 with 310 elapsed gives 0 rather than -10.
        /// </summary>
        public float TimeToEnd => Mathf.Max(gameDuration.value - timeFromStart.value, 0f);

        public GameTimeComponent()
        {
            timeFromStart = Float();
            gameDuration = Float();
        }
    }
}
