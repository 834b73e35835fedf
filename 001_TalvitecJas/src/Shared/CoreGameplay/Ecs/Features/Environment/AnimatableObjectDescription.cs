using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// A scene object whose animator state the server sets by commands. It is known by its game
    /// object name, which must be unique among animatable objects.
    /// </summary>
    public class AnimatableObjectDescription : MonoBehaviour, IMetaRootDescriptionProvider
    {
        public HierarchyId Id => HierarchyId.ValueOf(name);

        public void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider)
        {
            var metaEntity = metaContext.CreateEntity();
            metaEntity.AddMetaId(metaIdProvider.Next());
            metaEntity.AddMetaRoot(gameObject, null);
            metaEntity.AddAnimatableObject(Id.Name);
        }
    }
}
