using System;
using System.Globalization;

namespace RalneRo.Util
{
    public static class ChangeTypeExtension
    {
        /// <summary>
        /// Converts a value read back from the database to T; a nullable T takes its underlying
        /// type, and null or DBNull give default(T).
        /// </summary>
        public static T ChangeType<T>(this object value)
        {
            if (value == null || value == DBNull.Value)
                return default(T);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
