/*
 * Command upgrading a character or weapon by integer id with an optional branch. Both factories do
 * the same conversion and differ only in the item type.
 */
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class UpgradeItemCommandV1 : ICommand
    {
        public int ItemId;
        public int? Branch;

        /// <summary>
        /// Mapping to int? lets GetOrElse turn an empty Maybe into null; a branch of 2 gives 2, no
        /// branch gives null.
        /// </summary>
        public static UpgradeItemCommandV1 Create(Character character, Maybe<int> branch)
        {
            return new UpgradeItemCommandV1
            {
                ItemId = character.Id.AsInt(),
                Branch = branch.Map(value => (int?) value).GetOrElse(),
            };
        }
        
        public static UpgradeItemCommandV1 Create(Weapon weapon, Maybe<int> branch)
        {
            return new UpgradeItemCommandV1
            {
                ItemId = weapon.Id.AsInt(),
                Branch = branch.Map(value => (int?) value).GetOrElse(),
            };
        }
    }
}
