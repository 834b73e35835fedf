/*
 * Orders weapon entities by ascending character slot number through one shared instance. Both
 * entities need the CharacterSlotNumber component.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon
{
    public class WeaponBySlotNumberComparer : IComparer<ClientEntity>
    {
        public static readonly WeaponBySlotNumberComparer Instance = new WeaponBySlotNumberComparer();

        private WeaponBySlotNumberComparer()
        {
        }

        public int Compare(ClientEntity x, ClientEntity y)
        {
            return x.characterSlotNumber.value.CompareTo(y.characterSlotNumber.value);
        }
    }
}
