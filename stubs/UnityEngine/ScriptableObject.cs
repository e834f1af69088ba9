// Engine stand-in (Unity): a data asset; and the serializer's callbacks on load.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(System.Type aType)
		{
			ScriptableObject lInstance = (ScriptableObject)System.Activator.CreateInstance(aType, true);
			Serialization.FillDefaults(lInstance, 0);
			return lInstance;
		}
	}

	/// <summary>OnAfterDeserialize is called when an asset is loaded (Resources, bundles).</summary>
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();

		void OnAfterDeserialize();
	}
}
