/*
 * Command with an optional reset date, null unless the caller sets it.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class ResetUpgradeShopLimitsCommandV1 : ICommand
    {
        public DateTime? ResetDate;
    }
}
