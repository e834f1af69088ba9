/*
 * Keeps cached sprite handles that differ by pivot override in a list and finds them by pivot
 * alone. The flip arguments of Find are ignored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BelmeZa
{
    internal class PivotOverrideSpriteStorage : ICacheSpriteHandleStorage
    {
        private readonly List<SpriteRendererCacheSpriteHandle> m_SpriteVariations
            = new List<SpriteRendererCacheSpriteHandle>();

        #region Public methods

        public void Add(AbstractAtlasMakerCacheHandle<Sprite> aHandle)
        {
            // The cast throws InvalidCastException for any other handle type. Duplicates are
            // appended, so Find returns the earliest one.
            m_SpriteVariations.Add((SpriteRendererCacheSpriteHandle)aHandle);
        }

        /// <summary>
        /// A linear scan comparing with Equals that returns the first match, or null when nothing
        /// matches.
        /// </summary>
        public AbstractAtlasMakerCacheHandle<Sprite> Find(Boolean aHorizontalFlip,
                                                          Boolean aVerticalFlip,
                                                          Vector2 aPivotOverride)
        {
            Int32 count = m_SpriteVariations.Count;
            for (Int32 i = 0; i < count; i++)
            {
                SpriteRendererCacheSpriteHandle sprite = m_SpriteVariations[i];
                if (sprite.m_PivotOverride.Equals(aPivotOverride))
                {
                    return sprite;
                }
            }
            return null;
        }

        /// <summary>
        /// Each handle is released, then the list is emptied, so Find returns null afterwards.
        /// </summary>
        public void ReleaseAll()
        {
            foreach (var sprite in m_SpriteVariations)
            {
                sprite.Release();
            }
            m_SpriteVariations.Clear();
        }

        public void DebugPrintInfos(StringBuilder aStringBuilder)
        {
            Int32 count = m_SpriteVariations.Count;
            for (Int32 i = 0; i < count; i++)
            {
                SpriteRendererCacheSpriteHandle sprite = m_SpriteVariations[i];
                aStringBuilder.AppendFormat("\t{0} - Usages: {1}\n", sprite.m_PivotOverride, sprite.m_LoadCount);
            }
        }

        #endregion
    }
}
