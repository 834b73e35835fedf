/*
 * Cached component counting reloads as an unsigned integer, with no Replicate attribute.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class ReloadsCountComponent
    {
        public uint Value;
    }
}
