/*
 * Shared tag values "equipped", "bot" and "hidden", built with Tag.ValueOf, plus one shared
 * HashSet instance named Empty.
 */
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model
{
    public static class Tags
    {
        public static readonly HashSet<Tag> Empty = new HashSet<Tag>();

        public static readonly Tag Equipped = Tag.ValueOf("equipped");
        public static readonly Tag Bot = Tag.ValueOf("bot");
        public static readonly Tag Hidden = Tag.ValueOf("hidden");
    }
}
