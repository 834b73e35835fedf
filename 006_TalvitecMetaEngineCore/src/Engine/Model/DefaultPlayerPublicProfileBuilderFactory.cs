/*
 * Returns a new DefaultPlayerPublicProfileBuilder on each call, so each caller gets its own cached
 * profile.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class DefaultPlayerPublicProfileBuilderFactory : IPlayerPublicProfileBuilderFactory
    {
        public IPlayerPublicProfileBuilder CreatePlayerPublicProfileBuilder()
        {
            return new DefaultPlayerPublicProfileBuilder();
        }
    }
}
