/*
 * Adds a muzzle effect name and a battle HUD icon to weapon balance data.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IWeaponDescription : IWeaponBalanceDescription {
        string MuzzleVfx { get; }
        Sprite BattleHudIcon { get; }
    }
}
