/*
 * Converts an ItemCreatedEventDto to and from a three-slot MessagePack array: slot 0 is ItemIntId
 * as an integer, slot 1 is ItemStringId and slot 2 is ItemBlueprintId, both strings. A null event
 * is written as nil and read back as null. Apart from the extra third slot, the layout matches
 * CharacterCreatedEventDto.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class ItemCreatedEventDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto>
{
// ItemCreatedEventDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(3);
            // The integer is written in the shortest MessagePack form for its value, so 5 takes
            // one byte and 300 takes three.
            writer.Write(value.ItemIntId);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ItemStringId, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ItemBlueprintId, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto();
            
            
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.ItemIntId = reader.ReadInt32(); 
continue;
case 1:
____result.ItemStringId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
case 2:
// A two-slot array from an older writer leaves ItemBlueprintId at its default, because index 2 is
// never reached.
____result.ItemBlueprintId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
default:
reader.Skip();
continue;
}

}

// Balances the DepthStep above, so this must run on every normal exit from the method.
reader.Depth--;
return ____result;
}
}
}
