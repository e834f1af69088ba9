namespace BelmeZa {
	/// <summary>
	/// The update mode for the application configuration.
	/// </summary>
	public enum ConfigUpdateMode {
		/// <summary>undefined/unloaded</summary>
		Undefined = -1,
		/// <summary>merge with existing configuration when reloading</summary>
		Merge,
		/// <summary>overwrite existing configuration when reloading</summary>
		Overwrite,
	}
}
