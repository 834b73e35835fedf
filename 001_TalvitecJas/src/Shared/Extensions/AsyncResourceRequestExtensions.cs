/*
 * Iterators that yield null once per step while the handle's status is Loading, so a coroutine can
 * wait on a resource request. They end at once if the handle is not loading.
 */
using System.Collections;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Talvitec.Jas.Shared.Extensions
{
	public static class AsyncResourceRequestExtensions
	{
		public static IEnumerator Wait<T>(this IAsyncResourceRequestHandle<T> handle)
		{
			while (handle.Status == LoadingStatus.Loading)
			{
				yield return null;
			}
		}
		
		/// <summary>
		/// Same wait loop, exposed as a non-generic IEnumerable.
		/// </summary>
		public static IEnumerable WaitAsEnumerable<T>(this IAsyncResourceRequestHandle<T> handle)
		{
			while (handle.Status == LoadingStatus.Loading)
			{
				yield return null;
			}
		}
	}
}
