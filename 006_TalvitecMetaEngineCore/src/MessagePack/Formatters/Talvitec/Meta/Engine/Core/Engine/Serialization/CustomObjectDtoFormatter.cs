/*
 * Converts a CustomObjectDto to and from a three-slot MessagePack array. Slot 0 is Format, passed
 * to the resolver's SerializationFormat formatter; slot 1 is the Type string; slot 2 is Bytes,
 * written as a MessagePack binary value. The contents of Bytes are opaque here: they are copied
 * through without being parsed.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{

using System;
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class CustomObjectDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto>
{
// CustomObjectDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat>().Serialize(ref writer, value.Format, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Type, options);
            // Bytes goes straight to the writer as binary, not through a resolver formatter.
            writer.Write(value.Bytes);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto();
            
            
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.Format = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat>().Deserialize(ref reader, options); 
continue;
case 1:
____result.Type = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options); 
continue;
case 2:
// ReadBytes returns an empty nullable sequence when the slot holds nil; the helper then gives
// null, and otherwise a byte array with the read contents.
____result.Bytes = global::MessagePack.Internal.CodeGenHelpers.GetArrayFromNullableSequence(reader.ReadBytes()); 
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
