/*
 * Component holding a weapon's battle HUD sprite, with an extension that fills it from a weapon
 * description's BattleHudIcon.
 */
using Talvitec.Jas.Meta.Model.Weapons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class WeaponVisualDefinitionsComponent : Entitas.IComponent
    {
        public Sprite battleHudIcon;
    }

    public static class WeaponVisualDefinitions
    {
        public static void AddWeaponVisualDefinitions(this ClientEntity entity, IWeaponDescription description)
            => entity.AddWeaponVisualDefinitions(description.BattleHudIcon);
    }
}
