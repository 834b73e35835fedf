/*
 * Carries a request to buy a weapon, naming it by the string value of its blueprint id, set by
 * Create.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class BuyWeaponCommand : ICommand
    {
        public string WeaponDescriptionId;

        public static BuyWeaponCommand Create(BlueprintId weaponDescriptionId)
        {
            return new BuyWeaponCommand{WeaponDescriptionId = weaponDescriptionId.Value};
        }
    }
}
