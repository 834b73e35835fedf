/*
 * Identifies a quest tab as either a faction or the single general tab by holding an `Either` of a
 * faction or a fixed string. `Id` yields the faction name or "GeneralTab". Equality and hashing
 * use only that `Either` value, so separately created instances for the same faction or for the
 * general tab compare equal. `All` lists one tab per faction, followed by the general tab.
 */
#region

using System;
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Model;
using Talvitec.Meta.Engine.Core.Commons;
using JetBrains.Annotations;

#endregion

namespace Talvitec.Jas.Client.UI.Quests
{
    [UsedImplicitly]
    public sealed class QuestTab
    {
#region Constants

        private const string GeneralTabId = "GeneralTab";

#endregion

#region Static Fields and Constants

        /// <summary>
        /// Order is every faction from `FactionUtils.AllFactions` followed by the general tab,
        /// last.
        /// </summary>
        public static QuestTab[] All = FactionUtils.AllFactions.Select(type => Faction(type.ToFaction()))
            .Append(General)
            .ToArray();

#endregion

#region Private Fields

        private readonly Either<Faction, string> _id;

#endregion

#region Properties

        /// <summary>
        /// Returns a new instance on each access; it still equals every other general tab through
        /// `Equals`.
        /// </summary>
        public static QuestTab General => new QuestTab(Either<Faction, string>.Right(GeneralTabId));

        public string Id => _id.TryGetLeft(out var faction) ? faction.Name : _id.GetRight();

#endregion

#region Constructors and Destructors

        private QuestTab(Either<Faction, string> id)
        {
            _id = id;
        }

#endregion

#region Static Methods

        public static QuestTab Faction(Faction faction)
        {
            return new QuestTab(Either<Faction, string>.Left(faction));
        }

        public static QuestTab GetById(string id)
        {
            // `Single` throws if no tab has this id, and also throws if more than one does.
            return All.Single(tab => tab.Id == id);
        }

#endregion

#region Public Methods

        [UsedImplicitly]
        public Maybe<Faction> GetFaction()
        {
            // Returns None for the general tab and the faction for every other tab.
            return _id.TryGetLeft(out var faction)
                ? Maybe.Some(faction)
                : Maybe.None<Faction>();
        }

#endregion

#region Plumbing

        private bool Equals(QuestTab other)
        {
            return _id.Equals(other._id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is QuestTab other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

#endregion
    }
}
