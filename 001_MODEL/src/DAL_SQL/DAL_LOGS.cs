/*
 * Inserts, reads and deletes rows of the LOGS table through SQL Server ADO.NET, each method
 * opening its own connection from the shared connection string in DAL_GENERAL and closing it in
 * finally. Inserts are stamped with the machine name and logged-in user id from DAL_GENERAL, so
 * Entered_user must be set before LOG_ADD runs.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;

namespace DAL_SQL
{
  public class DAL_LOGS
  {
    /// <summary>
    /// Any exception from opening or executing is caught and dropped, so callers get no sign that
    /// the row was not written.
    /// </summary>
    public static void LOG_ADD(LOGS log)
    {
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      string strSQL = "INSERT INTO public.\"LOGS\"( \"USER\",\"MODULE\",\"CONNECTION\",\"D_TIME\",\"TABCODE\",\"OPR\",\"AUTHER\") VALUES (@USER,@MODULE,@CONNECTION,@D_TIME,@TABCODE,@OPR,@AUTHER)";
      SqlCommand cmd = new SqlCommand(strSQL, conn);
      cmd.CommandType = CommandType.Text;
      SqlParameter p1 = cmd.Parameters.AddWithValue("@USER", log.USER);
      SqlParameter p2 = cmd.Parameters.AddWithValue("@MODULE", log.MODULE);
      SqlParameter p3 = cmd.Parameters.AddWithValue("@CONNECTION", DAL.DAL_GENERAL.pc_name);
      SqlParameter p4 = cmd.Parameters.AddWithValue("@AUTHER", DAL.DAL_GENERAL.Entered_user.usr_id);
      SqlParameter p5 = cmd.Parameters.AddWithValue("@OPR", log.OPR);
      SqlParameter p6 = cmd.Parameters.AddWithValue("@TABCODE", log.TABCODE);
      SqlParameter p7 = cmd.Parameters.AddWithValue("@TABNAME", log.TABNAME);
      // The timestamp is the local clock at call time, not the database's time.
      SqlParameter p8 = cmd.Parameters.AddWithValue("@D_TIME", System.DateTime.Now);
      try
      {
        conn.Open();
        int rowsAffected = cmd.ExecuteNonQuery();
      }
      catch (System.Exception ex)
      {
      }
      finally
      {
        conn.Close();
      }
    }

    public static DataTable LOGS_GET(MODEL.Parm p, string cond)
    {
      DataTable dt = new DataTable();
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      // The condition text follows the table name directly, for example "WHERE \"USER\" = @USER",
      // and may use the @USER and @BILLTYPE parameters bound from Int01 and Int02.
      string strSQL = "SELECT * FROM PUBLIC.\"LOGS\" " + cond;

      try
      {
        conn.Open();
        SqlCommand cmd = new SqlCommand(strSQL);
        cmd.Connection = conn;
        SqlParameter p1 = cmd.Parameters.AddWithValue("@USER", p.Int01);
        SqlParameter p2 = cmd.Parameters.AddWithValue("@BILLTYPE", p.Int02);
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        int rec_count = adapter.Fill(dt);
      }
      catch (System.Exception ex)
      {
        throw ex;
      }
      finally
      {
        conn.Close();
      }
      return dt;
    }

    public static bool LOGS_DELETE(string ids)
    {
      bool result = false;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      try
      {
        conn.Open();
        // Each id gets its own parameter: "5, 7" gives @ID0=5 and @ID1=7, producing IN
        // (@ID0,@ID1).
        string[] parts = ids.Split(',');
        string[] names = new string[parts.Length];
        SqlCommand cmd = new SqlCommand();
        for (int i = 0; i < parts.Length; i++)
        {
          names[i] = "@ID" + i;
          cmd.Parameters.AddWithValue(names[i], long.Parse(parts[i].Trim()));
        }
        string strSQL = "DELETE FROM \"LOGS\" WHERE ID IN (" + string.Join(",", names) + ");";
        cmd.CommandText = strSQL;
        cmd.Connection = conn;
        cmd.CommandType = CommandType.Text;
        object obj = cmd.ExecuteScalar();
        // True means the command ran, even if no row matched; a non-numeric id or a database error
        // returns false instead.
        result = true;
      }
      catch (System.Exception ex)
      {
        conn.Close();
        result = false;
      }
      finally
      {
        conn.Close();
      }
      return result;
    }
  }
}
