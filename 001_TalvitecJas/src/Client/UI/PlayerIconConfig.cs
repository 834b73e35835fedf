/*
 * Config asset holding the palette that player icon colours are picked from.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    [CreateAssetMenu(menuName = "Configs/PlayerIconConfig", fileName = "PlayerIconConfig", order = 0)]
    public sealed class PlayerIconConfig : ScriptableObject
    {
        public Color[] availableIconColors;
    }
}
