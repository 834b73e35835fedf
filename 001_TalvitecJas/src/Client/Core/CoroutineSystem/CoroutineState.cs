/*
 * Lifecycle states of a coroutine, with explicit values 0 to 4 running from NotStarted to
 * Completed.
 */
namespace Talvitec.Jas.Client.Core.CoroutineSystem
{
	public enum CoroutineState
	{
		NotStarted = 0,
		InProgress = 1,
		Paused = 2,
		Stopped = 3,
		Completed = 4
	}
}
