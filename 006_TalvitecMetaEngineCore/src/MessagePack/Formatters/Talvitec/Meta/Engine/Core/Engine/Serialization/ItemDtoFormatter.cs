/*
 * Converts an ItemDto to and from a five-slot MessagePack array in this order: ItemIntId,
 * ItemStringId, ItemData, CreatedAt and BlueprintId. Slots 0 to 3 have the same types as the first
 * four slots of CharacterDto, but slot 4 here is a string and there it is an items collection.
 * ItemData is a nested BundleDto and adds a depth level while it is read.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{

using System;
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class ItemDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto>
{
// ItemDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
// All five slots are written even when some references are null, so each field keeps a fixed
// index.
writer.WriteArrayHeader(5);
            writer.Write(value.ItemIntId);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ItemStringId, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Serialize(ref writer, value.ItemData, options);
            // CreatedAt is encoded by whichever DateTime formatter the resolver returns, so both
            // sides need resolvers that agree on it.
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedAt, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.BlueprintId, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto();
            
            
// Example: a six-element array fills every field and skips the sixth value; a four-element array
// leaves BlueprintId at its default.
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
____result.ItemData = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Deserialize(ref reader, options); 
continue;
case 3:
____result.CreatedAt = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options); 
continue;
case 4:
____result.BlueprintId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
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
