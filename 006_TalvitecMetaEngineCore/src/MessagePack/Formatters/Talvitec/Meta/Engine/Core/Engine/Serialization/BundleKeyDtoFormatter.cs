/*
 * Converts a BundleKeyDto to and from a MessagePack array of two positional slots: slot 0 holds
 * IndexKey as an integer and slot 1 holds SymbolKey as a string. Serialize and Deserialize must
 * keep the same slot order, so a change to one needs the same change in the other, and a null
 * value is written as nil and read back as null.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class BundleKeyDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleKeyDto>
{
// BundleKeyDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleKeyDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(2);
            writer.Write(value.IndexKey);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SymbolKey, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleKeyDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

// Counts one nesting level against the depth limit in the security options, which throws when the
// limit is passed; the Depth-- before returning undoes it.
options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleKeyDto();
            
            
// Reading by index lets a shorter array leave later fields at their defaults, and lets a longer
// one have its extra slots skipped.
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.IndexKey = reader.ReadInt32(); 
continue;
case 1:
____result.SymbolKey = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
default:
reader.Skip();
continue;
}

}

reader.Depth--;
return ____result;
}
}
}
