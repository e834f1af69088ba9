using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace BelmeZa
{
	public static class IglooHelper
	{
		public static void Swap(ref int aA, ref int aB)
		{
			int lTemp = aA;
			aA = aB;
			aB = lTemp;
		}
	}
}
