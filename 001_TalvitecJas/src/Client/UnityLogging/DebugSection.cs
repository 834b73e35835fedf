/*
 * Holds a debug info manager and disposes it when the section is disposed.
 */
#region

using System;
using Talvitec.Jas.Client.Core.Aggregators;

#endregion

namespace Talvitec.Jas.Client.UnityLogging
{
    public class DebugSection:IDisposable
    {
        readonly IDebugInfoManager _debugInfo;
        IDisposable _debugUIManager;

        public DebugSection(
            IDebugInfoManager debugInfoManager,
            IProcessAggregatorsFactory processAggregatorsFactory)
        {
            _debugInfo = debugInfoManager;
        }

        public void Dispose()
        {
            _debugInfo.Dispose();
        }
    }
}
