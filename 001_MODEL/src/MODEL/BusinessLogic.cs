using System.Data;

namespace MODEL
{
    /// <summary>
    /// Reads the values of a user that the SQL Server back end hands on to its statements.
    /// </summary>
    public static class BusinessLogic
    {
        public static string USR_GET_CODE(USER usr) { return usr.USR_CODE; }
        public static string USR_GET_PASSWORD(USER usr) { return usr.usr_password; }
        public static int USR_GET_ID(USER usr) { return usr.usr_id; }
        /// <summary>
        /// The user's form mapping rows, written to USER_FORM_MAPPING on add and update.
        /// </summary>
        public static DataTable USR_GET_USER(USER usr) { return usr.DTL_USER_FORM_MAPPING; }
    }
}
