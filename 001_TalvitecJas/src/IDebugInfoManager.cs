/*
 * A disposable manager that is given the current player's id.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using System;

namespace Talvitec.Jas
{
    public interface IDebugInfoManager : IDisposable
    {
        void SetPlayerId(PlayerId playerId);
    }
}
