/*
 * Log factory that returns the shared NullLog for every name.
 */
namespace Talvitec.Jas.Shared.Logging
{
	public sealed class NullLogFactory : ILogFactory
	{
		public ILog CreateLog(string name)
		{
			return NullLog.Instance;
		}
	}
}
