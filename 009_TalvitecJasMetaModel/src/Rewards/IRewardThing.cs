/*
 * A reward item that dispatches itself to the matching IRewardThingVisitor overload.
 */
namespace Talvitec.Jas.Meta.Model.Rewards
{
    public interface IRewardThing
    {
        void Accept(IRewardThingVisitor visitor);
    }
}
