/*
 * Supplies weapon game objects as an array.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon {
    public interface IWeaponMetaDataProvider {
        GameObject[] Weapons { get; }
    }
}
