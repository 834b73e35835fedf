/*
 * Counter accumulation modes, numbered from 1, so a default zero matches no member.
 */
namespace Talvitec.Jas.Meta.Model.Quests.Counter
{
    public enum CounterAccumulateType
    {
        Sum = 1,
        Max = 2,
    }
}
