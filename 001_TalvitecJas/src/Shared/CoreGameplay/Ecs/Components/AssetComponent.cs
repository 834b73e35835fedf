/*
 * Names an asset with an optional group and an async flag; the companion overloads attach it to a
 * client entity with a null group, and creation is synchronous unless asked otherwise.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class AssetComponent : IComponent
    {
        public string Name;
        public string Group;
        public bool createAsync;
    }

    public static class AssetComponentCompanion
    {
        public static void AddAsset(this ClientEntity entity, string assetName)
        {
            entity.AddAsset(assetName, null, false);
        }
        
        public static void AddAsset(this ClientEntity entity, string assetName, bool createAsync)
        {
            entity.AddAsset(assetName, null, createAsync);
        }
    }
}
