/*
 * Extension checks for TriStateBool; ToBool converts defined values and throws for Undefined.
 */
namespace BelmeZa {

	public static class TriStateBoolExtension {

		public static bool IsDefined(this TriStateBool vTsb) {
			return vTsb != TriStateBool.Undefined;
		}

		public static bool ToBool(this TriStateBool vTsb) {
			if(IsDefined(vTsb)) {
				// Any defined value other than True yields false, including an out-of-range cast
				// such as (TriStateBool)5.
				return vTsb == TriStateBool.True;
			}
			throw new System.InvalidCastException("TriStateBool.Undefined cannot be converted to a bool value.");
		}
	}
}
