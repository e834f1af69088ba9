// Engine stand-in (Unity): the attributes the scripts put on their classes and fields.
using System;

namespace UnityEngine
{
	/// <summary>A non-public field the serializer keeps (copied by Instantiate).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>AddComponent adds these types first.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		internal readonly Type m_Type1;
		internal readonly Type m_Type2;

		public RequireComponent(Type aType)
		{
			m_Type0 = aType;
		}

		public RequireComponent(Type aType, Type aType2)
		{
			m_Type0 = aType;
			m_Type1 = aType2;
		}

		public RequireComponent(Type aType, Type aType2, Type aType3)
		{
			m_Type0 = aType;
			m_Type1 = aType2;
			m_Type2 = aType3;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
