/*
 * Holds one read-only analytics event record (id, transaction id, name, creation time and an
 * attribute snapshot), plus a single shared comparer that orders events by ascending Id alone.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Analytics {
    public class PlayerAnalyticsEvent {
        public readonly int Id;
        public readonly string TransactionId;
        public readonly string Name;
        public readonly DateTime CreatedAt;
        public readonly BundleSnapshot Attrs;

        public PlayerAnalyticsEvent(int id,
                                    string transactionId,
                                    string name,
                                    DateTime createdAt,
                                    BundleSnapshot attrs) {
            Id = id;
            TransactionId = transactionId;
            Name = name;
            CreatedAt = createdAt;
            Attrs = attrs;
        }
    }
    
    public sealed class PlayerAnalyticsEventByIdComparer : IComparer<PlayerAnalyticsEvent> {
        public static readonly PlayerAnalyticsEventByIdComparer Instance =
            new PlayerAnalyticsEventByIdComparer();
        
        /// <summary>
        /// The private constructor leaves Instance as the only way to obtain the comparer.
        /// </summary>
        PlayerAnalyticsEventByIdComparer() {}
        
        /// <summary>
        /// All other fields are ignored, so two events with the same Id compare as equal.
        /// </summary>
        public int Compare(PlayerAnalyticsEvent x, PlayerAnalyticsEvent y) {
            return x.Id.CompareTo(y.Id);
        }
    }
}
