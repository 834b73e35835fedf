/*
 * Forwards analytics events to Firebase Analytics. Each event's parameter dictionary is turned
 * into Firebase parameters, and three system parameters are appended: a running event number, the
 * session id and the funnel id. Some keys are diverted to Firebase user properties instead of, or
 * as well as, event parameters. The player id is tracked, so a change of player updates the
 * Firebase and Crashlytics user ids and logs a device-data event. Player authorization also
 * refreshes the id and user properties through the constructor's subscription.
 */
using Firebase.Analytics;
using Firebase.Crashlytics;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Leagues;
using Talvitec.Meta.Engine.Commons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

namespace Talvitec.Jas.Client.Analytics.Firebase
{
  public class FirebaseAnalyticsStorage : IAnalyticsEventsStorage
  {
    private const int MaxParametersCount = 25;
    private static readonly ILog Log = LogManager.Create<FirebaseAnalyticsStorage>();
    private int _eventSequenceNumber;
    private string _lastPlayerId;

    public FirebaseAnalyticsStorage() => ApplicationCallbacks.OnPlayerAuthorized += this.UpdateUserProperties;

    public void AddEvent(AnalyticsEvent analyticsEvent)
    {
      // Filtering is lazy, so its side effects, such as setting user properties and the player id,
      // happen while this array is built.
      Parameter[] firebaseParameters = this.ToFirebaseParameters(analyticsEvent.Parameters);
      // The count includes the three system parameters; an oversized event is still sent in full
      // after the warning.
      if (firebaseParameters.Length > MaxParametersCount)
        LogCompanion.W(Log, string.Format("Event parameters more then expected (event_name={0},", analyticsEvent.Name) + string.Format("params_count={0},", firebaseParameters.Length) + string.Format("max_params_count={0})", MaxParametersCount));
      FirebaseAnalytics.LogEvent(analyticsEvent.Name, firebaseParameters);
    }

    private void UpdateUserProperties(JasPlayer player)
    {
      this.SetPlayerId(player.Id.Value);
      FirebaseAnalyticsStorage.SetUserProperty("battles", player.BattlesCount);
      LeaguesPlayerTrait.PlayerDivision playerDivision;
      // League properties are set only when the player has a division.
      if (!player.Leagues.Division.TryGet(out playerDivision))
        return;
      FirebaseAnalyticsStorage.SetUserProperty("league_division", playerDivision.Division.DivisionId.Value);
      FirebaseAnalyticsStorage.SetUserProperty("league_rating", playerDivision.LeaguesMarks);
    }

    private Parameter[] ToFirebaseParameters(Dictionary<string, object> parameters) => this.FilterParameters(parameters).Concat<Parameter>(this.GetSystemParameters()).ToArray<Parameter>();

    private IEnumerable<Parameter> FilterParameters(
      Dictionary<string, object> parameters)
    {
      foreach (KeyValuePair<string, object> keyValue in parameters)
      {
        string key = keyValue.Key;
        // 'id' becomes the user id and 'battles' a user property, and neither is sent as a
        // parameter. League keys go to both places. Other keys in PlayerGlobalAnalytic.All go only
        // to user properties, and everything else goes only to parameters.
        switch (key)
        {
          case "id":
            this.SetPlayerId((string) keyValue.Value);
            continue;
          case "battles":
            FirebaseAnalyticsStorage.SetUserProperty(key, keyValue.Value);
            continue;
          default:
            bool passTrough;
            if (FirebaseAnalyticsStorage.IsUserProperty(key, out passTrough))
            {
              FirebaseAnalyticsStorage.SetUserProperty(key, keyValue.Value);
              if (passTrough)
                yield return FirebaseAnalyticsStorage.ConvertParameter(keyValue);
              continue;
            }
            yield return FirebaseAnalyticsStorage.ConvertParameter(keyValue);
            continue;
        }
      }
    }

    private static void SetUserProperty(string key, object value)
    {
      string valueStr;
      switch (value)
      {
        // DateTime values get a fixed year-month-day hour:minute:second text; anything else uses
        // ToString.
        case DateTime dateTime:
          valueStr = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
          break;
        default:
          valueStr = value.ToString();
          break;
      }
      FirebaseAnalytics.SetUserProperty(key, valueStr);
    }

