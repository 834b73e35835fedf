/*
 * Converts a CharacterCreatedEventDto to and from a two-slot MessagePack array: slot 0 is
 * CharacterIntId as an integer and slot 1 is CharacterStringId as a string. Null events become nil
 * and come back as null.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class CharacterCreatedEventDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto>
{
// CharacterCreatedEventDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
// The slots carry no field names, so the meaning of each value rests only on its position;
// reordering these writes changes the format.
writer.WriteArrayHeader(2);
            writer.Write(value.CharacterIntId);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CharacterStringId, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto();
            
            
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
// Throws if the integer in slot 0 does not fit in an int, for example a stored 3000000000.
____result.CharacterIntId = reader.ReadInt32(); 
continue;
case 1:
____result.CharacterStringId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
default:
reader.Skip();
continue;
}

}

// Restores the depth counted by DepthStep so that sibling values read after this one are not
// charged for it.
reader.Depth--;
return ____result;
}
}
}
