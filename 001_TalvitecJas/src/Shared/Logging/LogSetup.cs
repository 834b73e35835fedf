/*
 * Holds the global log factory, which starts as a NullLogFactory; each new value passes through
 * Ensure.NotNull.
 */
namespace Talvitec.Jas.Shared.Logging
{
	public static class LogSetup
	{
		public static ILogFactory Factory
		{
			get => _factory;
			
			set => _factory = Ensure.NotNull(value, "value", "Log factory should be specified.");
		}
		
		private static ILogFactory _factory = new NullLogFactory();
	}
}
