/*
 * Asset holding one development setting: whether faction selection is possible.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI
{
    public class DevelopmentStartUiConfig : ScriptableObject
    {
        public bool possibleSelectFaction;
    }
}
