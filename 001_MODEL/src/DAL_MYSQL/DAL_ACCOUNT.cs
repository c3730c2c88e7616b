/*
 * Reads and writes chart-of-accounts rows in a MySQL ACCOUNT table, along with the per-currency
 * rows in ACC_CUR and the definition rows in ACC_DEF that hang off each account. Every method is
 * static and opens and closes its own connection from DAL_GENERAL.str_connection_string. The write
 * methods run their statements inside one transaction per call. When DAL_GENERAL.is_demo_version
 * is nonzero they return null without touching the database. Before writing, UPDATE and DELETE
 * check for duplicates and references against the in-memory DataTables behind DAL_GENERAL's tbl_*
 * views, not the database, and report the outcome as MODEL.GLOBAL_CONSTS status codes. Reads
 * return either a filled MODEL.ACCOUNT or DataTables whose signed amounts are split into DEBIT and
 * CREDIT text columns.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using MODEL;


namespace DAL_MYSQL
{
    /// <summary>
    /// Stateless holder of static data-access methods; nothing here depends on an instance.
    /// </summary>
    public class DAL_ACCOUNT
    {
        /// <summary>
        /// Sets nothing up: every member is static, so an instance carries no state.
        /// </summary>
        public DAL_ACCOUNT()
        {
        }
        //#########################################################################################
        public static long ACCOUNT_ID_GENERATE(int parent_id)
        {
            // Finds the highest ACC_ID among an account's children, to base the next child id on.
            // For example, if parent 101 has children 10101 and 10102, it returns 10102. A parent
            // with no children but child_count 0 matches its own row and returns its own id.
            // COALESCE turns an empty match into 0.
            MySqlCommand sqlCmd = new MySqlCommand();
            long ACC_ID = 0;
            MySqlConnection sqlConnection = new MySqlConnection();
            sqlConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            sqlCmd.Connection = sqlConnection;
            sqlCmd.CommandType = CommandType.Text;
            // AND binds tighter than OR in SQL, so this reads as PARENT_ID=p OR (child_count=0 AND
            // ACC_ID=p).
            sqlCmd.CommandText = "SELECT COALESCE(max(ACC_ID),0) from account where PARENT_ID=" + parent_id + " OR child_count=0 AND ACC_ID=" + parent_id;
            try
            {
                sqlConnection.Open();
                // ExecuteScalar yields the single aggregate value; COALESCE keeps it from being
                // DBNull, so Convert.ToInt64 always has a number.
                ACC_ID = Convert.ToInt64(sqlCmd.ExecuteScalar());
                return ACC_ID;
            }
            catch (Exception)
            {
                // Any exception, including a failed Open, comes back as 0, the same value as "no
                // rows matched".
                return 0;
            }
            finally
            {
                // Runs after either return above, so the connection is closed on both paths.
                sqlConnection.Close();
            }
        }
        //#########################################################################################
        public static int? ADD(MODEL.ACCOUNT ACC)
        {
            // Demo mode is signalled by null, which callers must tell apart from 0, the failure
            // value below.
            if (DAL.DAL_GENERAL.is_demo_version != 0)
            {
                return null;
            }

            // Stays 0 if the transaction is rolled back, so 0 means nothing was inserted.
            int return_value = 0;
            MySqlConnection SQLConnection = new MySqlConnection();
            SQLConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            // Open happens outside the try, so a connection failure propagates directly and no
            // transaction exists to roll back.
            SQLConnection.Open();
            MySqlTransaction transactionBlock = SQLConnection.BeginTransaction();
            try
            {
                // The header row is inserted first, and its id is then used for the ACC_CUR and
                // ACC_DEF rows on the same transaction.
                String strSQLCommand_ACCOUNT = @"INSERT INTO ACCOUNT (ACC_ID, ACC_NAME, A_E_NAME, PARENT_ID,    O_B,              O_B_TYPE, O_B_DATE,               BALANCE,           ACC_STATUS, DESCRIPTION, USER_ID, TIME) 
                                                              VALUES (@ACC_ID,@ACC_NAME,@A_E_NAME,@PARENT_ID, @O_B,               @O_B_TYPE,@O_B_DATE,              @BALANCE,           @ACC_STATUS,@DESCRIPTION,@USER_ID,@TIME)";
                MySqlCommand sqlCommand_ACCOUNT = new MySqlCommand(strSQLCommand_ACCOUNT, SQLConnection, transactionBlock);
                sqlCommand_ACCOUNT.CommandType = CommandType.Text;
                MySqlParameter PAR_ACC_ID = sqlCommand_ACCOUNT.Parameters.Add("@ACC_ID", MySqlDbType.Int64); PAR_ACC_ID.Value = ACC.ACC_ID;
                // Trims, then cuts to at most 50 characters to fit the VarChar(50) parameter. For
                // example, "  Cash  " becomes "Cash" and a 60-character name keeps its first 50.
                // ACC_NAME and A_E_NAME must be non-null, because Trim on null throws before any
                // statement runs.
                MySqlParameter PAR_ACC_NAME = sqlCommand_ACCOUNT.Parameters.Add("@ACC_NAME", MySqlDbType.VarChar, 50); PAR_ACC_NAME.Value = ACC.ACC_NAME.Trim().Substring(0, Math.Min(ACC.ACC_NAME.Trim().Length, 50));
                sqlCommand_ACCOUNT.Parameters.Add("@A_E_NAME", MySqlDbType.VarChar, 50).Value = ACC.A_E_NAME.Trim().Substring(0, Math.Min(ACC.A_E_NAME.Trim().Length, 50));
                MySqlParameter PAR_CUR_ID = sqlCommand_ACCOUNT.Parameters.Add("@PARENT_ID", MySqlDbType.Int64); PAR_CUR_ID.Value = ACC.PARENT_ID;
                sqlCommand_ACCOUNT.Parameters.Add("@O_B", MySqlDbType.Decimal).Value = ACC.O_B;
                MySqlParameter PAR_RESET_DURATION_TYPE = sqlCommand_ACCOUNT.Parameters.Add("@O_B_TYPE", MySqlDbType.Byte); PAR_RESET_DURATION_TYPE.Value = ACC.O_B_TYPE;
                MySqlParameter PAR_ACC_CAT = sqlCommand_ACCOUNT.Parameters.Add("@O_B_DATE", MySqlDbType.Date); PAR_ACC_CAT.Value = ACC.O_B_DATE;
                sqlCommand_ACCOUNT.Parameters.Add("@BALANCE", MySqlDbType.Decimal).Value = ACC.BALANCE;
                sqlCommand_ACCOUNT.Parameters.Add("@ACC_STATUS", MySqlDbType.Byte).Value = ACC.ACC_STATUS;
                sqlCommand_ACCOUNT.Parameters.Add("@CHILD_COUNT", MySqlDbType.Int32).Value = ACC.CHILD_COUNT;
                MySqlParameter PAR_DESCRIPTION = sqlCommand_ACCOUNT.Parameters.Add("@DESCRIPTION", MySqlDbType.VarChar, 50); PAR_DESCRIPTION.Value = ACC.DESCRIPTION;
                sqlCommand_ACCOUNT.Parameters.Add("@USER_ID", MySqlDbType.Int32).Value = ACC.USER_ID;
                // TIME is stored as text, not as a date type.
                MySqlParameter PAR_TIME = sqlCommand_ACCOUNT.Parameters.Add("@TIME", MySqlDbType.VarChar, 50); PAR_TIME.Value = ACC.TIME;
                // A null BRANCH_ID is sent as DBNull so the column gets SQL NULL rather than
                // failing on a null parameter value.
                if (ACC.BRANCH_ID == null) sqlCommand_ACCOUNT.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = DBNull.Value;
                else sqlCommand_ACCOUNT.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = ACC.BRANCH_ID;

                sqlCommand_ACCOUNT.ExecuteNonQuery();
                // The connection's last inserted id, narrowed to int, becomes both the return
                // value and the ACC_ID written into the child rows below.
                return_value = (int)sqlCommand_ACCOUNT.LastInsertedId;
                //#############################################################################################
                foreach (DataRow DR_CUR_AMOUNT in ACC.TBL_CUR_AMOUNT.Rows)
                {
                    // Adds one ACC_CUR row per row of TBL_CUR_AMOUNT, each starting at amount 0
                    // whatever AMOUNT the source row holds. Every row needs a CUR_ID column, and
                    // an empty table adds no currency rows.
                    string strSQLCommand_ACC_CUR = @"INSERT INTO ACC_CUR (ACC_ID, CUR_ID, AMOUNT) 
                                                                  VALUES (" + return_value + @", " + DR_CUR_AMOUNT["CUR_ID"].ToString() + ", 0)";

                    MySqlCommand sqlCommand_ACC_CUR = new MySqlCommand(strSQLCommand_ACC_CUR, SQLConnection, transactionBlock);
                    sqlCommand_ACC_CUR.CommandType = CommandType.Text;
                    sqlCommand_ACC_CUR.ExecuteNonQuery();
                }
                //#############################################################################################
                if (ACC.PARENT_ID == 0)
                {
                    // Only top-level accounts (PARENT_ID 0) get ACC_DEF rows, one per entry in
                    // TBL_ACCOUNT_DEFINES with NORMAL, SPECIAL and REQUIRED all 0.
                    // TBL_ACCOUNT_DEFINES is only read in this branch.
                    foreach (DataRow DR_ACCOUNT_DEFINES in ACC.TBL_ACCOUNT_DEFINES.Rows)
                    {
                        string strSQLCommand_ACC_ID = @"INSERT INTO ACC_DEF (ACC_ID, DAT_DEF_ID, NORMAL, SPECIAL, REQUIRED)
                                                                     VALUES (" + return_value + ", " + DR_ACCOUNT_DEFINES["DAT_DEF_ID"] + @", 0, 0, 0)";

                        MySqlCommand sqlCommand_ACC_ID = new MySqlCommand(strSQLCommand_ACC_ID, SQLConnection, transactionBlock);
                        sqlCommand_ACC_ID.CommandType = CommandType.Text;
                        sqlCommand_ACC_ID.ExecuteNonQuery();
                    }
                }
                //#############################################################################################
                transactionBlock.Commit();
            }
            catch (MySqlException SqlEX)
            {
                // Undoes the header and all child inserts together. MySQL error 1451 (row still
                // referenced by a foreign key) is absorbed and reported as 0; every other
                // MySqlException is rethrown after rollback.
                transactionBlock.Rollback();
                return_value = 0;

                if (SqlEX.Number != 1451) throw SqlEX;
            }
            finally
            {
                // Runs on success, on the absorbed error and when an exception is rethrown.
                SQLConnection.Close();
            }

            // The new id on success, 0 after an absorbed 1451 error.
            return return_value;
        }
        public static int? UPDATE(MODEL.ACCOUNT ACC)
        {
            // Demo mode returns null and runs no checks or statements.
            if (DAL.DAL_GENERAL.is_demo_version != 0)
            {
                return null;
            }

            // Stays SQL_VALID unless a pre-check below returns early or the transaction fails. The
            // pre-checks pick their path by comparing PARENT_ID with the ACCOUNT_TYPE_* constants.
            int return_value = MODEL.GLOBAL_CONSTS.SQL_VALID;
            //#########################################################################################
            if (MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_MENU == ACC.PARENT_ID || MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_MAIN == ACC.PARENT_ID)
            {
                //update duplicated codes
                if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_VS_EXPENSE.Table, "ACC_ID<>" + ACC.ACC_ID + " AND ACC_CODE='" + ACC.ACC_CODE + "'", "", DataViewRowState.CurrentRows).Count > 0)
                {
                    // SQL_DUPLICATED when any other account id in the in-memory expense table
                    // already carries this ACC_CODE. The account's own row is excluded by
                    // ACC_ID<>.
                    return MODEL.GLOBAL_CONSTS.SQL_DUPLICATED;
                }
                //##########################
                string strFilter = "ACC1_CODE='" + ACC.ACC_CODE + "'";
                // Builds "ACC1_CODE='c' OR ... OR ACC5_CODE='c'", so the code counts as in use if
                // it sits in any of the five code columns.
                strFilter = strFilter + " OR ACC2_CODE='" + ACC.ACC_CODE + "'";
                strFilter = strFilter + " OR ACC3_CODE='" + ACC.ACC_CODE + "'";
                strFilter = strFilter + " OR ACC4_CODE='" + ACC.ACC_CODE + "'";
                strFilter = strFilter + " OR ACC5_CODE='" + ACC.ACC_CODE + "'";

                // For menu and main accounts, a code found in the cost-link table stops the update
                // with SQL_RERENCED before any connection is opened.
                if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_ACC_ACC_COST_GET_ALL.Table, strFilter, "", DataViewRowState.CurrentRows).Count > 0)
                {
                    return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                }
            }

            // Normal accounts get only the duplicate-code check, not the reference check.
            if (MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_NORMAL == ACC.PARENT_ID)
            {
                //update duplicated codes
                if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_VS_EXPENSE.Table, "ACC_ID<>" + ACC.ACC_ID + " AND ACC_CODE='" + ACC.ACC_CODE + "'", "", DataViewRowState.CurrentRows).Count > 0)
                {
                    return MODEL.GLOBAL_CONSTS.SQL_DUPLICATED;
                }
            }
            //#########################################################################################
            MySqlConnection SQLConnection = new MySqlConnection();
            // Reached only after every pre-check passed; no database work is done before this
            // point.
            SQLConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            // Opened outside the try, so an Open failure propagates without a transaction.
            SQLConnection.Open();
            // The row update, the descendant renumbering, the ENT_ACC_CODE refresh and the
            // currency amounts all commit or roll back together.
            MySqlTransaction transactionBlock = SQLConnection.BeginTransaction();
            try
            {
                // Matches on the old ACC_ID and may move the row to ACC_ID_NEW. It always resets
                // CHILD_COUNT to 0. Names are trimmed and cut to 50 characters as in ADD.
                String strSQLCommand_PAR = @"UPDATE ACCOUNT SET ACC_ID=@ACC_ID_NEW,ACC_NAME=@ACC_NAME,A_E_NAME=@A_E_NAME,CHILD_COUNT=0,TIME=@TIME, O_B=@O_B, O_B_DATE=@O_B_DATE, BALANCE=@BALANCE, ACC_STATUS=@ACC_STATUS, ACC_CODE=@ACC_CODE, ACC_TYPE=@ACC_TYPE, ACC_CAT=@ACC_CAT, USER_ID=@USER_ID, BRANCH_ID=@BRANCH_ID, DESCRIPTION=@DESCRIPTION
                                                                                  WHERE ACC_ID =@ACC_ID ";
                MySqlCommand sqlCommand_PAR = new MySqlCommand(strSQLCommand_PAR, SQLConnection, transactionBlock);
                sqlCommand_PAR.CommandType = CommandType.Text;
                sqlCommand_PAR.Parameters.Add("@ACC_ID", MySqlDbType.Int32).Value = ACC.ACC_ID;
                sqlCommand_PAR.Parameters.Add("@ACC_NAME", MySqlDbType.VarChar, 50).Value = ACC.ACC_NAME.Trim().Substring(0, Math.Min(ACC.ACC_NAME.Trim().Length, 50));
                sqlCommand_PAR.Parameters.Add("@A_E_NAME", MySqlDbType.VarChar, 50).Value = ACC.A_E_NAME.Trim().Substring(0, Math.Min(ACC.A_E_NAME.Trim().Length, 50));
                sqlCommand_PAR.Parameters.Add("@O_B", MySqlDbType.Decimal).Value = ACC.O_B;
                sqlCommand_PAR.Parameters.Add("@O_B_TYPE", MySqlDbType.Byte).Value = ACC.O_B_TYPE;
                sqlCommand_PAR.Parameters.Add("@O_B_DATE", MySqlDbType.Date).Value = ACC.O_B_DATE;
                sqlCommand_PAR.Parameters.Add("@BALANCE", MySqlDbType.Decimal).Value = ACC.BALANCE;
                sqlCommand_PAR.Parameters.Add("@ACC_STATUS", MySqlDbType.Byte).Value = ACC.ACC_STATUS;
                if (ACC.BRANCH_ID == null) sqlCommand_PAR.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = DBNull.Value;
                else sqlCommand_PAR.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = ACC.BRANCH_ID;
                sqlCommand_PAR.Parameters.Add("@USER_ID", MySqlDbType.Int32).Value = ACC.USER_ID;
                sqlCommand_PAR.Parameters.Add("@ACC_CODE", MySqlDbType.VarChar).Value = ACC.ACC_CODE;
                sqlCommand_PAR.Parameters.Add("@ACC_TYPE", MySqlDbType.Byte).Value = ACC.ACC_TYPE;
                sqlCommand_PAR.Parameters.Add("@ACC_CAT", MySqlDbType.Byte).Value = ACC.ACC_CAT;
                sqlCommand_PAR.Parameters.Add("@ACC_ID_NEW", MySqlDbType.Int32).Value = ACC.ACC_ID_NEW;
                sqlCommand_PAR.Parameters.Add("@DESCRIPTION", MySqlDbType.VarChar, 50).Value = ACC.DESCRIPTION;
                sqlCommand_PAR.Parameters.Add("@TIME", MySqlDbType.VarChar, 50).Value = ACC.TIME;
                sqlCommand_PAR.ExecuteNonQuery();

                //#############################################################################################
                string strSQLCommand_CHILD = @"UPDATE ACCOUNT SET ACC_ID=CONCAT('" + ACC.ACC_ID_NEW + "', SUBSTRING(ACC_ID, LENGTH('" + ACC.ACC_ID + @"') + 1)),TIME=@TIME, BALANCE=@BALANCE, BRANCH_ID= @BRANCH_ID, USER_ID=@USER_ID
                                                                                  WHERE ACC_ID<> '" + ACC.ACC_ID + "' AND PARENT_ID<> '" + ACC.ACC_ID + "' AND ACC_ID LIKE '" + ACC.ACC_ID + "%'";
                // Renumbers deeper descendants whose id text begins with the old id by swapping
                // that prefix for the new one. For example, old 101 and new 105 turn 1010102 into
                // '105' plus SUBSTRING('1010102', 4) = '0102', giving 1050102. The account itself
                // is excluded, and so are rows whose PARENT_ID is the old id. Matched rows also
                // take this account's TIME, BALANCE, BRANCH_ID and USER_ID.
                MySqlCommand sqlCommand_CHILD = new MySqlCommand(strSQLCommand_CHILD, SQLConnection, transactionBlock);
                sqlCommand_CHILD.CommandType = CommandType.Text;
                sqlCommand_CHILD.Parameters.Add("@BALANCE", MySqlDbType.Decimal).Value = ACC.BALANCE;
                if (ACC.BRANCH_ID == null) sqlCommand_CHILD.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = DBNull.Value;
                else sqlCommand_CHILD.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = ACC.BRANCH_ID;
                sqlCommand_CHILD.Parameters.Add("@USER_ID", MySqlDbType.Int32).Value = ACC.USER_ID;
                sqlCommand_CHILD.Parameters.Add("@TIME", MySqlDbType.VarChar, 50).Value = ACC.TIME;

                // Runs after the header update, so the header no longer carries the old id and
                // cannot match the prefix here.
                sqlCommand_CHILD.ExecuteNonQuery();

                //#############################################################################################
                String strSQLCommand_ENT = @"UPDATE ACCOUNT SET ENT_ACC_CODE = (SELECT CONCAT(ACC_CODE, '_', ACC_ID) AS ENT_ACC_CODE FROM (SELECT * FROM ACCOUNT) AS A WHERE a.ACC_ID='" + ACC.ACC_ID_NEW + @"'), 
TIME=@TIME, BALANCE=@BALANCE, BRANCH_ID= @BRANCH_ID, USER_ID=@USER_ID
                              WHERE LENGTH(ACC_CODE)>0 AND PARENT_ID=101 AND ACC_ID LIKE '" + ACC.ACC_ID_NEW + "%'";
                // For rows under the new id prefix with PARENT_ID 101 and a non-empty ACC_CODE,
                // sets ENT_ACC_CODE to the renamed account's ACC_CODE, an underscore, then its
                // ACC_ID. For example, code C7 with new id 105 gives C7_105. The subquery reads
                // from a derived copy, (SELECT * FROM ACCOUNT), because MySQL does not allow a
                // subquery on the table being updated. It must run after the header update, or
                // ACC_ID_NEW would find no row.
                MySqlCommand sqlCommand_ENT = new MySqlCommand(strSQLCommand_ENT, SQLConnection, transactionBlock);
                sqlCommand_ENT.CommandType = CommandType.Text;
                sqlCommand_ENT.Parameters.Add("@BALANCE", MySqlDbType.Decimal).Value = ACC.BALANCE;
                if (ACC.BRANCH_ID == null) sqlCommand_ENT.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = DBNull.Value;
                else sqlCommand_ENT.Parameters.Add("@BRANCH_ID", MySqlDbType.Int32).Value = ACC.BRANCH_ID;
                sqlCommand_ENT.Parameters.Add("@USER_ID", MySqlDbType.Int32).Value = ACC.USER_ID;
                sqlCommand_ENT.Parameters.Add("@TIME", MySqlDbType.VarChar, 50).Value = ACC.TIME;

                // Matched rows also take this account's TIME, BALANCE, BRANCH_ID and USER_ID, as
                // in the descendant update.
                sqlCommand_ENT.ExecuteNonQuery();
                //#############################################################################################
                foreach (DataRow DR_CUR_AMOUNT in ACC.TBL_CUR_AMOUNT.Rows)
                {
                    // Writes each TBL_CUR_AMOUNT row's AMOUNT into the ACC_CUR row matched by
                    // ACC.ACC_ID and CUR_ID. Both values go into the SQL as their ToString text. A
                    // currency with no existing ACC_CUR row is not created here.
                    string strSQLCommand_DAT = @"UPDATE ACC_CUR SET AMOUNT=" + DR_CUR_AMOUNT["AMOUNT"] + @"
                                                                      WHERE ACC_ID=" + ACC.ACC_ID + @" AND  CUR_ID=" + DR_CUR_AMOUNT["CUR_ID"];

                    MySqlCommand sqlCommand_DAT = new MySqlCommand(strSQLCommand_DAT, SQLConnection, transactionBlock);
                    sqlCommand_DAT.CommandType = CommandType.Text;
                    sqlCommand_DAT.ExecuteNonQuery();
                }
                //#############################################################################################
                return_value = MODEL.GLOBAL_CONSTS.SQL_VALID;
                // Nothing becomes visible to other connections until this commit.
                transactionBlock.Commit();
            }
            catch (MySqlException SqlEX)
            {
                // Rolls back every statement above. A 1451 foreign-key error is returned as
                // SQL_ERROR; any other MySqlException is rethrown.
                transactionBlock.Rollback();
                return_value = MODEL.GLOBAL_CONSTS.SQL_ERROR;
                if (SqlEX.Number != 1451) throw SqlEX;
            }
            finally
            {
                SQLConnection.Close();
            }

            return return_value;
        }
        //#########################################################################################
        public static bool? UPDATE(int acc_id_pk, int PARENT_ID)
        {
            // Moves one account under a new parent. Demo mode returns null.
            if (DAL.DAL_GENERAL.is_demo_version != 0)
            {
                return null;
            }

            // The final value comes from the branch that ends the try block.
            bool return_value = false;
            MySqlConnection SQLConnection = new MySqlConnection();
            SQLConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            SQLConnection.Open();
            MySqlTransaction transactionBlock = SQLConnection.BeginTransaction();
            try
            {
                // Only PARENT_ID changes. ACC_ID, CHILD_COUNT and descendant ids are left as they
                // are.
                string strSQLCommand_1 = @"UPDATE account SET PARENT_ID=@PARENT_ID WHERE ACC_ID=" + acc_id_pk;
                MySqlCommand sqlCommand_1 = new MySqlCommand(strSQLCommand_1, SQLConnection, transactionBlock);
                sqlCommand_1.CommandType = CommandType.Text;
                MySqlParameter PAR_ACC_ID = sqlCommand_1.Parameters.Add("@acc_id_pk", MySqlDbType.Int64); PAR_ACC_ID.Value = acc_id_pk;
                MySqlParameter PAR_PARENT_ID = sqlCommand_1.Parameters.Add("@PARENT_ID", MySqlDbType.Int64); PAR_PARENT_ID.Value = PARENT_ID;
                // The affected-row count is not checked, so true means the statement ran, even if
                // no row had this ACC_ID.
                int noUse1 = sqlCommand_1.ExecuteNonQuery();
                transactionBlock.Commit();
                return_value = true;
            }
            catch (MySqlException SqlEX)
            {
                transactionBlock.Rollback();
                return_value = false;
                // A 1451 error returns false after rollback; other MySqlExceptions propagate.
                if (SqlEX.Number != 1451) throw SqlEX;
            }
            finally
            {
                SQLConnection.Close();
            }

            return return_value;
        }
        //#########################################################################################
        public static int? DELETE(MODEL.ACCOUNT ACC)
        {
            // Demo mode returns null before any check runs.
            if (DAL.DAL_GENERAL.is_demo_version != 0)
            {
                return null;
            }

            // First check: if any account in the in-memory list whose ACC_ID text starts with this
            // id has a nonzero CUR_AMOUNT, the method returns SQL_NOTEMPTY. For id 101 that covers
            // 101 itself and descendants such as 10101. The remaining checks depend on how
            // PARENT_ID compares with the ACCOUNT_TYPE_* constants; for any other value only this
            // balance check applies.
            int return_value = MODEL.GLOBAL_CONSTS.SQL_VALID;
            //#########################################################################################
            if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_GET_ALL.Table, "ACC_ID LIKE '" + ACC.ACC_ID + "%' AND CUR_AMOUNT<>0", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_NOTEMPTY;
            //#########################################################################################
            if (MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_MENU == ACC.PARENT_ID || MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_MAIN == ACC.PARENT_ID)
            {
                // SQL_RERENCED if any in-memory bill row names this account in any of its three
                // account columns or four cost-link columns.
                if (new DataView(DAL.DAL_GENERAL.tbl_BILL.Table, "ACCOUNT_ACC_ID='" + ACC.ACC_ID + "' OR ACCOUNT_ACC_ID_2='" + ACC.ACC_ID + "' OR ACCOUNT_ACC_ID_3='" + ACC.ACC_ID + "' OR ACC_ACC_COST_REL_ACC_ID='" + ACC.ACC_ID + "'" + " OR ACC_ACC_COST_REL_ACC_ID_2='" + ACC.ACC_ID + "'" + "OR ACC_ACC_COST_REL_ACC_ID_3='" + ACC.ACC_ID + "'" + "OR ACC_ACC_COST_REL_ACC_ID_4='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0)
                {
                    return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                }
                //##########################
                string strFilter = "ACC1_ID='" + ACC.ACC_ID + "'";
                // Any of the five cost-link account columns holding this id also blocks the
                // delete.
                strFilter = strFilter + " OR ACC2_ID='" + ACC.ACC_ID + "'";
                strFilter = strFilter + " OR ACC3_ID='" + ACC.ACC_ID + "'";
                strFilter = strFilter + " OR ACC4_ID='" + ACC.ACC_ID + "'";
                strFilter = strFilter + " OR ACC5_ID='" + ACC.ACC_ID + "'";

                // Checked against the in-memory cost-link table, so no database query is made.
                if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_ACC_ACC_COST_GET_ALL.Table, strFilter, "", DataViewRowState.CurrentRows).Count > 0)
                {
                    return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                }

                // For menu and main accounts, any balance-sync, ACC_DEF or ACC_CUR row for this id
                // also blocks the delete. An account with even one currency row therefore stops
                // here.
                if (new DataView(DAL.DAL_GENERAL.tbl_BALANCE_SYNC.Table, "ACC_ID='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                if (new DataView(DAL.DAL_GENERAL.tbl_ACC_DEF.Table, "ACC_ID='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                if (new DataView(DAL.DAL_GENERAL.tbl_ACC_CUR.Table, "ACC_ID='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
            }
            //#########################################################################################
            if (MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_NORMAL == ACC.PARENT_ID)
            {
                // Normal accounts are blocked by date-action, balance-sync or ACC_CUR rows, but
                // not by bill or cost-link references.
                if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_DATE_ACTION_GET_ALL.Table, "ACC_ID='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                if (new DataView(DAL.DAL_GENERAL.tbl_BALANCE_SYNC.Table, "ACC_ID='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
                if (new DataView(DAL.DAL_GENERAL.tbl_ACC_CUR.Table, "ACC_ID='" + ACC.ACC_ID + "'", "", DataViewRowState.CurrentRows).Count > 0) return MODEL.GLOBAL_CONSTS.SQL_RERENCED;
            }

            //#########################################################################################
            MySqlConnection SQLConnection = new MySqlConnection();
            SQLConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Reached only when every applicable check passed.
            SQLConnection.Open();
            MySqlTransaction transactionBlock = SQLConnection.BeginTransaction();
            try
            {
                // ACC_CUR and ACC_DEF rows are removed before the ACCOUNT row, inside one
                // transaction, so rows pointing at the account are gone before it is and a failure
                // leaves all three tables unchanged.
                String strSQLCommand_ACC_CUR = @"DELETE FROM ACC_CUR WHERE ACC_ID ='" + ACC.ACC_ID + @"'";
                MySqlCommand sqlCommand_ACC_CUR = new MySqlCommand(strSQLCommand_ACC_CUR, SQLConnection, transactionBlock);
                sqlCommand_ACC_CUR.CommandType = CommandType.Text;
                // Affected counts are ignored; deleting zero rows still counts as success.
                int noUse = sqlCommand_ACC_CUR.ExecuteNonQuery();

                String strSQLCommand_ACC_DEF = @"DELETE FROM ACC_DEF WHERE ACC_ID ='" + ACC.ACC_ID + @"'";
                MySqlCommand sqlCommand_ACC_DEF = new MySqlCommand(strSQLCommand_ACC_DEF, SQLConnection, transactionBlock);
                sqlCommand_ACC_DEF.CommandType = CommandType.Text;
                sqlCommand_ACC_DEF.ExecuteNonQuery();

                String strSQLCommand_ACCOUNT = @"DELETE FROM ACCOUNT WHERE ACC_ID ='" + ACC.ACC_ID + @"'";
                MySqlCommand sqlCommand_ACCOUNT = new MySqlCommand(strSQLCommand_ACCOUNT, SQLConnection, transactionBlock);
                sqlCommand_ACCOUNT.CommandType = CommandType.Text;
                sqlCommand_ACCOUNT.ExecuteNonQuery();

                transactionBlock.Commit();
            }
            catch (MySqlException SqlEX)
            {
                // A 1451 error, a row still referenced by another table, is rolled back and
                // returned as SQL_ERROR; other MySqlExceptions are rethrown.
                transactionBlock.Rollback();
                return_value = MODEL.GLOBAL_CONSTS.SQL_ERROR;
                if (SqlEX.Number != 1451) throw SqlEX;
            }
            SQLConnection.Close();


            // SQL_VALID after a commit, SQL_ERROR after an absorbed 1451 error.
            return return_value;
        }
        //#########################################################################################
        public static MODEL.ACCOUNT GET(int acc_id_pk)
        {
            // Loads one account by id, together with its currency rows and, for normal accounts,
            // its ACC_DEF rows.
            DataTable dtTemp = new DataTable();
            MySqlConnection SQLConnection = new MySqlConnection();
            MODEL.ACCOUNT ACCOUNT_OBJ = new MODEL.ACCOUNT();
            // ACC_ID starts as SQL_SET and keeps that value when no row has acc_id_pk, which is
            // how a caller tells "not found" from a loaded account.
            ACCOUNT_OBJ.ACC_ID = GLOBAL_CONSTS.SQL_SET;

            SQLConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string strSQLCommand = "SELECT * FROM ACCOUNT WHERE ACC_ID=" + acc_id_pk;
            try
            {
                SQLConnection.Open();

                MySqlDataAdapter SQLAdapter = new MySqlDataAdapter(strSQLCommand, SQLConnection);
                // Fills a detached table, so the fields below are read from memory.
                int rowsAffected = SQLAdapter.Fill(dtTemp);

                // Only the first row is used; ACC_ID is expected to match at most one row.
                if (dtTemp.Rows.Count > 0)
                {
                    // These unbox with (int), so ACC_ID and PARENT_ID must come back as 32-bit
                    // integers; any other column type throws InvalidCastException.
                    ACCOUNT_OBJ.ACC_ID = (int)dtTemp.Rows[0]["ACC_ID"];
                    ACCOUNT_OBJ.PARENT_ID = (int)dtTemp.Rows[0]["PARENT_ID"];
                    ACCOUNT_OBJ.ACC_NAME = dtTemp.Rows[0]["ACC_NAME"].ToString();
                    ACCOUNT_OBJ.A_E_NAME = dtTemp.Rows[0]["A_E_NAME"].ToString();
                    ACCOUNT_OBJ.ACC_CODE = dtTemp.Rows[0]["ACC_CODE"].ToString();
                    ACCOUNT_OBJ.ENT_ACC_CODE = dtTemp.Rows[0]["ENT_ACC_CODE"].ToString();
                    // DESCRIPTION keeps NULL as null. The text fields above turn NULL into ""
                    // through DBNull.ToString.
                    if (dtTemp.Rows[0]["DESCRIPTION"] == DBNull.Value) ACCOUNT_OBJ.DESCRIPTION = null;
                    else ACCOUNT_OBJ.DESCRIPTION = dtTemp.Rows[0]["DESCRIPTION"].ToString();
                    // These parse the column text. A NULL becomes "" and Convert.ToInt32 then
                    // throws FormatException, so these columns must hold values.
                    ACCOUNT_OBJ.O_B_TYPE = Convert.ToInt32(dtTemp.Rows[0]["O_B_TYPE"].ToString());
                    ACCOUNT_OBJ.ACC_STATUS = Convert.ToInt32(dtTemp.Rows[0]["ACC_STATUS"].ToString());
                    ACCOUNT_OBJ.CHILD_COUNT = Convert.ToInt32(dtTemp.Rows[0]["CHILD_COUNT"].ToString());
                    ACCOUNT_OBJ.ACC_TYPE = Convert.ToInt32(dtTemp.Rows[0]["ACC_TYPE"].ToString());
                    ACCOUNT_OBJ.ACC_CAT = Convert.ToInt32(dtTemp.Rows[0]["ACC_CAT"].ToString());
                    ACCOUNT_OBJ.TIME = dtTemp.Rows[0]["TIME"].ToString();
                    ACCOUNT_OBJ.USER_ID = Convert.ToInt32(dtTemp.Rows[0]["USER_ID"].ToString());
                    // BRANCH_ID is the only integer field that tolerates NULL, mapping it to a
                    // null int.
                    if (dtTemp.Rows[0]["BRANCH_ID"] == DBNull.Value) ACCOUNT_OBJ.BRANCH_ID = null;
                    else ACCOUNT_OBJ.BRANCH_ID = Convert.ToInt32(dtTemp.Rows[0]["BRANCH_ID"].ToString());

                    // Uses DAL_GENERAL.select, not SQLConnection, for the currency rows.
                    ACCOUNT_OBJ.TBL_CUR_AMOUNT = DAL.DAL_GENERAL.select("SELECT * FROM ACC_CUR WHERE ACC_ID=" + ACCOUNT_OBJ.ACC_ID);
                    if (ACCOUNT_OBJ.ACC_TYPE == MODEL.GLOBAL_CONSTS.ACCOUNT_TYPE_NORMAL)
                    {
                        // Definition rows are loaded, ordered by DAT_DEF_ID, only when ACC_TYPE is
                        // normal; other types get a null TBL_ACCOUNT_DEFINES that callers must
                        // check.
                        ACCOUNT_OBJ.TBL_ACCOUNT_DEFINES = DAL.DAL_GENERAL.select("SELECT * FROM ACC_DEF WHERE ACC_ID=" + ACCOUNT_OBJ.ACC_ID + " ORDER BY DAT_DEF_ID");
                    }
                    else ACCOUNT_OBJ.TBL_ACCOUNT_DEFINES = null;

                }
            }
            catch (MySqlException SqlEX)
            {
                ACCOUNT_OBJ.ACC_ID = GLOBAL_CONSTS.SQL_ERROR;
                // The exception is rethrown, so the caller never receives ACCOUNT_OBJ on this
                // path.
                throw SqlEX;
            }
            finally
            {
                // Closes on success and when the exception propagates.
                SQLConnection.Close();
            }

            return ACCOUNT_OBJ;
        }
        public static bool ACCOUNT_NAME_CHECK(string acc_name, int acc_id_pk)
        {
            // True when another account in the in-memory list already has exactly this ACC_NAME.
            // Single quotes are doubled for the DataView literal, so O'Brien becomes 'O''Brien'. A
            // null name gives ACC_NAME='' because the null concatenates as empty text.
            if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_GET_ALL.Table, "ACC_NAME='" + acc_name?.Replace("'", "''") + "' AND ACC_ID<>" + acc_id_pk,
              "", DataViewRowState.CurrentRows).Count > 0) return true;
            return false;
        }

        public static DataTable GetAll(string condtions)
        {
            // Builds a per-account balance table. The mode depends on
            // current_settings.index_to_modify: 0 gives one row per account per currency from
            // ACC_CUR, any other value gives one row per account from ACCOUNT.BALANCE. condtions
            // is raw SQL text; "" adds no filter, and null throws on .Length.
            string strSQLCommand = "";
            DataTable dt = new DataTable();
            if (DAL.DAL_GENERAL.current_settings.index_to_modify == 0)
            {
                // One SELECT per currency row in tbl_CUR_SET, joined into a single UNION query.
                foreach (DataRow dr in DAL.DAL_GENERAL.tbl_CUR_SET.Rows)
                {
                    int CUR_ID = DAL.DAL_GENERAL.Conver2INT(dr["CUR_ID"].ToString());
                    // The currency name goes into the SQL as a string literal column, so it is
                    // escaped first.
                    string CUR_NAME = MySqlHelper.EscapeString(dr["CUR_NAME"].ToString());
                    decimal CUR_DR_PRICE = MODEL.GLOBAL_CONSTS.str_to_decimal(dr["CUR_DR_PRICE"].ToString());
                    // The two strings returned are spliced as raw text between ACC_CUR.AMOUNT and
                    // the CUR_AMOUNT alias, so together they shape the amount expression.
                    string[] zero_1_cur = MODEL.GLOBAL_CONSTS.BALANCE_SYNC_DECLARE_CONDITION(CUR_ID, CUR_DR_PRICE);
                    if (CUR_ID == MODEL.GLOBAL_CONSTS.ACCOUNT_CUR_ID_M1_OR_NORMAL)
                    {
                        // This branch assigns rather than appends, so any SELECTs built for
                        // earlier tbl_CUR_SET rows are dropped and the result depends on that
                        // table's row order.
                        strSQLCommand = @"SELECT ACC_CUR.ACC_ID, ACC_CUR.CUR_ID, ACC_CUR.AMOUNT" + zero_1_cur[0] + " " + zero_1_cur[1] + @" CUR_AMOUNT, '' DEBIT, '' CREDIT, '" + CUR_NAME + @"' CUR_NAME
                                                                      FROM ACC_CUR
                                                                      INNER JOIN ACCOUNT ON ACC_CUR.ACC_ID = ACCOUNT.ACC_ID 
                                                                      WHERE ACC_CUR.CUR_ID = " + CUR_ID;
                        // The caller's condition is ANDed into each SELECT of the union
                        // separately.
                        if (condtions.Length > 0) strSQLCommand = strSQLCommand + " AND " + condtions;
                        strSQLCommand = strSQLCommand + " GROUP BY ACC_CUR.ACC_ID";
                    }
                    else
                    {
                        // Every other currency adds a UNION SELECT to the text built so far.
                        strSQLCommand = strSQLCommand + @" UNION SELECT ACC_CUR.ACC_ID, ACC_CUR.CUR_ID, ACC_CUR.AMOUNT" + zero_1_cur[0] + " " + zero_1_cur[1] + @" CUR_AMOUNT, '' DEBIT, '' CREDIT, '" + CUR_NAME + @"' CUR_NAME
                                                                      FROM ACC_CUR
                                                                      INNER JOIN ACCOUNT ON ACC_CUR.ACC_ID = ACCOUNT.ACC_ID 
                                                                      WHERE ACC_CUR.CUR_ID = " + CUR_ID;
                        if (condtions.Length > 0) strSQLCommand = strSQLCommand + " AND " + condtions;
                        strSQLCommand = strSQLCommand + " GROUP BY ACC_CUR.ACC_ID";
                    }
                }
                // Sorts the combined UNION result, not just the last SELECT.
                strSQLCommand = strSQLCommand + " ORDER BY ACC_ID";
                dt = DAL.DAL_GENERAL.select(strSQLCommand);
                // Splits each signed amount into text. Zero or positive goes to DEBIT and negative
                // to CREDIT, both shown as absolute values formatted to decimal_to_show places.
                // For example, -250.5 leaves DEBIT '' and puts 250.5, formatted, in CREDIT.
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["CUR_AMOUNT"] != DBNull.Value)
                    {
                        decimal CUR_AMOUNT_SPLIT_REMAIN = MODEL.GLOBAL_CONSTS.str_to_decimal(dr["CUR_AMOUNT"].ToString());
                        if (CUR_AMOUNT_SPLIT_REMAIN >= 0) dr["DEBIT"] = MODEL.GLOBAL_CONSTS.amount_format(Math.Abs(CUR_AMOUNT_SPLIT_REMAIN), MODEL.GLOBAL_CONSTS.decimal_to_show(DAL.DAL_GENERAL.current_settings));
                        else dr["CREDIT"] = MODEL.GLOBAL_CONSTS.amount_format(Math.Abs(CUR_AMOUNT_SPLIT_REMAIN), MODEL.GLOBAL_CONSTS.decimal_to_show(DAL.DAL_GENERAL.current_settings));
                    }
                }
                // CUR_AMOUNT is dropped once split, leaving ACC_ID, CUR_ID, DEBIT, CREDIT and
                // CUR_NAME.
                dt.Columns.Remove("CUR_AMOUNT");
            }
            else
            {
                // Per-account mode: the signed amount is ACCOUNT.BALANCE, and the caller's
                // condition becomes the WHERE clause.
                strSQLCommand = @"SELECT ACCOUNT.ACC_ID ACC_ID, ACCOUNT.BALANCE CUR_AMOUNT, '' DEBIT, '' CREDIT 
                                                              FROM ACCOUNT ";
                if (condtions.Length > 0) strSQLCommand = strSQLCommand + " WHERE " + condtions;
                strSQLCommand = strSQLCommand + " GROUP BY ACCOUNT.ACC_ID";
                strSQLCommand = strSQLCommand + " ORDER BY ACC_ID ";

                dt = DAL.DAL_GENERAL.select(strSQLCommand);
                // The same DEBIT/CREDIT split as the currency mode.
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["CUR_AMOUNT"] != DBNull.Value)
                    {
                        decimal CUR_AMOUNT_SPLIT_REMAIN = MODEL.GLOBAL_CONSTS.str_to_decimal(dr["CUR_AMOUNT"].ToString());
                        if (CUR_AMOUNT_SPLIT_REMAIN >= 0) dr["DEBIT"] = MODEL.GLOBAL_CONSTS.amount_format(Math.Abs(CUR_AMOUNT_SPLIT_REMAIN), MODEL.GLOBAL_CONSTS.decimal_to_show(DAL.DAL_GENERAL.current_settings));
                        else dr["CREDIT"] = MODEL.GLOBAL_CONSTS.amount_format(Math.Abs(CUR_AMOUNT_SPLIT_REMAIN), MODEL.GLOBAL_CONSTS.decimal_to_show(DAL.DAL_GENERAL.current_settings));
                    }
                }
                // Leaves ACC_ID, DEBIT and CREDIT.
                dt.Columns.Remove("CUR_AMOUNT");
            }

            return dt;
        }
        public static bool Is_Found(MODEL.ACCOUNT acc, string name)
        {
            // True when A_E_NAME is already taken. If acc.ACC_ID equals ID_TO_MODIFY_ALL, every
            // account counts; otherwise the account's own row is excluded. Quotes are doubled and
            // a null name compares to '', as in ACCOUNT_NAME_CHECK.
            bool return_value = false;
            string condition = "";
            if (MODEL.GLOBAL_CONSTS.ID_TO_MODIFY_ALL == acc.ACC_ID) condition = "A_E_NAME='" + name?.Replace("'", "''") + "'";
            else condition = "A_E_NAME='" + name?.Replace("'", "''") + @"' 
                                                               AND ACC_ID <> " + acc.ACC_ID;
            if (new DataView(DAL.DAL_GENERAL.tbl_ACCOUNT_GET_ALL.Table, condition, "", DataViewRowState.CurrentRows).Count > 0) return_value = true;
            return return_value;
        }
        public static DataView Filter(string strFilter, DataTable dt_out)
        {
            try
            {
                // Doubles quotes so the text stays inside the DataView literals; null becomes "".
                strFilter = (strFilter ?? "").Replace("'", "''");
                // ACC_ID is compared with LIKE but no wildcard is added, so it matches only ids
                // equal to the text. ACC_NAME matches when it contains the text anywhere. Results
                // are sorted by name.
                return new DataView(dt_out, @"ACC_ID LIKE'" + strFilter + @"' 
                                                         OR  ACC_NAME LIKE'%" + strFilter + @"%'"
                                    , "ACC_NAME ASC", DataViewRowState.CurrentRows);
            }
            catch (MySqlException SqlEX)
            {
                throw SqlEX;
            }
        }
        public static DataTable Get_By_Number(int acc_number)
        {
            // Returns ACC_ID, ACC_NAME, A_E_NAME and BALANCE for one id, or an empty table when
            // none matches.
            return DAL.DAL_GENERAL.select(@"SELECT ACC_ID, ACC_NAME, A_E_NAME,  BALANCE
                                                                     FROM ACCOUNT
                                                                     WHERE ACC_ID = " + acc_number);
        }
        public static bool Account_Merg(int ACC_ID_destination, string cond1, string cond2, string cond3, string cond4, DateTime from_date, DateTime to_date)
        {
            // Re-points bill rows to ACC_ID_destination, one account column per condition, in a
            // single transaction. cond1 to cond4 are raw SQL WHERE fragments and may use
            // @FROM_DATE and @TO_DATE, which are bound on every command. cond1 drives
            // ACCOUNT_ACC_ID and cond2 drives ACCOUNT_ACC_ID_2.
            bool result = false;
            MySqlConnection SQLConnection = new MySqlConnection();

            SQLConnection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            SQLConnection.Open();
            MySqlTransaction transactionBlock = SQLConnection.BeginTransaction();
            try
            {
                String strSQLCommand = "UPDATE bill SET ACCOUNT_ACC_ID=" + ACC_ID_destination + " WHERE " + cond1;
                MySqlCommand sqlCommand = new MySqlCommand(strSQLCommand, SQLConnection, transactionBlock);
                sqlCommand.CommandType = CommandType.Text;
                MySqlParameter PAR_FROM_DATE = sqlCommand.Parameters.Add("@FROM_DATE", MySqlDbType.Date); PAR_FROM_DATE.Value = from_date;
                MySqlParameter PAR_TO_DATE = sqlCommand.Parameters.Add("@TO_DATE", MySqlDbType.Date); PAR_TO_DATE.Value = to_date;
                sqlCommand.ExecuteNonQuery();

                strSQLCommand = "UPDATE bill SET ACCOUNT_ACC_ID_2=" + ACC_ID_destination + " WHERE " + cond2;
                MySqlCommand sqlCommand_2 = new MySqlCommand(strSQLCommand, SQLConnection, transactionBlock);
                sqlCommand_2.CommandType = CommandType.Text;
                MySqlParameter PAR_FROM_DATE_2 = sqlCommand_2.Parameters.Add("@FROM_DATE", MySqlDbType.Date); PAR_FROM_DATE_2.Value = from_date;
                MySqlParameter PAR_TO_DATE_2 = sqlCommand_2.Parameters.Add("@TO_DATE", MySqlDbType.Date); PAR_TO_DATE_2.Value = to_date;
                sqlCommand_2.ExecuteNonQuery();

                // The third and fourth updates run only when cond3, passed through Conver2INT,
                // exceeds ADVANCED_SEARCH_CONDITIONS.NONE. In that case cond3 also updates
                // ACCOUNT_ACC_ID_2 and cond4 updates ACCOUNT_ACC_ID_3.
                if (DAL.DAL_GENERAL.Conver2INT(cond3) > (int)MODEL.GLOBAL_CONSTS.ADVANCED_SEARCH_CONDITIONS.NONE)
                {
                    strSQLCommand = "UPDATE bill SET ACCOUNT_ACC_ID_2=" + ACC_ID_destination + " WHERE " + cond3;
                    MySqlCommand sqlCommand_3 = new MySqlCommand(strSQLCommand, SQLConnection, transactionBlock);
                    sqlCommand_3.CommandType = CommandType.Text;
                    MySqlParameter PAR_FROM_DATE_3 = sqlCommand_3.Parameters.Add("@FROM_DATE", MySqlDbType.Date); PAR_FROM_DATE_3.Value = from_date;
                    MySqlParameter PAR_TO_DATE_3 = sqlCommand_3.Parameters.Add("@TO_DATE", MySqlDbType.Date); PAR_TO_DATE_3.Value = to_date;
                    sqlCommand_3.ExecuteNonQuery();

                    strSQLCommand = "UPDATE bill SET ACCOUNT_ACC_ID_3=" + ACC_ID_destination + " WHERE " + cond4;
                    MySqlCommand sqlCommand_4 = new MySqlCommand(strSQLCommand, SQLConnection, transactionBlock);
                    sqlCommand_4.CommandType = CommandType.Text;
                    MySqlParameter PAR_FROM_DATE_4 = sqlCommand_4.Parameters.Add("@FROM_DATE", MySqlDbType.Date); PAR_FROM_DATE_4.Value = from_date;
                    MySqlParameter PAR_TO_DATE_4 = sqlCommand_4.Parameters.Add("@TO_DATE", MySqlDbType.Date); PAR_TO_DATE_4.Value = to_date;
                    sqlCommand_4.ExecuteNonQuery();
                }

                // true only after every executed update commits.
                transactionBlock.Commit();
                result = true;
            }
            catch (MySqlException)
            {
                // Any MySqlException undoes all the updates and is reported as false, not
                // rethrown.
                transactionBlock.Rollback();
                SQLConnection.Close();
                result = false;
            }
            finally
            {
                SQLConnection.Close();
            }
            return result;
        }
        public static DataTable ACCOUNTS_IDENTICAL_GET(string ids)
        {
            // ids is placed as raw text inside IN (...), so it must be a comma-separated id list
            // such as "101,105". An empty string yields IN (), which MySQL rejects as a syntax
            // error.
            return DAL.DAL_GENERAL.select("SELECT * FROM ACCOUNT WHERE ACC_ID IN (" + ids + ")");
        }
    }
}
