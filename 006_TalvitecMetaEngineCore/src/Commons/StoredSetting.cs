/*
 * Data holders for a stored setting: StoredSetting pairs a BundleValue with its version number,
 * timestamp and author, and SettingUpdate pairs a new value with the version its sender last knew.
 * Both are immutable once built and do no checking.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public class StoredSetting
    {
        public readonly int Version;
        public readonly DateTime Timestamp;
        public readonly string Author;
        public readonly BundleValue Value;

        public StoredSetting(int version, DateTime timestamp, string author, BundleValue value)
        {
            Version = version;
            Timestamp = timestamp;
            Author = author;
            Value = value;
        }
    }
    
    public class SettingUpdate
    {
        public readonly int LastKnownVersion;
        public readonly BundleValue NewValue;

        public SettingUpdate(int lastKnownVersion, BundleValue newValue)
        {
            LastKnownVersion = lastKnownVersion;
            NewValue = newValue;
        }
    }
}
