/*
 * Factory helpers that build typed attribute definitions, each pairing a bundle key and a default
 * with a converter from the stored bundle value to a C# type. Int and UInt read the value as an
 * int, and Float reads a double and narrows it. IntOpt wraps the int in Some, so a value that was
 * read is never None; only the default can be None.
 */
namespace Talvitec.Jas.Meta.Model {
    public static class AttributDefinition {
        public static AttributeValueDefinition<int> Int(Talvitec.Meta.Engine.Core.Engine.Model.BundleKey key, int defaultValue) {
            return new AttributeValueDefinition<int>(key, defaultValue,
                value => value.AsInt()
            );
        }
        
        public static AttributeValueDefinition<uint> UInt(Talvitec.Meta.Engine.Core.Engine.Model.BundleKey key, uint defaultValue) {
            return new AttributeValueDefinition<uint>(key, defaultValue,
                value => (uint)value.AsInt()
            );
        }
    
        /// <summary>
        /// Narrowing from double to float can lose precision for values that need more digits than
        /// a float holds.
        /// </summary>
        public static AttributeValueDefinition<float> Float(Talvitec.Meta.Engine.Core.Engine.Model.BundleKey key, float defaultValue) {
            return new AttributeValueDefinition<float>(key, defaultValue,
                value => (float)value.AsDouble()
            );
        }
        
        public static AttributeValueDefinition<Talvitec.Meta.Engine.Core.Commons.Maybe<int>> IntOpt(Talvitec.Meta.Engine.Core.Engine.Model.BundleKey key, Talvitec.Meta.Engine.Core.Commons.Maybe<int> defaultValue) {
            return new AttributeValueDefinition<Talvitec.Meta.Engine.Core.Commons.Maybe<int>>(key, defaultValue,
                value => Talvitec.Meta.Engine.Core.Commons.Maybe<int>.Some(value.AsInt())
            );
        }
    }
}
