namespace BelmeZa
{
    /// <summary>
    /// Holds the loader every RData loads through; with none registered, RData loads from Resources.
    /// </summary>
    public static class Data
    {
        /// <summary>
        /// The registered loader, or null.
        /// </summary>
        internal static IDataLoader Loader { get; private set; }

        /// <summary>
        /// Makes aLoader the loader of every RData; the last registered one is used.
        /// </summary>
        public static void RegisterDataLoader(IDataLoader aLoader)
        {
            Loader = aLoader;
        }

        /// <summary>
        /// Removes aLoader if it is the registered one.
        /// </summary>
        public static void UnRegisterDataLoader(IDataLoader aLoader)
        {
            if (Loader == aLoader)
            {
                Loader = null;
            }
        }
    }
}
