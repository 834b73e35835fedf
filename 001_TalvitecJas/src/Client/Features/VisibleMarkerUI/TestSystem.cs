/*
 * Reactive client system that logs the entity identity values of entities that lost a visibility
 * marker or actor component. The trigger collects removals of either component, and the filter
 * accepts every collected entity. Each run joins the identities with trailing ", " separators into
 * one Unity debug log line.
 */
using System.Collections.Generic;
using System.Text;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.VisibleMarkerUI
{
    public class TestSystem : ReactiveSystem<ClientEntity>
    {
        public TestSystem(IContext<ClientEntity> context) : base(context)
        {
        }

        public TestSystem(ICollector<ClientEntity> collector) : base(collector)
        {
        }

        protected override ICollector<ClientEntity> GetTrigger(IContext<ClientEntity> context)
        {
            return context.CreateCollector(ClientMatcher.AnyOf(ClientMatcher.VisibilityMarker, ClientMatcher.Actor).Removed()); 
        }

        protected override bool Filter(ClientEntity entity)
        {
            return true;
        }

        protected override void Execute(List<ClientEntity> entities)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ClientEntity clientEntity in entities) {
                sb.Append(string.Format("{0}, ",clientEntity.entityIdentity.value));
            }

            Debug.Log(string.Format("Changed : {0}",sb));
        }
    }
}
