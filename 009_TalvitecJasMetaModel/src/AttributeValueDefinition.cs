/*
 * Immutable description of one attribute: the key it is read under, a default value, and the
 * function that converts a raw bundle value to TValue, as built by the AttributDefinition
 * factories.
 */
using System;

namespace Talvitec.Jas.Meta.Model {
    public class AttributeValueDefinition<TValue> {
        public readonly Talvitec.Meta.Engine.Core.Engine.Model.BundleKey Key;
        public readonly TValue DefaultValue;
        public readonly Func<Talvitec.Meta.Engine.Core.Engine.Model.BundleValue, TValue> MetaToCoreValueConverter;
        
        public AttributeValueDefinition(Talvitec.Meta.Engine.Core.Engine.Model.BundleKey key, TValue defaultValue,
            Func<Talvitec.Meta.Engine.Core.Engine.Model.BundleValue, TValue> metaToCoreValueConverter) {
            Key = key;
            DefaultValue = defaultValue;
            MetaToCoreValueConverter = metaToCoreValueConverter;
        }    
    }
}
