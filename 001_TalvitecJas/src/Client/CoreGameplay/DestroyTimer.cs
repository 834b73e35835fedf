/*
 * Counts timer down by frame time and destroys its GameObject once it reaches zero or below.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class DestroyTimer : MonoBehaviour
    {
        public float timer;
        void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
