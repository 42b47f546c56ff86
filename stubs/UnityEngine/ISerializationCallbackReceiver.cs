// Stand-in for UnityEngine.ISerializationCallbackReceiver: JsonUtility calls these before writing and after reading.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
