/*
 * Manages user accounts in MySQL: the login lookup, password and offer changes, creating, updating
 * and deleting users, loading one user with chart points and access rights, and saving the shared
 * chart and rights tables. Writes that touch several tables run on one connection inside one
 * transaction and roll back on a MySqlException. ADD and Update then throw again only when
 * DAL_GENERAL.GET_MYSQL_ERROR_CODE returns 1062; otherwise they report failure through their
 * return value. Several members depend on static state in DAL.DAL_GENERAL: the connection string,
 * Entered_user, and the USR_CHART_DETAILS_TABLE and USR_CHART_REMOTE_TABLE tables. That state must
 * be set before Update_Offer, ADD or Update_setting_layout_and_condtion are called.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using MODEL;

namespace DAL_MYSQL
{
    /// <summary>
    /// Holds only static members; the empty constructor adds nothing.
    /// </summary>
    public class DAL_USER
    {
        public DAL_USER()
        {
        }
        /************************************************************************/
        /// CHECK USER
        /************************************************************************/
        public static DataTable CheckUser(MODEL.USER usr)
        {
            // The returned table has one row per active user whose code and password both match.
            // An empty table means a wrong code, a wrong password or an inactive account, and the
            // three cases cannot be told apart.
            DataTable dt_Result = new DataTable();
            //Create the Connection
            MySqlConnection DbConnection; DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Besides the code and password, only rows with usr_is_active equal to 1 can match, so
            // deactivated users fail to log in.
            string Sql_Query = "SELECT usr_id_pk , usr_hirarchy , usr_layout FROM user WHERE usr_code = @_usr_code AND usr_password = @_usr_password AND usr_is_active = 1 ;";
            try
            {
                //Open the Connection
                DbConnection.Open();
                MySqlCommand DbCommand_Select = new MySqlCommand();
                DbCommand_Select.CommandText = Sql_Query;
                DbCommand_Select.Connection = DbConnection;
                // Code and password are sent as parameters, not written into the SQL text. The
                // password is compared exactly as given to the stored column, so any
                // transformation must happen before this call.
                MySqlParameter Param_USR_CODE = DbCommand_Select.Parameters.AddWithValue("@_usr_code", usr.USR_CODE);
                MySqlParameter Param_USR_PASSWORD = DbCommand_Select.Parameters.AddWithValue("@_usr_password", usr.usr_password);
                // The adapter runs the command on the connection already opened above and fills
                // the table with every matching row.
                MySqlDataAdapter Adapter = new MySqlDataAdapter(DbCommand_Select);
                Int32 Code = Adapter.Fill(dt_Result);
                // Returning inside the try still runs the finally block, so the connection is
                // closed before the caller receives the table.
                return dt_Result;
            }
            catch (MySqlException Error) { throw Error; }
            finally { DbConnection.Close(); }//Close the connection in all cases
        }

        /************************************************************************/
        /// Update Password
        /************************************************************************/
        public static Boolean UpdatePassword(MODEL.USER usr, string new_password)
        {
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            MySqlCommand DbCommand = new MySqlCommand();
            DbCommand.Connection = DbConnection;
            // The row is chosen by usr.usr_id, while the new password travels as a parameter.
            DbCommand.CommandText = "UPDATE user SET usr_password = @_usr_password WHERE usr_id_pk = " + usr.usr_id;
            // A null new password is stored as an empty string, not as NULL.
            DbCommand.Parameters.AddWithValue("@_usr_password", new_password ?? string.Empty);
            DbCommand.CommandType = CommandType.Text;
            try
            {
                DbConnection.Open();
                Int32 Code = DbCommand.ExecuteNonQuery();
                // Returns true whenever no exception occurs, even when no row has the given id and
                // nothing changes.
                return true;
            }
            catch (MySqlException Error) { throw Error; }
            finally { DbConnection.Close(); DbConnection.Dispose(); }
        }
        /************************************************************************/
        /// Update Offer Value
        /************************************************************************/
        public static Boolean Update_Offer(int ofr_id)
        {
            // Sets the offer of the logged-in user taken from DAL_GENERAL.Entered_user, not of a
            // user passed in. Entered_user must be set, or the command text cannot be built.
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            MySqlCommand DbCommand = new MySqlCommand();
            DbCommand.Connection = DbConnection;
            // Both the offer id and the user id are ints, so the text is, for example, "UPDATE
            // user SET usr_offer = 4 WHERE usr_id_pk = 2".
            DbCommand.CommandText = "UPDATE user SET usr_offer = " + ofr_id + " WHERE usr_id_pk = " + DAL.DAL_GENERAL.Entered_user.usr_id;
            DbCommand.CommandType = CommandType.Text;
            try
            {
                DbConnection.Open();
                Int32 Code = DbCommand.ExecuteNonQuery();
                // As with the password update, true means only that no exception occurred.
                return true;
            }
            catch (MySqlException Error) { throw Error; }
            finally { DbConnection.Close(); DbConnection.Dispose(); }
        }
        /************************************************************************/
        /// ADD
        /************************************************************************/
        public static int ADD(MODEL.USER usr)
        {
            // The result holds the new user id on success or DAL_GENERAL.WESTATE_GENERAL_ERROR
            // after a rolled-back database error.
            int result = 0;
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            DbConnection.Open();
            // The user row, its settings row, its chart layout row and its chart points share this
            // transaction, so a new user never exists with only some of these rows.
            MySqlTransaction Transaction = DbConnection.BeginTransaction();
            try
            {
                String QUERY = "USER_ADD";
                MySqlCommand DbCommand = new MySqlCommand(QUERY, DbConnection, Transaction);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // USER_ADD receives the new user's code and name, plus the id of the logged-in
                // user from Entered_user. Entered_user must therefore be set before ADD is called.
                MySqlParameter Param_USR_CODE = DbCommand.Parameters.AddWithValue("?_USR_CODE", usr.USR_CODE);// ?_usr_code
                MySqlParameter Param_USR_NAME = DbCommand.Parameters.AddWithValue("?_USR_NAME", usr.usr_name);
                MySqlParameter Param_USR_USER = DbCommand.Parameters.AddWithValue("?_USR_USER", DAL.DAL_GENERAL.Entered_user.usr_id);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // The id returned by USER_ADD is the foreign key for every insert that follows and
                // the method's result on success.
                result = Convert.ToInt32(DbCommand.ExecuteScalar());// this will return the returned id from the procedure

                //Fill the rest of user information
                //internal setting table
                string QUERY2 = "INSERT INTO internal_setting (setting_usr_id_fk, setting_is_open_last_doc, setting_invoice_set_limit, setting_invoice_default_limit, setting_expense_set_limit, setting_expense_default_limit, setting_transfer_set_limit, setting_transfer_default_limit, setting_rcpt_set_limit, setting_rcpt_default_limit)"
                              + " VALUES ( " + result.ToString() + " , 1, 0, 0, 0, 0, 0, 0, 0, 0);";

                // Gives the new user a default internal_setting row: the open-last-document flag
                // is 1 and every limit flag and default limit is 0.
                MySqlCommand DbCommand2 = new MySqlCommand(QUERY2, DbConnection, Transaction);
                DbCommand2.CommandType = CommandType.Text;
                int Code2 = DbCommand2.ExecuteNonQuery();

                //charts layout table 
                string QUERY6 = "INSERT INTO charts_layout (cl_usr_id_fk, cl_is_open_last_chrt, cl_page_index) VALUES ( " + result.ToString() + ", 1, 0);";
                // Gives the new user a charts_layout row that opens the last chart and starts at
                // page index 0.
                MySqlCommand DbCommand6 = new MySqlCommand(QUERY6, DbConnection, Transaction);
                DbCommand6.CommandType = CommandType.Text;
                int Code6 = DbCommand6.ExecuteNonQuery();

                /////////////////////////////////////// CHART INSIDE/OUT-- REVENUE/Expences POINTS FILLING /////////////////////////////////////
                foreach (DataRow Rows in usr.USR_CHART_DETAILS_TABLE.Rows)
                {
                    // Each row of the model's USR_CHART_DETAILS_TABLE becomes one chart_points row
                    // owned by the new user. The DataRow indexer returns DBNull for an empty cell,
                    // and DBNull's ToString gives an empty string, so an empty name or flag is
                    // stored as an empty string rather than NULL.
                    string Query_String = "INSERT INTO chart_points (cpoints_name, cpoints_in, cpoints_usr_id_fk ) VALUES (@cpoints_name , @cpoints_in , @cpoints_usr_id_fk );";
                    MySqlCommand DbCommand7 = new MySqlCommand(Query_String, DbConnection, Transaction);
                    DbCommand7.CommandType = CommandType.Text;
                    DbCommand7.Parameters.AddWithValue("@cpoints_name", Rows["cpoints_name"]?.ToString());
                    DbCommand7.Parameters.AddWithValue("@cpoints_in", Rows["cpoints_in"]?.ToString());
                    // The user id is passed in its string form; for example, id 42 is sent as
                    // "42".
                    DbCommand7.Parameters.AddWithValue("@cpoints_usr_id_fk", result.ToString());
                    int Code7 = DbCommand7.ExecuteNonQuery();
                }
                ////////////////////////////////// END OF CHART INSIDE/OUT -- REVENUE/Expences POINTS FILLING /////////////////////////////////////////

                Transaction.Commit();
            }
            catch (MySqlException mysqlex)
            {
                // The rollback comes first, so even a rethrown error leaves no partial user
                // behind.
                Transaction.Rollback();
                result = DAL.DAL_GENERAL.WESTATE_GENERAL_ERROR;
                // Only error code 1062 reaches the caller as an exception. Every other MySQL error
                // ends with the method returning WESTATE_GENERAL_ERROR.
                if (DAL.DAL_GENERAL.GET_MYSQL_ERROR_CODE(mysqlex) == 1062) throw mysqlex;
            }
            finally { DbConnection.Close(); }
            // Callers must check for WESTATE_GENERAL_ERROR before using the result as an id.
            return result;
        }
        /************************************************************************/
        /// UPDATE
        /************************************************************************/
        public static Boolean Update(MODEL.USER usr)
        {
            // The result stays false unless the commit succeeds.
            Boolean result = false;
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            DbConnection.Open();
            MySqlTransaction Transaction = DbConnection.BeginTransaction();

            //update user
            String QUERY = "USER_UPDATE";
            // The command and its parameters are built before the try block. Only execution and
            // the steps after it fall under the rollback handler.
            MySqlCommand DbCommand = new MySqlCommand(QUERY, DbConnection, Transaction);
            DbCommand.CommandText = QUERY;
            DbCommand.CommandType = CommandType.StoredProcedure;
            MySqlParameter Param_USR_CODE = DbCommand.Parameters.AddWithValue("?_USR_CODE", usr.USR_CODE);
            MySqlParameter Param_USR_NAME = DbCommand.Parameters.AddWithValue("?_USR_NAME", usr.usr_name);
            // USER_UPDATE receives the code, the name and the id that selects the row; hierarchy
            // and offer are not sent.
            MySqlParameter Param_USR_ID = DbCommand.Parameters.AddWithValue("?_USR_ID", usr.usr_id);

            try
            {
                // The master row is updated first, within the transaction opened above.
                int Code = DbCommand.ExecuteNonQuery();

                //update user remote access
                String QUERY6 = "DELETE FROM usr_remote_access WHERE usr_id_fk = " + usr.usr_id + " ;";
                // Deletes every usr_remote_access row of the user and inserts none back. A later
                // Get therefore finds no stored rights and builds the full-rights table for every
                // company.
                MySqlCommand DbCommand6 = new MySqlCommand(QUERY6, DbConnection, Transaction);
                DbCommand6.CommandType = CommandType.Text;
                int Code6 = DbCommand6.ExecuteNonQuery();

                /////////////////////////////////////// CHART INSIDE/OUT-- REVENUE/Expences POINTS FILLING /////////////////////////////////////
                foreach (DataRow Rows in usr.USR_CHART_DETAILS_TABLE.Rows)
                {
                    // Each row of USR_CHART_DETAILS_TABLE is inserted as a new chart_points row
                    // for this user. This method removes no earlier chart_points rows of the user,
                    // so the rows are added to those already stored.
                    string Query_String = "INSERT INTO chart_points (cpoints_name, cpoints_in, cpoints_usr_id_fk ) VALUES (@cpoints_name , @cpoints_in , @cpoints_usr_id_fk );";
                    MySqlCommand DbCommand7 = new MySqlCommand(Query_String, DbConnection, Transaction);
                    DbCommand7.CommandType = CommandType.Text;
                    DbCommand7.Parameters.AddWithValue("@cpoints_name", Rows["cpoints_name"]?.ToString());
                    DbCommand7.Parameters.AddWithValue("@cpoints_in", Rows["cpoints_in"]?.ToString());
                    DbCommand7.Parameters.AddWithValue("@cpoints_usr_id_fk", usr.usr_id.ToString());
                    int Code7 = DbCommand7.ExecuteNonQuery();
                }
                ////////////////////////////////// END OF CHART INSIDE/OUT -- REVENUE/Expences POINTS FILLING /////////////////////////////////////////
                Transaction.Commit();
                // True is set only after the commit, so false covers both a rollback and an error
                // that was rethrown.
                result = true;
            }
            catch (MySqlException mysqlex)
            {
                Transaction.Rollback();
                result = false;
                // As in ADD, error code 1062 is rethrown after the rollback, and any other MySQL
                // error becomes a false result.
                if (DAL.DAL_GENERAL.GET_MYSQL_ERROR_CODE(mysqlex) == 1062) throw mysqlex;
            }
            finally { DbConnection.Close(); }
            return result;
        }
        /************************************************************************/
        /// <summary>     /// DELETE
        /// DELETE User  
        /// </summary>
        /// <param column="usr_id">usr_id = usr id to be deleted</param>
        /************************************************************************/
        public static Boolean Delete(int usr_id)
        {
            // Chart points and remote access rows are listed before the user row, so the user's
            // dependent rows are deleted before the user itself. The three statements are handed
            // to DAL_GENERAL.Three_op.
            string q1 = "DELETE FROM chart_points WHERE cpoints_usr_id_fk  =   " + usr_id + " ;";
            string q2 = "DELETE FROM usr_remote_access WHERE usr_id_fk  =   " + usr_id + " ;";
            string q3 = "DELETE FROM user WHERE usr_id_pk =    " + usr_id + " ;";
            // The result is whatever Three_op reports for the three statements.
            return DAL.DAL_GENERAL.Three_op(q1, q2, q3);
        }
        /************************************************************************/
        /// <summary>     /// GET
        /// Get A User  
        /// </summary>
        /// <param column="usr_id"> usr_id user ID</param>
        /************************************************************************/
        public static MODEL.USER Get(int usr_id)
        {
            //Creates DB Connection Object and Command Object
            MySqlConnection DbConnection = new MySqlConnection();
            MySqlCommand DbCommand = new MySqlCommand();
            // When no user row is found, the fields keep the values of a new USER object, apart
            // from the tables loaded further down.
            MODEL.USER usr = new USER();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            DbCommand.CommandText = "SELECT usr_id_pk , usr_code , usr_name , usr_hirarchy , usr_offer FROM user WHERE usr_id_pk = " + usr_id + ";";
            DbCommand.Connection = DbConnection;
            try
            {//Open connection
                DbConnection.Open();
                MySqlDataReader DbReader = null;
                // The reader runs on this method's connection, while later queries go through
                // DAL_GENERAL helpers. The reader is closed before those queries run.
                DbReader = DbCommand.ExecuteReader();
                // Only the first row is read, and usr_id is set only when a row exists.
                if (DbReader.Read())
                {  //Returned id is NOT NULL - Get Values attributed in the user
                    usr.usr_id = usr_id;
                    usr.USR_CODE = DbReader.GetString(DbReader.GetOrdinal("usr_code"));
                    usr.usr_name = DbReader.GetString(DbReader.GetOrdinal("usr_name"));
                    usr.USR_HIRARCHY = DbReader.GetString(DbReader.GetOrdinal("usr_hirarchy"));
                    // usr_offer is read as a string and converted to an int by
                    // DAL_GENERAL.Conver2INT.
                    usr.USR_OFFER = DAL.DAL_GENERAL.Conver2INT(DbReader.GetString(DbReader.GetOrdinal("usr_offer")));
                }
                DbReader.Close();
                // The chart points are loaded whether or not the user row was found. The table
                // includes cpoints_id_pk, which the layout save checks to tell stored points from
                // new ones.
                usr.USR_CHART_DETAILS_TABLE = DAL.DAL_GENERAL.select("SELECT cpoints_id_pk, cpoints_name, cpoints_in, cpoints_in_retn_code , cpoints_out , cpoints_out_retn_code FROM chart_points WHERE cpoints_usr_id_fk = " + usr_id + " ;");
                ////////////Get Access Rights/////////////////////////////
                string[] rights_columns = { "Company", "Branches", "Users", "General", "Item_types", "Items", "Sizes", "PriceLists", "GeneralAccounts", "Flows", "JournalEntry", "Transfers", "Expenses", "Receipts", "Invoices", "PaymentTerms", "Trans", "Inventory", "TheBill", "GeneralLedger", "IncomeStatement", "BalanceSheet", "Report_Rep", "Scenarios", "Charts", "Build_Templates", "Remote", "BackupRestore", "Settings" };
                // The count decides the source of the rights table: stored rows of this user when
                // there are any, otherwise one full-rights row per company. rights_columns holds
                // 29 short names, and each becomes a Boolean column added to whichever table is
                // built.
                object obj_RSLT = DAL.DAL_GENERAL.Run_Select_Scalar("SELECT COUNT(*) FROM usr_remote_access WHERE usr_id_fk = " + usr_id + ";");
                if (Convert.ToInt32(obj_RSLT) > 0)
                {
                    // Every stored rights row is loaded with all its columns, and the 29 short
                    // columns are then appended to the same table.
                    DataTable temp = DAL.DAL_GENERAL.select("SELECT * FROM usr_remote_access WHERE usr_id_fk = " + usr_id + ";");
                    foreach (string column in rights_columns)
                        temp.Columns.Add(column, typeof(Boolean));
                    foreach (DataRow Rows in temp.Rows)
                    {
                        // Each short column mirrors one stored usr_rights_* column. Some names
                        // differ: usr_rights_transport feeds Trans, usr_rights_bank_accounts feeds
                        // TheBill and usr_rights_reports_tep feeds Report_Rep. Convert.ToBoolean
                        // turns 1 into true and 0 into false, and a NULL column throws
                        // InvalidCastException.
                        Rows["Company"] = (Convert.ToBoolean(Rows["usr_rights_company"]) ? true : false);
                        Rows["Branches"] = (Convert.ToBoolean(Rows["usr_rights_branches"]) ? true : false);
                        Rows["Users"] = (Convert.ToBoolean(Rows["usr_rights_users"]) ? true : false);
                        Rows["General"] = (Convert.ToBoolean(Rows["usr_rights_general"]) ? true : false);
                        Rows["Item_types"] = (Convert.ToBoolean(Rows["usr_rights_item_types"]) ? true : false);
                        Rows["Items"] = (Convert.ToBoolean(Rows["usr_rights_items"]) ? true : false);
                        Rows["Sizes"] = (Convert.ToBoolean(Rows["usr_rights_sizes"]) ? true : false);
                        Rows["PriceLists"] = (Convert.ToBoolean(Rows["usr_rights_price_list"]) ? true : false);
                        Rows["GeneralAccounts"] = (Convert.ToBoolean(Rows["usr_rights_general_accounts"]) ? true : false);
                        Rows["Flows"] = (Convert.ToBoolean(Rows["usr_rights_flows"]) ? true : false);
                        Rows["JournalEntry"] = (Convert.ToBoolean(Rows["usr_rights_journal_entry"]) ? true : false);
                        Rows["Transfers"] = (Convert.ToBoolean(Rows["usr_rights_transfers"]) ? true : false);
                        Rows["Expenses"] = (Convert.ToBoolean(Rows["usr_rights_expenses"]) ? true : false);
                        Rows["Receipts"] = (Convert.ToBoolean(Rows["usr_rights_receipts"]) ? true : false);
                        Rows["Invoices"] = (Convert.ToBoolean(Rows["usr_rights_invoices"]) ? true : false);
                        Rows["PaymentTerms"] = (Convert.ToBoolean(Rows["usr_rights_payment_terms"]) ? true : false);
                        Rows["Trans"] = (Convert.ToBoolean(Rows["usr_rights_transport"]) ? true : false);
                        Rows["Inventory"] = (Convert.ToBoolean(Rows["usr_rights_warehouse_inventory"]) ? true : false);
                        Rows["TheBill"] = (Convert.ToBoolean(Rows["usr_rights_bank_accounts"]) ? true : false);
                        Rows["GeneralLedger"] = (Convert.ToBoolean(Rows["usr_rights_general_ledger"]) ? true : false);
                        Rows["IncomeStatement"] = (Convert.ToBoolean(Rows["usr_rights_income_statement"]) ? true : false);
                        Rows["BalanceSheet"] = (Convert.ToBoolean(Rows["usr_rights_balance_sheet"]) ? true : false);
                        Rows["Report_Rep"] = (Convert.ToBoolean(Rows["usr_rights_reports_tep"]) ? true : false);
                        Rows["Scenarios"] = (Convert.ToBoolean(Rows["usr_rights_scenarios"]) ? true : false);
                        Rows["Charts"] = (Convert.ToBoolean(Rows["usr_rights_charts"]) ? true : false);
                        Rows["Build_Templates"] = (Convert.ToBoolean(Rows["usr_rights_templates"]) ? true : false);
                        Rows["Remote"] = (Convert.ToBoolean(Rows["usr_rights_remote"]) ? true : false);
                        Rows["BackupRestore"] = (Convert.ToBoolean(Rows["usr_rights_backup_restore"]) ? true : false);
                        Rows["Settings"] = (Convert.ToBoolean(Rows["usr_rights_settings"]) ? true : false);
                    }
                    // The table keeps both the stored usr_rights_* columns and their mirrored
                    // short columns.
                    usr.USR_CHART_REMOTE_TABLE = temp;
                }
                else
                {
                    // For a user with no stored rights, each company gets a row with every right
                    // set to true. For example, three companies give three rows with all 29 flags
                    // true. These rows carry comp_code, comp_name and comp_id_pk, and none of the
                    // usr_remote_id or usr_rights_* columns.
                    DataTable temp = DAL.DAL_GENERAL.select("SELECT comp_code , comp_name , comp_id_pk FROM company;");
                    foreach (string column in rights_columns)
                        temp.Columns.Add(column, typeof(Boolean));

                    foreach (DataRow Rows in temp.Rows)
                    {
                        Rows["Company"] = true;
                        Rows["Branches"] = true;
                        Rows["Users"] = true;
                        Rows["General"] = true;
                        Rows["Item_types"] = true;
                        Rows["Items"] = true;
                        Rows["Sizes"] = true;
                        Rows["PriceLists"] = true;
                        Rows["GeneralAccounts"] = true;
                        Rows["Flows"] = true;
                        Rows["JournalEntry"] = true;
                        Rows["Transfers"] = true;
                        Rows["Expenses"] = true;
                        Rows["Receipts"] = true;
                        Rows["Invoices"] = true;
                        Rows["PaymentTerms"] = true;
                        Rows["Trans"] = true;
                        Rows["Inventory"] = true;
                        Rows["TheBill"] = true;
                        Rows["GeneralLedger"] = true;
                        Rows["IncomeStatement"] = true;
                        Rows["BalanceSheet"] = true;
                        Rows["Report_Rep"] = true;
                        Rows["Scenarios"] = true;
                        Rows["Charts"] = true;
                        Rows["Build_Templates"] = true;
                        Rows["Remote"] = true;
                        Rows["BackupRestore"] = true;
                        Rows["Settings"] = true;
                    }
                    usr.USR_CHART_REMOTE_TABLE = temp;
                }
                // write last Db query for fake execute to prevent open this connection again
                DAL.DAL_GENERAL.Run_Select_Scalar("select comp_logo from company;");
                // The finally block closes this method's connection before the user reaches the
                // caller.
                return usr;
            }
            catch (MySqlException Error) { throw Error; }
            finally { DbConnection.Close(); }
        }
        /************************************************************************/
        /// GET ALL
        /************************************************************************/
        public static DataTable GetAll()
        {
            DataTable dt_Result = new DataTable();
            MySqlConnection DbConnection; DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Only active users are listed. The columns match the login query, with code and name
            // added.
            String QUERY = "SELECT  usr_id_pk , usr_code , usr_name , usr_hirarchy , usr_layout FROM user WHERE usr_is_active = 1;";
            try
            {
                DbConnection.Open();
                // The adapter uses the connection opened just above, and the finally block closes
                // it after the fill.
                MySqlDataAdapter ADPT = new MySqlDataAdapter(QUERY, DbConnection);
                Int32 Code = ADPT.Fill(dt_Result);
            }
            catch (MySqlException Error) { throw Error; }
            finally { DbConnection.Close(); }
            // An empty table, not null, is returned when there are no active users.
            return dt_Result;
        }
        /************************************************************************/
        /// Filter USER
        /************************************************************************/
        public static DataView DAL_Filter_User(string strFilter, DataTable dt_usr)
        {
            try
            {
                // Builds a view over the given table without querying the database. It keeps
                // current rows whose usr_code contains strFilter anywhere and sorts them by
                // usr_id_pk. For example, "ad" keeps "admin" and "road". An empty filter keeps
                // every row whose code is not null. The handler catches only MySqlException, so
                // errors in the filter expression reach the caller unchanged.
                DataView dvProcessHeaders = new DataView(dt_usr, "usr_code LIKE '%" + strFilter + "%'", "usr_id_pk", DataViewRowState.CurrentRows);
                return dvProcessHeaders;
            }
            catch (MySqlException Error) { throw Error; }
        }
        /************************************************************************/
        /// Update Company Setting as done (Edited) For View [Layout & condition Tab]
        /************************************************************************/
        public static Boolean Update_setting_layout_and_condtion()
        {
            // The result becomes true only after both shared tables have been written and
            // committed.
            Boolean result = false;
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            DbConnection.Open();
            // Chart points and remote rights are saved in one transaction, so a failure in either
            // table leaves both unchanged.
            MySqlTransaction Transaction = DbConnection.BeginTransaction();
            try
            {
                // The rows come from the static DAL_GENERAL.USR_CHART_DETAILS_TABLE, not from a
                // parameter, so that table must be filled before the call.
                foreach (DataRow Rows in DAL.DAL_GENERAL.USR_CHART_DETAILS_TABLE.Rows)
                {
                    string Query = "";
                    // Convert.ToString of a DBNull cell and DBNull.Value.ToString() are both the
                    // empty string, so this test detects a row whose cpoints_id_pk is empty. The
                    // same test is used for cpoints_usr_id_fk and usr_remote_id below.
                    if (Convert.ToString(Rows["cpoints_id_pk"]) == DBNull.Value.ToString()) Query = "INSERT INTO chart_points (cpoints_name, cpoints_in, cpoints_in_retn_code ,cpoints_out , cpoints_out_retn_code , cpoints_usr_id_fk ) "
                                           + "VALUES          (@cpoints_name , @cpoints_in , @cpoints_in_retn_code , @cpoints_out , @cpoints_out_retn_code , @cpoints_usr_id_fk );";
                    else Query = "INSERT INTO chart_points (cpoints_name, cpoints_in, cpoints_in_retn_code ,cpoints_out , cpoints_out_retn_code , cpoints_usr_id_fk ) "
                                           + "VALUES          (@cpoints_name , @cpoints_in , @cpoints_in_retn_code , @cpoints_out , @cpoints_out_retn_code , @cpoints_usr_id_fk );";
                    MySqlCommand DbCommand = new MySqlCommand(Query, DbConnection, Transaction);
                    DbCommand.CommandText = Query;
                    DbCommand.CommandType = CommandType.Text;// Include Parameters
                    MySqlParameter Param_cpoints_name = DbCommand.Parameters.AddWithValue("@cpoints_name", Rows["cpoints_name"]);
                    MySqlParameter Param_cpoints_in = DbCommand.Parameters.AddWithValue("@cpoints_in", Rows["cpoints_in"]);
                    MySqlParameter Param_cpoints_in_retn_code = DbCommand.Parameters.AddWithValue("@cpoints_in_retn_code", Rows["cpoints_in_retn_code"]);
                    MySqlParameter Param_cpoints_out = DbCommand.Parameters.AddWithValue("@cpoints_out", Rows["cpoints_out"]);
                    MySqlParameter Param_cpoints_out_retn_code = DbCommand.Parameters.AddWithValue("@cpoints_out_retn_code", Rows["cpoints_out_retn_code"]);
                    // A point with no owner is stored with user id 0.
                    if (Convert.ToString(Rows["cpoints_usr_id_fk"]) == DBNull.Value.ToString())
                    {
                        MySqlParameter Param_cpoints_usr_id_fk = DbCommand.Parameters.AddWithValue("@cpoints_usr_id_fk", 0);
                    }
                    else
                    {
                        MySqlParameter Param_cpoints_usr_id_fk = DbCommand.Parameters.AddWithValue("@cpoints_usr_id_fk", Rows["cpoints_usr_id_fk"]);
                    }
                    MySqlParameter Param_control_id = DbCommand.Parameters.AddWithValue("?_control_id", DAL.DAL_GENERAL.Entered_user.usr_id);
                    int Code = DbCommand.ExecuteNonQuery();
                }
                // The rights rows come from the static DAL_GENERAL.USR_CHART_REMOTE_TABLE. Each
                // row is either inserted or updated, depending on its usr_remote_id.
                foreach (DataRow Rows in DAL.DAL_GENERAL.USR_CHART_REMOTE_TABLE.Rows)
                {
                    string Query = "";
                    // A row with an empty usr_remote_id is inserted as new, while a row with an id
                    // is updated in place. For example, usr_remote_id 12 produces an UPDATE ending
                    // in WHERE usr_remote_id = 12.
                    if (Convert.ToString(Rows["usr_remote_id"]) == DBNull.Value.ToString()) Query = "INSERT INTO usr_remote_access (usr_offer_fk, usr_id_fk, usr_rights_company, usr_rights_branches, usr_rights_users, usr_rights_general, usr_rights_item_types, usr_rights_items, usr_rights_sizes , usr_rights_price_list , usr_rights_general_accounts , usr_rights_flows , usr_rights_journal_entry, usr_rights_transfers , usr_rights_expenses  ,usr_rights_receipts , usr_rights_invoices , usr_rights_payment_terms , usr_rights_transport, usr_rights_warehouse_inventory , usr_rights_bank_accounts , usr_rights_general_ledger , usr_rights_income_statement , usr_rights_balance_sheet , usr_rights_reports_tep , usr_rights_scenarios , usr_rights_charts , usr_rights_templates , usr_rights_remote , usr_rights_backup_restore , usr_rights_settings )"
                                           + "VALUES ( @usr_offer_fk , @usr_id_fk , @usr_rights_company , @usr_rights_branches , @usr_rights_users , @usr_rights_general , @usr_rights_item_types , @usr_rights_items , @usr_rights_sizes , @usr_rights_price_list , @usr_rights_general_accounts , @usr_rights_flows , @usr_rights_journal_entry , @usr_rights_transfers , @usr_rights_expenses , @usr_rights_receipts , @usr_rights_invoices , @usr_rights_payment_terms , @usr_rights_transport , @usr_rights_warehouse_inventory , @usr_rights_bank_accounts , @usr_rights_general_ledger , @usr_rights_income_statement , @usr_rights_balance_sheet , @usr_rights_reports_tep , @usr_rights_scenarios , @usr_rights_charts , @usr_rights_templates , @usr_rights_remote , @usr_rights_backup_restore , @usr_rights_settings  );";
                    else Query = "UPDATE usr_remote_access SET usr_offer_fk = @usr_offer_fk , usr_id_fk = @usr_id_fk , usr_rights_company = @usr_rights_company , usr_rights_branches = @usr_rights_branches , usr_rights_users = @usr_rights_users , usr_rights_general = @usr_rights_general , usr_rights_item_types = @usr_rights_item_types , usr_rights_items = @usr_rights_items , usr_rights_sizes = @usr_rights_sizes , usr_rights_price_list = @usr_rights_price_list ,usr_rights_general_accounts = @usr_rights_general_accounts , usr_rights_flows = @usr_rights_flows , usr_rights_journal_entry = @usr_rights_journal_entry , usr_rights_transfers = @usr_rights_transfers , usr_rights_expenses = @usr_rights_expenses , usr_rights_receipts = @usr_rights_receipts , usr_rights_invoices = @usr_rights_invoices , usr_rights_payment_terms = @usr_rights_payment_terms , usr_rights_transport = @usr_rights_transport , usr_rights_warehouse_inventory = @usr_rights_warehouse_inventory , usr_rights_bank_accounts = @usr_rights_bank_accounts , usr_rights_general_ledger = @usr_rights_general_ledger , usr_rights_income_statement = @usr_rights_income_statement , usr_rights_balance_sheet = @usr_rights_balance_sheet , usr_rights_reports_tep = @usr_rights_reports_tep , usr_rights_scenarios = @usr_rights_scenarios , usr_rights_charts = @usr_rights_charts , usr_rights_templates = @usr_rights_templates , usr_rights_remote = @usr_rights_remote , usr_rights_backup_restore = @usr_rights_backup_restore , usr_rights_settings = @usr_rights_settings  WHERE usr_remote_id = " + Rows["usr_remote_id"] + ";";
                    MySqlCommand DbCommand = new MySqlCommand(Query, DbConnection, Transaction);
                    DbCommand.CommandText = Query;
                    DbCommand.CommandType = CommandType.Text;// Include Parameters
                    // Every row must have usr_offer_fk, usr_id_fk and all 29 usr_rights_* columns.
                    // A row missing any of them makes the indexer throw ArgumentException, which
                    // the MySqlException handler does not catch.
                    MySqlParameter Param_usr_offer_fk = DbCommand.Parameters.AddWithValue("@usr_offer_fk", Rows["usr_offer_fk"]);
                    MySqlParameter Param_usr_id_fk = DbCommand.Parameters.AddWithValue("@usr_id_fk", Rows["usr_id_fk"]);
                    MySqlParameter Param_usr_rights_company = DbCommand.Parameters.AddWithValue("@usr_rights_company", Rows["usr_rights_company"]);
                    MySqlParameter Param_usr_rights_branches = DbCommand.Parameters.AddWithValue("@usr_rights_branches", Rows["usr_rights_branches"]);
                    MySqlParameter Param_usr_rights_users = DbCommand.Parameters.AddWithValue("@usr_rights_users", Rows["usr_rights_users"]);
                    MySqlParameter Param_usr_rights_general = DbCommand.Parameters.AddWithValue("@usr_rights_general", Rows["usr_rights_general"]);
                    MySqlParameter Param_usr_rights_item_types = DbCommand.Parameters.AddWithValue("@usr_rights_item_types", Rows["usr_rights_item_types"]);
                    MySqlParameter Param_usr_rights_items = DbCommand.Parameters.AddWithValue("@usr_rights_items", Rows["usr_rights_items"]);
                    MySqlParameter Param_usr_rights_sizes = DbCommand.Parameters.AddWithValue("@usr_rights_sizes", Rows["usr_rights_sizes"]);
                    MySqlParameter Param_usr_rights_price_list = DbCommand.Parameters.AddWithValue("@usr_rights_price_list", Rows["usr_rights_price_list"]);
                    MySqlParameter Param_usr_rights_general_accounts = DbCommand.Parameters.AddWithValue("@usr_rights_general_accounts", Rows["usr_rights_general_accounts"]);
                    MySqlParameter Param_usr_rights_flows = DbCommand.Parameters.AddWithValue("@usr_rights_flows", Rows["usr_rights_flows"]);
                    MySqlParameter Param_usr_rights_journal_entry = DbCommand.Parameters.AddWithValue("@usr_rights_journal_entry", Rows["usr_rights_journal_entry"]);
                    MySqlParameter Param_usr_rights_transfers = DbCommand.Parameters.AddWithValue("@usr_rights_transfers", Rows["usr_rights_transfers"]);
                    MySqlParameter Param_usr_rights_expenses = DbCommand.Parameters.AddWithValue("@usr_rights_expenses", Rows["usr_rights_expenses"]);
                    MySqlParameter Param_usr_rights_receipts = DbCommand.Parameters.AddWithValue("@usr_rights_receipts", Rows["usr_rights_receipts"]);
                    MySqlParameter Param_usr_rights_invoices = DbCommand.Parameters.AddWithValue("@usr_rights_invoices", Rows["usr_rights_invoices"]);
                    MySqlParameter Param_usr_rights_payment_terms = DbCommand.Parameters.AddWithValue("@usr_rights_payment_terms", Rows["usr_rights_payment_terms"]);
                    MySqlParameter Param_usr_rights_trans = DbCommand.Parameters.AddWithValue("@usr_rights_transport", Rows["usr_rights_transport"]);
                    MySqlParameter Param_usr_rights_warehouse_inventory = DbCommand.Parameters.AddWithValue("@usr_rights_warehouse_inventory", Rows["usr_rights_warehouse_inventory"]);
                    MySqlParameter Param_usr_rights_bank_accounts = DbCommand.Parameters.AddWithValue("@usr_rights_bank_accounts", Rows["usr_rights_bank_accounts"]);
                    MySqlParameter Param_usr_rights_general_ledger = DbCommand.Parameters.AddWithValue("@usr_rights_general_ledger", Rows["usr_rights_general_ledger"]);
                    MySqlParameter Param_usr_rights_income_statement = DbCommand.Parameters.AddWithValue("@usr_rights_income_statement", Rows["usr_rights_income_statement"]);
                    MySqlParameter Param_usr_rights_balance_sheet = DbCommand.Parameters.AddWithValue("@usr_rights_balance_sheet", Rows["usr_rights_balance_sheet"]);
                    MySqlParameter Param_usr_rights_reports_tep = DbCommand.Parameters.AddWithValue("@usr_rights_reports_tep", Rows["usr_rights_reports_tep"]);
                    MySqlParameter Param_usr_rights_scenarios = DbCommand.Parameters.AddWithValue("@usr_rights_scenarios", Rows["usr_rights_scenarios"]);
                    MySqlParameter Param_usr_rights_charts = DbCommand.Parameters.AddWithValue("@usr_rights_charts", Rows["usr_rights_charts"]);
                    MySqlParameter Param_usr_rights_templates = DbCommand.Parameters.AddWithValue("@usr_rights_templates", Rows["usr_rights_templates"]);
                    MySqlParameter Param_usr_rights_remote = DbCommand.Parameters.AddWithValue("@usr_rights_remote", Rows["usr_rights_remote"]);
                    MySqlParameter Param_usr_rights_backup_restore = DbCommand.Parameters.AddWithValue("@usr_rights_backup_restore", Rows["usr_rights_backup_restore"]);
                    MySqlParameter Param_usr_rights_settings = DbCommand.Parameters.AddWithValue("@usr_rights_settings", Rows["usr_rights_settings"]);
                    int Code = DbCommand.ExecuteNonQuery();
                }
                // The commit makes the chart point inserts and the rights inserts and updates
                // visible together.
                Transaction.Commit();
                result = true;
            }
            catch (MySqlException)
            {
                // Any database error undoes every row written so far in both loops, and the method
                // returns false.
                Transaction.Rollback();
                DbConnection.Close();
                result = false;
            }
            // This close covers the normal path and the handled MySqlException path.
            DbConnection.Close();
            return result;
        }
    }
}
