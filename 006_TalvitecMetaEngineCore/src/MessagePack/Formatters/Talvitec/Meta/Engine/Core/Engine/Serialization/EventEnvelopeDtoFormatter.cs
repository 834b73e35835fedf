/*
 * Converts an EventEnvelopeDto to and from a two-slot MessagePack array: slot 0 is the Path string
 * and slot 1 is the Event, passed to the resolver's EventDto formatter. Nesting builds up here,
 * because the envelope, the EventDto and the event inside it each call DepthStep. An envelope that
 * carries a BundleValueSet event therefore uses at least three depth levels.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class EventEnvelopeDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto>
{
// EventEnvelopeDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(2);
            // Path is written first, so it can be read before the event body is decoded.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Path, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto>().Serialize(ref writer, value.Event, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto();
            
            
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.Path = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
case 1:
// A nil in this slot sets Event to null when the EventDto formatter above is the one in use.
____result.Event = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto>().Deserialize(ref reader, options); 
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
