/*
 * Per-operation state passed to command handlers and hooks: the operation source and transaction,
 * the current time, the versioned config, the player with its session data, and a script engine.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public sealed class Context
    {
        public readonly OperationSource OperationSource;
        public readonly Versioned<GameConfig> Config;
        public readonly DateTime Now;
        public readonly Player Player;
        public readonly TransactionId TransactionId;
        public readonly PlayerSessionData Session;
        /// <summary>
        /// Unlike Session, which is passed in, Temp is created fresh for each context, so data
        /// stored there lasts only as long as this context.
        /// </summary>
        public readonly PlayerSessionData Temp;
        public readonly IScriptEngine ScriptEngine;
        public PlayerId PlayerId => Player.Id;

        public Context(OperationSource operationSource, TransactionId transactionId, DateTime now, Versioned<GameConfig> config, Player player, PlayerSessionData session, IScriptEngine scriptEngine)
        {
            OperationSource = operationSource;
            TransactionId = transactionId;
            Now = now;
            Config = config;
            Player = player;
            Session = session;
            ScriptEngine = scriptEngine;
            Temp = new PlayerSessionData();
        }
    }
}
