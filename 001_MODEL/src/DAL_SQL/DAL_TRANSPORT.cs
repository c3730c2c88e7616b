/*
 * Stores and reads transporter records kept as one master row in GST_DELIVARY_TRANSPORTER_M and
 * any number of detail rows in GST_DELIVARY_TRANSPORTER_D, linked through TRSD_PARENT_ID. Every
 * method builds its own connection from DAL.DAL_GENERAL.str_connection_string, so calls share no
 * state. Add, update and delete each run their master and detail statements on one connection
 * inside one SqlTransaction, so a SqlException in any step rolls back the whole record. Reading
 * loads the master fields into a MODEL.TRANSPORT and attaches its detail rows as a DataTable, the
 * same shape that add and update take as input.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DAL_SQL {
  public class DAL_TRANSPORT {
    public DAL_TRANSPORT() {
      
    }
    
    /// <summary>
    /// Returns the scalar that the database function MAX_MASTER_MAX gives for the master table's
    /// name, parsed from its string form into an int. Any failure, whether opening the connection
    /// or parsing the result, is rethrown to the caller, and the finally block still closes the
    /// connection.
    /// </summary>
    public static int TRANSPORT_NEW_NO() {
      SqlCommand cmd = new SqlCommand();
      int trans_no = 0;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      cmd.Connection = conn;
      cmd.CommandType = CommandType.Text;
      string sp_name = "SELECT dbo.MAX_MASTER_MAX(\'GST_DELIVARY_TRANSPORTER_M\')";
      cmd.CommandText = sp_name;
      try {
        conn.Open();
        trans_no = System.Convert.ToInt32(cmd.ExecuteScalar().ToString());
        return trans_no;
      } catch(Exception ex) {
        throw ex;
      } finally {
        conn.Close();
      }
    }
    
    /// <summary>
    /// Returns true when a master row other than TRS_ID_PK already uses TRS_NO, which is the
    /// COUNT(*) in cell [0][0] of the table that DAL_GENERAL.select returns. For example, TRS_NO 15
    /// with TRS_ID_PK 7 ignores record 7 itself, so saving record 7 unchanged gives false, while a
    /// second record numbered 15 gives true.
    /// </summary>
    public static bool CHECK_BILL_NO_EXIT(int TRS_NO, int TRS_ID_PK) {
      if (System.Convert.ToInt32(
        DAL.DAL_GENERAL.select(("SELECT      COUNT(*)\r\nFROM            dbo.GST_D" +
          "ELIVARY_TRANSPORTER_M\r\nWHERE        (TRS_NO = " + (TRS_NO.ToString() + ") AND (TRS_ID_PK <> (" + (TRS_ID_PK.ToString() + ") )")))).Rows[0][0]) > 0) {
        return true;
      }
      return false;
    }
    
    #region " Transactions STARTS Here "
    /// <summary>
    /// Returns the new master key, or 0 when a SqlException stops the insert. Every detail row is
    /// inserted after the master and inside the same transaction, so one failed detail also undoes
    /// the master insert. The detail table must have the TRSD_ITEM_ID, TRSD_QTY, TRSD_BILL_NO,
    /// TRSD_PARTY_NAME, TRSD_AMOUNT and TRSD_DEL_NO columns.
    /// </summary>
    public static int TRANSPORT_ADD(MODEL.TRANSPORT TRS) {
      int parent_id = 0;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      // The connection is opened before the try block, so a failure to connect reaches the caller
      // directly instead of returning 0.
      conn.Open();
      SqlTransaction trans = conn.BeginTransaction();
      try {
        string 
          insert_TRANS_sp_name = "dbo.INSERT_GST_DELIVARY_TRANSPORTER_M";
        SqlCommand 
          cmd_insert_TRANS = new SqlCommand(insert_TRANS_sp_name, conn, trans);
        cmd_insert_TRANS.CommandType = CommandType.StoredProcedure;
        SqlParameter param_TRS_NO = 
          cmd_insert_TRANS.Parameters.Add("@TRS_NO", (object)TRS.TRS_NUMBER);
        SqlParameter param_TRS_DATE = 
          cmd_insert_TRANS.Parameters.Add("@TRS_DATE", (object)TRS.TRS_DATE);
        SqlParameter param_TRS_FOR_ID = 
          cmd_insert_TRANS.Parameters.Add("@TRS_FOR_ID", TRS.TRS_FOR_ID);
        SqlParameter param_DS_ID = 
          cmd_insert_TRANS.Parameters.Add("@DS_ID", (object)TRS.DS_ID);
        // The insert procedure must return the new key as its first column, and the (int) unboxing
        // only succeeds when that value is a SQL int.
        parent_id = (int)cmd_insert_TRANS.ExecuteScalar();
        foreach (DataRow 
          child_row_loopVariable in TRS.DTL_GST_DELIVARY_TRANSPORTER_D.Rows) {
          DataRow child_row = child_row_loopVariable;
          string 
            insert_TRANS_DTL_sp_name = "dbo.INSERT_GST_DELIVARY_TRANSPORTER_D";
          SqlCommand 
            cmd_insert_TRANS_DTL = new SqlCommand(insert_TRANS_DTL_sp_name, conn, trans);
          cmd_insert_TRANS_DTL.CommandType = CommandType.StoredProcedure;
          SqlParameter param_TRSD_ITEM_ID = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_ITEM_ID", (object)child_row["TRSD_ITEM_ID"]);
          SqlParameter param_TRSD_QTY = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_QTY", (object)child_row["TRSD_QTY"]);
          cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_BILL_NO", (object)child_row["TRSD_BILL_NO"]);
          SqlParameter param_TRSD_PARTY_NAME = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_PARTY_NAME", (object)child_row["TRSD_PARTY_NAME"]);
          SqlParameter param_TRSD_AMOUNT = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_AMOUNT", (object)child_row["TRSD_AMOUNT"]);
          // Each detail row is linked to the key just returned by the master insert, not to any id
          // that the row itself carries.
          cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_PARENT_ID", (object)parent_id);
          SqlParameter param_TRSD_DEL_NO = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_DEL_NO", (object)child_row["TRSD_DEL_NO"]);
          cmd_insert_TRANS_DTL.ExecuteNonQuery();
        }
        // Commit runs only after every detail insert has succeeded.
        trans.Commit();
      } catch(System.Data.SqlClient.SqlException myerror) {
        trans.Rollback();
        conn.Close();
        // A result of 0 is how callers learn that nothing was saved.
        parent_id = 0;
      } finally {
        conn.Close();
      }
      return parent_id;
    }
    
    /// <summary>
    /// Rewrites the detail rows instead of editing them: all existing rows for TRS.TRS_ID are
    /// deleted, the master is updated, and the rows in the supplied table are inserted again.
    /// Because all three steps share one transaction, a SqlException restores the old details and
    /// the method returns false.
    /// </summary>
    public static bool TRANSPORT_UPDATE(MODEL.TRANSPORT TRS) {
      bool retval = false;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      conn.Open();
      SqlTransaction trans = conn.BeginTransaction();
      try {
        string 
          delete_TRANS_DTL_sp_name = ("DELETE FROM dbo.GST_DELIVARY_TRANSPORTER_D WHERE        (TRSD_PAREN" +
            "T_ID = " + System.Convert.ToString(TRS.TRS_ID) + ")");
        SqlCommand 
          cmd_delete_TRANS_DTL = new SqlCommand(delete_TRANS_DTL_sp_name, conn, trans);
        cmd_delete_TRANS_DTL.CommandType = CommandType.Text;
        // The delete runs first, so an empty detail table leaves the master with no detail rows at
        // all.
        int chk_delete = cmd_delete_TRANS_DTL.ExecuteNonQuery();
        string 
          update_TRANS_sp_name = "dbo.UPDATE_GST_DELIVARY_TRANSPORTER_M";
        SqlCommand 
          cmd_update_TRANS = new SqlCommand(update_TRANS_sp_name, conn, trans);
        cmd_update_TRANS.CommandType = CommandType.StoredProcedure;
        cmd_update_TRANS.Parameters.Add("@TRS_NO", (object)TRS.TRS_NUMBER);
        SqlParameter param_TRS_DATE = 
          cmd_update_TRANS.Parameters.Add("@TRS_DATE", (object)TRS.TRS_DATE);
        cmd_update_TRANS.Parameters.Add("@TRS_FOR_ID", TRS.TRS_FOR_ID);
        cmd_update_TRANS.Parameters.Add("@DS_ID", (object)TRS.DS_ID);
        cmd_update_TRANS.ExecuteNonQuery();
        foreach (DataRow 
          child_row_loopVariable in TRS.DTL_GST_DELIVARY_TRANSPORTER_D.Rows) {
          DataRow child_row = child_row_loopVariable;
          string 
            insert_TRANS_DTL_sp_name = "dbo.INSERT_GST_DELIVARY_TRANSPORTER_D";
          SqlCommand 
            cmd_insert_TRANS_DTL = new SqlCommand(insert_TRANS_DTL_sp_name, conn, trans);
          cmd_insert_TRANS_DTL.CommandType = CommandType.StoredProcedure;
          SqlParameter param_TRSD_ITEM_ID = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_ITEM_ID", (object)child_row["TRSD_ITEM_ID"]);
          SqlParameter param_TRSD_QTY = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_QTY", (object)child_row["TRSD_QTY"]);
          cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_BILL_NO", (object)child_row["TRSD_BILL_NO"]);
          SqlParameter param_TRSD_PARTY_NAME = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_PARTY_NAME", (object)child_row["TRSD_PARTY_NAME"]);
          SqlParameter param_TRSD_AMOUNT = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_AMOUNT", (object)child_row["TRSD_AMOUNT"]);
          // Rows are linked to the existing TRS_ID, which must already be set on the model.
          cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_PARENT_ID", (object)TRS.TRS_ID);
          SqlParameter param_TRSD_DEL_NO = 
            cmd_insert_TRANS_DTL.Parameters.Add("@TRSD_DEL_NO", (object)child_row["TRSD_DEL_NO"]);
          cmd_insert_TRANS_DTL.ExecuteNonQuery();
        }
        retval = true;
        trans.Commit();
      } catch(System.Data.SqlClient.SqlException myerror) {
        trans.Rollback();
        conn.Close();
        retval = false;
      }
      // Close also runs after the catch path has closed the connection; calling Close on a closed
      // SqlConnection does nothing.
      conn.Close();
      return retval;
    }
    
    
    /// <summary>
    /// Detail rows are removed before their master row, and both statements share one transaction,
    /// so a SqlException leaves both tables as they were and the method returns false.
    /// </summary>
    public static bool TRANSPORT_DELETE(int TRS_id_pk) {
      bool retval = true;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      conn.Open();
      SqlTransaction trans = conn.BeginTransaction();
      try {
        string delete_DTL_sp_name = ("DELETE FROM dbo.GST_DELIVARY_TRANSPORTER_D WHERE        (TRSD_PAREN" +
          "T_ID = " + (TRS_id_pk.ToString() + ")"));
        SqlCommand 
          cmd_delete_TDL = new SqlCommand(delete_DTL_sp_name, conn, trans);
        cmd_delete_TDL.CommandType = CommandType.Text;
        cmd_delete_TDL.ExecuteNonQuery();
        string delete_TRANS_sp_name = ("DELETE FROM dbo.GST_DELIVARY_TRANSPORTER_M WHERE        (TRS_ID_PK " +
          "= " + (TRS_id_pk.ToString() + ")"));
        SqlCommand 
          cmd_delete_TRANS = new SqlCommand(delete_TRANS_sp_name, conn, trans);
        cmd_delete_TRANS.CommandType = CommandType.Text;
        cmd_delete_TRANS.ExecuteNonQuery();
        trans.Commit();
      } catch(System.Data.SqlClient.SqlException myerror) {
        trans.Rollback();
        conn.Close();
        retval = false;
      }
      conn.Close();
      return retval;
    }
    
    #endregion
    
    /// <summary>
    /// Returns a model whose TRS_ID equals the argument when the master row exists, and 0 when it
    /// does not. The direct casts need TRS_NO, TRS_CREATOR_ID and TRS_CREATOR_DTM to be non-null,
    /// and TRS_CREATOR must hold text that parses as an int.
    /// </summary>
    public static MODEL.TRANSPORT TRANSPORT_GET_BY_ID(int TRS_IS_PK) {
      DataTable dta = new DataTable();
      SqlConnection conn = new SqlConnection();
      MODEL.TRANSPORT trans = new MODEL.TRANSPORT();
      trans.TRS_ID = TRS_IS_PK;
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      string 
        GET_TRO_location_data_sp_name = ("SELECT TRS_NO, TRS_CREATOR_ID, TRS_CREATOR_DTM, TRS_CREATOR, TRS_MODIFIER\r\nFROM            dbo.GST_" +
          "DELIVARY_TRANSPORTER_M WHERE TRS_ID_PK = " + TRS_IS_PK.ToString());
      try {
        conn.Open();
        SqlDataAdapter 
          adapter_GET_TRO_location_data = new SqlDataAdapter(GET_TRO_location_data_sp_name, conn);
        adapter_GET_TRO_location_data.Fill(dta);
        if (dta.Rows.Count > 0) {
          trans.TRS_NUMBER = (int)dta.Rows[0]["TRS_NO"];
          trans.TRS_CREATOR_ID = (int)dta.Rows[0]["TRS_CREATOR_ID"];
          trans.TRS_CREATOR_DTM = (System.DateTime)dta.Rows[0]["TRS_CREATOR_DTM"];
          trans.TRS_CREATOR = System.Convert.ToInt32(dta.Rows[0]["TRS_CREATOR"].ToString());
          // A DBNull modifier becomes an empty string through ToString.
          trans.TRS_MODIFIER = dta.Rows[0]["TRS_MODIFIER"].ToString();
        } else {
          // Callers can test TRS_ID for 0 to detect a missing record.
          trans.TRS_ID = 0;
        }
        string 
          get_currency_details_sp_name = ("SELECT * FROM dbo.GST_DELIVARY_TRANSPORTER_D WHERE TRSD_PARENT_ID = " +
          TRS_IS_PK.ToString());
        // The detail rows are loaded even when no master row was found, and in that case the table
        // simply has no rows.
        trans.DTL_GST_DELIVARY_TRANSPORTER_D = DAL.DAL_GENERAL.select(get_currency_details_sp_name);
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      } finally {
        conn.Close();
      }
      return trans;
    }
    
    
    
  }
}
