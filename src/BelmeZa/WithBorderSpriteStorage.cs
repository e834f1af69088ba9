/*
 * Keeps up to four cached sprite handles in fixed slots, one for each combination of flip flags,
 * and ignores the pivot override.
 */
using System;
using System.Text;
using UnityEngine;

namespace BelmeZa
{
    internal class WithBorderSpriteStorage : ICacheSpriteHandleStorage
    {
        /// <summary>
        /// One slot for each of the four combinations of horizontal and vertical flip.
        /// </summary>
        private const UInt16 HANDLE_COUNT = 4;

        private readonly AtlasMakerCacheSpriteHandle[] m_SpriteVariations
          = new AtlasMakerCacheSpriteHandle[HANDLE_COUNT];

        #region Public methods

        public void Add(AbstractAtlasMakerCacheHandle<Sprite> aHandle)
        {
            // The cast throws InvalidCastException for any other handle type. The slot is chosen
            // as 0 for no flip, 1 for horizontal only, 2 for vertical only and 3 for both. For
            // example, horizontal true and vertical false fails the first test and passes the
            // second, giving slot 1. A later handle replaces whatever the slot held.
            var sprite = (AtlasMakerCacheSpriteHandle) aHandle;
            if (!sprite.m_HorizontalFlip && !sprite.m_VerticalFlip)
            {
                m_SpriteVariations[0] = sprite;
            }
            else if (!sprite.m_VerticalFlip)
            {
                m_SpriteVariations[1] = sprite;
            }
            else if (!sprite.m_HorizontalFlip)
            {
                m_SpriteVariations[2] = sprite;
            }
            else
            {
                m_SpriteVariations[3] = sprite;
            }
        }

        /// <summary>
        /// Tests are made in the same order as Add, so the same flags map to the same slot. An
        /// empty slot returns null.
        /// </summary>
        public AbstractAtlasMakerCacheHandle<Sprite> Find(Boolean aHorizontalFlip,
                                                          Boolean aVerticalFlip,
                                                          Vector2 aPivotOverride)
        {
            if (!aHorizontalFlip && !aVerticalFlip)
            {
                return m_SpriteVariations[0];
            }
            if (!aVerticalFlip)
            {
                return m_SpriteVariations[1];
            }
            if (!aHorizontalFlip)
            {
                return m_SpriteVariations[2];
            }
            return m_SpriteVariations[3];
        }

        /// <summary>
        /// Empty slots are skipped, then the whole array is set back to null.
        /// </summary>
        public void ReleaseAll()
        {
            for (Int32 i = 0; i < HANDLE_COUNT; i++)
            {
                AtlasMakerCacheSpriteHandle sprite = m_SpriteVariations[i];
                if (sprite != null)
                {
                    sprite.Release();
                }
            }
            Array.Clear(m_SpriteVariations, 0, HANDLE_COUNT);
        }

        /// <summary>
        /// Each filled slot prints its index, its flip flags and its load count.
        /// </summary>
        public void DebugPrintInfos(StringBuilder aStringBuilder)
        {
            for (Int32 i = 0; i < HANDLE_COUNT; i++)
            {
                AtlasMakerCacheSpriteHandle sprite = m_SpriteVariations[i];
                if (sprite != null)
                {
                    aStringBuilder.AppendFormat(
                        "\t{0}: {1} {2} - Usages: {3}\n",
                        i,
                        sprite.m_HorizontalFlip,
                        sprite.m_VerticalFlip,
                        sprite.m_LoadCount);
                }
            }
        }

        #endregion
    }
}
