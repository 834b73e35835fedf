/*
 * Concrete GUI exception thrown by the controller and view base classes for null models and
 * unknown children.
 */
using System;

namespace Talvitec.Jas.Client.Core.GUI.Exceptions
{
	public class ExceptionGUIManager : ExceptionGUIBase
	{
		public ExceptionGUIManager( string message ) : base( message ) { }
		public ExceptionGUIManager( string message, Exception innerException ) : base( message, innerException ) { }
	}
}
