using System.Data;
using MODEL;

namespace DAL
{
    /// <summary>
    /// The user a report names as its maker, and a restaurant table by its id (on SQL Server a
    /// table is its number, which is also its name).
    /// </summary>
    public static class DAL_TABLES
    {
        public static string USER_BRANCH_Get_User_By_USER_BRANCH_CODE(USER user)
        {
            return user.usr_name;
        }
        public static DataTable Table_Get_By_Id(int tbl_id)
        {
            return DAL_GENERAL.select_values(DAL_GENERAL.connection_type == 1 ? "SELECT * FROM table_four WHERE tbl_id = @p0" : "SELECT table_no AS tbl_name FROM Tables WHERE table_no = @p0", tbl_id);
        }
    }
}
