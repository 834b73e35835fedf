using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Shared.Model;
using System.Linq;
using UnityEngine;

namespace Talvitec.Jas.Client.Applications.Managers.DeveloperTools
{
	/// <summary>
	/// Editor start settings stored as component assets; GetInstance loads every StartFromEditor
	/// under the Resources folder "Temp", keeps those with isEnabled set and returns the one with
	/// the highest configPriority, or null when none is enabled.
	/// </summary>
	public sealed class StartFromEditor : MonoBehaviour
	{
		public bool isEnabled;
		public bool startFromEditor;
		public bool keepStartFromEditorMark;

		public string sceneName;
		public FactionType faction;
		public GameObject scenario;

		public string playerName;

		public string gameServerAddress;
		public int gameServerPort;

		public int configPriority;

		/// <summary>
		/// OrderByDescending is a stable sort, so when priorities are equal the instance loaded
		/// first wins.
		/// </summary>
		public static StartFromEditor GetInstance() =>
			Resources.LoadAll<StartFromEditor>("Temp")
				.Where(x => x.isEnabled)
				.OrderByDescending(x => x.configPriority)
				.FirstOrDefault();

		public static bool Do(IPlayerManagerHighLevel playerManager, IAnalyticsClient analytics)
		{
			return false;
		}
	}
}
