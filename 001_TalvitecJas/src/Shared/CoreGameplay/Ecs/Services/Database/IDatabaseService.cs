using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Database
{
    /// <summary>
    /// The character and weapon descriptions of the battle, loaded from their prefabs. Each
    /// description comes with the holder of its asset, which goes back through ReleaseResource.
    /// </summary>
    public interface IDatabaseService
    {
        ICharacterDescription GetCharacterDescription(BlueprintId characterId, out IResourceHolder resourceHolder);

        IWeaponDescription GetWeaponDescription(BlueprintId weaponId, out IResourceHolder resourceHolder);

        void ReleaseResource(IResourceHolder holder);
    }
}
