using System;
using EnvironmentVariableTarget = ObreVik.EnvironmentVariableTarget;

namespace ObreVik
{
	/// <summary>
	/// Flag values are powers of two so that they can be combined.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Default combines Access, Assign and fixed-signature instantiation, giving 1|2|4 = 7; it
		/// leaves out 8.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>
		///   Only entity marked with attribute considered used.
		/// </summary>
		Access = 1,

		/// <summary>
		///   Indicates implicit assignment to a member.
		/// </summary>
		Assign = 2,

		/// <summary>
		///   Indicates implicit instantiation of a type with fixed constructor signature.
		///   That means any unused constructor parameters won't be reported as such.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,

		/// <summary>
		///   Indicates implicit instantiation of a type.
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}
}
