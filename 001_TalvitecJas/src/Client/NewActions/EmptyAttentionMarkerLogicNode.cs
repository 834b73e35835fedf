/*
 * Tree node whose count is always 0, so its node adds nothing to a subtree sum.
 */
namespace Talvitec.Jas.Client.NewActions
{
    public class EmptyAttentionMarkerLogicNode : BaseAttentionMarkerLogicNode {
        public override int GetAttentionsCount()
        {
            return 0;
        }
    }
}
