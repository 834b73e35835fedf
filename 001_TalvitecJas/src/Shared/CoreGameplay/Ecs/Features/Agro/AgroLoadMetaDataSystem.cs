/*
 * Copies agro settings from the AgroDescription behaviour on a root GameObject into the root meta
 * entity's AgroDescriptionComponent. Roots without that behaviour are left untouched. GetOrAdd
 * reuses an existing component, so a repeated load overwrites the three values instead of adding a
 * second component.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroLoadMetaDataSystem : IMetaLoadNestedDataSystem
  {
    public void LoadNestedData(
      Contexts contexts,
      IMetaIdProvider metaIdProvider,
      MetaId rootId,
      MetaEntity rootEntity,
      GameObject rootSource
    )
    {
      var agroDescription = rootSource.GetComponent<AgroDescription>();

      if (agroDescription == null)
      {
        return;
      }

      var agroDescriptionComponent = rootEntity.GetOrAdd<AgroDescriptionComponent>();
      agroDescriptionComponent.agroWindowSections.value = agroDescription.agroWindowSections;
      agroDescriptionComponent.agroWindowSizeSeconds.value = agroDescription.agroWindowSizeSeconds;
      agroDescriptionComponent.agroDistance.value = agroDescription.agroDistance;
    }
  }
}
