// Engine stand-in (Unity): what the engine's serializer does on create and on Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	internal static class Serialization
	{
		const int MAX_DEPTH = 7;

		/// <summary>Public or [SerializeField], not static, readonly, const, [NonSerialized] nor a delegate.</summary>
		static IEnumerable<FieldInfo> SerializedFields(Type aType)
		{
			for (Type lType = aType; lType != null && lType != typeof(object); lType = lType.BaseType)
			{
				foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!lField.IsInitOnly && !lField.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(lField.FieldType)
						&& (lField.IsPublic || lField.IsDefined(typeof(SerializeField), true)))
					{
						yield return lField;
					}
				}
			}
		}

		/// <summary>A [Serializable] class of the game's (not an engine object, not a framework collection).</summary>
		static bool IsSerializableClass(Type aType)
		{
			return aType.IsClass && !aType.IsAbstract && !typeof(Object).IsAssignableFrom(aType) && aType != typeof(string)
				&& aType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(aType)
				&& (aType.Namespace == null || !aType.Namespace.StartsWith("System"));
		}

		static bool IsList(Type aType)
		{
			return aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>);
		}

		/// <summary>Null serialized strings, lists, arrays and [Serializable] classes are set to "", empty, or a new instance.</summary>
		internal static void FillDefaults(object aTarget, int aDepth)
		{
			if (aDepth > MAX_DEPTH)
			{
				return;
			}
			foreach (FieldInfo lField in SerializedFields(aTarget.GetType()))
			{
				if (lField.GetValue(aTarget) != null)
				{
					continue;
				}
				Type lType = lField.FieldType;
				if (lType == typeof(string))
				{
					lField.SetValue(aTarget, "");
				}
				else if (lType.IsArray && lType.GetArrayRank() == 1)
				{
					lField.SetValue(aTarget, Array.CreateInstance(lType.GetElementType(), 0));
				}
				else if (IsList(lType))
				{
					lField.SetValue(aTarget, Activator.CreateInstance(lType));
				}
				else if (IsSerializableClass(lType) && !lType.ContainsGenericParameters)
				{
					object lValue = Create(lType);
					FillDefaults(lValue, aDepth + 1);
					lField.SetValue(aTarget, lValue);
				}
			}
		}

		static object Create(Type aType)
		{
			return aType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(aType, true)
				: FormatterServices.GetUninitializedObject(aType);
		}

		/// <summary>Copies the serialized fields; references to objects inside the clone (aMap) point at the copies.</summary>
		internal static void CopyFields(object aSource, object aTarget, Dictionary<Object, Object> aMap)
		{
			foreach (FieldInfo lField in SerializedFields(aSource.GetType()))
			{
				bool lCopied;
				object lValue = CloneValue(lField.GetValue(aSource), aMap, 0, out lCopied);
				if (lCopied)
				{
					lField.SetValue(aTarget, lValue);
				}
			}
		}

		static object CloneValue(object aValue, Dictionary<Object, Object> aMap, int aDepth, out bool aCopied)
		{
			aCopied = true;
			if (aValue == null)
			{
				return null;
			}
			// The copy is built from the value's runtime type, so a subclass held in a base-typed
			// field stays a subclass here, whereas Unity's serializer, without SerializeReference,
			// copies by the field's declared type.
			Type lType = aValue.GetType();
			Object lObject = aValue as Object;
			if (lObject != null)
			{
				Object lMapped;
				return aMap.TryGetValue(lObject, out lMapped) ? lMapped : lObject;
			}
			if (lType.IsPrimitive || lType.IsEnum || lType == typeof(string) || lType == typeof(decimal))
			{
				return aValue;
			}
			if (aDepth > MAX_DEPTH)
			{
				aCopied = false;
				return null;
			}
			bool lElementCopied;
			// Any one-dimensional array or List<> is copied here, and an element that cannot be
			// copied becomes null in the copy, whereas Unity's serializer skips a field whose
			// element type it cannot serialize.
			if (lType.IsArray && lType.GetArrayRank() == 1)
			{
				Array lSource = (Array)aValue;
				Array lArray = Array.CreateInstance(lType.GetElementType(), lSource.Length);
				for (int i = 0; i < lSource.Length; i++)
				{
					lArray.SetValue(CloneValue(lSource.GetValue(i), aMap, aDepth + 1, out lElementCopied), i);
				}
				return lArray;
			}
			if (IsList(lType))
			{
				IList lList = (IList)Activator.CreateInstance(lType);
				foreach (object lItem in (IList)aValue)
				{
					lList.Add(CloneValue(lItem, aMap, aDepth + 1, out lElementCopied));
				}
				return lList;
			}
			if (lType.IsValueType)
			{
				if (lType.IsDefined(typeof(SerializableAttribute), false) && lType.Namespace != "UnityEngine")
				{
					object lBoxed = aValue;
					CopyFields(aValue, lBoxed, aMap);
					return lBoxed;
				}
				return aValue;
			}
			if (IsSerializableClass(lType))
			{
				object lCopy = Create(lType);
				foreach (FieldInfo lField in SerializedFields(lType))
				{
					object lFieldValue = CloneValue(lField.GetValue(aValue), aMap, aDepth + 1, out lElementCopied);
					if (lElementCopied)
					{
						lField.SetValue(lCopy, lFieldValue);
					}
				}
				return lCopy;
			}
			aCopied = false;
			return null;
		}
	}
}
