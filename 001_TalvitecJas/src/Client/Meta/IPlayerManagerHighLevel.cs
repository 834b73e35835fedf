/*
 * Client-side contract for the local player's account: cached player state and wallet, a clock,
 * change events, and asynchronous server operations. Authentication, fetching, command execution,
 * applying a transaction and store purchases each return a Task of JasPlayer. Optional flags on
 * several calls let a caller suppress the throbber or the error message.
 */
using System;
using System.Threading.Tasks;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Auth;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine.Purchasing;

namespace Talvitec.Jas.Client.Meta
{
    public interface IPlayerManagerHighLevel
    {
        JasPlayer PlayerState { get; }
        JasWallet Wallet { get; }
        DateTimeProvider DateTimeProvider { get; }
        GameEvent<GameEventArgs> OnPlayerNameChanged { get; }
        GameEvent<GameEventArgs> OnPlayerStateChanged { get; }
        DateTime Now { get; }
        Task<JasPlayer> Auth(AuthFactors authFactors, bool dontShowErrorMessage = false);
        Task<JasPlayer> Get(bool forceSync = false);
        Task<JasPlayer> ExecuteCommand<T>(T command, bool withoutThrobber = false, bool dontShowErrorMessage = false) where T : ICommand;
        /// <summary>
        /// Bind reports only a bool, unlike the other operations, which return a JasPlayer.
        /// </summary>
        Task<bool> Bind(AuthFactors authFactors);
        Task<JasPlayer> Apply(TransactionId transactionId, bool withoutThrobber = false);
        Task<JasPlayer> Purchase(Product product);
    }
}
