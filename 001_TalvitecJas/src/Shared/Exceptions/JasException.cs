/*
 * Project-specific exception with the standard constructors, including the protected constructor
 * that runtime serialization uses to rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace Talvitec.Jas.Shared.Exceptions
{
	public class JasException : Exception
	{
		#region Constructors

		public JasException() : base()
		{
		}

		protected JasException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public JasException(string message) : base(message)
		{
		}

		public JasException(string message, Exception innerException) : base(message, innerException)
		{
		}
		
		#endregion
	}
}
