/*
 * Reads the GuidAttribute that the running assembly declares and returns its value as a string.
 */
namespace Plugin.VismaSPCS
{
    static class Common
    {
        /// <summary>
        /// Return the guid for this assembly.
        /// </summary>
        public static string AssemblyGuidString()
        {
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
            // With no GuidAttribute on the assembly, the result is an empty string rather than
            // null.
            return attributes.Length > 0 ? ((System.Runtime.InteropServices.GuidAttribute) attributes[0]).Value : string.Empty;
        }
    }
}
