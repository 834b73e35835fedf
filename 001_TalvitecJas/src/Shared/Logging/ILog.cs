namespace Talvitec.Jas.Shared.Logging
{
	/// <summary>
	/// A named log. Write formats the message with args (as string.Format) when the level is
	/// enabled; LogCompanion adds the level shortcuts.
	/// </summary>
	public interface ILog
	{
		bool IsEnabled(LogLevel level);

		void Write(LogLevel level, string format, params object[] args);
	}
}
