/*
 * Stores and reads transport records and their detail rows in MySQL, using the connection string
 * held in DAL.DAL_GENERAL. Add, update and delete each open their own connection and run all their
 * statements in one transaction, so a MySqlException rolls back the whole set and is reported
 * through the return value. Add and update write details by calling the TRANSPORT_DETAIL_ADD
 * procedure once per row of the model's DT_DETAILS table. Update replaces the detail set: it
 * deletes every detail of the transport, updates the master, then inserts the details again.
 * Numbering and the duplicate-number check are separate calls that the caller makes before saving.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using MODEL;

namespace DAL_MYSQL
{
    /// <summary>
    /// Holds only static members, so callers use the class directly and never need an instance.
    /// </summary>
    public class DAL_TRANSPORT
    {
        public DAL_TRANSPORT()
        {
        }

        /// <summary>
        /// Runs the TRANSPORT_NEW_NO stored procedure and returns the first column of its first row
        /// as an int. If the procedure returns no row, ExecuteScalar gives null, and the ToString
        /// call throws before any conversion.
        /// </summary>
        public static int TRANSPORT_NEW_NO()
        {
            MySqlCommand DbCommand = new MySqlCommand();
            int Result = 0;
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The command is bound to the connection before the connection is opened. Opening
            // happens inside the try, so the finally block also closes the connection when Open
            // itself fails.
            DbCommand.Connection = DbConnection;
            DbCommand.CommandType = CommandType.StoredProcedure;
            String QUERY = "TRANSPORT_NEW_NO";
            DbCommand.CommandText = QUERY;
            try
            {
                DbConnection.Open();
                // The value is converted through its string form, so a numeric result and a
                // numeric string both convert. A non-numeric string throws FormatException, which
                // is passed on to the caller after the connection closes.
                Result = Convert.ToInt32(DbCommand.ExecuteScalar().ToString());
                return Result;
            }
            catch (Exception exp) { throw exp; }
            finally { DbConnection.Close(); }
        }
        /************************************************************************/
        /// CHECK BOLL NO VALIDITY
        /************************************************************************/
        public static Boolean CHECK_BILL_NO_EXIT(int TRS_NO , int TRS_ID_PK)
        {
            // Counts transports that have the same number but a different primary key. Passing the
            // edited record's own id keeps the record from matching itself. For example, with
            // TRS_NO 15 and TRS_ID_PK 7, a row with number 15 and id 9 gives a count of 1, so the
            // method returns true. An id that matches no row makes the check cover every
            // transport.
            string query = "SELECT COUNT(*) FROM transport WHERE TRS_NO = " + TRS_NO + " AND TRS_ID_PK <> " + TRS_ID_PK + ";";
            // COUNT(*) always returns exactly one row, so Rows[0][0] exists even when nothing
            // matches. Any count above zero means the number is already in use.
            return (Convert.ToInt32(DAL.DAL_GENERAL.select(query).Rows[0][0]) > 0 ? true : false);
        }
        /************************************************************************/
        /// ADD
        /************************************************************************/
        public static int TRANSPORT_ADD(TRANSPORT TRS)
        {
            int result = 0;
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The connection is opened before the try block, so a failure to connect reaches the
            // caller directly rather than being turned into the error code.
            DbConnection.Open();
            // The master insert and every detail insert share this transaction, so a failure on
            // any detail row leaves no part of the transport stored.
            MySqlTransaction Transaction = DbConnection.BeginTransaction();
            try
            {
                String QUERY = "TRANSPORT_ADD";
                MySqlCommand DbCommand = new MySqlCommand(QUERY, DbConnection, Transaction);
                DbCommand.CommandType = CommandType.StoredProcedure;
                // The parameter names must match the TRANSPORT_ADD procedure's own parameter
                // names. Only this insert sends TRS_USER; the update procedure is not given it.
                MySqlParameter Param_TRS_cmpny_id_fk = DbCommand.Parameters.AddWithValue("?_TRS_cmpny_id_fk", TRS.CMPNY_ID_FK);// ?_TRS_cmpny_id_fk
                MySqlParameter Param_TRS_flow = DbCommand.Parameters.AddWithValue("?_TRS_flow", TRS.TRS_FLOW);
                MySqlParameter Param_TRS_notes = DbCommand.Parameters.AddWithValue("?_TRS_notes", TRS.TRS_NOTE);            
                MySqlParameter Param_TRS_user = DbCommand.Parameters.AddWithValue("?_TRS_user", TRS.TRS_USER);
                // The new master id is used as the foreign key for every detail row below, and it
                // is also the method's result on success.
                result = Convert.ToInt32( DbCommand.ExecuteScalar() ) ;// this will return the returned id from the procedure

                // DT_DETAILS must contain the TRSD_* columns read below. A missing column makes
                // the row indexer throw ArgumentException, which the MySqlException handler does
                // not catch, so it reaches the caller without a commit.
                foreach (DataRow Rows in TRS.DT_DETAILS.Rows)
                {
                    String QUERY_DETAIL = "TRANSPORT_DETAIL_ADD";
                    MySqlCommand DbCommand_DETAIL = new MySqlCommand(QUERY_DETAIL, DbConnection, Transaction);
                    DbCommand_DETAIL.CommandType = CommandType.StoredProcedure;
                    MySqlParameter Param_TRSD_grweh_id_fk = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_grweh_id_fk", Rows["TRSD_grweh_id_fk"]);// ?_TRSD_grweh_id_fk
                    // Every detail row takes the id that the master insert just returned, not any
                    // value stored in the row.
                    MySqlParameter Param_TRSD_trs_id_fk = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_trs_id_fk", result);
                    MySqlParameter Param_TRSD_truck = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_truck", Rows["TRSD_truck"]);
                    MySqlParameter Param_TRSD_trailer = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_trailer_id", Rows["TRSD_trailer_id"]);
                    MySqlParameter Param_TRSD_state_id_from = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_state_id_from", Rows["TRSD_state_id_from"]);
                    MySqlParameter Param_TRSD_qty = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_qty", Rows["TRSD_qty"]);
                    MySqlParameter Param_TRSD_flow = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_flow", Rows["TRSD_flow"]);
                    int Code_DETAIL = DbCommand_DETAIL.ExecuteNonQuery();
                }
                // The commit is reached only after every detail row has been inserted.
                Transaction.Commit();
            }
            catch (MySqlException)
            {
                // A database error undoes the master row and all detail rows. The method then
                // returns DAL_GENERAL.WESTATE_GENERAL_ERROR instead of throwing, so callers must
                // compare the returned int against that value.
                Transaction.Rollback();// IF Error Occurs Rollback
                DbConnection.Close();
                result = DAL.DAL_GENERAL.WESTATE_GENERAL_ERROR; // General Error
            }
            finally
            {
                // The finally block closes the connection on success and on every exception path.
                DbConnection.Close();
            }
            return result;
        }
        /************************************************************************/
        /// UPDATE
        /************************************************************************/
        public static Boolean TRANSPORT_UPDATE(TRANSPORT TRS)
        {
            // The result starts as true and becomes false only in the MySqlException handler.
            Boolean result = true ;

            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            DbConnection.Open();
            // The detail delete, the master update and the detail re-insert share this
            // transaction, so a failure part-way through restores the old details.
            MySqlTransaction Transaction = DbConnection.BeginTransaction();//Starts Here
            try
            {
                // Every existing detail of the transport is removed before the re-insert.
                // DT_DETAILS must therefore hold the complete detail set; any row left out of it
                // is lost when the transaction commits.
                string QUERY_DEL = "DELETE FROM transport_details WHERE TRSD_trs_id_fk = " + TRS.TRS_ID + ";";
                MySqlCommand DbCommand_DEL = new MySqlCommand(QUERY_DEL, DbConnection, Transaction);
                DbCommand_DEL.CommandType = CommandType.Text;
                DbCommand_DEL.ExecuteNonQuery();
                //END OF Delete All Details Of Transport
                //BEGIN Update Transport Master

                string QUERY = "TRANSPORT_UPDATE";
                MySqlCommand DbCommand = new MySqlCommand(QUERY, DbConnection, Transaction);
                DbCommand.CommandType = CommandType.StoredProcedure;
                MySqlParameter Param_TRS_cmpny_id_fk = DbCommand.Parameters.AddWithValue("?_TRS_cmpny_id_fk", TRS.CMPNY_ID_FK);// ?_TRS_cmpny_id_fk
                MySqlParameter Param_TRS_flow = DbCommand.Parameters.AddWithValue("?_TRS_flow", TRS.TRS_FLOW);
                MySqlParameter Param_TRS_notes = DbCommand.Parameters.AddWithValue("?_TRS_notes", TRS.TRS_NOTE);
                // The master row to update is chosen by TRS.TRS_ID. The same id becomes the
                // foreign key of the re-inserted details.
                MySqlParameter Param_control_id = DbCommand.Parameters.AddWithValue("?_TRS_id_pk", TRS.TRS_ID);
                int Code = DbCommand.ExecuteNonQuery();
                //END Update Transport Master

                //Add Details Again
                foreach (DataRow Rows in TRS.DT_DETAILS.Rows)
                {
                    // Details are inserted with the same procedure that TRANSPORT_ADD uses, one
                    // call per row of DT_DETAILS.
                    String QUERY_DETAIL = "TRANSPORT_DETAIL_ADD";
                    MySqlCommand DbCommand_DETAIL = new MySqlCommand(QUERY_DETAIL, DbConnection, Transaction);
                    DbCommand_DETAIL.CommandType = CommandType.StoredProcedure;
                    MySqlParameter Param_TRSD_grweh_id_fk = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_grweh_id_fk", Rows["TRSD_grweh_id_fk"]);// ?_TRSD_grweh_id_fk
                    MySqlParameter Param_TRSD_trs_id_fk = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_trs_id_fk", TRS.TRS_ID);
                    MySqlParameter Param_TRSD_truck = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_truck", Rows["TRSD_truck"]);
                    MySqlParameter Param_TRSD_trailer = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_trailer_id", Rows["TRSD_trailer_id"]);
                    MySqlParameter Param_TRSD_state_id_from = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_state_id_from", Rows["TRSD_state_id_from"]);
                    MySqlParameter Param_TRSD_qty = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_qty", Rows["TRSD_qty"]);
                    MySqlParameter Param_TRSD_flow = DbCommand_DETAIL.Parameters.AddWithValue("?_TRSD_flow", Rows["TRSD_flow"]);
                    int Code_DETAIL = DbCommand_DETAIL.ExecuteNonQuery();
                }

                // The commit runs only after the delete, the master update and all detail inserts
                // have succeeded.
                Transaction.Commit();//COMMIT WORK
                result = true;
            }
            catch (MySqlException)
            {
                // On a database error all three steps are undone and the method returns false
                // rather than throwing.
                Transaction.Rollback();// IF Error Occurs Rollback
                DbConnection.Close();
                result = false; // General Error
            }
            // This close runs after a normal finish and after a handled MySqlException.
            DbConnection.Close();
            return result;
        }
        /************************************************************************/
        /// DELETE
        /************************************************************************/
        public static Boolean TRANSPORT_DELETE(int TRS_id_pk)
        {
            Boolean result = true;
            MySqlConnection DbConnection = new MySqlConnection();
            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            DbConnection.Open();
            MySqlTransaction Transaction = DbConnection.BeginTransaction();//Starts Here
            try
            {
                // Detail rows are removed before the master row in the same transaction, so no
                // detail is ever left without its master.
                String QUERY_detail = "DELETE FROM transport_details WHERE TRSD_trs_id_fk = " + TRS_id_pk + ";";
                MySqlCommand DbCommand_detail = new MySqlCommand(QUERY_detail, DbConnection, Transaction);
                DbCommand_detail.CommandType = CommandType.Text;
                int Code_detail = DbCommand_detail.ExecuteNonQuery();

                String QUERY_transport = "DELETE FROM transport WHERE TRS_id_pk = " + TRS_id_pk + ";";
                MySqlCommand DbCommand_transport = new MySqlCommand(QUERY_transport, DbConnection, Transaction);
                DbCommand_transport.CommandType = CommandType.Text;
                int Code_transport = DbCommand_transport.ExecuteNonQuery();

                // Both deletes become visible together. The method still returns true when no row
                // had the given id.
                Transaction.Commit();
            }
            catch (MySqlException)
            {
                // If either delete fails, both are undone and false is returned.
                Transaction.Rollback();// IF Error Occurs Rollback
                DbConnection.Close();
                result = false; // General Error
            }
            DbConnection.Close();
            return result;
        }
        /************************************************************************/
        /// GET BY ID
        /************************************************************************/
        public static TRANSPORT TRANSPORT_GET_BY_ID(int TRS_IS_PK)
        {
            DataTable dt_Result = new DataTable();
            MySqlConnection DbConnection; DbConnection = new MySqlConnection();
            // The returned object always starts with the requested id. That id is replaced only
            // when no master row is found.
            TRANSPORT TRS = new TRANSPORT();
            TRS.TRS_ID = TRS_IS_PK;

            DbConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Reads the master fields of the single transport; only the first returned row is used
            // below.
            String QUERY = "SELECT TRS_cmpny_id_fk , TRS_NO , TRS_DATE , TRS_notes , TRS_flow FROM transport WHERE TRS_id_pk = " + TRS_IS_PK;

            try
            {
                DbConnection.Open();
                MySqlDataAdapter Adapter = new MySqlDataAdapter(QUERY, DbConnection);
                Int32 Code = Adapter.Fill(dt_Result);
                // Each column is converted directly. A NULL in TRS_cmpny_id_fk, TRS_NO or TRS_DATE
                // makes Convert throw InvalidCastException, which passes through uncaught because
                // it is not a MySqlException.
                if (dt_Result.Rows.Count > 0)
                {
                    //Fill The Transport From DB
                    TRS.CMPNY_ID_FK = Convert.ToInt32(dt_Result.Rows[0]["TRS_cmpny_id_fk"]);
                    TRS.TRS_NUMBER = Convert.ToInt32(dt_Result.Rows[0]["TRS_NO"]); ;
                    TRS.TRS_DATE = Convert.ToDateTime(dt_Result.Rows[0]["TRS_DATE"]);
                    // TRS_flow goes through ToString before conversion. A stored 3 therefore
                    // becomes "3" and then 3, while a NULL becomes an empty string and throws
                    // FormatException.
                    TRS.TRS_FLOW = Convert.ToInt32(dt_Result.Rows[0]["TRS_flow"].ToString());
                    TRS.TRS_NOTE = dt_Result.Rows[0]["TRS_notes"].ToString();
                }
                else
                {
                    // Int32.MinValue in TRS_ID signals that no master row exists, so callers test
                    // for it instead of a null result. The detail query below still runs with the
                    // requested id.
                    TRS.TRS_ID= Int32.MinValue;
                }
                ////////////////////////////Set The Time Format
                string time_format_str = "h:mm tt";
                // The pattern defaults to "h:mm tt" and becomes "H:mm tt" when the current
                // settings use TIME_H24. It is placed into the DATE_FORMAT call of the detail
                // query.
                if (DAL.DAL_GENERAL.current_settings.time_format == DAL.DAL_GENERAL.Enumerator_Setting.TIME_H24)
                    time_format_str = "H:mm tt";
                ////////////////////////////Get Transport Details    
                string detail_query = "SELECT  TRSD_flow, TRSD_id_pk, TRSD_trs_id_fk,TRSD_grweh_id_fk , DATE_FORMAT(TRSD_gra_time_in,'" + time_format_str + "') , TRSD_gra_no_non_speak , TRSD_com_id_fk , TRSD_sup_id_fk , TRSD_outdoc_id_fk FROM transport_details LEFT JOIN genral on TRSD_gra_id_fk = gra_id_pk WHERE TRSD_trs_id_fk = " + TRS_IS_PK;
                // The LEFT JOIN keeps detail rows that have no matching genral row; their joined
                // columns come back as NULL. The query runs through DAL_GENERAL.select, not
                // through the connection opened in this method.
                TRS.DT_DETAILS = DAL.DAL_GENERAL.select(detail_query);
            }
            catch (MySqlException Error) { throw Error; }
            finally { DbConnection.Close(); }
            // The object is returned after the finally block has closed the connection. It carries
            // both the master fields and the detail table.
            return TRS;
        }

    }
}
