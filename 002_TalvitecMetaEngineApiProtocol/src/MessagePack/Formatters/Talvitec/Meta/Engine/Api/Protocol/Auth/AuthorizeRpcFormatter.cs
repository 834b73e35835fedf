/*
 * Converts the authorize call's request, its response and the authorized payload to and from
 * MessagePack arrays, with each property at a fixed array index rather than under a name. Each
 * Serialize writes nil for a null object, or else an array header with the field count followed by
 * the fields in index order. Each Deserialize mirrors this: it reads fields by position and skips
 * any extra ones. Nested values such as the factor arrays go through formatters taken from the
 * options' resolver, so that resolver must be able to supply those types.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;
using Talvitec.Meta.Engine.Api.Protocol.Auth;

#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
#pragma warning disable SA1129 // Do not use default value type constructor
#pragma warning disable SA1309 // Field names should not begin with underscore
#pragma warning disable SA1312 // Variable names should begin with lower-case letter
#pragma warning disable SA1403 // File may only contain a single namespace
#pragma warning disable SA1649 // File name should match first type name

namespace Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Auth
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The wire layout is a 2-element array: index 0 holds the factor array and index 1 the
    /// boolean. Swapping the two writes would break every reader that expects the current order.
    /// </summary>
    public sealed class AuthorizeRpc_RequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Request>
    {
        public void Serialize(ref global::MessagePack.MessagePackWriter writer,global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Request value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Null becomes a single nil token instead of an array, and Deserialize turns that
            // token back into null.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header count must equal the number of values written below it, or the stream is
            // misaligned for whatever the reader takes next.
            writer.WriteArrayHeader(2);
            // GetFormatterWithVerify throws rather than returning null when the resolver has no
            // formatter for the array type, so a missing registration fails here at write time.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]>().Serialize(ref writer, value.AuthFactors, options);
            writer.Write(value.CreateNewProfileIfNotFound);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Request Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A leading nil consumes that token and yields null, which matches the null branch of
            // Serialize.
            if (reader.TryReadNil()) return null;

            // Raises reader.Depth and throws once it exceeds the options' maximum nesting depth,
            // so deeply nested input fails instead of recursing without bound. The decrement
            // before return undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Any field absent from the array keeps whatever the parameterless constructor set.
            // For example, a 1-element array fills AuthFactors and leaves
            // CreateNewProfileIfNotFound untouched.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Request();

            // The loop runs to the length the data declares, not to 2, so payloads with fewer or
            // more fields are still accepted.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.AuthFactors = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.CreateNewProfileIfNotFound = reader.ReadBoolean();
                        break;
                    // Elements past index 1, such as index 2 of a 3-element array, are read past
                    // and dropped so the reader stays aligned on the next value.
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Pairs with DepthStep above. The reader is passed by ref, so leaving this out would
            // make the caller's later reads count one level too deep.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// The response is a 2-element array: index 0 holds the authorized payload and index 1 the
    /// ambiguous payload. Both slots are always written, whether or not each payload is set.
    /// </summary>
    public sealed class AuthorizeRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse>().Serialize(ref writer, value.Authorized, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AmbiguousResponse>().Serialize(ref writer, value.Ambiguous, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) return null;

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Response();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The nested formatter consumes a whole sub-array, or a nil, and leaves
                        // the reader at the element for index 1.
                        ____result.Authorized = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Ambiguous = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AmbiguousResponse>().Deserialize(ref reader, options);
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

    /// <summary>
    /// Three positional fields: PlayerId at 0, AuthToken at 1 and UsedFactors at 2. The strings go
    /// through the resolver's string formatter rather than direct writer calls.
    /// </summary>
    public sealed class AuthorizeRpc_AuthorizedResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Must stay 3 to match the three values written below.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PlayerId, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AuthToken, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]>().Serialize(ref writer, value.UsedFactors, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) return null;

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.PlayerId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.AuthToken = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        // UsedFactors shares the element type of the request's AuthFactors, so
                        // both go through the same array formatter from the resolver.
                        ____result.UsedFactors = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Undoes the DepthStep at the top so that nesting depth is counted per level, not per
            // object read.
            reader.Depth--;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore SA1129 // Do not use default value type constructor
#pragma warning restore SA1309 // Field names should not begin with underscore
#pragma warning restore SA1312 // Variable names should begin with lower-case letter
#pragma warning restore SA1403 // File may only contain a single namespace
#pragma warning restore SA1649 // File name should match first type name
