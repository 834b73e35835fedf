using System.Collections.Generic;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Auth;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.Auth
{
    /// <summary>
    /// Keeps the factors the player signs in with. The first is an internal token made on the
    /// first run and kept in PlayerPrefs, so the device signs in as the same player until the
    /// factors are cleared. A factor added later (such as a Google account) is bound to the
    /// signed-in player at once, or at the next sign-in if no player manager is set yet.
    /// </summary>
    public sealed class AuthFactorManager : IAuthFactorManager
    {
        private const string InternalTokenKey = "internalAuthToken";

        private static readonly ILog Log = LogManager.CreateLog<AuthFactorManager>();

        private readonly List<IAuthFactor> _addedFactors = new List<IAuthFactor>();
        private IPlayerManagerHighLevel _playerManager;
        private IFsm _screensFsm;
        private GatewayClient _gatewayClient;

        public void AddAuthFactor(IAuthFactor authFactor)
        {
            if (_addedFactors.Contains(authFactor))
            {
                return;
            }

            _addedFactors.Add(authFactor);
            if (_playerManager != null)
            {
                BindAuthFactor(authFactor);
            }
        }

        public AuthFactors GetPlayerAuthFactors()
        {
            var token = PlayerPrefs.GetString(InternalTokenKey, string.Empty);
            if (string.IsNullOrEmpty(token))
            {
                token = InternalAuthFactor.Generate().Value;
                PlayerPrefs.SetString(InternalTokenKey, token);
                PlayerPrefs.Save();
            }

            var factors = new List<IAuthFactor> { new InternalAuthFactor(token) };
            factors.AddRange(_addedFactors);
            return new AuthFactors(factors);
        }

        /// <summary>
        /// The next sign-in makes a new internal token, and so a new player.
        /// </summary>
        public void ClearPlayerAuthFactors()
        {
            _addedFactors.Clear();
            PlayerPrefs.DeleteKey(InternalTokenKey);
            PlayerPrefs.Save();
        }

        public void SetPlayerManager(IPlayerManagerHighLevel playerManager)
        {
            _playerManager = playerManager;
        }

        public void SetScreensFsm(IFsm screensFsm)
        {
            _screensFsm = screensFsm;
        }

        public void SetGatewayClient(GatewayClient client)
        {
            _gatewayClient = client;
        }

        private async void BindAuthFactor(IAuthFactor authFactor)
        {
            var bound = await _playerManager.Bind(new AuthFactors(new[] { authFactor }));
            Log.Info($"Auth factor bind (factor={authFactor.GetType().Name},bound={bound})");
        }
    }
}
