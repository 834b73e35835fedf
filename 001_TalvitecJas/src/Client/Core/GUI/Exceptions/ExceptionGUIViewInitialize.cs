/*
 * Exception for a child view that its owner view cannot add or initialize. It keeps both views so
 * the message can name their types.
 */
using System;
using System.Text;
using Talvitec.Jas.Client.Core.GUI.Interfaces;

namespace Talvitec.Jas.Client.Core.GUI.Exceptions
{
    public class ExceptionGUIViewInitialize : ExceptionGUIBase
    {
        private readonly IGuiView ViewOwner;
        private readonly IGuiView ViewChild;

        /// <summary>
        /// Built again on every read as three lines: the owner type, the child type, then the
        /// original message. A null view is written as NULL instead of its type, so reading the
        /// message never fails on a missing view.
        /// </summary>
        public override string Message
        {
	        get
	        {
		        var stringBuilder = new StringBuilder();
		        stringBuilder.AppendLine( ViewOwner == null ? "View owner is NULL. " : $"View owner type: {ViewOwner.GetType().Name}. " );
		        stringBuilder.AppendLine( ViewChild == null ? "View child is NULL. " : $"View child type: {ViewChild.GetType().Name}. " );
		        stringBuilder.AppendLine( base.Message );
		        
		        return stringBuilder.ToString();
	        }
        }
		public ExceptionGUIViewInitialize( IGuiView viewOwner, IGuiView viewChild, string message ) : this( viewOwner, viewChild, message, null ) { }
        
        public ExceptionGUIViewInitialize( IGuiView viewOwner, IGuiView viewChild, string message, Exception innerException ) : base( message, innerException )
        {
	        ViewOwner = viewOwner;
	        ViewChild = viewChild;
        }
    }
}
