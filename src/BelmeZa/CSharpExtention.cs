/*
 * Extension helpers for lists of IDestroyable elements, null tests and delegate calls. The two
 * list Destroy methods call Destroy on each non-null element and empty the list. The obsolete
 * NotNull and Null build on IsNull, and each SafeInvoke calls its delegate only when IsNull says
 * it is not null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelmeZa
{	
	public static class CSharpExtention  
	{
		public static void Destroy<T>(this List<T> aList) where T : class, IDestroyable
		{
			if(aList == null) return ;
			
			// Walks from the end so RemoveAt never shifts an element not yet visited; a null entry
			// is removed without any Destroy call.
			for(int i = aList.Count - 1; i >= 0; --i)
			{
				if(aList[i] != null)
				{
					aList[i].Destroy();
				}
				
				aList[i] = default(T);
				aList.RemoveAt(i);
			}
		}
		
		public static void Destroy<T>(this List<T> aList, Action<T> aAction) where T : class, IDestroyable
		{
			if(aList == null) return ;
			
			for(int i = aList.Count - 1; i >= 0; --i)
			{
				if(aList[i] != null)
				{
					// The callback sees each non-null element before its Destroy runs.
					aAction(aList[i]);
					aList[i].Destroy();
				}
				
				aList[i] = default(T);
				aList.RemoveAt(i);
			}
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.OtherExtension.IsNullExt")]
		public static bool IsNull<T>(this T aValue)
		{	
			// ReferenceEquals ignores any overloaded == operator, so only a real null reference
			// counts, and a value type always gives false.
			return object.ReferenceEquals(aValue, null);
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.OtherExtension.IsNotNullExt")]
		public static bool IsNotNull<T>(this T aValue)
		{	
			return !aValue.IsNull();
		}
        
        [Obsolete("Moved to BelmeZa.Extension.Dotnet.OtherExtension.NotNullExt")]
		public static bool NotNull<T>(this T aValue)
		{	
			return !aValue.Null();
		}
        
        [Obsolete("Moved to BelmeZa.Extension.Dotnet.OtherExtension.NullExt")]
		public static bool Null<T>(this T aValue)
		{	
			// Also true when the value's Equals matches the string "null", such as a string
			// holding exactly that text.
			return aValue.IsNull() || aValue.Equals("null");
		}
        
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.ActionExtension.SafeInvokeExt")]
		public static bool SafeInvoke(this Action aTarget)
		{
			// Returns false without calling when the delegate is null; exceptions thrown by the
			// delegate itself still propagate.
			if( aTarget.IsNull() ) return false;
			aTarget();
			
			return true;
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.ActionExtension.SafeInvokeExt")]
		public static bool SafeInvoke<T1>(this Action<T1> aTarget, T1 aParamA)
		{
			if( aTarget.IsNull() ) return false;
			aTarget(aParamA);
			
			return true;
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.ActionExtension.SafeInvokeExt")]
		public static bool SafeInvoke<T1, T2>(this Action<T1, T2> aTarget, T1 aParamA, T2 aParamB)
		{
			if( aTarget.IsNull() ) return false;
			aTarget(aParamA, aParamB);
			
			return true;
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.ActionExtension.SafeInvokeExt")]
		public static bool SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> aTarget, T1 aParamA, T2 aParamB, T3 aParamC)
		{
			if( aTarget.IsNull() ) return false;
			aTarget(aParamA, aParamB, aParamC);
			
			return true;
		}
		
		[Obsolete("Moved to BelmeZa.Extension.Dotnet.ActionExtension.SafeInvokeExt")]
		public static bool SafeInvoke<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> aTarget, T1 aParamA, T2 aParamB, T3 aParamC,  T4 aParamD)
		{
			if( aTarget.IsNull() ) return false;
			aTarget(aParamA, aParamB, aParamC, aParamD);
			
			return true;
		}
	}
}
