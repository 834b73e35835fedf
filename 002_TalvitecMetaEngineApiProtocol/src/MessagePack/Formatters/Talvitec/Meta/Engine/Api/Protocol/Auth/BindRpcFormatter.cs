/*
 * Reads and writes the bind call's request and response as positional MessagePack arrays, in the
 * same shape as the authorize formatters: nil for a null object, or else a header with the field
 * count followed by the fields in index order. The request carries only a factor array and reuses
 * the authorize call's factor type, so both calls share one factor formatter from the resolver.
 * The response holds a single boolean written directly, which is why its formatter never consults
 * the resolver. On reading, missing fields keep their constructor values and extra ones are
 * skipped.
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
    /// A one-element array whose index 0 holds the factors, typed as AuthorizeRpc.AuthFactor[] so
    /// its encoding matches index 0 of the authorize request.
    /// </summary>
    public sealed class BindRpc_RequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Request>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Request value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count of 1 must match the single value written on the next line.
            writer.WriteArrayHeader(1);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]>().Serialize(ref writer, value.AuthFactors, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Request Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil token yields null, which matches the null branch of Serialize.
            if (reader.TryReadNil()) return null;

            // Counts one nesting level against the options' depth limit, and the decrement before
            // return undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Request();

            // The loop is driven by the declared length. An empty array leaves AuthFactors at its
            // constructor value, and a longer array has its extra elements skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.AuthFactors = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]>().Deserialize(ref reader, options);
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
    /// Encodes the outcome as [IsSuccess], a one-element array holding a bare boolean.
    /// </summary>
    public sealed class BindRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // No resolver lookup is needed because the only field is a primitive written straight
            // to the writer.
            writer.WriteArrayHeader(1);
            writer.Write(value.IsSuccess);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil()) return null;

            options.Security.DepthStep(ref reader);
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Response();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // ReadBoolean throws if index 0 holds anything other than a boolean, for
                        // example a nil.
                        ____result.IsSuccess = reader.ReadBoolean();
                        break;
                    default:
                        // Extra trailing elements are discarded so that the reader ends just past
                        // this array.
                        reader.Skip();
                        break;
                }
            }

            // Restores the depth raised by DepthStep. The reader is passed by ref, so the caller
            // sees the restored value.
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
