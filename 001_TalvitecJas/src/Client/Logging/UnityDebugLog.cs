/*
 * Logger that writes to the Unity console and serves two logging interfaces, the shared one and
 * the meta engine one, from a single threshold. Each message gets the logger name in brackets and
 * goes to Debug.Log, LogWarning or LogError by level. Messages below the threshold are dropped
 * before any formatting. One StringBuilder is reused under a lock, so concurrent writes on one
 * logger are serialized. The factory gives each logger its own name and the factory's level, and
 * meta loggers created by type use the type's short name.
 */
using System;
using System.Text;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Commons;
using UnityEngine;
using ILog = Talvitec.Meta.Engine.Commons.ILog;
using ILogFactory = Talvitec.Meta.Engine.Commons.ILogFactory;
using LogLevel = Talvitec.Jas.Shared.Logging.LogLevel;

namespace Talvitec.Jas.Client.Logging
{
    public sealed class UnityDebugLog : Shared.Logging.ILog, ILog
    {
        private readonly string _name;
        private readonly LogLevel _enabledLevel;
        /// <summary>
        /// Reused for every message; the lock on it guards the Clear, Append and ToString sequence.
        /// </summary>
        private readonly StringBuilder _msg = new StringBuilder();

        public UnityDebugLog(string name, LogLevel enabledLevel)
        {
            _name = name;
            _enabledLevel = enabledLevel;
            // Converted once here, so the meta writes compare against the same threshold.
            _enabledLevelMeta = ToMetaLogLevel(enabledLevel);
        }
        
        public bool IsEnabled(LogLevel level)
        {
            // A level passes when its enum value is at least the threshold's.
            return level >= _enabledLevel;
        }

        public void Write(LogLevel level, string format, params object[] args)
        {
            if (!IsEnabled(level)) {
                return;
            }

            lock(_msg) {
                _msg.Clear();
                _msg.Append('[').Append(_name).Append("] ");

                // With no args the format string is appended as is, so braces in a plain message
                // are not parsed as placeholders.
                if (args.Length > 0) {
                    _msg.AppendFormat(format, args);
                } else {
                    _msg.Append(format);
                }

                // Debug and Info both go to Debug.Log; a level not listed here that passes the
                // threshold throws.
                switch (level) {
                    case LogLevel.Debug:
                        Debug.Log(_msg.ToString());
                        break;
                    case LogLevel.Info:
                        Debug.Log(_msg.ToString());
                        break;
                    case LogLevel.Warning:
                        Debug.LogWarning(_msg.ToString());
                        break;
                    case LogLevel.Error:
                        Debug.LogError(_msg.ToString());
                        break;
                    default: throw new ArgumentOutOfRangeException(nameof(level), level, null);
                }
            }
        }
        
        
        
        #region Meta
        /// <summary>
        /// Meta threshold converted from the shared level in the constructor.
        /// </summary>
        private readonly Talvitec.Meta.Engine.Commons.LogLevel _enabledLevelMeta;
        
        public bool IsEnabled(Talvitec.Meta.Engine.Commons.LogLevel level)
        {
            return level >= _enabledLevelMeta;
        }
        
        public void Write(Talvitec.Meta.Engine.Commons.LogLevel level, string message)
        {
            if (!IsEnabled(level)) {
                return;
            }
            
            lock (_msg) {
                _msg.Clear();
                _msg.Append('[').Append(_name).Append("] ");
                _msg.Append(message);

                switch (level) {
                    case Talvitec.Meta.Engine.Commons.LogLevel.Debug:
                        Debug.Log(_msg.ToString());
                        break;
                    case Talvitec.Meta.Engine.Commons.LogLevel.Info:
                        Debug.Log(_msg.ToString());
                        break;
                    case Talvitec.Meta.Engine.Commons.LogLevel.Warn:
                        Debug.LogWarning(_msg.ToString());
                        break;
                    case Talvitec.Meta.Engine.Commons.LogLevel.Error:
                        Debug.LogError(_msg.ToString());
                        break;
                    default: throw new ArgumentOutOfRangeException(nameof(level), level, null);
                }
            }
        }
        

        /// <summary>
        /// The message delegate is invoked only after the threshold check and inside the lock, so
        /// messages at filtered levels are never built.
        /// </summary>
        public void Write(Talvitec.Meta.Engine.Commons.LogLevel level, Func<string> message)
        {
            if (!IsEnabled(level)) {
                return;
            }
            
            lock (_msg) {
                _msg.Clear();
                _msg.Append('[').Append(_name).Append("] ");
                _msg.Append(message());
                switch (level) {
                    case Talvitec.Meta.Engine.Commons.LogLevel.Debug:
                        Debug.Log(_msg.ToString());
                        break;
                    case Talvitec.Meta.Engine.Commons.LogLevel.Info:
                        Debug.Log(_msg.ToString());
                        break;
                    case Talvitec.Meta.Engine.Commons.LogLevel.Warn:
                        Debug.LogWarning(_msg.ToString());
                        break;
                    case Talvitec.Meta.Engine.Commons.LogLevel.Error:
                        Debug.LogError(_msg.ToString());
                        break;
                    default: throw new ArgumentOutOfRangeException(nameof(level), level, null);
                }
            }
        }

        private static Talvitec.Meta.Engine.Commons.LogLevel ToMetaLogLevel(LogLevel ll)
        {
            switch (ll) {
                // All has no meta counterpart and maps to Debug, as Debug itself does.
                case LogLevel.All:     return Talvitec.Meta.Engine.Commons.LogLevel.Debug;
                case LogLevel.Debug:   return Talvitec.Meta.Engine.Commons.LogLevel.Debug;
                case LogLevel.Info:    return Talvitec.Meta.Engine.Commons.LogLevel.Info;
                case LogLevel.Warning: return Talvitec.Meta.Engine.Commons.LogLevel.Warn;
                case LogLevel.Error:   return Talvitec.Meta.Engine.Commons.LogLevel.Error;
                // Above every meta level, so IsEnabled passes none.
                case LogLevel.None:    return Talvitec.Meta.Engine.Commons.LogLevel.Error + 1;
                // An unknown level throws from the constructor, so no logger is created.
                default:               throw new ArgumentOutOfRangeException(nameof(ll), ll, null);
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Both factory interfaces create the same logger type at the level given to this factory.
    /// </summary>
    public sealed class UnityDebugLogFactory : Shared.Logging.ILogFactory, ILogFactory
    {
        private readonly LogLevel _logLevel;

        public UnityDebugLogFactory(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }
        
        public Shared.Logging.ILog CreateLog(string name)
        {
            return new UnityDebugLog(name, _logLevel);
        }
        
        #region Meta
        /// <summary>
        /// Type.Name omits the namespace, so loggers made from types in different namespaces with
        /// the same name share a prefix.
        /// </summary>
        public ILog Create(Type type) => new UnityDebugLog(type.Name, _logLevel);
        public ILog Create(string name) => new UnityDebugLog(name, _logLevel);
        #endregion
    }
}
