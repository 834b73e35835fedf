/*
 * Creates named logs through whichever factory LogSetup holds at call time; the type overloads use
 * the type's full name as the log name.
 */
using System;

namespace Talvitec.Jas.Shared.Logging
{
	public static class LogManager
	{
		#region API
		
		public static ILog CreateLog<T>()
		{
			return CreateLog(typeof(T));
		}
		
		public static ILog CreateLog(Type type)
		{
			return CreateLog(type.FullName);
		}
		
		public static ILog CreateLog(string name)
		{
			return LogSetup.Factory.CreateLog(name);
		}
		
		#endregion
	}
}
