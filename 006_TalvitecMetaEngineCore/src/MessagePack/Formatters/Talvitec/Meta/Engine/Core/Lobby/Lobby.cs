/*
 * Converts a lobby, its members and six kinds of lobby notification to and from MessagePack arrays
 * keyed by position. Each Serialize writes an array header with its field count and then the
 * fields in a fixed order. The matching Deserialize reads them back by index and skips any
 * position it does not know. Bundle fields, strings and the members array go through formatters
 * from options.Resolver, so those formatters must be registered there or GetFormatterWithVerify
 * throws. Integer, long and boolean fields are written directly and never as nil.
 */
using System;
using Talvitec.Meta.Engine.Core.Engine.Serialization;
using Talvitec.Meta.Engine.Core.Lobby;
using MessagePack;
using MessagePack.Formatters;

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby;

/// <summary>
/// Writes a data-changed notification as [LobbyId, LobbyVersion, LobbyData]. The version sits at
/// index 1, between two values handled by the resolver.
/// </summary>
public sealed class LobbyDataChangedNotificationDtoFormatter : IMessagePackFormatter<LobbyDataChangedNotificationDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyDataChangedNotificationDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        // Adding a field means raising this count and adding a matching case 3 in Deserialize.
        // Otherwise readers skip the new slot through the default branch.
        writer.WriteArrayHeader(3);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LobbyId, options);
        // The writer picks the smallest integer encoding, so a version such as 7 takes a single
        // byte. The reader uses ReadInt32, so the value must fit a signed 32-bit integer.
        writer.Write(value.LobbyVersion);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.LobbyData, options);
    }

    public LobbyDataChangedNotificationDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new LobbyDataChangedNotificationDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    value.LobbyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    // ReadInt32 throws if this slot holds nil or a non-integer. Unlike the string
                    // and bundle slots, it has no null path.
                    value.LobbyVersion = reader.ReadInt32();
                    continue;
                case 2:
                    value.LobbyData = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return value;
    }
}

/// <summary>
/// Writes a full lobby snapshot as a six-slot array: Id, Version, OwnerId, Data, MembersLimit,
/// Members. Members goes to the resolver's LobbyMemberDto[] formatter, so a lobby with two members
/// carries a two-element array in slot 5.
/// </summary>
public sealed class LobbyDtoFormatter : IMessagePackFormatter<LobbyDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        // The header of 6 has to agree with the six values written next and with cases 0 to 5
        // below.
        writer.WriteArrayHeader(6);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
        writer.Write(value.Version);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OwnerId, options);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.Data, options);
        // MembersLimit is written directly as an integer and comes back through ReadInt32 at index
        // 4.
        writer.Write(value.MembersLimit);
        formatterResolver.GetFormatterWithVerify<LobbyMemberDto[]>().Serialize(ref writer, value.Members, options);
    }

    public LobbyDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        // Nested member arrays and their bundles each add depth inside this step. A lobby is
        // therefore deeper than its own single level.
        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var lobbyState = new LobbyDto();
        // An array shorter than six leaves the missing properties as LobbyDto's constructor set
        // them. For example, a four-slot array leaves MembersLimit and Members untouched.
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    lobbyState.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    lobbyState.Version = reader.ReadInt32();
                    continue;
                case 2:
                    lobbyState.OwnerId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 3:
                    lobbyState.Data = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                case 4:
                    lobbyState.MembersLimit = reader.ReadInt32();
                    continue;
                case 5:
                    lobbyState.Members = formatterResolver.GetFormatterWithVerify<LobbyMemberDto[]>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return lobbyState;
    }
}

/// <summary>
/// Writes an invite notification as [LobbyId, MemberId, LobbyData, CreatedAt]. The only directly
/// written value is last, at index 3.
/// </summary>
public sealed class LobbyInvitePlayerNotificationDtoFormatter : IMessagePackFormatter<LobbyInvitePlayerNotificationDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyInvitePlayerNotificationDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(4);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LobbyId, options);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MemberId, options);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.LobbyData, options);
        // CreatedAt is read back with ReadInt64, so any value that fits a signed 64-bit integer
        // round-trips. This code does not fix its unit.
        writer.Write(value.CreatedAt);
    }

    public LobbyInvitePlayerNotificationDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        // This object starts with whatever its constructor sets, and only the slots present in the
        // array overwrite it.
        var memberInviteState = new LobbyInvitePlayerNotificationDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    memberInviteState.LobbyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    memberInviteState.MemberId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 2:
                    memberInviteState.LobbyData = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                case 3:
                    // ReadInt64 also accepts values that were encoded in fewer bytes, because
                    // MessagePack integers are stored in their smallest form.
                    memberInviteState.CreatedAt = reader.ReadInt64();
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return memberInviteState;
    }
}

/// <summary>
/// Writes a member-data notification as [LobbyId, LobbyVersion, MemberId, MemberData]. Index 1 is
/// the only integer slot.
/// </summary>
public sealed class LobbyMemberDataChangedNotificationDtoFormatter : IMessagePackFormatter<LobbyMemberDataChangedNotificationDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyMemberDataChangedNotificationDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(4);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LobbyId, options);
        writer.Write(value.LobbyVersion);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MemberId, options);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.MemberData, options);
    }

    public LobbyMemberDataChangedNotificationDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        // Same depth handling as the other formatters: one DepthStep here and the matching Depth--
        // just before the return.
        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new LobbyMemberDataChangedNotificationDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    value.LobbyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    value.LobbyVersion = reader.ReadInt32();
                    continue;
                case 2:
                    value.MemberId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 3:
                    value.MemberData = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return value;
    }
}

