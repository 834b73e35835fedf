/*
 * Assigns the two Network context components the fixed indices 0 and 1, with the name and type
 * arrays in that same order.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server;

public static class NetworkComponentsLookup
{
    public const int NetworkMessage = 0;
    public const int SrvNetworkMessage = 1;

    /// <summary>
    /// Must equal the length of both arrays.
    /// </summary>
    public const int TotalComponents = 2;

    public static readonly string[] componentNames =
    {
        "NetworkMessage",
        "SrvNetworkMessage"
    };

    public static readonly Type[] componentTypes =
    {
        typeof(NetworkMessageComponent),
        typeof(SrvNetworkMessageComponent)
    };
}
