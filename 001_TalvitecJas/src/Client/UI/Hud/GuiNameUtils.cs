/*
 * Returns the display name of a server entity as given by GameUtils.GetName, translating it only
 * for entities that have the big turret boss component.
 */
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
namespace Talvitec.Jas.Client.UI.Hud
{
    public static class GuiNameUtils
    {
        public static string GetLocalizedName(Contexts contexts, ServerEntity serverEntity, ILocalizationManager localizationManager)
        {
            var entityName = GameUtils.GetName(serverEntity, contexts);
            // Only boss names are treated as localization keys; all other names are returned
            // unchanged.
            if (serverEntity.hasBigTurretBoss)
            {
                entityName = localizationManager.GetTranslate(entityName);
            }

            return entityName;
        }
    }
}
