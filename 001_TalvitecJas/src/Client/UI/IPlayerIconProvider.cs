/*
 * Returns a Color for a player, either from the player object or from a nickname.
 */
using Talvitec.Jas.Meta.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    public interface IPlayerIconProvider
    {
        Color Get(JasPlayer player);
        Color GetByNick(string nick);
    }
}
