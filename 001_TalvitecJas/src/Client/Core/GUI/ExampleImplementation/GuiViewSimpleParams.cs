/*
 * Controller initial parameters that keep the constructor's params arguments, in order, as the
 * object array in Data.
 */
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.Core.GUI.ExampleImplementation
{
	public class GuiViewSimpleParams : GUIControllerInitialParams
	{
		public GuiViewSimpleParams( params object[] initialData ) { Data = initialData; }
		
		public object[] Data { get; }
	}
}
