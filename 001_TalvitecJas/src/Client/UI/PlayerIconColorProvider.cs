/*
 * Maps a player's nickname to a colour from a configured palette, keyed on the nickname's first
 * character after the prefixes are stripped.
 */
using Talvitec.Jas.Meta.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    public sealed class PlayerIconColorProvider : IPlayerIconProvider
    {
        private readonly PlayerIconConfig _config;

        public PlayerIconColorProvider()
        {
            _config = Resources.Load<PlayerIconConfig>("PlayerIconConfig");
        }

        public Color Get(JasPlayer player)
        {
            var nick = player.Name;
            return GetByNick(nick);
        }

        public Color GetByNick(string nick)
        {
            //delete "Player" and "Bot" prefix
            nick = nick.ToLower().Replace("player ", "").Replace("bot #", "");
            // Example: "Player Anna" becomes "anna"; 'a' is 97, so with five colours the index is
            // 97 % 5 = 2. Both the stripped nick and the palette must be non-empty.
            var index = nick[0] % _config.availableIconColors.Length;
            return _config.availableIconColors[index];
        }
    }
}
