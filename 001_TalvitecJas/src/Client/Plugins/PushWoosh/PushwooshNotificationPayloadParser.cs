/*
 * This extracts a notification id from a push payload JSON. It checks userdata.notification_id
 * first, then falls back to a nested JSON string stored under "u". It returns None for an empty
 * payload or when neither source holds a non-empty id. JObject.Parse throws on malformed JSON.
 */
using Newtonsoft.Json.Linq;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;
using static Talvitec.Meta.Engine.Core.Commons.Maybe;

namespace Talvitec.Jas.Client.Plugins.PushWoosh;

public static class PushwooshNotificationPayloadParser
{
    public static Maybe<string> TryGetLaunchNotificationId(string payload)
    {
        if (payload.IsNullOrEmpty())
        {
            return Maybe<string>.None;
        }

        // The null-conditional operators make a missing "userdata" or id yield null instead of
        // throwing.
        string notificationId = JObject.Parse(payload)["userdata"]?["notification_id"]?.ToString();

        if (!notificationId.IsNullOrEmpty())
        {
            return Maybe<string>.Some(notificationId);
        }

        // The payload is parsed again here. The "u" field is a string holding JSON of its own, so
        // it needs a second parse below.
        var customJson = JObject.Parse(payload)["u"]?.Value<string>();

        if (!customJson.IsNullOrEmpty())
        {
            notificationId = JObject.Parse(customJson!)["notification_id"]?.ToString();
        }

        return notificationId.IsNullOrEmpty() ? Maybe<string>.None : notificationId.Some();
    }
}
