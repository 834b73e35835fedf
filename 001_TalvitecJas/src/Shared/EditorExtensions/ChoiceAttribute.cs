/*
 * Attribute that carries a single integer key.
 */
using System;

namespace Talvitec.Jas.Shared.EditorExtensions
{
	public class ChoiceAttribute : Attribute
	{
		public readonly int Key;

		public ChoiceAttribute(int key)
		{
			Key = key;
		}
	}
}
