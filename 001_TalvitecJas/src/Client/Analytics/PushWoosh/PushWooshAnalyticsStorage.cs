/*
 * Forwards all purchases and a whitelisted subset of other analytics events to Pushwoosh. AddEvent
 * sends purchases straight to SendPurchase. Other event names are normalized and looked up in
 * EventsMap, which lists, for each allowed event, the parameters to keep and any renamed key.
 * CreatePushWooshEventData builds the payload from those parameters and converts the values. It
 * also watches the "id" parameter to update the Pushwoosh user id when the player changes,
 * remembering the last id in instance state.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Meta.Model.Analytics;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Client.Analytics.PushWoosh
{
    public class PushWooshAnalyticsStorage : IAnalyticsEventsStorage
    {
        /// <summary>
        /// Matches each run of characters outside letters, digits and underscore, so the whole run
        /// becomes a single underscore.
        /// </summary>
        private static readonly Regex NormalizeNameRegex = new("([^a-zA-Z0-9_])+");

        /// <summary>
        /// Keys are normalized, lowercase event names. In each inner map, None keeps the parameter
        /// under its normalized name, while Some gives the key it is sent under; for example, "id"
        /// goes out as "user_id".
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Maybe<string>>> EventsMap =
            new()
            {
                {
                    "account_level_up",
                    new Dictionary<string, Maybe<string>>
                    {
                        {"new_level", Maybe<string>.None},
                        {"id", Maybe.Some("user_id")},
                    }
                },
                {
                    "faction_level_up",
                    new Dictionary<string, Maybe<string>>
                    {
                        {"faction", Maybe<string>.None},
                        {"new_level", Maybe<string>.None},
                        {"id", Maybe.Some("user_id")},
                    }
                },
                {
                    "player_battle_finish",
                    new Dictionary<string, Maybe<string>>
                    {
                        {"battles", Maybe<string>.None},
                        {"id", Maybe.Some("user_id")},
                    }
                },
                {
                    "upgrade_mech",
                    new Dictionary<string, Maybe<string>>
                    {
                        {"new_level", Maybe<string>.None},
                        {"id", Maybe.Some("user_id")},
                    }
                },
                {
                    "upgrade_weapon",
                    new Dictionary<string, Maybe<string>>
                    {
                        {"new_level", Maybe<string>.None},
                        {"id", Maybe.Some("user_id")},
                    }
                },
            };

        private string _lastPlayerId;

        public void AddEvent(AnalyticsEvent analyticsEvent)
        {
            if (analyticsEvent.Name == "purchase")
            {
                TrackPurchase(analyticsEvent);
                return;
            }

            // Events whose normalized name is not in EventsMap are ignored.
            if (!IsPushWooshEvent(analyticsEvent, out var eventName, out var attrMap))
            {
                return;
            }

            Pushwoosh.Instance.PostEvent(eventName, CreatePushWooshEventData(analyticsEvent, attrMap));
        }

        public void Flush()
        {
        }

        private static void TrackPurchase(AnalyticsEvent analyticsEvent)
        {
            var productId = (string) analyticsEvent.Parameters["product_id"];
            var (priceValue, currency) = AnalyticsPurchaseHelper.GetPurchasePriceAndCurrency(productId);
            Pushwoosh.Instance.SendPurchase(productId, priceValue, currency);
        }

        private Dictionary<string, object> CreatePushWooshEventData(AnalyticsEvent analyticsEvent,
            IReadOnlyDictionary<string, Maybe<string>> attrMap)
        {
            var eventData = new Dictionary<string, object>();
            foreach (var (paramName, paramValue) in analyticsEvent.Parameters)
            {
                // The player id is tracked before the whitelist lookup, so this happens even for
                // an "id" parameter that is not then sent.
                if (paramName == "id")
                {
                    SetPlayerId((string) paramValue);
                }

                var transformedKey = ReplaceUnsupportedSymbols(paramName);
                // The lookup uses the raw parameter name, not the normalized one. Parameters
                // missing from the event's map are left out of the payload.
                if (!attrMap.TryGetValue(paramName, out var customKey))
                {
                    continue;
                }

                if (customKey.TryGet(out var realKey))
                {
                    transformedKey = realKey;
                }

                // Booleans become 1 or 0, so true is sent as 1. DateTime becomes UTC ticks. Any
                // other type throws through UnsupportedType, which aborts the whole event before
                // anything is posted.
                object transformedValue = paramValue switch
                {
                        int valueInt => valueInt,
                        float valueFloat => valueFloat,
                        double valueDouble => valueDouble,
                        string valueString => valueString,
                        bool valueBool => valueBool ? 1 : 0,
                        DateTime valueDateTime => valueDateTime.ToUniversalTime().Ticks,
                        _ => UnsupportedType((paramName, paramValue))
                };

                // Add throws if two parameters end up with the same key.
                eventData.Add(transformedKey, transformedValue);
            }

            // Set through the indexer, so platform overwrites any parameter already named
            // "platform".
            eventData["platform"] = SystemInfo.operatingSystem;
            return eventData;
        }

        private void SetPlayerId(string newPlayerId)
        {
            // _lastPlayerId starts null, so the first non-null id always reaches Pushwoosh, while
            // repeats of the same id are skipped.
            if (string.Equals(newPlayerId, _lastPlayerId))
            {
                return;
            }

            _lastPlayerId = newPlayerId;
            OnPlayerChanged(newPlayerId);
        }

        private static void OnPlayerChanged(string newPlayerId)
        {
            Pushwoosh.Instance.SetUserId(newPlayerId);
        }

        private static bool IsPushWooshEvent(AnalyticsEvent analyticsEvent, out string eventName,
            out Dictionary<string, Maybe<string>> attrMap)
        {
            eventName = GetPushWooshEventName(analyticsEvent);
            return EventsMap.TryGetValue(eventName, out attrMap);
        }

        private static string GetPushWooshEventName(AnalyticsEvent analyticsEvent)
        {
            // Normalization runs before lowercasing. For example, "Account Level-Up" becomes
            // "Account_Level_Up" and then "account_level_up".
            return ReplaceUnsupportedSymbols(analyticsEvent.Name).ToLower();
        }

        private static string ReplaceUnsupportedSymbols(string eventName)
        {
            return NormalizeNameRegex.Replace(eventName, "_");
        }

        private static object UnsupportedType((string param, object value) keyValue)
        {
            throw new Exception($"Unsupported parameter type {keyValue.value.GetType()} for parameter {keyValue.param}");
        }
    }
}
