// Stand-in for the skeletal "MovieClip" animation runtime: the asset a game ships its clips in.
using UnityEngine;

namespace BelmeZa
{
	public class MovieClipAsset : ScriptableObject
	{
		public MovieClipLibrary library;
	}
}
