/*
 * Reports whether a ConfigUpdateMode holds any value other than Undefined.
 */
namespace BelmeZa {

	public static class ConfigUpdateModeExtension {

		public static bool IsDefined(this ConfigUpdateMode vCfgUpdMode) {
			return vCfgUpdMode != ConfigUpdateMode.Undefined;
		}
	}
}
