/*
 * Reports the machine's DNS host name and the current Windows account name, with the account name
 * falling back to an empty string.
 */
using UnityEngine;
using System;
using System.Net;
using System.Security;
using System.Security.Principal;

namespace ObreVik.Net
{
    public class NetworkingUtils
    {
        public static string GetHostName() { return Dns.GetHostName(); }

        public static string GetUserName()
        {
            try
            {
                // Only SecurityException is caught and logged, so other exceptions from GetCurrent
                // reach the caller; a null identity also ends in String.Empty.
                WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                if (windowsIdentity != null)
                {
                    return windowsIdentity.Name;
                }
            }
            catch (SecurityException)
            {
                Debug.Log("Security exception while trying to get current windows identity. Error Ignored. Empty user name.");
            }
            return String.Empty;
        }
    }
}
