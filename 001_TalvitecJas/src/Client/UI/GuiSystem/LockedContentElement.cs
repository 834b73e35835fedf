/*
 * Shows or hides its GameObject once injection completes. The object is active when the
 * locked-content manager reports the serialized content unlocked, or the reverse when invert is
 * set. The check runs only in AfterInjection.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.LockedContentService;
using Zenject;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public sealed class LockedContentElement : UnityEngine.MonoBehaviour, INeedInjection, IHaveInjectionCallback
    {
        [UnityEngine.SerializeField] private LockableContent content;
        [UnityEngine.SerializeField] private bool            invert;
        [Inject]                     private readonly ILockedContentManager _lockedContentManager;

        public void AfterInjection()
        {
            var isActive = _lockedContentManager.IsUnlocked(content);
            if (invert)
            {
                isActive = !isActive;
            }

            gameObject.SetActive(isActive);
        }
    }
}
