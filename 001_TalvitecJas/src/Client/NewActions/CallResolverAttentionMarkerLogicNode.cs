/*
 * Tree node that delegates to another resolver with a fixed id set in the inspector, so one tree
 * can include another resolver's count.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class CallResolverAttentionMarkerLogicNode : BaseAttentionMarkerLogicNode
    {
        [SerializeField] private BaseAttentionMarkerResolver resolver;
        [SerializeField] private string id;

        public override int GetAttentionsCount()
        {
            return resolver.Get(id);
        }
    }
}
