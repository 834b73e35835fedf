// Stand-in for UnityEngine.ISerializationCallbackReceiver: a class told before it is serialized and after it is read back.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
