/*
 * Reads the stored settings that match a list of names and saves a batch of updates, each stamped
 * with a time and an author.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvitec.Meta.Engine.Core.Commons
{
    /// <summary>
    /// Versioned named settings of the server.
    /// </summary>
    public interface ISettingsRepository
    {
        Task<IReadOnlyDictionary<string, StoredSetting>> GetActualSettings(IReadOnlyList<string> settingNames);
        Task SaveSettings(IReadOnlyDictionary<string, SettingUpdate> settings, DateTime now, string author);
    }
}
