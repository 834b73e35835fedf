/*
 * When this object is destroyed, instantiates each listed prefab at its last world position.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class SpawnOnDestroy : MonoBehaviour
    {
        public GameObject[] spawnObjects;
        private void OnDestroy()
        {
            foreach (var obj in spawnObjects)
                Instantiate(obj).transform.position = transform.position;
        }
    }
}
