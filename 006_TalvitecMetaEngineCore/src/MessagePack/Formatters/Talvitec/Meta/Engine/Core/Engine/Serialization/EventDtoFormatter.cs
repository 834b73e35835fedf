/*
 * Converts an EventDto to and from a five-slot MessagePack array, one slot for each event kind, in
 * this order: BundleValueSet, BundleValueRemoved, ItemCreated, CharacterCreated and ItemRemoved.
 * Every slot is written whatever its value, so the array length stays at 5 and the position of a
 * value, not a tag, tells which kind it is. Each slot is passed to the resolver's formatter for
 * its type. The formatters shown here for BundleValueSet, BundleValueRemoved, ItemCreated and
 * CharacterCreated write nil for a null value.
 */
namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
using global::MessagePack;
using global::Talvitec.Meta.Engine.Core.Engine.Serialization;

public sealed class EventDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto>
{
// EventDto
public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto value, global::MessagePack.MessagePackSerializerOptions options)
{
if (value == null)
{
writer.WriteNil();
return;
}

global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
// Example: an EventDto with only ItemCreated set is written as [nil, nil, ItemCreated, nil, ...],
// where the last slot holds whatever the ItemRemovedEventDto formatter writes for null.
writer.WriteArrayHeader(5);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto>().Serialize(ref writer, value.BundleValueSet, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto>().Serialize(ref writer, value.BundleValueRemoved, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto>().Serialize(ref writer, value.ItemCreated, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto>().Serialize(ref writer, value.CharacterCreated, options);
            // New event kinds must be added as new trailing slots, because inserting one in the
            // middle shifts the index of every later kind.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto>().Serialize(ref writer, value.ItemRemoved, options);
}

public global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
{
if (reader.TryReadNil())
{
return null;
}

options.Security.DepthStep(ref reader);
global::MessagePack.IFormatterResolver formatterResolver = options.Resolver;
var length = reader.ReadArrayHeader();
var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto();
            
            
// An older four-slot array still reads: ItemRemoved stays at its default because index 4 is never
// reached.
for (int i = 0; i < length; i++)
{
switch (i)
{
case 0:
____result.BundleValueSet = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto>().Deserialize(ref reader, options); 
continue;
case 1:
____result.BundleValueRemoved = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto>().Deserialize(ref reader, options); 
continue;
case 2:
____result.ItemCreated = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto>().Deserialize(ref reader, options); 
continue;
case 3:
____result.CharacterCreated = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto>().Deserialize(ref reader, options); 
continue;
case 4:
// Each nested event adds its own depth level while it is read, so this slot sits one level below
// the EventDto.
____result.ItemRemoved = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto>().Deserialize(ref reader, options); 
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
