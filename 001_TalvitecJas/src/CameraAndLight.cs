/*
 * Switches the scene between two lighting and camera setups from the keyboard. Holding C shows the
 * second light group, the five light prefabs and the first camera, and hides the first light group
 * and the second camera. Holding V does the exact reverse.
 */
using UnityEngine;

namespace Talvitec.Jas
{
    public class CameraAndLight : MonoBehaviour
    {
        public GameObject lights1;
        public GameObject lights2;
        public GameObject lightsPrefab1;
        public GameObject lightsPrefab2;
        public GameObject lightsPrefab3;
        public GameObject lightsPrefab4;
        public GameObject lightsPrefab5;
        public GameObject cam1;
        public GameObject cam2;
        
        private void Start()
        {
        }

        private void Update()
        {
            
            // GetKey stays true on every frame the key is held, so these SetActive calls repeat
            // each frame. If C and V are both held, the V block runs last and its state wins.
            if (Input.GetKey(KeyCode.C))
            {
                // Every field must be assigned in the Inspector, or the first press throws here.
                lights1.SetActive(false);
                lights2.SetActive(true);
                lightsPrefab1.SetActive(true);
                lightsPrefab2.SetActive(true);
                lightsPrefab3.SetActive(true);
                lightsPrefab4.SetActive(true);
                lightsPrefab5.SetActive(true);
                cam1.SetActive(true);
                cam2.SetActive(false);
            }

            if (Input.GetKey(KeyCode.V))
            {
                lights1.SetActive(true);
                lights2.SetActive(false);
                lightsPrefab1.SetActive(false);
                lightsPrefab2.SetActive(false);
                lightsPrefab3.SetActive(false);
                lightsPrefab4.SetActive(false);
                lightsPrefab5.SetActive(false);
                cam1.SetActive(false);
                cam2.SetActive(true);
                
            }
        }
    }
}
