/*
 * Names the sound events the game signals. They are grouped by feature: object state, movement,
 * rotation, footsteps, shooting, reloading, projectiles, jumps, invisibility, beacons and
 * abilities.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound {
    public enum SoundEvents {
        /// <summary>
        /// Members take implicit values in declaration order, so inserting one renumbers every
        /// member after it; add new events at the end if the numbers are stored or sent anywhere.
        /// </summary>
        ObjectActivated,
        ObjectDeactivated,

        MoveSpeedForward,
        MoveSpeedStrafe,

        LandingFromHeight,

        StartTowerRotation,
        FinishTowerRotation,

        StartBodyRotation,
        FinishBodyRotation,

        FootStepOnGround,
        FootStepOffGround,

        MoveStart,
        MoveFinish,

        OneShot,

        StartShoot,
        FinishShoot,
        DelayBetweenShots,

        StartReloading,
        FinishReloading,

        ProjectileHit,
        StartProjectileFly,
        FinishProjectileFly,

        AutoReloading,

        /// <summary>
        /// Rotation time events, kept separate from the start and finish pairs above.
        /// </summary>
        TowerRotationTime,
        BodyRotationTime,

        ObjectDestroyed,

        TakeHit,

        StartJump,
        FinishJump,
        Jump,
        PreparingJump,

        StepStrength,

        StartInvisible,
        FinishInvisible,

        // JumperAbility
        JumperAbilityBigNozzlesStrength,
        JumperAbilitySmallNozzlesStrength,
        
        /// <summary>
        /// Beacon capture events, seen from each team's side, plus the begin, finish and progress
        /// of capturing.
        /// </summary>
        BeaconCapturedByEnemyTeam,
        BeaconCapturedByOurTeam,
        BeaconCapturingBegin,
        BeaconCapturingFinish,
        BeaconCaptureProgress,
        
        StartVerticalRotation,
        FinishVerticalRotation,
        
        VerticalRotationTime,
        
        /// <summary>
        /// Start and finish pairs for each ability through the end of the enum.
        /// </summary>
        StartTransportModeAbility,
        FinishTransportModeAbility,

        //Puskar
        StartPuskarAbility,
        FinishPuskarAbility,
        StartUltraShieldAbility,
        FinishUltraShieldAbility,
        
        StartHankAbility,
        FinishHankAbility,
    }
}
