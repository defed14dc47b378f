using System;
using System.IO;

namespace RalneRo.Util
{
    public static class GlobalPaths
    {
        /// <summary>
        /// The per-user folder of the program (the one PhoneManager creates), made on first use.
        /// Under Mono, LocalApplicationData is $XDG_DATA_HOME, else ~/.local/share.
        /// </summary>
        public static string UserAppDataPath
        {
            get
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\EasyCRMIntegration";
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
