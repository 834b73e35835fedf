/*
 * Converts a BundleValueSetEventDto to and from a one-slot MessagePack array. The only slot
 * carries Entry, which is encoded by whatever BundleEntryDto formatter the resolver in the options
 * returns. A null event is written as nil and read back as null.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class BundleValueSetEventDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto>
{
// BundleValueSetEventDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(1);
            // GetFormatterWithVerify throws when the resolver has no formatter for BundleEntryDto,
            // so that type must be known to the same resolver on both the writing and the reading
            // side.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto>().Serialize(ref writer, value.Entry, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto();
            
            
// An empty array yields an event with Entry left at its default, and any slot after index 0 is
// skipped, not read.
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.Entry = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto>().Deserialize(ref reader, options); 
break;
default:
reader.Skip();
break;
}

}

reader.Depth--;
return ____result;
}
}
}
