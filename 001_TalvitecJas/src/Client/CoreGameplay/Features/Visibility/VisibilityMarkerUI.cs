/*
 * Screen-space marker that follows a screen position and colours its image and name label by
 * union: gray for neutral, and the serialized union or enemy colour otherwise.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Visibility
{
    public class VisibilityMarkerUI : MonoBehaviour, IVisibilityMarkerUI
    {
        [SerializeField] private Color unionColor;
        [SerializeField] private Color enemyColor;
        [SerializeField] private Image image;
        [SerializeField] private Text name;

        public void Move(Vector3 screenPosition)
        {
            // A negative z, which for Unity screen points means behind the camera, parks the
            // marker 1000 units up the y axis instead.
            transform.position = screenPosition.z < 0
                ? 1000 * Vector3.up
                : screenPosition;
        }

        public void SetUnion(Union union)
        {
            switch (union)
            {
                case Union.Neutral:
                    image.color = Color.gray;
                    name.color = Color.gray;
                    break;
                case Union.Union:
                    image.color = unionColor;
                    name.color = unionColor;
                    break;
                case Union.Enemy:
                    image.color = enemyColor;
                    name.color = enemyColor;
                    break;
                default:
                    // Any other enum value throws, so a new union value needs its own case here.
                    throw new ArgumentOutOfRangeException(nameof(union), union, null);
            }
        }

        public void SetName(string newName)
        {
            // A null name shows as empty text.
            name.text = newName ?? string.Empty;
        }
    }
}
