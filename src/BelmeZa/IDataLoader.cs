namespace BelmeZa
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Loads the assets an RData names; registered with Data.RegisterDataLoader.
    /// </summary>
    public interface IDataLoader
    {
        /// <summary>
        /// The behaviour that runs the loading coroutines.
        /// </summary>
        MonoBehaviour GetInstance();

        /// <summary>
        /// Loads the asset; the last UnityEngine.Object it yields is the loaded asset.
        /// </summary>
        IEnumerator LoadResources(RData aData);

        /// <summary>
        /// Loads the level the RData names.
        /// </summary>
        IEnumerator LoadLevel(RData aData);

        /// <summary>
        /// Gets the asset at once, without a coroutine.
        /// </summary>
        Object GetResources(RData aData);

        /// <summary>
        /// False, with a message, when the asset can't be had yet.
        /// </summary>
        bool IsAvailable(RData aData, out string aErrorMessage);
    }
}
