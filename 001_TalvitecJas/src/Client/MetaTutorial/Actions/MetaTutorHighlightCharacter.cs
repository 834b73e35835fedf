/*
 * Action that, on start, sets the highlight controller's CharacterId to Some(characterId) and
 * succeeds on its first update. The value stays set until MetaTutorResetCharacterHighlight writes
 * None.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("HighlightCharacter")]
    public sealed class MetaTutorHighlightCharacter : BaseMetaTutorialAction
    {
        [SerializeField] private SharedString characterId;

        public override void OnStart()
        {
            base.OnStart();
            // Assigning Value overwrites any character highlighted earlier, so one character id is
            // held at a time.
            locator.HighlightController.CharacterId.Value = Maybe<string>.Some(characterId.Value);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
