/*
 * Editor-created asset holding the win, draw and defeat colors and a serialized map from league id
 * to icon sprite. The map is exposed read-only with case-insensitive keys.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Leagues
{
    [CreateAssetMenu(menuName = "JAS/Settings/LeaguesSettings", fileName = "LeaguesSettings")]
    public sealed class GuiLeaguesSettings : ScriptableObject
    {
        public const string Location = "Settings/LeaguesSettings";
        
        [field: SerializeField] public Color WinColor { get; private set; }
        [field: SerializeField] public Color DrawColor { get; private set; }
        [field: SerializeField] public Color DefeatColor { get; private set; }

        [Space(20)]
        [SerializeField] private SerializableDictionary<string, Sprite> leaguesIcons;

        private readonly Lazy<IReadOnlyDictionary<string, Sprite>> _icons;
        public IReadOnlyDictionary<string, Sprite> Icons => _icons.Value;

        public GuiLeaguesSettings()
        {
            // Built on the first Icons read as a copy, so later changes to leaguesIcons are not
            // seen. Null becomes an empty map, and keys that differ only by case make the copy
            // throw.
            _icons = new Lazy<IReadOnlyDictionary<string, Sprite>>(() => new Dictionary<string, Sprite>(
                leaguesIcons ?? new Dictionary<string, Sprite>(),
                StringComparer.OrdinalIgnoreCase));
        }
    }
}
