/*
 * One shared value standing in for "no result"; the private constructor keeps Instance the only
 * one.
 */
namespace Talvitec.Meta.Engine.Core.Commons
{
    public sealed class Unit
    {
        public static readonly Unit Instance = new Unit();
        
        Unit()
        {
        }
    }
}
