/*
 * Converts a GameConfigPartDto to and from a two-slot MessagePack array: slot 0 holds the
 * Blueprints array and slot 1 holds the InternedStrings array. The field types and order are the
 * same as in GameConfigDto, so both produce the same bytes for the same contents. A change here
 * must be matched there if the two are meant to stay interchangeable.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class GameConfigPartDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigPartDto>
{
// GameConfigPartDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigPartDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
// The count of 2 must match the two array writes that follow it.
writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto[]>().Serialize(ref writer, value.Blueprints, options);
            formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.InternedStrings, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigPartDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigPartDto();
            
            
// Example: the array [nil] sets Blueprints from whatever the array formatter returns for nil and
// leaves InternedStrings at its default.
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.Blueprints = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto[]>().Deserialize(ref reader, options); 
continue;
case 1:
____result.InternedStrings = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options); 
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
