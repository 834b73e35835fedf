namespace Talvitec.Jas.Shared.Logging
{
	/// <summary>
	/// Creates the log for a name. LogSetup.Factory holds the one LogManager uses.
	/// </summary>
	public interface ILogFactory
	{
		ILog CreateLog(string name);
	}
}
