/*
 * Converts a CharactersCollectionDto to and from a one-slot MessagePack array whose slot holds the
 * Characters array. The array formatter the resolver returns writes the element count and passes
 * each element to the CharacterDto formatter. Each character therefore lies one level deeper than
 * the collection.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class CharactersCollectionDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto>
{
// CharactersCollectionDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(1);
            // A null Characters reference is handed to the array formatter unchanged, and that
            // formatter decides how a null array is encoded.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto[]>().Serialize(ref writer, value.Characters, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto();
            
            
// An empty outer array leaves Characters at its default; slots after index 0 are skipped.
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.Characters = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto[]>().Deserialize(ref reader, options); 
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
