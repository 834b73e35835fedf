/*
 * Action that clears the character highlight by writing None to CharacterId on start, which undoes
 * MetaTutorHighlightCharacter. It succeeds on its first update, whether or not a character was
 * highlighted.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using JetBrains.Annotations;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.MetaTutorial.Actions
{
    [Serializable]
    [UsedImplicitly]
    [TaskCategory("MetaTutorial"), TaskName("ResetCharacterHighlight")]
    public sealed class MetaTutorResetCharacterHighlight : BaseMetaTutorialAction
    {
        public override void OnStart()
        {
            base.OnStart();
            locator.HighlightController.CharacterId.Value = Maybe<string>.None;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
