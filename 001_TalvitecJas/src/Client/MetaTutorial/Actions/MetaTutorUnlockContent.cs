/*
 * Tutorial action that unlocks the lockable content chosen in the inspector through the locked
 * content manager. The unlock is done in OnUpdate, which returns Success at once, so it runs once
 * for each run of the task.
 */
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Jas.Client.LockedContentService;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [System.Serializable]
    [UsedImplicitly]
    [TaskCategory(nameof(MetaTutorial))]
    [TaskName("UnlockContent")]
    public sealed class MetaTutorUnlockContent : BaseMetaTutorialAction
    {
        [SerializeField]
        private LockableContent content;

        public override TaskStatus OnUpdate()
        {
            locator.LockedContentManager.Unlock(content);
            return TaskStatus.Success;
        }
    }
}
