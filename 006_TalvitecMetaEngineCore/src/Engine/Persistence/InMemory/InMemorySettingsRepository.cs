/*
 * Keeps every version of every setting in memory. Reads return the highest version of each
 * requested name, and writes append a new version after an optimistic version check. SaveSettings
 * handles updates in order and stops at the first failure with a faulted task, and updates applied
 * before that failure stay stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Persistence.InMemory
{
	public class InMemorySettingsRepository : ISettingsRepository
	{
		public System.Threading.Tasks.Task<IReadOnlyDictionary<string, StoredSetting>> GetActualSettings(IReadOnlyList<string> settingNames)
		{
			// Requested names with no stored versions are left out of the result rather than
			// mapped to null; the latest version is found by sorting by Version and taking the
			// last.
			return System.Threading.Tasks.Task.FromResult<IReadOnlyDictionary<string, StoredSetting>>(_settings.Where((System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Talvitec.Meta.Engine.Core.Commons.StoredSetting>> kv) => settingNames.Contains(kv.Key)).ToDictionary((System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Talvitec.Meta.Engine.Core.Commons.StoredSetting>> kv) => kv.Key, (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Talvitec.Meta.Engine.Core.Commons.StoredSetting>> kv) => kv.Value.OrderBy((Talvitec.Meta.Engine.Core.Commons.StoredSetting s) => s.Version).Last()));
		}

		public System.Threading.Tasks.Task SaveSettings(IReadOnlyDictionary<string, SettingUpdate> settings, DateTime now, string author)
		{
			foreach (System.Collections.Generic.KeyValuePair<string, Talvitec.Meta.Engine.Core.Commons.SettingUpdate> item in settings)
			{
				string key = item.Key;
				Talvitec.Meta.Engine.Core.Commons.SettingUpdate value = item.Value;
				// With LastKnownVersion 0, no earlier version is looked up and version 1 is
				// written. Example: with LastKnownVersion 3, version 3 must exist; the update is
				// skipped if its value already equals NewValue, otherwise version 4 is written
				// unless it already exists.
				if (value.LastKnownVersion != 0)
				{
					StoredSetting storedSetting = FindSetting(key, value.LastKnownVersion);
					if (storedSetting == null)
					{
						return System.Threading.Tasks.Task.FromException(new InvalidOperationException($"Setting value not found: setting={key}, version={value.LastKnownVersion}"));
					}
					// The value is unchanged, so no new version is written for this setting.
					if (object.Equals(storedSetting.Value, value.NewValue))
					{
						continue;
					}
				}
				int newVersion = value.LastKnownVersion + 1;
				// If newVersion is already stored, another write got past the caller's known
				// version; that counts as a concurrency conflict.
				if (FindSetting(key, newVersion) != null)
				{
					return System.Threading.Tasks.Task.FromException(new PersistenceConcurrencyException("Setting with specified version has been updated early"));
				}
				List<StoredSetting> versions;
				// The first version of a name creates its list.
				if (!_settings.TryGetValue(key, out versions))
				{
					versions = new List<StoredSetting>();
					_settings.Add(key, versions);
				}
				versions.Add(new StoredSetting(newVersion, now, author, value.NewValue));
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}

		private StoredSetting FindSetting(string settingName, int version)
		{
			// Names match with ordinal, case-sensitive ==. SingleOrDefault would throw on two
			// entries with the same version, and SaveSettings prevents that by checking that
			// newVersion is free before adding it.
			return _settings.Where((System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Talvitec.Meta.Engine.Core.Commons.StoredSetting>> kv) => kv.Key == settingName).SelectMany((System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Talvitec.Meta.Engine.Core.Commons.StoredSetting>> kv) => kv.Value).SingleOrDefault((Talvitec.Meta.Engine.Core.Commons.StoredSetting s) => s.Version == version);
		}

		/// <summary>
		/// Every stored version of each setting, keyed by name.
		/// </summary>
		private readonly Dictionary<string, List<StoredSetting>> _settings = new Dictionary<string, List<StoredSetting>>();
	}
}
