/*
 * Command naming a weapon description to rent by the string value of its blueprint id. Both
 * factories read Value, so passing a blueprint id or a description with that same Id gives equal
 * commands.
 */
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class RentWeaponCommand : ICommand
    {
        public string DescriptionId { get; set; }

        public static RentWeaponCommand Create(BlueprintId descriptionId)
        {
            return new RentWeaponCommand
            {
                DescriptionId = descriptionId.Value
            };
        }
        
        public static RentWeaponCommand Create(WeaponDescription description)
        {
            return new RentWeaponCommand
            {
                DescriptionId = description.Id.Value
            };
        }
    }
}
