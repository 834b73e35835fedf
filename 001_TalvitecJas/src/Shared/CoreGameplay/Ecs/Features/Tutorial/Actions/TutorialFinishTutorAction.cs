/*
 * Behavior tree action that creates an input entity flagged as a tutorial finish request, which
 * TutorialFinishSystem reacts to, and succeeds at once.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialFinishTutorAction : TutorialEcsActionBase
    {
        public override TaskStatus OnUpdate()
        {
            contexts.input.CreateEntity().isTutorialFinishRequest = true;
            return TaskStatus.Success;
        }
    }
}
