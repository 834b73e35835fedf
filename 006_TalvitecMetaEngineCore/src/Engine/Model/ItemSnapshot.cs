/*
 * Stored form of one item: its id, creation time, optional blueprint id and a data bundle
 * snapshot. The explicit IItem.Self hands out Data, so IItem readers such as GetStackSize also
 * work on snapshots.
 */
using System;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class ItemSnapshot : IItem
    {
        public readonly Maybe<BlueprintId> BlueprintId;
        public readonly DateTime CreatedAt;
        public readonly BundleSnapshot Data;
        public readonly ItemId Id;

        public ItemSnapshot(ItemId id, DateTime createdAt, Maybe<BlueprintId> blueprintId, BundleSnapshot data)
        {
            Id = id;
            CreatedAt = createdAt;
            BlueprintId = blueprintId;
            Data = data;
        }

        IBundleValueProvider IItem.Self => Data;
    }
}
