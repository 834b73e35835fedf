/*
 * Converts a GameConfigDto to and from a two-slot MessagePack array: slot 0 is the Blueprints
 * array and slot 1 is the InternedStrings array. Both slots go through the array formatters the
 * resolver returns, and each BlueprintDto is written by that type's formatter. GameConfigPartDto
 * has the same slot layout, so bytes written by either formatter can be read by the other.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class GameConfigDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigDto>
{
// GameConfigDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(2);
            // Blueprints comes before InternedStrings in the array, and Deserialize reads them in
            // the same order.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto[]>().Serialize(ref writer, value.Blueprints, options);
            formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.InternedStrings, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigDto();
            
            
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
// Each BlueprintDto inside the array is one level deeper than this object for the depth limit.
____result.Blueprints = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto[]>().Deserialize(ref reader, options); 
continue;
case 1:
____result.InternedStrings = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options); 
continue;
// Extra slots after index 1 are skipped, so an array with more slots still reads.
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
