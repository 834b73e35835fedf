// Stand-in for Wwise's AkSoundEngine: no audio is played; it keeps the registered game objects, their
// positions, switches and RTPC values, and the events posted, as the sound engine would; posted events and
// global RTPC values are logged.
using System.Collections.Generic;
using UnityEngine;

public static class AkSoundEngine
{
    private static readonly Dictionary<GameObject, string> Registered = new();
    private static readonly Dictionary<GameObject, Vector3> Positions = new();
    private static readonly Dictionary<(string Name, GameObject Target), float> Rtpcs = new();
    private static readonly Dictionary<(string Group, GameObject Target), string> Switches = new();
    private static readonly List<(uint PlayingId, string EventName, GameObject Target)> Playing = new();
    private static uint _lastPlayingId;

    public static IReadOnlyList<(uint PlayingId, string EventName, GameObject Target)> PlayingEvents => Playing;

    public static bool IsGameObjectRegistered(GameObject gameObject)
    {
        return Registered.ContainsKey(gameObject);
    }

    public static void RegisterGameObj(GameObject gameObject, string name)
    {
        Registered[gameObject] = name;
    }

    public static void UnregisterGameObj(GameObject gameObject)
    {
        Registered.Remove(gameObject);
        Positions.Remove(gameObject);
        StopAll(gameObject);
    }

    public static void UnregisterAllGameObj()
    {
        Registered.Clear();
        Positions.Clear();
    }

    public static void SetObjectPosition(GameObject gameObject, Transform transform)
    {
        Positions[gameObject] = transform.position;
    }

    /// <summary>
    /// Returns the new playing id. Posting to an unregistered object still plays, as Wwise
    /// registers it implicitly.
    /// </summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        var playingId = ++_lastPlayingId;
        Playing.Add((playingId, eventName, gameObject));
        Debug.Log($"[AkSoundEngine] PostEvent {eventName} (game_object={gameObject?.name})");
        return playingId;
    }

    public static void SetRTPCValue(string name, float value)
    {
        Rtpcs[(name, null)] = value;
        Debug.Log($"[AkSoundEngine] SetRTPCValue {name} {value}");
    }

    public static void SetRTPCValue(string name, float value, GameObject gameObject)
    {
        Rtpcs[(name, gameObject)] = value;
    }

    /// <summary>
    /// The object's own value, else the global one; 0 when neither is set.
    /// </summary>
    public static float GetRTPCValue(string name, GameObject gameObject = null)
    {
        if (gameObject != null && Rtpcs.TryGetValue((name, gameObject), out var own))
            return own;
        return Rtpcs.TryGetValue((name, null), out var global) ? global : 0f;
    }

    public static void SetSwitch(string switchGroup, string switchState, GameObject gameObject)
    {
        Switches[(switchGroup, gameObject)] = switchState;
    }

    public static void StopAll()
    {
        Playing.Clear();
    }

    public static void StopAll(GameObject gameObject)
    {
        Playing.RemoveAll(p => p.Target == gameObject);
    }
}
