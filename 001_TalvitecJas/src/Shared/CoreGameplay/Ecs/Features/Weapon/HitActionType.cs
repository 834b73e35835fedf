/*
 * What a hit does: destroy, hit, or hit and destroy; the values 0, 1 and 2 follow declaration
 * order.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public enum HitActionType {
        Destroy,//0,
        Hit,//1,
        HitAndDestroy,//2
    }
}
