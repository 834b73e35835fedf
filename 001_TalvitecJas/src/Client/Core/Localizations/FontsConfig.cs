/*
 * Holds one static main TextMeshPro font and a list of dynamic fonts.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Localizations
{
	public class FontsConfig : ScriptableObject
	{
		public TMP_FontAsset StaticMainFont;

		public List<TMP_FontAsset> DynamicFonts;
	}
}
