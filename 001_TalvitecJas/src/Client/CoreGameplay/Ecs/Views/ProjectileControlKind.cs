/*
 * Chooses whether a projectile is limited by the Distance it travels or by TimeToLive.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views {
    public enum ProjectileControlKind
    {
        Distance,
        TimeToLive
    }
}
