/*
 * Keeps a client entity's weapons in a list that AddWeapon re-sorts with
 * WeaponBySlotNumberComparer after each addition.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    [Client]
    public class WeaponsCollectionComponent : Entitas.IComponent
    {
        public List<ClientEntity> weapons = new List<ClientEntity>();

        public void AddWeapon(ClientEntity weapon)
        {
            weapons.Add(weapon);
            weapons.Sort(WeaponBySlotNumberComparer.Instance);
        }
    }
}
