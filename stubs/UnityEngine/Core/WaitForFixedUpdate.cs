// Stand-in for UnityEngine.WaitForFixedUpdate: a coroutine yielding it resumes after the next fixed step.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
