/*
 * Plays the assigned level animation once, startAnimationDelay seconds after Start; Unity runs
 * Start as a coroutine because it returns IEnumerator.
 */
using System.Collections;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Level
{
    public class LevelAnimator : MonoBehaviour
    {
        [SerializeField]
        private float startAnimationDelay = 30;
        [SerializeField]
        private Animation levelAnimation;
        private IEnumerator Start()
        {
            yield return new WaitForSeconds(startAnimationDelay);
            Debug.Log("Start Level Animation");
            levelAnimation.Play();
        }
    }
}
