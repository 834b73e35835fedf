/*
 * Hands out an IPlayerPublicProfileBuilder on each call.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public interface IPlayerPublicProfileBuilderFactory
    {
        IPlayerPublicProfileBuilder CreatePlayerPublicProfileBuilder();
    }
}
