/*
 * Command naming a currency pack to buy; Create copies the given string into PackId unchanged, so
 * a null or empty id passes through as is.
 */
using System;
using Talvitec.Jas.Meta.Model.Shops;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class BuyCurrencyPackCommandV1 : ICommand
    {
        /// <see cref="CurrencyPackProduct.Id"/>
        public string PackId;

        public static BuyCurrencyPackCommandV1 Create(String packsId)
        {
            return new BuyCurrencyPackCommandV1
            {
                PackId = packsId,
            };
        }
    }
}
