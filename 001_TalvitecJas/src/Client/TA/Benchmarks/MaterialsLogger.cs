/*
 * Tracks which Material objects are loaded between named events and reports what was added and
 * removed to the Unity console. Each LogMaterialsChange call takes a snapshot of
 * name-and-instance-ID strings and compares it with the previous snapshot, which is held in one
 * shared static set. It then stores the new snapshot and formats a block with counts and the added
 * and removed entries. ClearLastMaterials empties the stored snapshot, so the next call lists
 * everything as added. InitSilently takes a snapshot without logging, so the next call reports
 * only changes made since then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Talvitec.Jas.Client.TA.Editor;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Talvitec.Jas.Client.TA.Benchmarks
{
    
    public static class MaterialsLogger
    {
        /// <summary>
        /// Snapshot from the previous fetch. It starts empty, so the first LogMaterialsChange
        /// reports every current material as added.
        /// </summary>
        private static HashSet<string> _lastMatsInfo;
        private static string CurrentTime => DateTime.Now.ToString("HH:mm:ss");

        private static string MatLogLocationDir => "Assets/_IgnoredStuff_/Benchmarks";
        /// <summary>
        /// Rebuilt on each read, so the file name follows the current date rather than the date the
        /// class was loaded.
        /// </summary>
        private static string MatLogFile => $"MaterialsChanges-{DateTime.Now:dd-MM-yyyy}.log";
        private static string MatLogLocation => System.IO.Path.Combine(MatLogLocationDir, MatLogFile);

        /// <summary>
        /// The static constructor runs once, before the first member use, so the directory check
        /// happens before any logging call.
        /// </summary>
        static MaterialsLogger()
        {
            _lastMatsInfo = new HashSet<string>();
            FileUtils.CheckAndCreateDirectory(MatLogLocationDir, false);
        }
        

        /// <summary>
        /// Callers compiled without UNITY_EDITOR drop the call entirely, including evaluation of
        /// its argument.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        internal static void LogMaterialsChange(string eventName)
        {
            var currentMats = FetchMaterialsInfo();

            // Set differences on the strings. Example: previous {A(id:1), B(id:2)} and current
            // {B(id:2), C(id:3)} give added {C} and removed {A}. Because the ID is part of each
            // string, two materials with the same name stay separate entries.
            var newMats = new HashSet<string>(currentMats.Except(_lastMatsInfo));
            var removedMats = new HashSet<string>(_lastMatsInfo.Except(currentMats));
            
            // The snapshot is replaced before output, so the next call compares against this state
            // even if formatting is changed.
            _lastMatsInfo = currentMats;
            
            OutputLogs(newMats, removedMats, currentMats.Count, eventName);
        }
        
        private static void OutputLogs(ICollection<string> newMats, ICollection<string> removedMats, int currentMatsCount, string eventName) {

            StringBuilder outputLog = new StringBuilder();
            // A detailed block is written only when something changed. Otherwise a single line
            // with the current count is logged.
            if (newMats.Count > 0 || removedMats.Count > 0) {
                var header = $"\n\n{CurrentTime} =====| [{eventName}] |\tCurrent: {currentMatsCount}, Added: {newMats.Count}, Removed: {removedMats.Count}";
                // Target width for the section lines. PadRight and PadLeft never truncate, so a
                // section line already longer than this keeps its full length.
                int headerLen = header.Length - 1;
                outputLog.AppendLine(header);
                if (newMats.Count > 0) {
                    // Opening line of the added list, padded with dashes and closed by ">".
                    // Entries follow on separate tab-indented lines, and a "<" line padded from
                    // the left closes the list.
                    outputLog.Append($"============== New materials on | [{eventName}] | ".PadRight(headerLen, '-'));
                    outputLog.Append(">\n\t");
                    outputLog.AppendLine(string.Join("\n\t", newMats));
                    outputLog.Append("<");
                    outputLog.AppendLine($"- End of new materials on | [{eventName}] | ".PadLeft(headerLen, '-'));
                } else {
                    outputLog.AppendLine($"============ No new materials on | [{eventName}] | ==".PadRight(headerLen, '='));
                }
                
                if (removedMats.Count > 0) {
                    outputLog.Append($"============== Removed materials on | [{eventName}] | ".PadRight(headerLen, '-'));
                    outputLog.Append(">\n\t");
                    outputLog.AppendLine(string.Join("\n\t", removedMats));
                    outputLog.Append("<");
                    outputLog.AppendLine($"- End of removed materials on | [{eventName}] | ".PadLeft(headerLen, '-'));
                } else {
                    outputLog.AppendLine($"========= No materials were removed on [{eventName}] | ==".PadRight(headerLen, '='));
                }
            } else {
                outputLog.AppendLine($"\n\n{CurrentTime} =====| [{eventName}] |\tCurrent: {currentMatsCount}\t|\tno changes");
            }
            WriteLog(outputLog.ToString());
        }

        private static HashSet<string> FetchMaterialsInfo() {
            // Resources.FindObjectsOfTypeAll returns every loaded Material, not only those used in
            // the open scene. Each is keyed as its name, tabs and its instance ID.
            return new HashSet<string>(Resources.FindObjectsOfTypeAll<Material>().Select(mat => $"{mat.name}\t\t\t(id:{mat.GetInstanceID()})"));
        }
        
        // Clears the latest fetched data, so that as on first comparison all the materials would be put into the new materials list
        internal static void ClearLastMaterials() {
            // Empties the shared set in place, so the next LogMaterialsChange treats every
            // material as new.
            _lastMatsInfo.Clear();
        }
        
        // Fetches data from the scene, but don't write in log files
        // Can be convinient if you want to just log the differences between current known state of materials
        // and the info on scene when it's loaded
        internal static void InitSilently() {
            // Replaces the snapshot with no output, so the next LogMaterialsChange reports only
            // differences from this moment.
            _lastMatsInfo = FetchMaterialsInfo();
        }

        private static void WriteLog(string log)
        {
            // Output goes only to the Unity console through Debug.Log.
            Debug.Log(log);
        }
    }
}
