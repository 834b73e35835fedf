/*
 * Holds named values as controller initial parameters. The constructor keeps the caller's
 * dictionary itself, so later changes to it show through the read-only Data view.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.Core.GUI.ExampleImplementation
{
	public class GuiControllerSimpleParams : GUIControllerInitialParams
	{
		public IReadOnlyDictionary<string, object> Data => _dictionary;

		private readonly Dictionary<string, object> _dictionary;
		
		public GuiControllerSimpleParams( Dictionary<string, object> data ) { _dictionary = data; }
	}
}
