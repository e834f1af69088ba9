/*
 * A singleton manager that runs coroutines for callers and clears the shared atlas cache. Caching
 * counts as enabled only while the singleton exists and the application is playing.
 */
using System.Collections;
using UnityEngine;

namespace BelmeZa
{
    [AllalorManager]
    public class AtlasMakerCacheManager : MonoSingleton<AtlasMakerCacheManager>
    {
        public static bool IsCachingEnabled
        {
            get
            {
                return IsInstantiated && Application.isPlaying;
            }
        }

        #region MonoSingleton overrides

        protected override void Init()
        {}

        #endregion

        #region Public methods

        /// <summary>
        /// Coroutines run on this object, so they stop if it is destroyed or its GameObject is
        /// deactivated.
        /// </summary>
        public void Coroutine(IEnumerator aEnumerator)
        {
            StartCoroutine(aEnumerator);
        }

        public void ClearCache()
        {
            AtlasMakerCache.ClearCache();
        }

        #endregion
    }
}
