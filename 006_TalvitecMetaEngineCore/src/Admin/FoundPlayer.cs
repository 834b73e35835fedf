using System;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Admin
{
    /// <summary>
    /// A player found by a name search, with the times of its first and last transactions.
    /// </summary>
    public sealed class FoundPlayer
    {
        public readonly PlayerId PlayerId;
        public readonly string Name;
        public readonly DateTime CreatedAt;
        public readonly DateTime LastUpdateAt;

        public FoundPlayer(PlayerId playerId, string name, DateTime createdAt, DateTime lastUpdateAt)
        {
            PlayerId = playerId;
            Name = name;
            CreatedAt = createdAt;
            LastUpdateAt = lastUpdateAt;
        }
    }
}
