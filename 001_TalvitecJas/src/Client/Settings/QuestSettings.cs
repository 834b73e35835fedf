/*
 * Asset holding the general quest color, with Location naming its path under the settings folder.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "JAS/Settings/QuestSettings", fileName = "QuestSettings", order = 0)]
    public sealed class QuestSettings : ScriptableObject
    {
        [field:SerializeField] public Color GeneralQuestsColor { get; private set; }

        public const string Location = "Settings/QuestSettings";
    }
}
