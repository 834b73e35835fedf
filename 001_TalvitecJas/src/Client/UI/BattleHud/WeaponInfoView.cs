/*
 * Shows the current weapon's name, ammo, capacity and ammo fill, plus a reloading spinner, and
 * dims the panel while a reload blocks shooting. UpdateData caches each value it last showed and
 * rewrites a text only when that value changes. Update animates the spinner while reloading,
 * stepping through an eight-character string once every ReloadingDelay seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public class WeaponInfoView : MonoBehaviour
    {
        private const float ReloadingDelay = 0.33f;

        public Text name;
        public Text reloading;
        public Text ammo;
        public Text capacity;
        public Image ammoProgress;
        
        /// <summary>
        /// Starting as true means the first UpdateData that is not reloading hides the reloading
        /// text.
        /// </summary>
        private bool _reloading = true;
        /// <summary>
        /// int.MinValue ensures the first UpdateData writes any realistic ammo count. The same
        /// holds for _capacity.
        /// </summary>
        private int _ammo = int.MinValue;
        private int _capacity = int.MinValue;
        private string _weaponName = null; 
        private int _spinnerIndex = 0;
        private float _reloadingDelay = ReloadingDelay;
        public float disableAlpha = 0.5f;
        private static string s_spinner = "▁▂▃▄▅▆▇█";
        public CanvasGroup canvasGroup;

        void Update()
        {
            if (!_reloading)
                return;
            
            _reloadingDelay -= Time.deltaTime;
            // The timer resets to the full delay instead of carrying over the overshoot, so the
            // spinner advances at most one step per frame.
            if (_reloadingDelay < 0)
            {
                // The modulo wraps the index back to 0 after the last character.
                _spinnerIndex = (_spinnerIndex + 1) % s_spinner.Length;
                reloading.text = s_spinner[_spinnerIndex].ToString();
                _reloadingDelay = ReloadingDelay;
            }
        }

        public void UpdateData(string weaponName, bool isReloading, int weaponAmmo, int weaponCapacity, bool reloadAllowShoot)
        {
            if (!string.Equals(weaponName, _weaponName))
            {
                name.text = weaponName;
                _weaponName = weaponName;
            }
            
            if (_reloading != isReloading)
            {
                reloading.enabled = isReloading;
                _reloading = isReloading;
                if (isReloading)
                {
                    // Each new reload restarts the spinner at its first character and gives it a
                    // full delay.
                    _spinnerIndex = 0;
                    reloading.text = s_spinner[_spinnerIndex].ToString();
                    _reloadingDelay = ReloadingDelay;
                }
            }

            if (_ammo != weaponAmmo)
            {
                ammo.text = weaponAmmo.ToString();
                _ammo = weaponAmmo;
            }
            
            if (_capacity != weaponCapacity)
            {
                capacity.text = weaponCapacity.ToString();
                _capacity = weaponCapacity;
            }

            // For example, 12 rounds out of 30 gives a fill of 0.4. The check keeps a zero
            // capacity from dividing by zero.
            if (weaponCapacity > 0)
            {
                ammoProgress.fillAmount = (float)weaponAmmo / weaponCapacity;
            }
            else
            {
                ammoProgress.fillAmount = 0;
            }

            // The panel is dimmed only while reloading and only when reloadAllowShoot is false.
            // Otherwise it is fully opaque.
            canvasGroup.alpha = isReloading && !reloadAllowShoot ? disableAlpha : 1;
        }
    }
}
