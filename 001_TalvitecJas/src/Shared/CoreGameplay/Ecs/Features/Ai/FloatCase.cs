/*
 * Serializable float predicate for behaviour tree conditions whose threshold can be overridden
 * from bundle custom data. SetCustomData replaces value with the number stored under customKey. A
 * blank key or a missing entry keeps the configured value, and an entry that is not a double logs
 * an error and also keeps it.
 */
using System;
using Talvitec.Jas.Shared.Logging;
using BehaviorDesigner.Runtime;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Serializable]
    public struct FloatCase
    {
        private static readonly ILog Log = LogManager.CreateLog<FloatCase>();
        
        public enum Condition : byte
        {
            Any = 0,
            Less,
            Greater,
            Eq,
        }

        public Condition condition;
        public float value;
        public SharedString customKey;

        public void SetCustomData(BundleSnapshot customData)
        {
            if (customKey == null || string.IsNullOrWhiteSpace(customKey.Value))
            {
                return;
            }
                    
            if (!customData.TryGet(customKey.Value, out var customValue))
            {
                return;
            }

            if (!customValue.TryGetAsDouble(out var parsedValue))
            {
                Log.Error("Custom value was found but has wrong type (" + 
                    $"key={customKey}," +
                    $"expected_type=Double,actual_type={customValue.UnderlyingType.Name})");
                return;
            }

            // Narrows the parsed double to float.
            value = (float) parsedValue;
        }
    }
}
