// Stand-in for the Pushwoosh SDK's Pushwoosh: registers for pushes at once (with a token made from the
// application code) and records the user id, posted events and purchases.
using System;
using System.Collections.Generic;

public class Pushwoosh
{
    public delegate void RegistrationSuccessHandler(string token);
    public delegate void RegistrationErrorHandler(string error);
    public delegate void NotificationHandler(string payload);

    private static Pushwoosh _instance;

    private readonly List<(string Name, IDictionary<string, object> Attributes)> _events = new();
    private readonly List<(string ProductId, double Price, string Currency)> _purchases = new();

    public static string ApplicationCode { get; set; }

    public static string FcmProjectNumber { get; set; }

    public static Pushwoosh Instance => _instance ??= new Pushwoosh();

    public event RegistrationSuccessHandler OnRegisteredForPushNotifications;
    public event RegistrationErrorHandler OnFailedToRegisteredForPushNotifications;
    public event NotificationHandler OnPushNotificationsReceived;

    public string PushToken { get; private set; }

    public string UserId { get; private set; }

    public IReadOnlyList<(string Name, IDictionary<string, object> Attributes)> Events => _events;

    public IReadOnlyList<(string ProductId, double Price, string Currency)> Purchases => _purchases;

    /// <summary>
    /// Without an application code the registration fails, as the service would refuse it.
    /// </summary>
    public void RegisterForPushNotifications()
    {
        if (string.IsNullOrEmpty(ApplicationCode))
        {
            OnFailedToRegisteredForPushNotifications?.Invoke("Pushwoosh application code is not set");
            return;
        }

        PushToken = $"{ApplicationCode}:{Guid.NewGuid():N}";
        OnRegisteredForPushNotifications?.Invoke(PushToken);
    }

    public void SetUserId(string userId)
    {
        UserId = userId;
    }

    public void PostEvent(string eventId, IDictionary<string, object> attributes)
    {
        _events.Add((eventId, attributes));
    }

    public void SendPurchase(string productId, double price, string currency)
    {
        _purchases.Add((productId, price, currency));
    }
}
