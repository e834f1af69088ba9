/*
 * Three-valued flag: False 0, True 1, and Undefined -1 for unset.
 */
namespace BelmeZa {
	public enum TriStateBool {
		/// <summary>undefined/unloaded</summary>
		Undefined = -1,
		/// <summary>false</summary>
		False = 0,
		/// <summary>true</summary>
		True = 1,
	}
}
