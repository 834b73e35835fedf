/*
 * Cached component holding one unsigned maximum-health value, which cannot go negative.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class MaxHealthComponent
    {
        public uint Value;
    }
}
