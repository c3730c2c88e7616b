/*
 * Reads serial ids (MAT_IMEI_ID) tied to a bill and a new-type value, from the table of serials
 * that came in or the table of those that went out. Both public methods pass their query to one
 * helper that binds the same two parameters.
 */
using System.Data;
using System.Data.SqlClient;

namespace DAL_SQL
{
    /// <summary>
    /// The serials (IMEI) that came into the stores with a bill, and those that went out with it.
    /// </summary>
    public class DAL_BILL_MATS
    {
        public static DataTable Get_MatImei_Indata(int bil_id, int new_type)
        {
            return Get("SELECT MAT_IMEI_ID FROM STR_MAT_IMEI WHERE BIL_ID = @BIL_ID AND STR_IMEI_NEW_TYPE = @NEW_TYPE", bil_id, new_type);
        }
        public static DataTable Get_MatImei_Out(int bil_id, int new_type)
        {
            return Get("SELECT MAT_IMEI_ID FROM STR_MAT_IMEI_OUT WHERE BIL_ID = @BIL_ID AND STR_IMEI_NEW_TYPE = @NEW_TYPE", bil_id, new_type);
        }
        static DataTable Get(string sql, int bil_id, int new_type)
        {
            DataTable dt = new DataTable();
            using (SqlConnection connection = new SqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                SqlDataAdapter adapter = new SqlDataAdapter(sql, connection);
                adapter.SelectCommand.Parameters.AddWithValue("@BIL_ID", bil_id);
                adapter.SelectCommand.Parameters.AddWithValue("@NEW_TYPE", new_type);
                adapter.Fill(dt);
            }
            return dt;
        }
    }
}
