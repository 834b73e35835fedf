/*
 * Asset created from the JAS menu that ties one GameplayType value to an icon and a color for
 * display. All three are set in the Inspector and are read-only to code.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase
{
    [CreateAssetMenu(fileName = "GameplayTypeDescription", menuName = "JAS/Descriptions/GameplayType", order = 0)]
    public class GameplayTypeDescription : ScriptableObject
    {
        [field: SerializeField]
        public GameplayType GameplayType { get; private set; }

        [field: SerializeField]
        public Sprite GameplayTypeIcon { get; private set; }

        [field: SerializeField]
        public Color GameplayTypeColor { get; private set; }
    }
}
