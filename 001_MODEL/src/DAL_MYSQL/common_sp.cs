using System.Data;
using MySql.Data.MySqlClient;
using DAL;

namespace DAL_MYSQL
{
    /// <summary>
    /// Hands back the rows of the stored procedure named alone (area_all_get), or of a query.
    /// </summary>
    public class common_sp
    {
        public static DataTable FetchRecords(string procedure)
        {
            DataTable dt = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(DAL_GENERAL.str_connection_string))
            {
                MySqlCommand cmd = new MySqlCommand(procedure, conn);
                cmd.CommandType = procedure.Trim().Contains(" ") ? CommandType.Text : CommandType.StoredProcedure;
                new MySqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
