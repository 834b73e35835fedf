/*
 * Scene debug view with an inspector button that overwrites lastControllingAgent on every
 * AI-synced client entity, then restarts one behavior tree found by its GameObject name.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using NaughtyAttributes;
using UnityEngine;

////////////////////////////////////////////////////////////
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Network
////////////////////////////////////////////////////////////
{
    public class AiNetworkSyncTest : MonoBehaviour, ISceneSubView
    {
        private Contexts _contexts;

        [Button]
        public void ResetAi()
        {
            // Does nothing before Embed supplies contexts, or after Detach.
            if (_contexts == null)
            {
                return;
            }

            foreach (var entity in _contexts.client.GetGroup(ClientMatcher.AiNetworkSync))
            {
                entity.aiNetworkSync.lastControllingAgent = 1000;
            }

            // First throws if no BehaviorTree has that GameObject name.
            var tree = FindObjectsOfType<BehaviorTree>().First(it => it.gameObject.name == "NewBossAi(Clone)");
            BehaviorManager.instance.RestartBehavior(tree);
        }

        public void Embed(Contexts context)
        {
            _contexts = context;
        }

        public void Detach()
        {
            _contexts = null;
        }
    }
}
