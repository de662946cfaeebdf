// Engine stand-in: UnityEngine.ISerializationCallbackReceiver, called around (de)serialization of an object.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
