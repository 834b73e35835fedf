/*
 * Advances physics every frame by that frame's deltaTime using Physics.Simulate.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class PhysicManualUpdater : MonoBehaviour
    {
        private void Update()
        {
            Physics.Simulate(Time.deltaTime);
        }
    }
}
