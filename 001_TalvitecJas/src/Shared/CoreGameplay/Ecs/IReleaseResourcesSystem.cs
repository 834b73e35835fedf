/*
 * A system that releases resources as an IEnumerable, so the release can run across iterations.
 */
using System.Collections;
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
	public interface IReleaseResourcesSystem
	{
		IEnumerable ReleaseResources();
	}
}
