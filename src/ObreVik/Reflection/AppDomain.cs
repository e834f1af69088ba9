/*
 * Static facade over System.AppDomain.CurrentDomain: its events hook the current domain's
 * ProcessExit and DomainUnload, and its properties read that domain's name and directories. Inside
 * this class a plain AppDomain would mean the class itself, hence the System. qualification.
 */
using System;
using System.Security;

namespace ObreVik.Reflection
{
    [SecuritySafeCritical]
    public static class AppDomain
    {
        public static event EventHandler ProcessExit
        {
            // Handlers attach to the current domain itself, so removing one needs a delegate equal
            // to the one that was added.
            add { System.AppDomain.CurrentDomain.ProcessExit += value; }
            remove { System.AppDomain.CurrentDomain.ProcessExit -= value; }
        }

        public static event EventHandler DomainUnload
        {
            add { System.AppDomain.CurrentDomain.DomainUnload += value; }
            remove { System.AppDomain.CurrentDomain.DomainUnload -= value; }
        }

        public static string FriendlyName
        {
            get { return System.AppDomain.CurrentDomain.FriendlyName; }
        }

        public static string DynamicDirectory
        {
            get { return System.AppDomain.CurrentDomain.DynamicDirectory; }
        }

        /// <summary>
        /// BaseDirectory is exposed as a method, while the other values are properties.
        /// </summary>
        public static string BaseDirectory()
        {
            return System.AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
