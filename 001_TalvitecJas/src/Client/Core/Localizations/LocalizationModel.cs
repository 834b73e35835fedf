/*
 * Stores translations per language: each Unity SystemLanguage maps to a LangDictionary holding
 * that language's key-to-text pairs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Localizations
{
	public class LocalizationModel
	{
		public Dictionary<SystemLanguage, LangDictionary> LangLocalizations { get; } =
			new Dictionary<SystemLanguage, LangDictionary>();
	}

	public class LangDictionary
	{
		public LangDictionary(SystemLanguage lang)
		{
			Lang = lang;
		}

		public SystemLanguage Lang { get; private set; }
		/// <summary>
		/// The capacity of 200 only presizes the map; more keys still fit.
		/// </summary>
		public Dictionary<string, string> KeyTranslateMap { get; } = new Dictionary<string, string>(200);
	}
}
