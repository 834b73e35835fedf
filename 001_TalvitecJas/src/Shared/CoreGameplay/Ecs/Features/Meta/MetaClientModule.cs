
/*
 * Registers the root and then the nested meta load systems with the client game builder.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public static class MetaClientModule
    {
        public static void Init(Client.CoreGameplay.ClientGameBuilder builder)
        {
            builder.AddLoadMetaSystem(new MetaRootClientLoadSystem());
            builder.AddLoadMetaSystem(new MetaNestedClientLoadSystem());
        }
    }
}
