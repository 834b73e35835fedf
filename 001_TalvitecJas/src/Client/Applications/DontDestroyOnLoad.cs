/*
 * Keeps the GameObject this component sits on alive across scene loads by marking it in Awake.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Applications
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake() => DontDestroyOnLoad(gameObject);
    }
}
