// Stand-in for the Singular SDK's SingularSDK: starts and records the user id, events and in-app purchases.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class SingularSDK : MonoBehaviour
{
    private static readonly List<(string Name, Dictionary<string, object> Args)> LoggedEvents = new();
    private static readonly List<Product> LoggedPurchases = new();

    public static bool Initialized { get; private set; }

    public static string CustomUserId { get; private set; }

    public static IReadOnlyList<(string Name, Dictionary<string, object> Args)> Events => LoggedEvents;

    public static IReadOnlyList<Product> Purchases => LoggedPurchases;

    /// <summary>
    /// Only raises the flag and sends nothing, unlike the real SDK, which starts a session with
    /// Singular's servers.
    /// </summary>
    public static void InitializeSingularSDK()
    {
        Initialized = true;
    }

    public static void SetCustomUserId(string customUserId)
    {
        CustomUserId = customUserId;
    }

    public static void Event(Dictionary<string, object> args, string name)
    {
        LoggedEvents.Add((name, args));
    }

    public static void InAppPurchase(Product product)
    {
        LoggedPurchases.Add(product);
    }
}
