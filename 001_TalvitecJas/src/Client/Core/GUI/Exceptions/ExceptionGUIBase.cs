/*
 * Abstract base for the GUI exception types, passing the message and an optional inner exception
 * to Exception.
 */
using System;

namespace Talvitec.Jas.Client.Core.GUI.Exceptions
{
	public abstract class ExceptionGUIBase : Exception
	{
		protected ExceptionGUIBase( string message ) : base( message ) { }
		protected ExceptionGUIBase( string message, Exception innerException ) : base( message, innerException ) { }
	}
}
