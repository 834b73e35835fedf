namespace Talvitec.Jas.Shared.Logging
{
	/// <summary>
	/// Log levels by rising severity: a log enabled at one level writes that level and the ones
	/// above it. All enables every level, None enables none.
	/// </summary>
	public enum LogLevel
	{
		All = 0,
		Debug = 1,
		Info = 2,
		Warning = 3,
		Error = 4,
		None = 5,
	}
}
