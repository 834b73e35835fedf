/*
 * Marker attribute with no members; it carries no data of its own.
 */
using System;

namespace Talvitec.Jas.Client.CoreGameplay
{
    public class ClientGameModuleAttribute : Attribute
    {
    }
}
