/*
 * Cached component holding one float lifetime value, with no replication attribute.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Time
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class LifeTimeComponent
    {
        public float Value;
    }
}
