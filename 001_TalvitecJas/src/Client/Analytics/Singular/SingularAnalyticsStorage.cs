/*
 * Sends events named in MarketingEvents.AllEvents to the Singular SDK. Every parameter is passed
 * with its name normalized and its value converted. Other events are dropped, and Flush does
 * nothing because each event is sent at once.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Meta.Model.Analytics;
using UnityEngine;

namespace Talvitec.Jas.Client.Analytics.Singular
{
    public class SingularAnalyticsStorage : IAnalyticsEventsStorage
    {
        public void AddEvent(AnalyticsEvent analyticsEvent)
        {
            if (!MarketingEvents.AllEvents.Contains(analyticsEvent.Name))
            {
                return;
            }

            // The event name goes to the SDK as is; only parameter keys are normalized.
            SingularSDK.Event(CreateSingularEventData(analyticsEvent), analyticsEvent.Name);
        }

        public void Flush()
        {
        }

        private Dictionary<string, object> CreateSingularEventData(AnalyticsEvent analyticsEvent)
        {
            var eventData = new Dictionary<string, object>();
            foreach (var (paramName, paramValue) in analyticsEvent.Parameters)
            {
                // Booleans become 1 or 0, and DateTime becomes UTC ticks. An unknown type throws
                // before its key is added, so the event is not sent.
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

                var transformedKey = ReplaceUnsupportedSymbols(paramName);
                eventData.Add(transformedKey, transformedValue);
            }

            return eventData;
        }

        private static string ReplaceUnsupportedSymbols(string eventName)
        {
            // Each run of characters other than letters, digits and underscore becomes one
            // underscore, so "item id#2" becomes "item_id_2".
            return Regex.Replace(eventName, @"([^a-zA-Z0-9_])+", "_");
        }

        private static object UnsupportedType((string param, object value) keyValue)
        {
            throw new Exception($"Unsupported parameter type {keyValue.value.GetType()} for parameter {keyValue.param}");
        }
    }
}
