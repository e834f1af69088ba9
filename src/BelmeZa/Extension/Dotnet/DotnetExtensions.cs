/*
 * Thin extension methods over delegates, reflection, strings and collections, mostly forwarding to
 * one framework call with fixed binding flags, culture or comparison. Null checks across the
 * classes go through OtherExtension.IsNullExt, a reference-equality test. The attribute helpers in
 * the enum, field, member, assembly and type classes funnel into GetCustomAttributes and then
 * either take the first element, test for any, or cast the array to the requested attribute type.
 * No class keeps state apart from a shared compiled regex and a binding-flag constant, so calls
 * may come in any order.
 */
namespace BelmeZa.Extension.Dotnet {
    public static class ActionExtension {
        /// <summary>
        /// Returns false without invoking when the delegate is null, otherwise invokes and returns
        /// true; exceptions thrown by the handlers propagate to the caller.
        /// </summary>
        public static bool SafeInvokeExt(this System.Action aTarget) {
            if (OtherExtension.IsNullExt<System.Action>(aTarget)) {
                return false;
            }
            aTarget.Invoke();
            return true;
        }
        /// <summary>
        /// Same null-guard pattern as the parameterless overload, forwarding the argument
        /// unchanged; the overloads up to four arguments below differ only in arity.
        /// </summary>
        public static bool SafeInvokeExt<T1>(this System.Action<T1> aTarget, T1 aParamA) {
            if (OtherExtension.IsNullExt<System.Action<T1>>(aTarget)) {
                return false;
            }
            aTarget.Invoke(aParamA);
            return true;
        }
        public static bool SafeInvokeExt<T1, T2>(this System.Action<T1, T2> aTarget, T1 aParamA, T2 aParamB) {
            if (OtherExtension.IsNullExt<System.Action<T1, T2>>(aTarget)) {
                return false;
            }
            aTarget.Invoke(aParamA, aParamB);
            return true;
        }
        public static bool SafeInvokeExt<T1, T2, T3>(this System.Action<T1, T2, T3> aTarget, T1 aParamA, T2 aParamB, T3 aParamC) {
            if (OtherExtension.IsNullExt<System.Action<T1, T2, T3>>(aTarget)) {
                return false;
            }
            aTarget.Invoke(aParamA, aParamB, aParamC);
            return true;
        }
        public static bool SafeInvokeExt<T1, T2, T3, T4>(this System.Action<T1, T2, T3, T4> aTarget, T1 aParamA, T2 aParamB, T3 aParamC, T4 aParamD) {
            if (OtherExtension.IsNullExt<System.Action<T1, T2, T3, T4>>(aTarget)) {
                return false;
            }
            aTarget.Invoke(aParamA, aParamB, aParamC, aParamD);
            return true;
        }
    }
    public static class AssemblyExtension {
        public static System.Type[] GetTypesExt(this System.Reflection.Assembly aAssembly) {
            return aAssembly.GetTypes();
        }
        /// <summary>
        /// Passing false for throwOnError makes an unknown name return null instead of throwing.
        /// </summary>
        public static System.Type GetTypeExt(this System.Reflection.Assembly aAssembly, string aName, bool aIgnoreCase = false) {
            return aAssembly.GetType(aName, false, aIgnoreCase);
        }
        public static System.Collections.Generic.IEnumerable<object> GetCustomAttributesExt(this System.Reflection.Assembly aAssembly, System.Type aAttributeType) {
            return aAssembly.GetCustomAttributes(aAttributeType, true);
        }
        /// <summary>
        /// The object array from GetCustomAttributes is cast directly, so its runtime element type
        /// must be T for the cast to succeed.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributesExt<T>(this System.Reflection.Assembly aAssembly) where T : System.Attribute {
            return (System.Collections.Generic.IEnumerable<T>)aAssembly.GetCustomAttributes(typeof(T), true);
        }
        /// <summary>
        /// Turns the assembly's location into a display string and maps the listed reflection
        /// failures to fixed messages; exception types not caught here still reach the caller.
        /// </summary>
        public static string GetLocationInfoExt(this System.Reflection.Assembly aAssembly) {
            // Checked first, so an assembly in the global cache reports the cache label even
            // though it has a file path.
            if (aAssembly.GlobalAssemblyCache) {
                return "Global Assembly Cache";
            }
            try {
                // Emitted assemblies have no file location, so they are reported before Location
                // is read.
                if (aAssembly is System.Reflection.Emit.AssemblyBuilder) {
                    return "Dynamic Assembly";
                }
                // Compared by full type name, so the type itself never needs to be referenced.
                if (aAssembly.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder") {
                    return "Dynamic Assembly";
                }
                return aAssembly.Location;
            } catch (System.NotSupportedException) {
                return "Dynamic Assembly";
            } catch (System.Reflection.TargetInvocationException invocationException) {
                return "Location Detect Failed (" + invocationException.Message + ")";
            } catch (System.ArgumentException argumentException) {
                return "Location Detect Failed (" + argumentException.Message + ")";
            } catch (System.Security.SecurityException) {
                return "Location Permission Denied";
            } catch (System.MethodAccessException) {
                return "Location Permission Denied";
            }
        }
        /// <summary>
        /// Unlike GetLocationInfoExt, nothing is caught here, so any exception from Location
        /// reaches the caller.
        /// </summary>
        public static string GetLocationExt(this System.Reflection.Assembly aAssembly) {
            return aAssembly.Location;
        }
    }
    public static class EnumExtension {
        public static T GetAttributeExt<T>(this System.Enum aEnumValue) where T : System.Attribute {
            System.Type enumType = aEnumValue.GetType();
            // The field is looked up by the value's name. A value with no single named member has
            // no matching field, and then no attribute.
            System.Reflection.FieldInfo field = enumType.GetField(aEnumValue.ToString());
            // Inherited attributes are not searched; the result is null when the field is missing
            // or carries no T.
            return field != null ? FieldInfoExtension.GetCustomAttributeExt<T>(field, false) : null;
        }
    }
    public static class FieldInfoExtension {
        /// <summary>
        /// Returns the first matching attribute, or null when there is none, since T is constrained
        /// to a reference type.
        /// </summary>
        public static T GetCustomAttributeExt<T>(this System.Reflection.FieldInfo aFieldInfo, bool aInherit) where T : System.Attribute {
            T[] attributes = (T[])GetCustomAttributesExt(aFieldInfo, typeof(T), aInherit);
            if (attributes.Length != 0) {
                return attributes[0];
            }
            return default(T);
        }
        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributesExt<T>(this System.Reflection.FieldInfo aFieldInfo, bool aInherit) where T : System.Attribute {
            return (T[])GetCustomAttributesExt(aFieldInfo, typeof(T), aInherit);
        }
        public static object[] GetCustomAttributesExt(this System.Reflection.FieldInfo aFieldInfo, System.Type aAttributeType, bool aInherit) {
            return aFieldInfo.GetCustomAttributes(aAttributeType, aInherit);
        }
        /// <summary>
        /// T has no attribute constraint here, so any type can be passed; it is only used as the
        /// filter for GetCustomAttributes.
        /// </summary>
        public static bool HasCustomAttributeExt<T>(this System.Reflection.FieldInfo aFieldInfo, bool aInherit) {
            return HasCustomAttributeExt(aFieldInfo, typeof(T), aInherit);
        }
        public static bool HasCustomAttributeExt(this System.Reflection.FieldInfo aFieldInfo, System.Type aAttributeType, bool aInherit) {
            return aFieldInfo.GetCustomAttributes(aAttributeType, aInherit).Length > 0;
        }
    }
    public static class IEnumeratorExtension {
        /// <summary>
        /// Runs the action on each item in enumeration order; an exception from the action stops
        /// the loop, leaving later items unvisited.
        /// </summary>
        public static void ForEachExt<T>(this System.Collections.Generic.IEnumerable<T> aList, System.Action<T> aAction) {
            foreach (T item in aList) {
                aAction.Invoke(item);
            }
        }
    }
    public static class IListExtension {
        /// <summary>
        /// Overwrites existing slots only and never adds; the count is read once, so a list of
        /// three gets indices 0, 1 and 2 set and an empty list is left unchanged. For reference
        /// types every slot ends up holding the same object.
        /// </summary>
        public static void InitializeExt<T>(this System.Collections.Generic.IList<T> aList, T aDefaultValue) {
            for (int count = aList.Count, index = 0; index < count; index++) {
                aList[index] = aDefaultValue;
            }
        }
    }
    public static class MethodInfoExtension {
        /// <summary>
        /// The null binder and invariant culture are fixed; aObject is null for static methods.
        /// Exceptions from the target method come back wrapped in TargetInvocationException.
        /// </summary>
        public static object InvokeExt(this System.Reflection.MethodInfo aMethod, object aObject, object[] aArguments) {
            return aMethod.Invoke(aObject, System.Reflection.BindingFlags.InvokeMethod, null, aArguments, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// FirstOrDefault yields null when no attribute of type T is present. A FieldInfo receiver
        /// binds to the FieldInfoExtension overload instead, because its parameter type is the more
        /// specific one.
        /// </summary>
        public static T GetCustomAttributeExt<T>(this System.Reflection.MemberInfo aMember, bool aInherit) where T : System.Attribute {
            return System.Linq.Enumerable.FirstOrDefault<T>((T[])GetCustomAttributesExt(aMember, typeof(T), aInherit));
        }
        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributesExt<T>(this System.Reflection.MemberInfo aMember, bool aInherit) where T : System.Attribute {
            return (T[])GetCustomAttributesExt(aMember, typeof(T), aInherit);
        }
        public static object[] GetCustomAttributesExt(this System.Reflection.MemberInfo aMember, System.Type aAttributeType, bool aInherit) {
            return aMember.GetCustomAttributes(aAttributeType, aInherit);
        }
        public static bool HasCustomAttributeExt<T>(this System.Reflection.MemberInfo aMember, bool aInherit) {
            return HasCustomAttributeExt(aMember, typeof(T), aInherit);
        }
        /// <summary>
        /// Gives the same answer as the Length check in FieldInfoExtension, using Any over the
        /// returned array.
        /// </summary>
        public static bool HasCustomAttributeExt(this System.Reflection.MemberInfo aMember, System.Type aAttributeType, bool aInherit) {
            return System.Linq.Enumerable.Any<object>(aMember.GetCustomAttributes(aAttributeType, aInherit));
        }
    }
    public static class ObjectExtension {
        /// <summary>
        /// Excludes public and static members, so every helper below only finds non-public instance
        /// members.
        /// </summary>
        private const System.Reflection.BindingFlags INSTANCE_NON_PUBLIC = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        /// <summary>
        /// Looks up the runtime type of aObj. Private fields declared only on a base class are not
        /// returned by this lookup, and a name that is not found gives a null field, so the next
        /// line throws NullReferenceException.
        /// </summary>
        public static T GetPrivateFieldExt<T>(this object aObj, string aName) {
            System.Type type = aObj.GetType();
            System.Reflection.FieldInfo field = type.GetField(aName, INSTANCE_NON_PUBLIC);
            // For value types the cast unboxes, so T must match exactly; an int field read with T
            // as long throws InvalidCastException.
            return (T)field.GetValue(aObj);
        }
        public static T GetPrivatePropertyExt<T>(this object aObj, string aName) {
            System.Type type = aObj.GetType();
            System.Reflection.PropertyInfo property = type.GetProperty(aName, INSTANCE_NON_PUBLIC);
            return (T)property.GetValue(aObj, null);
        }
        public static void SetPrivateFieldExt(this object aObj, string aName, object aValue) {
            System.Type type = aObj.GetType();
            System.Reflection.FieldInfo field = type.GetField(aName, INSTANCE_NON_PUBLIC);
            field.SetValue(aObj, aValue);
        }
        /// <summary>
        /// A property without a setter makes SetValue throw ArgumentException.
        /// </summary>
        public static void SetPrivatePropertyExt(this object aObj, string aName, object aValue) {
            System.Type type = aObj.GetType();
            System.Reflection.PropertyInfo property = type.GetProperty(aName, INSTANCE_NON_PUBLIC);
            property.SetValue(aObj, aValue, null);
        }
        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException when the name has several
        /// overloads, and aParam must match the chosen method's parameters.
        /// </summary>
        public static T CallPrivateMethodExt<T>(this object aObj, string aName, params object[] aParam) {
            System.Type type = aObj.GetType();
            System.Reflection.MethodInfo method = type.GetMethod(aName, INSTANCE_NON_PUBLIC);
            return (T)method.Invoke(aObj, aParam);
        }
    }
    public static class OtherExtension {
        /// <summary>
        /// Reference equality ignores any overloaded == operator. A non-nullable value type boxes
        /// to a non-null object and so always yields false, while an empty Nullable boxes to null
        /// and yields true.
        /// </summary>
        public static bool IsNullExt<T>(this T aValue) {
            return object.ReferenceEquals(aValue, null);
        }
        public static bool IsNotNullExt<T>(this T aValue) {
            return !IsNullExt<T>(aValue);
        }
        public static bool NotNullExt<T>(this T aValue) {
            return !NullExt<T>(aValue);
        }
        /// <summary>
        /// Also counts a value whose Equals returns true for the string "null", such as that exact
        /// lowercase string; the short-circuit keeps Equals from being called on a null value.
        /// </summary>
        public static bool NullExt<T>(this T aValue) {
            return IsNullExt<T>(aValue) || aValue.Equals("null");
        }
        /// <summary>
        /// Array.IndexOf compares with the default equality comparer. For example, 3 against the
        /// values 1 and 3 is found at index 1 and returns true. A null aValues array throws from
        /// IndexOf.
        /// </summary>
        public static bool EqualsAnyOfExt<T>(this T aSource, params T[] aValues) {
            if (aSource == null) {
                throw new System.ArgumentNullException("source");
            }
            return System.Array.IndexOf<T>(aValues, aSource) != -1;
        }
    }
    public static class PropertyInfoExtension {
        /// <summary>
        /// Pass null for aIndex when the property is not indexed; the culture is fixed to
        /// invariant.
        /// </summary>
        public static void SetValueExt(this System.Reflection.PropertyInfo aProperty, object aObject, object aValue, object[] aIndex) {
            aProperty.SetValue(aObject, aValue, System.Reflection.BindingFlags.SetProperty, null, aIndex, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Passing false returns only a public getter, so a property whose getter is non-public
        /// gives null.
        /// </summary>
        public static System.Reflection.MethodInfo GetGetMethodExt(this System.Reflection.PropertyInfo aProperty) {
            return aProperty.GetGetMethod(false);
        }
        /// <summary>
        /// The parameterless overload also returns only a public setter.
        /// </summary>
        public static System.Reflection.MethodInfo GetSetMethodExt(this System.Reflection.PropertyInfo aProperty) {
            return aProperty.GetSetMethod();
        }
    }
    public static class StringExtension {
        public static string FormatExt(this string aSource, params object[] aArgs) {
            return string.Format(aSource, aArgs);
        }
        /// <summary>
        /// Ignores case, while the overload below compares case-sensitively even though both use
        /// the invariant culture.
        /// </summary>
        public static int CompareInvariantExt(this string aStringA, string aStringB) {
            return string.Compare(aStringA, aStringB, true, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Compares at most aLength characters starting at the given index in each string.
        /// </summary>
        public static int CompareInvariantExt(this string aStringA, int aIndexA, string aStringB, int aIndexB, int aLength) {
            return string.Compare(aStringA, aIndexA, aStringB, aIndexB, aLength, false, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Ordinal comparison; string.Compare treats two nulls as equal and a null as less than any
        /// string, so null against null returns true.
        /// </summary>
        public static bool EqualsExt(this string aStringA, string aStringB, bool aIgnoreCase = false) {
            System.StringComparison comparison = aIgnoreCase ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal;
            return string.Compare(aStringA, aStringB, comparison) == 0;
        }
        /// <summary>
        /// Removes only the space character U+0020, so "a \tb" becomes "a\tb", while
        /// RemoveAllWhiteSpacesExt turns the same input into "ab".
        /// </summary>
        public static string RemoveSpacesExt(this string aSource) {
            return aSource.Replace(" ", string.Empty);
        }
        public static string RemoveAllWhiteSpacesExt(this string aSource) {
            return WHITE_SPACE_REGEX.Replace(aSource, string.Empty);
        }
        /// <summary>
        /// Returns the pooled instance for equal content, so later equal interned strings share one
        /// reference.
        /// </summary>
        public static string GetInternExt(this string aSource) {
            return string.Intern(aSource);
        }
        /// <summary>
        /// Null on either side gives false instead of throwing; an empty aToCheck is found at index
        /// 0, so it returns true.
        /// </summary>
        public static bool ContainsIgnoreCaseExt(this string aSource, string aToCheck) {
            return aSource != null && aToCheck != null && aSource.IndexOf(aToCheck, System.StringComparison.OrdinalIgnoreCase) >= 0;
        }
        public static bool ContainsExt(this string aSource, string aToCheck, System.StringComparison aComp) {
            return aSource != null && aToCheck != null && aSource.IndexOf(aToCheck, aComp) >= 0;
        }
        public static string ToSlashExt(this string aSource) {
            return aSource.Replace("\\", "/");
        }
        public static string ToBackSlashExt(this string aSource) {
            return aSource.Replace("/", "\\");
        }
        /// <summary>
        /// The regex object is built once per type and shared by every call to
        /// RemoveAllWhiteSpacesExt.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex WHITE_SPACE_REGEX = new System.Text.RegularExpressions.Regex("\\s+");
    }
    public static class TypeExtensions {
        /// <summary>
        /// The flags cover public and non-public instance members, including inherited public and
        /// protected ones; IgnoreCase is added only on request.
        /// </summary>
        public static System.Reflection.PropertyInfo GetInstancePropertyExt(this System.Type aType, string aName, bool aIgnoreCase = false) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            if (aIgnoreCase) {
                flags |= System.Reflection.BindingFlags.IgnoreCase;
            }
            return aType.GetProperty(aName, flags);
        }
        public static System.Reflection.PropertyInfo[] GetInstancePropertiesExt(this System.Type aType) {
            return aType.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }
        public static System.Reflection.PropertyInfo GetStaticPropertyExt(this System.Type aType, string aName, bool aIgnoreCase = false) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            if (aIgnoreCase) {
                flags |= System.Reflection.BindingFlags.IgnoreCase;
            }
            return aType.GetProperty(aName, flags);
        }
        public static System.Reflection.PropertyInfo[] GetStaticPropertiesExt(this System.Type aType) {
            return aType.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }
        /// <summary>
        /// Name-only lookup throws AmbiguousMatchException when the method has overloads, and
        /// returns null when no method matches.
        /// </summary>
        public static System.Reflection.MethodInfo GetStaticMethodExt(this System.Type aType, string aName, bool aIgnoreCase = false) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            if (aIgnoreCase) {
                flags |= System.Reflection.BindingFlags.IgnoreCase;
            }
            return aType.GetMethod(aName, flags);
        }
        public static System.Reflection.MethodInfo[] GetStaticMethodsExt(this System.Type aType) {
            return aType.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }
        public static System.Reflection.MethodInfo GetInstanceMethodExt(this System.Type aType, string aName, bool aIgnoreCase = false) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            if (aIgnoreCase) {
                flags |= System.Reflection.BindingFlags.IgnoreCase;
            }
            return aType.GetMethod(aName, flags);
        }
        public static System.Reflection.MethodInfo[] GetInstanceMethodsExt(this System.Type aType) {
            return aType.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }
        public static bool GetIsAbstractExt(this System.Type aType) {
            return aType.IsAbstract;
        }
        public static bool GetIsClassExt(this System.Type aType) {
            return aType.IsClass;
        }
        public static System.Type GetBaseTypeExt(this System.Type aType) {
            return aType.BaseType;
        }
        public static bool GetIsEnumExt(this System.Type aType) {
            return aType.IsEnum;
        }
        public static System.Reflection.Assembly GetAssemblyExt(this System.Type aType) {
            return aType.Assembly;
        }
        /// <summary>
        /// Finds only public instance constructors whose parameter types match aTypes exactly in
        /// order; an empty array selects the parameterless one.
        /// </summary>
        public static System.Reflection.ConstructorInfo GetConstructorExt(this System.Type aType, System.Type[] aTypes) {
            return aType.GetConstructor(aTypes);
        }
        public static bool IsAssignableFromExt(this System.Type aType, System.Type aReference) {
            return aType.IsAssignableFrom(aReference);
        }
        public static bool IsSubclassOfExt(this System.Type aSubClass, System.Type aType) {
            return aSubClass.IsSubclassOf(aType);
        }
        public static System.Type GetInterfaceExt(this System.Type aType, string aInterfaceTypeName) {
            return aType.GetInterface(aInterfaceTypeName);
        }
        public static System.Collections.Generic.IEnumerable<System.Type> GetInterfacesExt(this System.Type aType) {
            return aType.GetInterfaces();
        }
        public static bool ImplementsExt<T>(this System.Type aType) where T : class {
            return ImplementsExt(aType, typeof(T));
        }
        /// <summary>
        /// GetInterface throws AmbiguousMatchException if the name matches more than one
        /// implemented interface.
        /// </summary>
        public static bool ImplementsExt(this System.Type aType, string aInterfaceTypeName) {
            return aType.GetInterface(aInterfaceTypeName) != null;
        }
        /// <summary>
        /// Matches by the interface's short Name, so the namespace is not compared; a generic
        /// interface is looked up by its name with the arity suffix, such as IList`1.
        /// </summary>
        public static bool ImplementsExt(this System.Type aType, System.Type aInterfaceType) {
            return aType.GetInterface(aInterfaceType.Name) != null;
        }
        public static System.Collections.Generic.IEnumerable<object> GetCustomAttributesExt(this System.Type aType, System.Type aAttributeType, bool aInherit = true) {
            return aType.GetCustomAttributes(aAttributeType, aInherit);
        }
        /// <summary>
        /// Returns only public fields, unlike the property and method helpers above, which include
        /// non-public members.
        /// </summary>
        public static System.Reflection.FieldInfo[] GetFieldsExt(this System.Type aType) {
            return aType.GetFields();
        }
        public static System.Reflection.FieldInfo GetFieldExt(this System.Type aType, string aName) {
            return aType.GetField(aName);
        }
        /// <summary>
        /// Inherit defaults to true here, the reverse of the FieldInfo and MemberInfo helpers,
        /// which require the caller to choose.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<T> GetCustomAttributesExt<T>(this System.Type aType, bool aInherit = true) where T : System.Attribute {
            return (T[])aType.GetCustomAttributes(typeof(T), aInherit);
        }
    }
}
