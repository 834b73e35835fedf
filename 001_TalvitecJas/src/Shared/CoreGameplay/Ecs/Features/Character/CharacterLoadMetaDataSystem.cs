/*
 * During meta loading, fetches the character prefabs named in ResourcesGroupDescription from the
 * configured resource context. Every prefab that carries an ICharacterDescription gets a meta
 * entity with a fresh MetaId, Character data and a MetaRoot; other prefabs are skipped.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character
{
    public class CharacterLoadMetaDataSystem : IMetaLoadRootsSystem
    {
        private readonly IResourceContextManager _resourceContextManager;
        private readonly string _resourcesContextName;

        public CharacterLoadMetaDataSystem(IResourceContextManager resourceContextManager, string resourcesContext)
        {
            _resourcesContextName = resourcesContext;
            _resourceContextManager = resourceContextManager;
        }

        public void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider)
        {
            var descriptions = ResourcesGroupDescription.Load();
            var request = _resourceContextManager
                .GetAssets<UnityEngine.GameObject>(descriptions.characters, _resourcesContextName);

            foreach (var prefab in request.Value)
            {
                if (prefab.GetComponent<ICharacterDescription>() != null)
                {
                    // Ids are drawn only for prefabs that pass the check, so skipped prefabs
                    // consume none.
                    MetaId metaId = metaIdProvider.Next();
                    var entity = contexts.meta.CreateEntity();

                    entity.AddMetaId(metaId);
                    // The blueprint id comes from the prefab name, so two prefabs with the same
                    // name map to the same blueprint.
                    entity.AddCharacter(Talvitec.Meta.Engine.Core.Engine.Model.BlueprintId.ValueOf(prefab.name),1 ,Talvitec.Jas.Meta.Model.Utils.DictionaryUtils.Empty<int, int>());
                    // Every root stores the same shared request object together with its own
                    // prefab.
                    entity.AddMetaRoot(prefab, request);
                }
            }
        }
    }
}
