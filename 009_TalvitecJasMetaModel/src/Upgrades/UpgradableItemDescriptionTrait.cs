/*
 * Upgrade description for an item: an optional base blueprint and its progression description.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Upgrades
{
    public interface UpgradableItemDescriptionTrait
    {
        Maybe<Blueprint> Base { get; }

        UpgradableItemDescription Progression { get; }
    }
}
