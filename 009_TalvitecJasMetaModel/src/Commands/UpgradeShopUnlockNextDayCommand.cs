using System;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    /// <summary>
    /// Unlocks the next upgrade shop day for one token category. UnlockDate is passed on unchanged,
    /// not truncated to a date.
    /// </summary>
    public class UpgradeShopUnlockNextDayCommand : ICommand
    {
        public DateTime? UnlockDate;
        public UpgradeTokenCategory Category;

        public static UpgradeShopUnlockNextDayCommand Create(DateTime? unlockDate, UpgradeTokenCategory category)
        {
            return new UpgradeShopUnlockNextDayCommand { UnlockDate = unlockDate, Category = category} ;
        }
    }
}
