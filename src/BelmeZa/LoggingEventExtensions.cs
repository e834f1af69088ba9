/*
 * True only when the event has at least one property and every property value implements
 * IFixingRequired; null or empty properties give false.
 */
using log4net.Core;
using log4net.Util;
using System.Collections.Generic;

namespace BelmeZa
{
    public static class LoggingEventExtensions
    {
        public static bool CanFixProperties(this LoggingEvent aLogEvt)
        {
            var canFix = false;
            if (aLogEvt.Properties != null && aLogEvt.Properties.Count > 0)
            {
                canFix = true;
                foreach (KeyValuePair<string, object> tKeyValue in aLogEvt.Properties)
                {
                    // A single non-matching value makes the result false, and the loop does not
                    // stop early.
                    canFix = canFix && tKeyValue.Value is IFixingRequired;
                }
            }
            return canFix;
        }
    }
}
