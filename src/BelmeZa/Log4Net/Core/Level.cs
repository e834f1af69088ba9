/*
 * Provides eighteen level names as string constants; unlike log4net.Core.Level, this class holds
 * no numeric values and no behaviour.
 */
namespace BelmeZa.Log4Net.Core
{
    public class Level
    {
        /// <summary>
        /// Listed in log4net's level order from Off down to All; as const fields, their values are
        /// compiled into every caller.
        /// </summary>
        public const string Off         = "OFF";
        public const string Log4Net_Debug = "log4net:DEBUG";
        public const string Emergency   = "EMERGENCY";
        public const string Fatal       = "FATAL";
        public const string Alert       = "ALERT";
        public const string Critical    = "CRITICAL";
        public const string Severe      = "SEVERE";
        public const string Error       = "ERROR";
        public const string Warn        = "WARN";
        public const string Notice      = "NOTICE";
        public const string Info        = "INFO";
        public const string Debug       = "DEBUG";
        public const string Fine        = "FINE";
        public const string Trace       = "TRACE";
        public const string Finer       = "FINER";
        public const string Verbose     = "VERBOSE";
        public const string Finest      = "FINEST";
        public const string All         = "ALL";
    }
}
