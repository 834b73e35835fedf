/*
 * Builds a read-only lookup of common settings from the game config's Settings blueprint, where
 * each data entry holds a name and an optional value. CreateWithValidation lets the caller's
 * function fill an initially empty transformer map keyed by setting name. It then walks the
 * entries: a missing name throws, a missing value skips the entry, and a matching transformer
 * either replaces the value or adds errors. Any error makes the whole result an error instead of
 * settings. Find looks values up by key.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model {
    public class CommonSettings {
        internal static readonly BlueprintId SettingsBlueprintId = BlueprintId.ValueOf("Settings");
        internal static readonly BundleKey NameKey = "name";
        internal static readonly BundleKey ValueKey = "value";
    
        /// <summary>
        /// Returns only the model part of the validation result, so a transformer that fails
        /// makes this throw.
        /// </summary>
        public static CommonSettings CreateFrom(GameConfig gameConfig, Func<IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>>, IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>>> transformers) {
            return CreateWithValidation(gameConfig, transformers).Model;
        }
    
        public static Validated<CommonSettings, Error> CreateWithValidation(GameConfig gameConfig, Func<IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>>, IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>>> transformers) {
            var maybeSettingsBlueprint = gameConfig.Blueprints.FindById(SettingsBlueprintId);
            if (!maybeSettingsBlueprint.TryGet(out var settingsBlueprint)) {
                // A config without the Settings blueprint is not an error: the result has no
                // values, and the transformer function is never called.
                return new CommonSettings(new Dictionary<BundleKey, BundleValue>());
            }
            
            IDictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>> transformersMap = 
                new Dictionary<BundleKey, Func<Blueprint, string, BundleValue, Validated<BundleValue, Error>>>();
            // A null transformer function leaves the map empty, so every value is stored as it was
            // read.
            if (transformers != null) {
                transformersMap = transformers(transformersMap);
            }
        
            // Stays null until the first failure, so a non-null list afterwards signals that at
            // least one transformer failed.
            List<Error> errors = null;
            var values = new Dictionary<BundleKey, BundleValue>();
            foreach (var setting in settingsBlueprint.DataList) {
                var maybeName = setting.Find(NameKey).Map(value => value.AsString());
                var maybeValue = setting.Find(ValueKey);
                if (!maybeName.TryGet(out var name)) {
                    throw new InvalidOperationException("Common setting name required.");
                }
    
                if (!maybeValue.TryGet(out var value)) {
                    continue;
                }
            
                if (transformersMap.TryGetValue(name, out var transformer)) {
                    var transformed = transformer(settingsBlueprint, name, value);
                    // When a transformer fails, its errors are collected and returned in place of
                    // the settings, instead of keeping the raw value.
                    if (transformed.CollectErrorsTo(ref errors)) {
                        continue;
                    }
                    value = transformed.Model;
                }
            
                // Add throws on a duplicate key, so two entries with the same setting name make
                // construction fail.
                values.Add(name, value);
            }
        
            if (errors != null) {
                return errors;
            }
        
            return new CommonSettings(values);
        }
        
        private readonly Dictionary<BundleKey, BundleValue> _values;
    
        private CommonSettings(Dictionary<BundleKey, BundleValue> values) {
            _values = values;
        }
    
        public Maybe<BundleValue> Find(BundleKey key) {
            return Maybe.FindBy(_values, key);
        }
    }
}
