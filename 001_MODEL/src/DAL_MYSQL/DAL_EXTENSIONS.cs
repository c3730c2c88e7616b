using System;
using System.Globalization;

namespace DAL_MYSQL
{
    /// <summary>
    /// Values as the MySQL item code writes them: an empty text as NULL, a number as plain
    /// invariant text for SQL.
    /// </summary>
    public static class DAL_EXTENSIONS
    {
        public static object ReplaceEmptyWithNull(this string value)
        {
            return string.IsNullOrEmpty(value) ? (object)DBNull.Value : value;
        }
        public static string FormatNumber(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        public static string FormatNumber(this decimal? value)
        {
            return (value ?? 0).ToString(CultureInfo.InvariantCulture);
        }
        public static string FormatNumber(this string value)
        {
            decimal number;
            return decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? number.ToString(CultureInfo.InvariantCulture) : "0";
        }
    }
}
