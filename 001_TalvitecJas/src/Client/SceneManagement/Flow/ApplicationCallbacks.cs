/*
 * Static event hub that lets objects which are not MonoBehaviours subscribe to application-wide
 * notifications: player authorization, quality level changes, setting changes, and loading-step
 * start and progress. Each public Raise method passes its arguments to the private Raise overload
 * that matches the delegate's arity. That overload returns quietly when nobody is subscribed, and
 * it logs any exception a handler throws instead of rethrowing it. RaiseGameSettingChanged first
 * drops calls whose old and new values are equal. Since the events are static, a handler stays
 * attached until its owner removes it.
 */
using System;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.SceneManagement.Flow
{
    /// <summary>
    /// Контейнер событий и колбэков приложения
    /// Предназначен для подписки объектов, не являющихся монобехавиорами, на критические события Unity или приложения,
    /// Например, смена качества приложения
    /// </summary>
    public static class ApplicationCallbacks
    {
        private static readonly ILog Log = LogManager.CreateLog(typeof(ApplicationCallbacks));

        /// <summary>
        /// Авторизация игрока на сервере
        /// </summary>
        public static event Action<JasPlayer> OnPlayerAuthorized;

        /// <summary>
        /// Качество игры изменилось
        /// </summary>
        public static event Action<int, int> OnGameQualityChanged;
        
        /// <summary>
        /// Настройка игры изменилась
        /// </summary>
        public static event Action<string, object, object> OnGameSettingChanged;

        public static event Action<string> OnLoadProcessStepStarted;

        public static event Action<string, TimeSpan, string> OnLoadProcessStepUpdate;
        
        public static void RaisePlayerAuthorized(JasPlayer player)
        {
            Raise(OnPlayerAuthorized, player, nameof(OnPlayerAuthorized));
        }

        public static void RaiseLoadProcessStepStarted(string stepName)
        {
            Raise(OnLoadProcessStepStarted, stepName, nameof(OnLoadProcessStepStarted));
        }

        public static void RaiseLoadProcessStepUpdate(string stepName, TimeSpan elapsed, string reason)
        {
            Raise(OnLoadProcessStepUpdate, stepName, elapsed, reason, nameof(OnLoadProcessStepUpdate));
        }
        
        public static void RaiseGameQualityChanged(int oldQualityLevel, int newQualityLevel)
        {
            Raise(OnGameQualityChanged, oldQualityLevel, newQualityLevel, nameof(OnGameQualityChanged));
        }
        
        /// <summary>
        /// Raises OnGameSettingChanged only for a real change, and the constraint lets equality go
        /// through IEquatable. Subscribers receive the values boxed as object. For example,
        /// ("volume", 3, 3) raises nothing, while ("volume", 3, 5) raises the event.
        /// </summary>
        public static void RaiseGameSettingChanged<TValue>(string settingName, TValue oldValue, TValue newValue)
            where TValue : IEquatable<TValue>
        {
            // Both values being null counts as no change. For a value type TValue these null
            // comparisons are always false, so only reference types can take this branch.
            if (oldValue == null && newValue == null)
            {
                return;
            }

            // A switch from null to a value, or from a value back to null, fails this test and is
            // raised as a change.
            if (oldValue != null && newValue != null && oldValue.Equals(newValue))
            {
                return;
            }
            
            Raise(OnGameSettingChanged, settingName, oldValue, newValue, nameof(OnGameSettingChanged));
        }

        private static void Raise<T>(Action<T> callback, T arg, string callbackName)
        {
            if (callback == null)
            {
                return;
            }

            try
            {
                // Invoking the multicast delegate calls the handlers in subscription order. If one
                // of them throws, the handlers after it are skipped for this raise, and the
                // exception is only logged.
                callback(arg);
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Error on raise application callback: '{callbackName}'");
            }
        }

        private static void Raise<T1, T2>(Action<T1, T2> callback, T1 arg1, T2 arg2, string callbackName)
        {
            if (callback == null)
            {
                return;
            }

            try
            {
                callback(arg1, arg2);
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Error on raise '{callbackName}' application callback");
            }
        }

        private static void Raise<T1, T2, T3>(Action<T1, T2, T3> callback, T1 arg1, T2 arg2, T3 arg3, string callbackName)
        {
            if (callback == null)
            {
                return;
            }

            try
            {
                callback(arg1, arg2, arg3);
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Error on raise application callback: '{callbackName}'");
            }
        }
    }
}
