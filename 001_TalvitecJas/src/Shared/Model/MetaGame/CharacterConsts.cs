/*
 * Exposes one static blueprint identifier, built once from the string "Brawler".
 */
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Shared.Model.MetaGame
{
    public static class CharacterConsts
    {
        public static readonly BlueprintId Brawler = BlueprintId.ValueOf("Brawler");
    }
}
