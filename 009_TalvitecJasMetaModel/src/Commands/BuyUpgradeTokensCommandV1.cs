using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class BuyUpgradeTokensCommandV1 : ICommand
    {
        /// <summary>
        /// Create stores a count equal to this default as null, so readers of Count must treat null
        /// as this value.
        /// </summary>
        public const int DefaultUpgradeTokensToBuyCount = 1;
        
        /// <remarks>
        /// Purchase date should be in UTC timezone. Plus we need only a date, not a time of date.
        /// To get right result when C# will convert DateTime in json object (in UTC timezone) we should immediatelly
        /// truncate time of day and calculate realy per day offset.
        /// Example for dates like: 2021-08-10T20:40:00.000300000Z (OR) 2021-08-11T00:40:00.000300000+04:00.
        /// These dates have same UTC representation: 2021-08-10T20:40:00.000300000Z.
        /// When we truncate time of day we will get two dates with same UTC representation: 2021-08-10T00:00:00.000000000Z.
        /// Client will get only same date parts for both dates (2021-08-10) by UTC because C# will truncate
        /// same time part everywhere.
        /// If we truncate time only locally in client and server on different time zones client will get queal dates
        /// to server dates.
        /// </remarks>
        public DateTime PurchaseDate;

        public string Token;
        public int? Count;

        /// <summary>
        /// Purchase date WILL BE TRUNCATED to date only (time will be 00:00:00.000).
        /// Date <b>SHOULD BE</b> in UTC timezone.
        /// </summary>
        public static BuyUpgradeTokensCommandV1 Create(DateTime purchaseDate, Currency token, int count = DefaultUpgradeTokensToBuyCount)
        {
            // Local and Unspecified kinds are rejected. Date keeps the Utc kind, so the stored
            // value is UTC midnight.
            Ensure.That(purchaseDate.Kind == DateTimeKind.Utc, "Purchase date should be in UTC time zone.");
            
            // Count 1 is stored as null and count 3 as 3. Zero or negative counts are not checked
            // here.
            return new BuyUpgradeTokensCommandV1
            {
                PurchaseDate = purchaseDate.Date,
                Token = token.Name,
                Count = count == DefaultUpgradeTokensToBuyCount ? null : count,
            };
        }
    }
}
