// Stand-in for DG.Tweening.Core.DOTweenComponent: the object whose Update ticks every playing tween.
using UnityEngine;
using DG.Tweening;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
