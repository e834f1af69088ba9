/*
 * Converts between the LevelValues and LevelIndices enums and log4net Level objects, using two
 * fixed lookup tables and a numeric cast.
 */
using log4net.Core;
using System.Collections.Generic;

namespace BelmeZa
{
    public static class LevelExtensions
    {
        #region Data
        /// <summary>
        /// Undefined maps to null, so ToLevel returns null for it instead of throwing.
        /// </summary>
        private static readonly Dictionary<LevelValues, Level> mLevelMap = new Dictionary<LevelValues, Level>()
        {
            { LevelValues.Undefined, null },
            { LevelValues.All, Level.All },
            { LevelValues.Debug, Level.Debug },
            { LevelValues.Info, Level.Info },
            { LevelValues.Warn, Level.Warn },
            { LevelValues.Error, Level.Error },
            { LevelValues.Fatal, Level.Fatal },
            { LevelValues.Off, Level.Off }
        };

        /// <summary>
        /// Only the five severities are listed; All and Off have no index.
        /// </summary>
        private static readonly Dictionary<Level, LevelIndices> mLevelIndicesMap = new Dictionary<Level, LevelIndices>()
        {
            { Level.Debug, LevelIndices.Debug },
            { Level.Info, LevelIndices.Info },
            { Level.Warn, LevelIndices.Warn },
            { Level.Error, LevelIndices.Error },
            { Level.Fatal, LevelIndices.Fatal }
        };
        #endregion

        #region Extension Methods
        public static Level ToLevel(this LevelValues vLevelValue)
        {
            // A LevelValues with no entry, such as one produced by a cast, throws
            // KeyNotFoundException.
            return mLevelMap[vLevelValue];
        }

        public static LevelValues ToLevelValue(this Level vLevel)
        {
            // The cast is unchecked: it assumes each LevelValues member has the same number as
            // Level.Value, and an unmatched level yields an unnamed enum value.
            return (LevelValues)vLevel.Value;
        }

        public static bool IsDefined(this LevelValues vLevel)
        {
            return (vLevel != LevelValues.Undefined);
        }

        public static LevelIndices ToLevelIndex(this Level vLevel)
        {
            // All, Off or any other level not in the table throws KeyNotFoundException; null
            // throws ArgumentNullException.
            return mLevelIndicesMap[vLevel];
        }
        #endregion
    }
}