    private static bool IsUserProperty(string propertyName, out bool passTrough)
    {
      if (propertyName == "league_division" || propertyName == "league_rating")
      {
        passTrough = true;
        return true;
      }
      passTrough = false;
      return PlayerGlobalAnalytic.All.Contains(propertyName);
    }

    private void SetPlayerId(string newPlayerId)
    {
      // Repeated calls with the same id do nothing, so ids are reset and device data is sent only
      // on a real change.
      if (string.Equals(newPlayerId, this._lastPlayerId))
        return;
      this._lastPlayerId = newPlayerId;
      FirebaseAnalyticsStorage.OnPlayerChanged(newPlayerId);
    }

    private static void OnPlayerChanged(string newPlayerId)
    {
      FirebaseAnalytics.SetUserId(newPlayerId);
      Crashlytics.SetUserId(newPlayerId);
      FirebaseAnalyticsStorage.SendPlayerDeviceData();
    }

    private static void SendPlayerDeviceData()
    {
      FirebaseAnalytics.LogEvent("player_device", new Parameter("graphics_device_name", SystemInfo.graphicsDeviceName), new Parameter("graphics_device_type", SystemInfo.graphicsDeviceType.ToString()), new Parameter("graphics_memory_size", SystemInfo.graphicsMemorySize), new Parameter("processor_type", SystemInfo.processorType), new Parameter("system_memory_size", SystemInfo.systemMemorySize), new Parameter("battery_level", (double) SystemInfo.batteryLevel), new Parameter("battery_status", SystemInfo.batteryStatus.ToString()), new Parameter("os", SystemInfo.operatingSystem));
    }

    private IEnumerable<Parameter> GetSystemParameters()
    {
      yield return new Parameter("talvitec_event_number", this.GetNextEventNumber());
      yield return new Parameter("talvitec_session_id", SessionManager.Instance.SessionId);
      yield return new Parameter("talvitec_funnel_id", SessionManager.Instance.FunnelId);
    }

    /// <summary>
    /// Interlocked increment keeps numbers unique across threads; the first event of an instance
    /// gets 1.
    /// </summary>
    private int GetNextEventNumber() => Interlocked.Increment(ref this._eventSequenceNumber);

    private static Parameter ConvertParameter(
      KeyValuePair<string, object> keyValue)
    {
      string name = FirebaseAnalyticsStorage.ReplaceUnsupportedSymbols(keyValue.Key);
      // A float is widened to double, a bool becomes 1 or 0 as a long, a DateTime becomes UTC
      // ticks, and any other type throws through UnsupportedType.
      switch (keyValue.Value)
      {
        case int intValue:
          return new Parameter(name, intValue);
        case float floatValue:
          return new Parameter(name, (double) floatValue);
        case double doubleValue:
          return new Parameter(name, doubleValue);
        case string stringValue:
          return new Parameter(name, stringValue);
        case bool boolValue:
          return new Parameter(name, boolValue ? 1L : 0L);
        case DateTime dateTimeValue:
          return new Parameter(name, dateTimeValue.ToUniversalTime().Ticks);
        default:
          return FirebaseAnalyticsStorage.UnsupportedType(keyValue);
      }
    }

    /// <summary>
    /// Events go to Firebase as soon as they are added, so nothing is held here to flush.
    /// </summary>
    public void Flush()
    {
    }

    /// <summary>
    /// Each run of characters outside letters, digits and underscore becomes one underscore, so
    /// 'hit.count' becomes 'hit_count' and 'a--b' becomes 'a_b'.
    /// </summary>
    private static string ReplaceUnsupportedSymbols(string eventName) => Regex.Replace(eventName, "([^a-zA-Z0-9_])+", "_");

    private static Parameter UnsupportedType(
      KeyValuePair<string, object> keyValue)
    {
      throw new Exception(string.Format("Unsupported parameter type {0} for parameter {1}", keyValue.Value.GetType(), keyValue.Key));
    }
  }
}
