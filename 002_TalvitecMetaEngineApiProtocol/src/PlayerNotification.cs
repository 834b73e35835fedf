namespace Talvitec.Meta.Engine.Api.Protocol
{
    public static class PlayerNotification
    {
        /// <summary>
        /// Reserved for server pushes. Client request ids start at 1, so 0 never names a request.
        /// </summary>
        public static readonly RequestId RequestId = new RequestId(0);
    }
}
