/*
 * Converts between plain strings and SecureString in both directions. Going back, the protected
 * text is copied into unmanaged memory and read into a managed string, and that unmanaged copy is
 * then zeroed and freed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TALRITIX.eHealth.IK.Helpers
{
    /// <summary>
    /// Pretvorbe med nizi in SecureString.
    /// </summary>
    public static class SecureStringHelper
    {
        public static SecureString ToSecureString(this string value)
        {
            var secure = new SecureString();
            // A null input yields an empty SecureString instead of throwing.
            foreach (var c in value ?? string.Empty)
            {
                secure.AppendChar(c);
            }
            return secure;
        }

        public static string ConvertFromSecureString(this SecureString value)
        {
            if (value == null)
            {
                return null;
            }
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                // The finally block zeroes and frees the unmanaged copy even when reading it
                // fails, so the plain text is not left behind in unmanaged memory.
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
