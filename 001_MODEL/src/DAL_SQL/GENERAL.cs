using DAL;
using MODEL;

namespace DAL_SQL
{
    /// <summary>
    /// What the SQL Server reports read of the settings: the decimal places amounts are kept to,
    /// the language (1: English names), and texts kept by name in the local settings.
    /// </summary>
    public static class GENERAL
    {
        public static int GE(SETTING_GENERAL settings)
        {
            return settings.DECIMAL_PLACES;
        }
        public static int LANG(SETTING_GENERAL settings)
        {
            return DAL_GENERAL.To_Int(TEXT_GET("LANG", "0"));
        }
        public static string TEXT_GET(string name, string default_text)
        {
            if (DAL_GENERAL.dt_local_settings == null) return default_text;
            System.Data.DataRow[] rows = DAL_GENERAL.dt_local_settings.Select("st_name='" + name.Replace("'", "''") + "'");
            return rows.Length > 0 ? rows[0]["st_value"].ToString() : default_text;
        }
    }
}
