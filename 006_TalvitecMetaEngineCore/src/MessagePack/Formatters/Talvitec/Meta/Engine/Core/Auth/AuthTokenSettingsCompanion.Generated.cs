/*
 * Reads and writes AuthTokenSettingsCompanion.Dto as a five-element MessagePack array in which
 * each field is known by its position, not its name. Serialize emits key, IV, salt list, HMAC key
 * and duration in that fixed order, and Deserialize reads the same positions, so the two methods
 * must change together. Byte arrays go straight through the writer and reader. The string array
 * and the TimeSpan go to formatters taken from options.Resolver. In both directions a nil in place
 * of the array stands for a null Dto.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Auth
{
    using global::System;
    using global::MessagePack;

    public sealed class AuthTokenSettingsCompanion_DtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Auth.AuthTokenSettingsCompanion.Dto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Auth.AuthTokenSettingsCompanion.Dto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header count must match the number of writes below, because a reader uses it to
            // know how many positions follow.
            writer.WriteArrayHeader(5);
            // Byte arrays are written as MessagePack binary, and a null array becomes nil.
            writer.Write(value.AesKey);
            writer.Write(value.AesIv);
            // GetFormatterWithVerify throws when the resolver has no formatter for string[]; it
            // does not return null.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String[]>(formatterResolver).Serialize(ref writer, value.HmacSalt, options);
            writer.Write(value.HmacKey);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.TimeSpan>(formatterResolver).Serialize(ref writer, value.AuthTokenDuration, options);
        }

        public global::Talvitec.Meta.Engine.Core.Auth.AuthTokenSettingsCompanion.Dto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and throws once the configured maximum is passed; the
            // matching decrement sits just before the return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Fields go into locals first and are copied to a new Dto only after the whole array
            // is read. For example, a three-element array leaves HmacKey null and
            // AuthTokenDuration at TimeSpan.Zero.
            var __AesKey__ = default(global::System.Byte[]);
            var __AesIv__ = default(global::System.Byte[]);
            var __HmacSalt__ = default(global::System.String[]);
            var __HmacKey__ = default(global::System.Byte[]);
            var __AuthTokenDuration__ = default(global::System.TimeSpan);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // GetArrayFromNullableSequence turns a nil into null and otherwise turns
                        // the read bytes into an array.
                        __AesKey__ = global::MessagePack.Internal.CodeGenHelpers.GetArrayFromNullableSequence(reader.ReadBytes());
                        break;
                    case 1:
                        __AesIv__ = global::MessagePack.Internal.CodeGenHelpers.GetArrayFromNullableSequence(reader.ReadBytes());
                        break;
                    case 2:
                        __HmacSalt__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String[]>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 3:
                        __HmacKey__ = global::MessagePack.Internal.CodeGenHelpers.GetArrayFromNullableSequence(reader.ReadBytes());
                        break;
                    case 4:
                        __AuthTokenDuration__ = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.TimeSpan>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        // Positions past the fifth are skipped whole, so an array with extra
                        // trailing elements still reads.
                        reader.Skip();
                        break;
                }
            }

            var ____result = new global::Talvitec.Meta.Engine.Core.Auth.AuthTokenSettingsCompanion.Dto();
            ____result.AesKey = __AesKey__;
            ____result.AesIv = __AesIv__;
            ____result.HmacSalt = __HmacSalt__;
            ____result.HmacKey = __HmacKey__;
            ____result.AuthTokenDuration = __AuthTokenDuration__;
            reader.Depth--;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
