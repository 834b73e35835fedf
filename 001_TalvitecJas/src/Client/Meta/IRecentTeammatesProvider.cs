/*
 * Lists recent teammates as player ids paired with a DateTime, newest first by default with
 * maxCount defaulting to Int32.MaxValue, and has a call to save them.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Meta
{
    public interface IRecentTeammatesProvider
    {
        IEnumerable<KeyValuePair<PlayerId, DateTime>> GetTeammates(int maxCount = Int32.MaxValue,
            bool fromNewestToOldest = true);
        void SaveRecentTeammates();
    }
}
