/*
 * Behaviour-tree action that, on start, closes the GUI view stored under dialogReferenceId in the
 * locator's references, then reports success on its first update.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("Close dialog by reference")]
    public class CloseDialogByReference : BaseMetaTutorialAction
    {
        [SerializeField] private string dialogReferenceId;

        public override void OnStart()
        {
            base.OnStart();

            // A missing reference is skipped without error, and the task still succeeds.
            if (locator.References.Has(dialogReferenceId))
            {
                locator.References
                    .Get<Core.GUI.Interfaces.IGuiViewController>(dialogReferenceId)
                    .Close();
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