/// <summary>
/// Writes a member as a two-slot array [Id, Data]. LobbyDtoFormatter's Members slot and other
/// member arrays go through the resolver and end up with this shape.
/// </summary>
public sealed class LobbyMemberDtoFormatter : IMessagePackFormatter<LobbyMemberDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyMemberDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        // Even a member with a null Id and null Data is written as a two-slot array [nil, nil].
        // Only a null member collapses to a single nil.
        writer.WriteArrayHeader(2);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.Data, options);
    }

    public LobbyMemberDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var lobbyMemberState = new LobbyMemberDto();
        // Any slot beyond index 1 is skipped, so a writer that appends member fields stays
        // readable here.
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    lobbyMemberState.Id = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    lobbyMemberState.Data = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return lobbyMemberState;
    }
}

/// <summary>
/// Writes a joined notification as a five-slot array. LobbyVersion and LobbyMembersCount sit at
/// indexes 1 and 2, both read with ReadInt32.
/// </summary>
public sealed class LobbyMemberJoinedNotificationDtoFormatter : IMessagePackFormatter<LobbyMemberJoinedNotificationDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyMemberJoinedNotificationDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(5);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LobbyId, options);
        writer.Write(value.LobbyVersion);
        // LobbyMembersCount is written straight after the version. Swapping these two writes would
        // silently swap the two values for readers, because both are plain integers.
        writer.Write(value.LobbyMembersCount);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MemberId, options);
        formatterResolver.GetFormatterWithVerify<BundleDto>().Serialize(ref writer, value.MemberData, options);
    }

    public LobbyMemberJoinedNotificationDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new LobbyMemberJoinedNotificationDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    value.LobbyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    value.LobbyVersion = reader.ReadInt32();
                    continue;
                case 2:
                    value.LobbyMembersCount = reader.ReadInt32();
                    continue;
                case 3:
                    value.MemberId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 4:
                    value.MemberData = formatterResolver.GetFormatterWithVerify<BundleDto>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return value;
    }
}

/// <summary>
/// Writes a leave notification as [LobbyId, LobbyVersion, LobbyMembersCount, LobbyClosed,
/// MemberId]. Unlike the joined notification, it carries no member bundle.
/// </summary>
public sealed class LobbyMemberLeaveNotificationDtoFormatter : IMessagePackFormatter<LobbyMemberLeaveNotificationDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyMemberLeaveNotificationDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(5);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LobbyId, options);
        writer.Write(value.LobbyVersion);
        writer.Write(value.LobbyMembersCount);
        // LobbyClosed is encoded as a MessagePack true or false. ReadBoolean at index 3 throws on
        // nil or any other type.
        writer.Write(value.LobbyClosed);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.MemberId, options);
    }

    public LobbyMemberLeaveNotificationDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var value = new LobbyMemberLeaveNotificationDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    value.LobbyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    value.LobbyVersion = reader.ReadInt32();
                    continue;
                case 2:
                    value.LobbyMembersCount = reader.ReadInt32();
                    continue;
                case 3:
                    // A three-slot array from a shorter writer never reaches this case, so
                    // LobbyClosed then keeps its constructor value.
                    value.LobbyClosed = reader.ReadBoolean();
                    continue;
                case 4:
                    value.MemberId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        reader.Depth--;
        return value;
    }
}

/// <summary>
/// Writes an owner-changed notification as [LobbyId, LobbyVersion, LobbyMembersCount, OwnerId]. Two
/// integer slots come between the two strings.
/// </summary>
public sealed class LobbyOwnerChangedNotificationDtoFormatter : IMessagePackFormatter<LobbyOwnerChangedNotificationDto>
{
    public void Serialize(ref MessagePackWriter writer, LobbyOwnerChangedNotificationDto value, MessagePackSerializerOptions options)
    {
        if (value == null)
        {
            writer.WriteNil();
            return;
        }

        var formatterResolver = options.Resolver;
        writer.WriteArrayHeader(4);
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LobbyId, options);
        writer.Write(value.LobbyVersion);
        writer.Write(value.LobbyMembersCount);
        // OwnerId goes through the string formatter, so a null owner is written as nil and read
        // back as null at index 3.
        formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OwnerId, options);
    }

    public LobbyOwnerChangedNotificationDto Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
    {
        if (reader.TryReadNil())
        {
            return null;
        }

        options.Security.DepthStep(ref reader);
        var formatterResolver = options.Resolver;
        int arrayHeader;
        arrayHeader = reader.ReadArrayHeader();
        var ownerChangedNotification = new LobbyOwnerChangedNotificationDto();
        for (var i = 0; i < arrayHeader; i++)
        {
            switch (i)
            {
                case 0:
                    ownerChangedNotification.LobbyId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                case 1:
                    ownerChangedNotification.LobbyVersion = reader.ReadInt32();
                    continue;
                case 2:
                    ownerChangedNotification.LobbyMembersCount = reader.ReadInt32();
                    continue;
                case 3:
                    ownerChangedNotification.OwnerId = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    continue;
                default:
                    reader.Skip();
                    continue;
            }
        }

        // Returns the depth taken by DepthStep. This only runs when every slot was read without an
        // exception.
        reader.Depth--;
        return ownerChangedNotification;
    }
}
