using System;

namespace Talvitec.Meta.Engine.Commons.Serialization
{
    /// <summary>
    /// Names the types of custom objects (notifications) on the wire and finds them again.
    /// </summary>
    public interface ITypeRegistry
    {
        string GetSerializationNameOfType(Type type);
        Type GetTypeBySerializationName(string name);
    }
}
