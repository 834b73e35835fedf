namespace Talvitec.Meta.Engine.Api.Protocol
{
    /// <summary>
    /// A message that names its own RPC code. A method rather than a property, so the serializers
    /// never write it.
    /// </summary>
    public interface IRpcCodeProvider
    {
        RpcCode RpcCode();
    }
}
