/*
 * Singleton log that reports every level disabled and discards every write; the private
 * constructor leaves Instance as the only object.
 */
namespace Talvitec.Jas.Shared.Logging
{
	public sealed class NullLog : ILog
	{
		private NullLog()
		{
		}
		
		public bool IsEnabled(LogLevel level)
		{
			return false;
		}
		
		public void Write(LogLevel level, string format, params object[] args)
		{
		}
		
		public static readonly NullLog Instance = new NullLog();
	}
}
