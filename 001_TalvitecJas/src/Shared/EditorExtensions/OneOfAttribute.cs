/*
 * Unity property attribute with no members; it only marks fields.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.EditorExtensions
{
	public class OneOfAttribute : PropertyAttribute
	{
		
	}
}
