/*
 * Delegate that builds a coroutine IEnumerator for a given FsmSimpleState.
 */
using System.Collections;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
    public delegate IEnumerator ShortExecuteState(FsmSimpleState state);
}
