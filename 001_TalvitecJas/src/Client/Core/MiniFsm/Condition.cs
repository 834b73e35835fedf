/*
 * Parameterless delegate that returns a bool, used as a mini FSM condition.
 */
namespace Talvitec.Jas.Client.Core.MiniFsm
{
    public delegate bool Condition();
}
