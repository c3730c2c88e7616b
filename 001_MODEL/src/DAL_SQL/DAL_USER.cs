/*
 * Reads and writes user accounts, their form-mapping rows and layout conditions in SQL Server
 * through ADO.NET, one connection opened per call from DAL.DAL_GENERAL.str_connection_string.
 * Values come in through MODEL.USER and the MODEL.BusinessLogic getters. Methods that write
 * several tables (ADD, Update, Update_setting_layout_and_condtion) run all statements on one
 * SqlTransaction and roll back on SqlException. Get fills the static SettingsFormParams tables,
 * and Update_setting_layout_and_condtion later writes those same tables back, so Get must run
 * first. DAL.DAL_GENERAL.Entered_user supplies the id stamped as creator or updater.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DAL_SQL {
  public class DAL_USER {
    
    public DAL_USER() {
      
    }
    
    /// <summary>
    /// Returns a table of USR_ID_PK values whose code and password both match; a table with no rows
    /// means no match. The connection is closed in finally whether Fill succeeds or not.
    /// </summary>
    public static DataTable CheckUser(MODEL.USER usr) {
      DataTable dta = new DataTable();
      SqlConnection cn = new SqlConnection();
      cn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      try {
        cn.Open();
        SqlCommand cmd = new SqlCommand();
        string sp_name = "SELECT USR_ID_PK\r\nFROM            dbo.GST_USER WHERE (USR_CODE = @USR_CODE) AND (USR_PASSWORD = @USR_PASSWORD)";
        cmd.CommandText = sp_name;
        cmd.Connection = cn;
        // A null code or password is sent as an empty string, so each parameter always has a value
        // bound.
        SqlParameter param_USR_ID_PK = cmd.Parameters.AddWithValue("@USR_CODE", MODEL.BusinessLogic.USR_GET_CODE(usr) ?? string.Empty);
        cmd.Parameters.AddWithValue("@USR_PASSWORD", MODEL.BusinessLogic.USR_GET_PASSWORD(usr) ?? string.Empty);
        SqlDataAdapter adapter_check_user = new SqlDataAdapter(cmd);
        adapter_check_user.Fill(dta);
        return dta;
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      } finally {
        cn.Close();
      }
    }
    
    /// <summary>
    /// Changes only the password column of the row whose id comes from usr. Returns true when at
    /// least one row was affected, so an id that matches no row gives false.
    /// </summary>
    public static bool UpdatePassword(MODEL.USER usr, string new_password) {
      SqlConnection cn = new SqlConnection();
      cn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      SqlCommand cmd = new SqlCommand();
      cmd.Connection = cn;
      // The id is placed into the SQL text as a number, while the new password goes through a
      // parameter.
      cmd.CommandText = ("UPDATE dbo.GST_USER SET USR_PASSWORD = @USR_PASSWORD WHERE (USR_ID_PK = " + (MODEL.BusinessLogic.USR_GET_ID(usr).ToString() + ")"));
      cmd.Parameters.AddWithValue("@USR_PASSWORD", new_password ?? string.Empty);
      cmd.CommandType = CommandType.Text;
      try {
        cn.Open();
        int qty = cmd.ExecuteNonQuery();
        return qty > 0;
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      } finally {
        cn.Close();
        cn.Dispose();
      }
    }
    
    /// <summary>
    /// Records the logged-in user as the updater of one offer row, with the time taken from the
    /// database server by getdate(). Returns true if that offer id matched a row.
    /// </summary>
    public static bool Update_Offer(int ofr_id) {
      SqlConnection cn = new SqlConnection();
      cn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      SqlCommand cmd = new SqlCommand();
      cmd.Connection = cn;
      cmd.CommandText = ("UPDATE FIN_OFFER SET OFR_UPDATER_ID=" + (MODEL.BusinessLogic.USR_GET_ID(DAL.DAL_GENERAL.Entered_user).ToString() + (", OFR_UPDATER_DTM=getdate() WHERE OFR_ID_PK=" + (ofr_id.ToString() + ""))));
      cmd.CommandType = CommandType.Text;
      try {
        cn.Open();
        int qty = cmd.ExecuteNonQuery();
        return qty > 0;
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      } finally {
        cn.Close();
        cn.Dispose();
      }
    }
    
    /// <summary>
    /// Creates a user and its form-mapping rows in one transaction and returns the new id, or 0
    /// when a SqlException caused a rollback. Callers should treat 0 as failure.
    /// </summary>
    public static int ADD(MODEL.USER usr) {
      int parent_id = 0;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      conn.Open();
      // All later commands are given this transaction, so the user row and its mappings are
      // committed or rolled back together.
      SqlTransaction trans = conn.BeginTransaction();
      try {
        string insert_user_sp_name = "dbo.INSERT_USER";
        SqlCommand cmd_insert_user = new SqlCommand(insert_user_sp_name, conn, trans);
        cmd_insert_user.CommandType = CommandType.StoredProcedure;
        SqlParameter param_USR_CODE = cmd_insert_user.Parameters.Add("@USR_CODE", (object)MODEL.BusinessLogic.USR_GET_CODE(usr));
        // The @USR_NAME parameter is filled from USR_GET_PASSWORD, not from a name getter.
        SqlParameter param_USR_NAME = cmd_insert_user.Parameters.Add("@USR_NAME", (object)MODEL.BusinessLogic.USR_GET_PASSWORD(usr));
        SqlParameter param_USR_CREATOR_ID = cmd_insert_user.Parameters.Add("@USR_CREATOR_ID", (object)MODEL.BusinessLogic.USR_GET_ID(DAL.DAL_GENERAL.Entered_user));
        cmd_insert_user.CommandType = CommandType.StoredProcedure;
        // The stored procedure's first result column is cast to int and used as the new user's id
        // for every mapping row below.
        parent_id = (int)cmd_insert_user.ExecuteScalar();
        // Two identical mapping rows with form id 0 are inserted before the child rows. Update
        // later deletes only rows whose form id is not 0, so these two rows outlive every Update.
        string 
          general_voucher = ("INSERT INTO USER_FORM_MAPPING ([USR_FRM_USR_ID_FK],[USR_FRM_FORM_NAME]\r\n,US" +
            "R_FRM_FORM_ID_FK) VALUES(") + parent_id.ToString() + ", \'FORM NAME\', 0)";
        SqlCommand 
          cmd_general_voucher = new SqlCommand(general_voucher, conn, trans);
        cmd_general_voucher.CommandType = CommandType.Text;
        int flag = cmd_general_voucher.ExecuteNonQuery();
        string user_layout = ("INSERT INTO USER_FORM_MAPPING ([USR_FRM_USR_ID_FK],[USR_FRM_FORM_NAME]\r\n,US" +
            "R_FRM_FORM_ID_FK) VALUES(") + parent_id.ToString() + ", \'FORM NAME\', 0)";
        SqlCommand cmd_user_layout = new SqlCommand(user_layout, conn, trans);
        cmd_user_layout.CommandType = CommandType.Text;
        int flag1 = cmd_user_layout.ExecuteNonQuery();
        // Each row of the user's mapping table becomes one insert. The row's own user-id column is
        // copied, while the form-id column receives the new user id.
        foreach (DataRow 
          child_row_loopVariable in MODEL.BusinessLogic.USR_GET_USER(usr).Rows) {
          DataRow child_row = child_row_loopVariable;
          string strsql = "INSERT INTO USER_FORM_MAPPING ([USR_FRM_USR_ID_FK],[USR_FRM_FORM_NAME],[USR_FRM_FORM_ID_FK]) VALUES(@USR_FRM_USR_ID_FK,@USR_FRM_FORM_NAME,@USR_FRM_FORM_ID_FK)";
          SqlCommand cmd = new SqlCommand(strsql, conn, trans);
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.AddWithValue("@USR_FRM_USR_ID_FK", child_row["USR_FRM_USR_ID_FK"]);
          cmd.Parameters.AddWithValue("@USR_FRM_FORM_NAME", child_row["USR_FRM_FORM_NAME"]);
          cmd.Parameters.AddWithValue("@USR_FRM_FORM_ID_FK", parent_id);
          int retval = cmd.ExecuteNonQuery();
        }
        trans.Commit();
      } catch(System.Data.SqlClient.SqlException myerror) {
        trans.Rollback();
        parent_id = 0;
        if(myerror.Number == 3113) {
          throw myerror;
        }
      } finally {
        conn.Close();
      }
      return parent_id;
    }
    
    /// <summary>
    /// Updates the user and rebuilds its mappings: stored procedure first, then delete the user's
    /// mapping rows whose form id is not 0, then insert every row of the user's mapping table.
    /// Returns true only after Commit succeeds.
    /// </summary>
    public static bool Update(MODEL.USER usr) {
      bool retval = false;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      conn.Open();
      SqlTransaction trans = conn.BeginTransaction();
      string update_user_sp_name = "dbo.UPDATE_USER";
      // The command and its parameters are built before the try block, so only failures during
      // execution reach the rollback below.
      SqlCommand cmd_update_user = new SqlCommand(update_user_sp_name, conn, trans);
      cmd_update_user.CommandText = update_user_sp_name;
      cmd_update_user.CommandType = CommandType.StoredProcedure;
      SqlParameter param_USR_CODE = cmd_update_user.Parameters.Add("@USR_CODE", (object)MODEL.BusinessLogic.USR_GET_CODE(usr));
      SqlParameter param_USR_NAME = cmd_update_user.Parameters.Add("@USR_NAME", (object)MODEL.BusinessLogic.USR_GET_PASSWORD(usr));
      SqlParameter param_USR_ID_PK = cmd_update_user.Parameters.Add("@USR_ID_PK", (object)MODEL.BusinessLogic.USR_GET_ID(usr));
      try {
        cmd_update_user.ExecuteNonQuery();
        // The condition USR_FRM_FORM_ID_FK <> 0 keeps the form-id-0 rows created by ADD. For
        // example, a user id of 7 produces the clause USR_FRM_USR_ID_FK = 7 and
        // (USR_FRM_FORM_ID_FK <>0).
        string children_sp_name = ("DELETE FROM  USER_FORM_MAPPING where USR_FRM_USR_ID_FK = " + (MODEL.BusinessLogic.USR_GET_ID(usr).ToString() + " and (USR_FRM_FORM_ID_FK <>0)"));
        SqlCommand child_cmd = new SqlCommand(children_sp_name, conn, trans);
        child_cmd.CommandType = CommandType.Text;
        int retval2 = child_cmd.ExecuteNonQuery();
        foreach (DataRow 
          child_row_loopVariable in MODEL.BusinessLogic.USR_GET_USER(usr).Rows) {
          DataRow child_row = child_row_loopVariable;
          string strsql = "INSERT INTO USER_FORM_MAPPING ([USR_FRM_USR_ID_FK],[USR_FRM_FORM_NAME],[USR_FRM_FORM_ID_FK]) VALUES(@USR_FRM_USR_ID_FK,@USR_FRM_FORM_NAME,@USR_FRM_FORM_ID_FK)";
          SqlCommand cmd = new SqlCommand(strsql, conn, trans);
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.AddWithValue("@USR_FRM_USR_ID_FK", child_row["USR_FRM_USR_ID_FK"]);
          cmd.Parameters.AddWithValue("@USR_FRM_FORM_NAME", child_row["USR_FRM_FORM_NAME"]);
          // As in ADD, the form-id column receives the user id rather than a value from the row.
          cmd.Parameters.AddWithValue("@USR_FRM_FORM_ID_FK", MODEL.BusinessLogic.USR_GET_ID(usr));
          int retval4 = cmd.ExecuteNonQuery();
        }
        trans.Commit();
        retval = true;
      } catch(System.Data.SqlClient.SqlException myerror) {
        trans.Rollback();
        retval = false;
        if(myerror.Number == 3113) {
          throw myerror;
        }
      } finally {
        conn.Close();
      }
      return retval;
    }
    
    /// <summary>
    /// Builds three SQL statements from usr_id and hands them, in this order, to
    /// DAL.DAL_GENERAL.Three_op; its bool result is returned unchanged.
    /// </summary>
    public static bool Delete(int usr_id) {
      string order_to_fifo_sp_name = ("DELETE FROM GST_CLIENT_PRODUCT_MAPPING WHERE CLTPRDCT_CLIENT_ID_FK=" + (usr_id.ToString() + " AND CLTPRDCT_COMP_ID_FK=1"));
      // Copies product ids from GST_PRODUCT_MASTER into the client and product columns with
      // company 1 and flag 0, for products whose type id differs from usr_id.
      string update_item = ("INSERT INTO GST_CLIENT_PRODUCT_MAPPING (CLTPRDCT_CLIENT_ID_FK, CLTPRDCT_PRODUC" +
          "T_ID_FK, CLTPRDCT_COMP_ID_FK, CLTPRDCT_FLAG_4)\r\nSELECT PRDCT_ID_PK, PRDCT_ID_PK, 1, 0\r" +
          "\nFROM            GST_PRODUCT_MASTER") + (" WHERE PRDCT_ID_TYPE_ID_FK<>" + (usr_id.ToString() + ""));
      string sp_name = ("DELETE FROM USER_FORM_MAPPING where USR_FRM_USR_ID_FK = " + (usr_id.ToString() + " and (USR_FRM_FORM_ID_FK <>0)"));
      return DAL.DAL_GENERAL.Three_op(order_to_fifo_sp_name, update_item, sp_name);
    }
    
    /// <summary>
    /// Loads one user by id, then loads that user's form mappings and the shared settings tables.
    /// If no row matches, the returned USR keeps its default field values and usr_id is not set,
    /// but the tables below are still loaded.
    /// </summary>
    public static MODEL.USER Get(int usr_id) {
      SqlConnection conn = new SqlConnection();
      SqlCommand cmd = new SqlCommand();
      MODEL.USER usr = new MODEL.USER();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      cmd.CommandText = ("SELECT USR_CODE, USR_NAME, USR_PASSWORD\r\nFROM            dbo.GST_USER WHERE USR_ID" +
        "_PK = " + (usr_id.ToString() + ""));
      cmd.Connection = conn;
      try {
        conn.Open();
        System.Data.SqlClient.SqlDataReader read = null;
        read = cmd.ExecuteReader();
        if (read.Read()) {
          usr.usr_id = usr_id;
          usr.USR_CODE = read.GetString(read.GetOrdinal("USR_CODE"));
          usr.usr_name = read.GetString(read.GetOrdinal("USR_NAME"));
          usr.usr_password = read.GetString(read.GetOrdinal("USR_PASSWORD"));
          int disable_form_ordinal = read.GetOrdinal("USR_DISABLE_FORM");
          // A database NULL in the disable-form column becomes 0; any other value is converted to
          // int.
          usr.DISABLE_FORM = read.IsDBNull(disable_form_ordinal) ? 0 : System.Convert.ToInt32(read.GetValue(disable_form_ordinal));
        }
        // The reader is closed before the further selects run.
        read.Close();
        // The per-user mapping table is stored on the returned object. The two SettingsFormParams
        // tables below are static, so each call replaces what a previous Get loaded.
        usr.DTL_USER_FORM_MAPPING = DAL.DAL_GENERAL.select(("SELECT USR_FRM_USR_ID_FK, USR_FRM_MENU_NAME, USR_FRM_MENU_ONLINE_I" +
          "D, USR_FRM_FORM_NAME, USR_FRM_FORM_ID_FK, USR_FRM_USER_ID_FK\r\nFROM            " +
          "dbo.USER_FORM_MAPPING WHERE (USR_FRM_USR_ID_FK = " + (usr_id.ToString() + ")")));
        SettingsFormParams.dt_user_form_list = DAL.DAL_GENERAL.select(("SELECT USR_FRM_USR_ID_FK, USR_FRM_FORM_NAME, USR_FRM_FORM_ID_FK, USR_FRM_FORM_LOCATION," +
          " USR_FRM_FORM_DISABLED, USR_FRM_USER_ID_FK FROM dbo.USER_FORM_MAPPING WHERE (US" +
          "R_FRM_USR_ID_FK = " + (usr_id.ToString() + ")")));
        // CHANGED_FLAG exists only in memory and starts as DBNull for every row; nothing in this
        // class writes it back to the database.
        DataColumn changed_flag = SettingsFormParams.dt_user_form_list.Columns.Add("CHANGED_FLAG", typeof(bool));
        SettingsFormParams.dt_user_layout_conditions = DAL.DAL_GENERAL.select(("Select USR_LYT_CND_USR_ID_FK, USR_LYT_CND_FORM_ID_FK, USR_LYT_CND_FIELD_NAME, USR_LYT_CND_SL" +
          "OT_INDEX, USR_LYT_CND_DISABLE_FLAG, USR_LYT_CND_COND_TABAPGE, USR_LYT_CND_COND_FLAG" +
          ", USR_LYT_CND_COND_COND, USR_LYT_CND_COND_REQ, USR_LYT_CND_COND_FLD_NAME, USR_LYT_COND" +
          "_TO_FIELD_NAME, USR_LYT_CND_USER_ID_FK\r\nFROM            dbo.GST_USER_LAY" +
          "OUT_CONDITIONS\r\nWHERE USR_LYT_CND_USR_ID_FK=") + (usr_id.ToString() + ""));
        DataColumn changed_flag1 = SettingsFormParams.dt_user_layout_conditions.Columns.Add("CHANGED_FLAG", typeof(bool));
        // All rows of LIC_MASTER are loaded on every Get, whatever the user id.
        SettingsFormParams.dt_license_master = DAL.DAL_GENERAL.select(("Select * from LIC_MASTER"));
        return usr;
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      } finally {
        conn.Close();
      }
    }
    
    /// <summary>
    /// Returns id, code and name of every user, sorted by code; a table with no rows means no
    /// users.
    /// </summary>
    public static DataTable GetAll() {
      DataTable dta = new DataTable();
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      string 
        sp_name = "SELECT USR_ID_PK, USR_CODE, USR_NAME\r\nFROM            dbo.GST_USER ORDER BY USR_COD" +
          "E";
      try {
        conn.Open();
        SqlDataAdapter adapter = new SqlDataAdapter(sp_name, conn);
        adapter.Fill(dta);
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      } finally {
        conn.Close();
      }
      return dta;
    }
    
    #region "Filter DataView"
    /// <summary>
    /// Builds a view over dt_usr that shows current rows whose code contains strFilter, sorted by
    /// code. A null filter becomes empty, and LIKE '%%' then shows every row.
    /// </summary>
    public static DataView DAL_Filter_User(string strFilter, DataTable dt_usr) {
      try {
        // Doubling quotes keeps the text inside the filter literal: O'Neil becomes O''Neil, giving
        // (USR_CODE LIKE '%O''Neil%').
        string filter_text = (strFilter ?? string.Empty).Replace("\'", "\'\'");
        DataView dvTBL = new DataView(dt_usr, ("(USR_CODE LIKE \'%" + filter_text + "%\')"), "USR_CODE", DataViewRowState.CurrentRows);
        return dvTBL;
      } catch(System.Data.SqlClient.SqlException ex) {
        throw ex;
      }
    }
    #endregion
    #region "Update and Delete User Condition and Layout"
    /// <summary>
    /// Writes the static SettingsFormParams tables loaded by Get back to the database in one
    /// transaction. Returns true after commit, or false after a rollback on any SqlException, which
    /// is not rethrown.
    /// </summary>
    public static bool Update_setting_layout_and_condtion() {
      bool retval = false;
      SqlConnection conn = new SqlConnection();
      conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
      conn.Open();
      SqlTransaction trans = conn.BeginTransaction();
      try {
        foreach (DataRow child_row in SettingsFormParams.dt_user_form_list.Rows) {
          
          string str = "";
          // A row whose USR_FRM_USER_ID_FK is DBNull is treated as new and inserted; any other row
          // is updated.
          if (child_row["USR_FRM_USER_ID_FK"] == DBNull.Value) {
            str = "INSERT INTO USER_FORM_MAPPING(USR_FRM_USR_ID_FK,USR_FRM_FORM_NAME,\r\nUSR_FRM_FORM_ID_" +
              "FK,USR_FRM_FORM_LOCATION,USR_FRM_FORM_DISABLED,\r\nUSR_FRM_USER_ID_FK )VALUES(@" +
              "USR_FRM_USR_ID_FK,\r\n@USR_FRM_FORM_NAME,@USR_FRM_FORM_ID_FK,@USR_FRM_FORM_LOCATION,\r\n@USR" +
              "_FRM_FORM_DISABLED,@USR_FRM_USER_ID_FK)";
          } else {
            // The WHERE clause uses @USR_FRM_USER_ID_FK, which is bound further down to the
            // entered user's id rather than to this row's own value.
            str = ("Update USER_FORM_MAPPING SET USR_FRM_USR_ID_FK=@USR_FRM_USR_ID_FK,USR_FRM_FORM_NA" +
              "ME=@USR_FRM_FORM_NAME,\r\nUSR_FRM_FORM_ID_FK=@USR_FRM_FORM_ID_FK,USR_FRM_FORM_LOCATION" +
              "=@USR_FRM_FORM_LOCATION,\r\nUSR_FRM_FORM_DISABLED=@USR_FRM_FORM_DISABLED\r\nwhere " +
              "USR_FRM_USER_ID_FK=@USR_FRM_USER_ID_FK");
          }
          SqlCommand cmd = new SqlCommand(str, conn, trans);
          cmd.CommandText = str;
          cmd.CommandType = CommandType.Text;
          cmd.Parameters.Add("@USR_FRM_USR_ID_FK", child_row["USR_FRM_USR_ID_FK"]);
          SqlParameter param_USR_FRM_FORM_NAME = cmd.Parameters.Add("@USR_FRM_FORM_NAME", child_row["USR_FRM_FORM_NAME"]);
          SqlParameter param_USR_FRM_FORM_ID_FK = cmd.Parameters.Add("@USR_FRM_FORM_ID_FK", child_row["USR_FRM_FORM_ID_FK"]);
          // A null location or disabled value is stored as 0.
          if (child_row["USR_FRM_FORM_LOCATION"] == DBNull.Value) {
            SqlParameter param_USR_FRM_FORM_LOCATION = cmd.Parameters.Add("@USR_FRM_FORM_LOCATION", (object)0);
          } else {
            SqlParameter param_USR_FRM_FORM_LOCATION = cmd.Parameters.Add("@USR_FRM_FORM_LOCATION", child_row["USR_FRM_FORM_LOCATION"]);
          }
          if (child_row["USR_FRM_FORM_DISABLED"] == DBNull.Value) {
            SqlParameter param_USR_FRM_FORM_DISABLED = cmd.Parameters.Add("@USR_FRM_FORM_DISABLED", (object)0);
          } else {
            SqlParameter param_USR_FRM_FORM_DISABLED = cmd.Parameters.Add("@USR_FRM_FORM_DISABLED", child_row["USR_FRM_FORM_DISABLED"]);
          }
          // Stamps the logged-in user's id into USR_FRM_USER_ID_FK for inserts, and in updates
          // uses it as the match key.
          cmd.Parameters.Add("@USR_FRM_USER_ID_FK", (object)MODEL.BusinessLogic.USR_GET_ID(DAL.DAL_GENERAL.Entered_user));
          int retval5 = cmd.ExecuteNonQuery();
        }
        
        
        foreach (DataRow child_row2 in SettingsFormParams.dt_user_layout_conditions.Rows) {
          
          string str = "";
          // Layout-condition rows follow the same rule: DBNull in USR_LYT_CND_USER_ID_FK selects
          // the insert, otherwise the update runs against rows whose USR_LYT_CND_USER_ID_FK is
          // null.
          if (child_row2["USR_LYT_CND_USER_ID_FK"] == DBNull.Value) {
            str = "INSERT INTO \r\nGST_USER_LAYOUT_CONDITIONS(USR_LYT_CND_USR_ID_FK,USR_LYT_CND_FORM\r\n" +
              "_ID_FK,USR_LYT_CND_FIELD_NAME,USR_LYT_CND_SLOT_INDEX,\r\nUSR_LYT_CND_DISABLE_FLAG,USR_LY" +
              "T_CND_COND_TABAPGE,USR_LYT_CND_COND_FLAG,USR_LYT_CND_COND_COND,\r\nUSR_LYT_CND_COND" +
              "_REQ,USR_LYT_CND_COND_FLD_NAME,USR_LYT_COND_TO_FIELD_NAME,USR_LYT_CND_USER_ID_FK)\r\nVALu" +
              "ES (@USR_LYT_CND_USR_ID_FK,@USR_LYT_CND_FORM_ID_FK,@USR_LYT_" +
              "CND_FIELD_NAME,@USR_LYT_CND_SLOT_INDEX,@USR_LYT_CND_DISABLE_FLAG,@USR_LYT_CND_COND_" +
              "TABAPGE,@USR_LYT_CND_COND_FLAG,@USR_LYT_CND_COND_COND,@USR_LYT_CND_COND_REQ,@USR_LY" +
              "T_CND_COND_FLD_NAME,@USR_LYT_COND_TO_FIELD_NAME,@USR_LYT_CND_USER_ID_FK)";
          } else str = "UPDATE GST_USER_LAYOUT_CONDITIONS\r\nSET USR_LYT_CND_USR_ID_FK=@USR_LYT_CND_USR_" +
            "ID_FK,USR_LYT_CND_FORM_ID_FK=@USR_LYT_CND_FORM_ID_FK,USR_LYT_CND_FIELD_NA" +
            "ME=@USR_LYT_CND_FIELD_NAME,USR_LYT_CND_SLOT_INDEX=@USR_LYT_CND_SLOT_INDEX,\r\nUSR_LYT_CND_" +
            "DISABLE_FLAG=@USR_LYT_CND_DISABLE_FLAG,USR_LYT_CND_COND_TABAPGE=@USR_LYT_CND_COND_TABAPGE,US" +
            "R_LYT_CND_COND_FLAG=@USR_LYT_CND_COND_FLAG,USR_LYT_CND_COND_COND=@USR_LYT_CND_COND_C" +
            "OND,\r\nUSR_LYT_CND_COND_REQ=@USR_LYT_CND_COND_REQ,USR_LYT_CND_COND_FLD_NAME=@USR_LYT_CND_COND_" +
            "FLD_NAME,USR_LYT_COND_TO_FIELD_NAME=@USR_LYT_COND_TO_FIELD_NAME,\r\nUSR_LYT_CND_USER_ID_F" +
            "K=@USR_LYT_CND_USER_ID_FK where USR_LYT_CND_USER_ID_FK is null";
          SqlCommand cmd = new SqlCommand(str, conn, trans);
          cmd.CommandText = str;
          cmd.CommandType = CommandType.Text;
          // Only four of the named parameters in the statement are bound here: user id, form id,
          // field name and the entered user's id.
          SqlParameter param_USR_LYT_CND_USR_ID_FK = cmd.Parameters.Add("@USR_LYT_CND_USR_ID_FK", child_row2["USR_LYT_CND_USR_ID_FK"]);
          SqlParameter param_USR_LYT_CND_FORM_ID_FK = cmd.Parameters.Add("@USR_LYT_CND_FORM_ID_FK", child_row2["USR_LYT_CND_FORM_ID_FK"]);
          cmd.Parameters.Add("@USR_LYT_CND_FIELD_NAME", child_row2["USR_LYT_CND_FIELD_NAME"]);
          cmd.Parameters.Add("@USR_LYT_CND_USER_ID_FK", (object)MODEL.BusinessLogic.USR_GET_ID(DAL.DAL_GENERAL.Entered_user));
          int retval2 = cmd.ExecuteNonQuery();
        }
        trans.Commit();
        retval = true;
      } catch(System.Data.SqlClient.SqlException myerror) {
        // Rollback discards every insert and update from both loops; finally closes the connection
        // again.
        trans.Rollback();
        conn.Close();
        retval = false;
      } finally {
        conn.Close();
      }
      return retval;
    }
    #endregion
  }
}
