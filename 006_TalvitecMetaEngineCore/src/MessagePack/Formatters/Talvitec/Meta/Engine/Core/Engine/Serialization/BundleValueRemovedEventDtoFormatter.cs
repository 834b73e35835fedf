/*
 * Converts a BundleValueRemovedEventDto to and from a two-slot MessagePack array: slot 0 is
 * IndexKey as an integer and slot 1 is SymbolKey as a string. This is the same layout
 * BundleKeyDtoFormatter uses, and a null value round-trips as nil.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class BundleValueRemovedEventDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto>
{
// BundleValueRemovedEventDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
// The count of 2 must match the number of values written after it, or a reader falls out of step
// with every later value in the stream.
writer.WriteArrayHeader(2);
            writer.Write(value.IndexKey);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SymbolKey, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto();
            
            
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
// ReadInt32 accepts any MessagePack integer encoding but throws if the stored number does not fit
// in an int.
____result.IndexKey = reader.ReadInt32(); 
continue;
case 1:
____result.SymbolKey = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
// Example: the array [7, "x", true] sets IndexKey to 7 and SymbolKey to "x", then skips true.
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
