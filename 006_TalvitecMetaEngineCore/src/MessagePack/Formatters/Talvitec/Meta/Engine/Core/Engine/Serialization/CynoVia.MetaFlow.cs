/*
 * Converts blueprint, bundle and bundle-entry objects to and from MessagePack arrays in which each
 * element's position stands for a property. A blueprint holds a bundle and an array of bundles. A
 * bundle holds an array of entries, and an entry can hold another bundle. So writing or reading a
 * blueprint recurses through the other two formatters, which are looked up through
 * options.Resolver. Each Deserialize wraps its reading in DepthStep and Depth--, so every level of
 * nested bundles counts against the configured maximum depth.
 */
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using MessagePack;
using MessagePack.Formatters;

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization;

/// <summary>
/// Writes a blueprint as a six-slot array in a fixed order: Id, Data, Tags, DataList,
/// InternedIdIdx, InternedTagsIdx. Deserialize maps the same indexes back, so the two lists must
/// change together or existing data will land in the wrong properties.
/// </summary>
public sealed class BlueprintDtoFormatter : IMessagePackFormatter<BlueprintDto>
{
    public void Serialize(ref MessagePackWriter writer, BlueprintDto value, MessagePackSerializerOptions options)
    {
        // A null blueprint becomes a single nil, and Deserialize turns that nil back into null
        // before it reads any array header.
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        // This count must equal the number of values written below. If it is one too high, the
        // reader treats the next object's first value as this blueprint's last slot.
        writer.WriteArrayHeader(6);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.Data, options);
        formatterResolver.GetFormatterWithVerify<string[]>().Serialize(ref writer, value.Tags, options);
        formatterResolver.GetFormatterWithVerify<BundleDto[]>().Serialize(ref writer, value.DataList, options);
        // The nullable formatter writes nil when InternedIdIdx has no value, so slot 4 is present
        // even when it is empty and later slots keep their positions.
        formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.InternedIdIdx, options);
        formatterResolver.GetFormatterWithVerify<int[]>().Serialize(ref writer, value.InternedTagsIdx, options);
    }

    public BlueprintDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        // DepthStep raises the reader's depth and throws once the security options' maximum is
        // passed. The Depth-- before the return gives that level back, so sibling objects do not
        // add up.
        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new BlueprintDto();
        // The loop runs over the count actually received, not a fixed 6. A shorter array leaves
        // the trailing properties as the constructor set them, and a longer one has its extra
        // slots skipped.
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    value.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    value.Data = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                case 2:
                    value.Tags = formatterResolver.GetFormatterWithVerify<string[]>().Deserialize(ref reader, options);
                    continue;
                case 3:
                    value.DataList = formatterResolver.GetFormatterWithVerify<BundleDto[]>().Deserialize(ref reader, options);
                    continue;
                case 4:
                    value.InternedIdIdx = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    continue;
                case 5:
                    value.InternedTagsIdx = formatterResolver.GetFormatterWithVerify<int[]>().Deserialize(ref reader, options);
                    continue;
                default:
                    // Skip consumes a whole element, including any nested array or map, so the
                    // reader stays aligned on the next index.
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return value;
    }
}

/// <summary>
/// Writes the Entries array inside a one-element outer array. Two entries come out as [[e0, e1]],
/// and a null Entries comes out as [nil].
/// </summary>
public sealed class BundleDtoFormatter : IMessagePackFormatter<BundleDto>
{
    public void Serialize(ref MessagePackWriter writer, BundleDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(1);
        formatterResolver.GetFormatterWithVerify<BundleEntryDto[]>().Serialize(ref writer, value.Entries, options);
    }

    public BundleDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new BundleDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            // This is the same position loop as the other formatters, written with an if. Index 0
            // is Entries, and every later element is skipped.
            if (i == 0)
            {
                value.Entries = formatterResolver.GetFormatterWithVerify<BundleEntryDto[]>().Deserialize(ref reader, options);
            }
            else
            {
                reader.Skip();
            }
        }

        reader.Depth--;
        return value;
    }
}

/// <summary>
/// Writes an entry as an eight-slot array. Slot 5, BundlePlaceholder, is another bundle, and that
/// slot is where bundles nest inside bundles.
/// </summary>
public sealed class BundleEntryDtoFormatter : IMessagePackFormatter<BundleEntryDto>
{
    public void Serialize(ref MessagePackWriter writer, BundleEntryDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(8);
        formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.IndexKey, options);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SymbolKey, options);
        // ValueType is written directly, with no nil option. It is read back with ReadByte, so its
        // encoded value must fit in 0 to 255.
        writer.Write(value.ValueType);
        formatterResolver.GetFormatterWithVerify<long?>().Serialize(ref writer, value.NumericPlaceholder, options);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.StringPlaceholder, options);
        // A non-null bundle here re-enters BundleDtoFormatter, whose entries can nest bundles
        // again. Each nested level adds one DepthStep when it is read.
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.BundlePlaceholder, options);
        formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.InternedSymbolKeyIdx, options);
        formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.InternedStringPlaceholderIdx, options);
    }

    public BundleEntryDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new BundleEntryDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    value.IndexKey = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    value.SymbolKey = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 2:
                    // ReadByte throws if this slot holds nil or a value outside byte range,
                    // because this slot has no nullable path.
                    value.ValueType = reader.ReadByte();
                    continue;
                case 3:
                    value.NumericPlaceholder = formatterResolver.GetFormatterWithVerify<long?>().Deserialize(ref reader, options);
                    continue;
                case 4:
                    value.StringPlaceholder = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 5:
                    value.BundlePlaceholder = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                case 6:
                    value.InternedSymbolKeyIdx = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    continue;
                case 7:
                    value.InternedStringPlaceholderIdx = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        // Undoes the DepthStep increment taken at the start of this method, after all slots, known
        // or skipped, have been consumed.
        reader.Depth--;
        return value;
    }
}
