/*
 * Builds the runtime MapsCollection from config that has already been parsed: every blueprint
 * tagged with Map.Tag has its MapDto read and converted by Map.From.
 */
using System.Collections.Generic;

using Talvitec.Jas.Meta.Model.Utils;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Maps
{
    public static class MapsLoader
    {
#region Load

        public static MapsCollection Load(GameConfig gameConfig)
        {
            var rawMaps = gameConfig.Blueprints.FindByTag(Map.Tag);

            var maps = new List<Map>();

            foreach (var rawMap in rawMaps) {
                // Expects the shape that MapsParser writes, with the DTO stored under Map.DtoKey.
                var dto = rawMap.GetDto<MapDto>(Map.DtoKey);

                maps.Add(Map.From(dto));
            }

            return new MapsCollection(maps);
        }

#endregion
    }
}
