/*
 * Percent-encodes a string; spaces are escaped as %20 instead of +.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Talvitec.Jas.Client.SceneManagement
{
	public sealed class UrlUtils
	{
		public static string EscapeURL( string url )
		{
			// For example, "a b" becomes "a+b" and then "a%20b".
			return UnityWebRequest.EscapeURL( url, Encoding.UTF8 ).Replace( "+", "%20" );
		}
	}
}
