/*
 * Cached component holding a plain string name, with no replication attribute.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Common
{
    [CodeGenerator.Attributes.Component(Cache = true)]
    public class NameComponent
    {
        public string Name;
    }
}
