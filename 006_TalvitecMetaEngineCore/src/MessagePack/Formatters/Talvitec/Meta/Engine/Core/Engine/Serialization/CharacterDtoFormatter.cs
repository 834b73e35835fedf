/*
 * Converts a CharacterDto to and from a five-slot MessagePack array in this order: CharacterIntId,
 * CharacterStringId, Data, CreatedAt and Items. The int is written directly, and every other slot
 * goes through the formatter the options resolver returns for its type. Data and Items are nested
 * objects, so each of them adds its own depth level while it is read.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{

using System;
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class CharacterDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto>
{
// CharacterDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
// All five slots are written every time, including null references, which keeps each slot at a
// fixed index.
writer.WriteArrayHeader(5);
            writer.Write(value.CharacterIntId);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CharacterStringId, options);
            // Data is delegated to the BundleDto formatter, so its encoding follows that
            // formatter, not this one.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Serialize(ref writer, value.Data, options);
            // The encoding of CreatedAt depends on the DateTime formatter the resolver returns, so
            // writer and reader must use resolvers that agree on it.
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.CreatedAt, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto>().Serialize(ref writer, value.Items, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto();
            
            
// Example: a three-element array fills CharacterIntId, CharacterStringId and Data, and leaves
// CreatedAt and Items at their defaults.
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.CharacterIntId = reader.ReadInt32(); 
continue;
case 1:
____result.CharacterStringId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
case 2:
____result.Data = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Deserialize(ref reader, options); 
continue;
case 3:
____result.CreatedAt = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options); 
continue;
case 4:
____result.Items = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto>().Deserialize(ref reader, options); 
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
