// Stand-in for the skeletal "MovieClip" animation runtime: its lazily created singletons.
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// The one live T of the scene: found, or else created on its own GameObject kept across loads.
	/// </summary>
	public static class SmartSingleton<T> where T : MonoBehaviour
	{
		private static T s_Instance;

		public static T instance
		{
			get
			{
				if ( s_Instance == null )
				{
					s_Instance = UnityEngine.Object.FindObjectOfType<T>( );

					if ( s_Instance == null )
					{
						var lObject = new GameObject( typeof( T ).Name );
						UnityEngine.Object.DontDestroyOnLoad( lObject );
						s_Instance = lObject.AddComponent<T>( );
					}
				}

				return s_Instance;
			}
		}
	}
}
