using System;
using System.Security.Cryptography;
using System.Text;

namespace Plugin.Google
{
    internal static class Common
    {
        /// <summary>
        /// Encrypts for the current user only (DPAPI), so the stored setting can't be read under
        /// another account or machine.
        /// </summary>
        public static string ProtectPassword(string password)
        {
            var protectedData = ProtectedData.Protect(Encoding.Unicode.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(protectedData);
        }

        public static string UnprotectPassword(string protectedPassword)
        {
            var bytes = ProtectedData.Unprotect(Convert.FromBase64String(protectedPassword), null, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(bytes);
        }
    }
}
