namespace Talvitec.Meta.Engine.Commons.Serialization
{
    /// <summary>
    /// Goes on the wire as one byte in every frame. The values are this code's own choice: they
    /// need only agree between a client and a server built from it.
    /// </summary>
    public enum SerializationFormat : byte
    {
        Msgpack = 1,
        Json = 2
    }
}
