/*
 * Declares the contract for collecting a player's authentication factors, reading or clearing
 * them, and receiving the player manager, screen state machine and gateway client it works with.
 */
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Meta.Engine.Client;
using Talvitec.Meta.Engine.Core.Auth;

namespace Talvitec.Jas.Client.Applications.Managers.Auth
{
    public interface IAuthFactorManager
    {
        void AddAuthFactor(IAuthFactor authFactor);
        AuthFactors GetPlayerAuthFactors();
        void ClearPlayerAuthFactors();
        void SetPlayerManager(IPlayerManagerHighLevel playerManager);
        void SetScreensFsm(IFsm screensFsm);
        void SetGatewayClient(GatewayClient client);
    }
}
