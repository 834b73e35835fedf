/*
 * Shows a beacon's capture progress as an image fill, tinted with the inspector's ally or enemy
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.BattleHud.Beacons
{
    public class BeaconHudItem : MonoBehaviour
    {
        public Color allyColor = Color.blue;
        public Color enemyColor = Color.red;
        public Image progress;

        public void SetProgress(float beaconProgress, bool isAlly)
        {
            // Abs makes negative progress fill like positive, so -0.4 gives 40%.
            progress.fillAmount = Mathf.Abs(beaconProgress);
            progress.color = isAlly ? allyColor : enemyColor;
        }
    }
}
