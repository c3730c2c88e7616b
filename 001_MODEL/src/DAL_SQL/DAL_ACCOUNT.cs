/*
 * Reads and writes the ACCOUNT table and the rows tied to it on SQL Server. It creates, updates,
 * re-parents, deletes and loads accounts, checks names, builds an account listing with split debit
 * and credit balances, and moves journal, invoice and cheque rows onto another account. Each write
 * opens its own SqlConnection from DAL_GENERAL.str_connection_string and runs every statement of
 * that operation in one SqlTransaction, committing only after the last statement succeeds. A
 * SqlException rolls everything back and is turned into a failure return value, except error 515,
 * which is rethrown. UPDATE and DELETE first run read-only checks through DAL_GENERAL.select and
 * return negative codes before any transaction opens. ADD, both UPDATE overloads and DELETE return
 * null without touching the database when Global_Identifications.ID_CUSTOMER_SUPLIER(false)
 * returns true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using DAL;

namespace DAL_SQL
{
    /// <summary>
    /// All members are static and the class keeps no state, so each call builds and closes its own
    /// connection.
    /// </summary>
    public class DAL_ACCOUNT
    {
        
        public DAL_ACCOUNT()
        {
           
        }
        
        /// <summary>
        /// Returns the next ACC_NUMBER among the children of parent_id, as the highest child number
        /// plus one. For example, children numbered 3 and 7 give 8, and a parent with no children
        /// gives 1. Any exception, including a failed connection, returns 0, and a successful call
        /// never yields 0, so callers can treat 0 as failure.
        /// </summary>
        public static long ACCOUNT_ID_GENERATE(int parent_id)
        {
            SqlCommand mysqlcommand = new SqlCommand();
            long id = 0;
            SqlConnection mysqlcon = new SqlConnection();
            mysqlcon.ConnectionString = DAL_GENERAL.str_connection_string;
            mysqlcommand.Connection = mysqlcon;
            mysqlcommand.CommandType = CommandType.Text;
            // ISNULL turns the NULL that MAX gives over no rows into 0, so the first child gets 1.
            // The ACCOUNT_ID_PK condition leaves out a row whose own key equals parent_id.
            mysqlcommand.CommandText = "SELECT CAST(ISNULL(MAX(ACC_NUMBER), 0) + 1 AS FLOAT) FROM ACCOUNT WHERE PARENT_ID=" + parent_id.ToString() + " AND ACCOUNT_ID_PK<>" + parent_id.ToString();
            try
            {

                mysqlcon.Open();
                // The scalar is turned into text and then parsed as a long.
                id = Convert.ToInt64(mysqlcommand.ExecuteScalar().ToString());
                return id;
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                // The finally block closes the connection on both the success and the failure
                // return.
                mysqlcon.Close();
            }
        }
        
        /// <summary>
        /// Inserts the account through the ADD_ACCOUNT stored procedure, whose scalar result is
        /// taken as the new key. It then inserts one ACCOUNT_DETAIL_CONSTRAINT row per row of
        /// ACC.ACCOUNT_DETAIL_CONSTRAINT. For parent type 7 it also inserts one child ACCOUNT row
        /// per row of ACC.PARENT_ACCOUNT_CONSTRAINT. It returns the new key, 0 after a swallowed
        /// SqlException, or null when the identification check is true.
        /// </summary>
        public static int? ADD(MODEL.ACCOUNT ACC)
        {
            if (Global_Identifications.ID_CUSTOMER_SUPLIER(false))
                return null;
            int? new_id=0;
            SqlConnection mysqlcon = new SqlConnection();
            mysqlcon.ConnectionString = DAL_GENERAL.str_connection_string;
            // The connection is opened before the try block, so a failure to open reaches the
            // caller as an exception instead of the 0 return.
            mysqlcon.Open();
            // Every insert below is bound to this one transaction, so a failing detail or child
            // insert also discards the new account row.
            SqlTransaction mysqltransaction =  mysqlcon.BeginTransaction();
            try
            {
                string ins_acc = "ADD_ACCOUNT";
                SqlCommand mysql_insert_acc_command = new SqlCommand(ins_acc, mysqlcon, mysqltransaction);
                mysql_insert_acc_command.CommandType = CommandType.StoredProcedure;
                SqlParameter acc_name = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_NAME", (ACC).ACCOUNT_NAME);
                // DEBIT_MEMO, CREDIT_MEMO, DEBIT_MEMO2, NATURAL_ACCOUNT_TYPE and ACCOUNT_STATEMENT
                // are trimmed at both ends and must not be null. A null one throws
                // NullReferenceException, which the SqlException handler does not catch.
                SqlParameter D_M = mysql_insert_acc_command.Parameters.Add("@DEBIT_MEMO", (ACC).DEBIT_MEMO.TrimStart().TrimEnd());
                SqlParameter C_M = mysql_insert_acc_command.Parameters.Add("@CREDIT_MEMO", (ACC).CREDIT_MEMO.TrimStart().TrimEnd());
                SqlParameter D_M2 = mysql_insert_acc_command.Parameters.Add("@DEBIT_MEMO2", (ACC).DEBIT_MEMO2.TrimStart().TrimEnd());
                SqlParameter ac_acty = mysql_insert_acc_command.Parameters.Add("@NATURAL_ACCOUNT_TYPE", (ACC).NATURAL_ACCOUNT_TYPE.TrimStart().TrimEnd());
                SqlParameter ac_stat = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_STATEMENT", (ACC).ACCOUNT_STATEMENT.TrimStart().TrimEnd());
                SqlParameter D_S = mysql_insert_acc_command.Parameters.Add("@DEBIT_SUFFIX", (ACC).DEBIT_SUFFIX);
                SqlParameter parent = mysql_insert_acc_command.Parameters.Add("@PARENT_ID", (ACC).PARENT_ID);
                SqlParameter parent_type = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_PARENT_TYPE", (ACC).ACCOUNT_PARENT_TYPE);
                SqlParameter C_S = mysql_insert_acc_command.Parameters.Add("@CREDIT_SUFFIX", (ACC).CREDIT_SUFFIX);
                SqlParameter isdepo = mysql_insert_acc_command.Parameters.Add("@INSERT_DEPOSIT", (ACC).INSERT_DEPOSIT);
                SqlParameter CURRENCY_ID = mysql_insert_acc_command.Parameters.Add("@CURRENCY_ID", (ACC).CURRENCY_ID);
                SqlParameter laccount_type = mysql_insert_acc_command.Parameters.Add("@LOCALE_ACCOUNT_TYPE", (ACC).LOCALE_ACCOUNT_TYPE);
            
                // A SqlParameter whose Value is null is not sent at all, so a missing DELETED_FROM
                // is passed as DBNull.Value to send SQL NULL.
                if ((ACC).DELETED_FROM == null)
                {
                    SqlParameter DELETED_FROM = mysql_insert_acc_command.Parameters.Add("@DELETED_FROM", DBNull.Value);
                }
                else
                {
                    SqlParameter DELETED_FROM = mysql_insert_acc_command.Parameters.Add("@DELETED_FROM", (ACC).DELETED_FROM);
                }
                
                // The unboxing cast needs the procedure to return a non-null int in the first
                // column of its first row. This key is the parent for every row inserted below.
                new_id = (int)mysql_insert_acc_command.ExecuteScalar();

                // Each value is written into the statement as text. A DBNull value becomes an
                // empty string there, and the resulting SQL error rolls back the whole operation.
                // An empty table inserts no constraint rows.
                foreach (DataRow row in (ACC).ACCOUNT_DETAIL_CONSTRAINT.Rows)
                {
                    string ins_mandatory = "INSERT INTO ACCOUNT_DETAIL_CONSTRAINT(ACCOUNT_ID_FK,DETAIL_TYPE_ID_FK) VALUES(" +new_id.ToString() +
                        "," + row["DETAIL_TYPE_ID_FK"]?.ToString() + ")";
                    SqlCommand mysql_insert_mand_command = new SqlCommand(ins_mandatory, mysqlcon, mysqltransaction);
                    mysql_insert_mand_command.CommandType = CommandType.Text;
                    mysql_insert_mand_command.ExecuteNonQuery();
                }
                //ADD PARENT
                if ((ACC).ACCOUNT_PARENT_TYPE == 7)
                {
                    // Each template row becomes a child account whose PARENT_ID is the new key,
                    // with ACC_TYPE_ID and ACCOUNT_TEMPLATE copied from the row.
                    foreach (DataRow row in ((ACC).PARENT_ACCOUNT_CONSTRAINT).Rows)
                    {
                        string ins_mandatory_parent = "INSERT INTO ACCOUNT(PARENT_ID,ACC_TYPE_ID,ACCOUNT_TEMPLATE) VALUES(" + new_id.ToString() +
                            "," + row["ACC_TYPE_ID"]?.ToString() + "," + row["ACCOUNT_TEMPLATE"]?.ToString() + ");";
                        SqlCommand mysql_insert_mand_parent_command = new SqlCommand(ins_mandatory_parent, mysqlcon, mysqltransaction);
                        mysql_insert_mand_parent_command.CommandType = CommandType.Text;
                        int x = mysql_insert_mand_parent_command.ExecuteNonQuery();
                    }
                }

                // Commit happens only after the account, its detail constraints and any child
                // accounts are all written.
                mysqltransaction.Commit();
            }
            catch (SqlException sql_ex)
            {
                // new_id is reset so the key of a rolled-back row is never returned.
                mysqltransaction.Rollback();
                new_id = 0;
                // Only error 515 reaches the caller; any other SQL error shows up just as the 0
                // return value.
                if (sql_ex.Number == 515)
                    throw sql_ex;
            }
            finally
            {
                mysqlcon.Close();
            }

            return new_id;
        }

        /// <summary>
        /// Returns null when the identification check is true, a negative code when a pre-check
        /// blocks the change, 1 after commit, or 0 after a swallowed SqlException. On success the
        /// account is rewritten by UPDATE_ACCOUNT. Its detail constraints and child accounts are
        /// then deleted and rebuilt from the model tables, all in one transaction.
        /// </summary>
        public static int? UPDATE(MODEL.ACCOUNT ACC)
        {
            if (Global_Identifications.ID_CUSTOMER_SUPLIER(false))
                return null;
            int NEW_ID=0;
            // The name and reference checks run only for parent types 0 and 1; accounts of other
            // types skip them.
            if (ACC.ACCOUNT_PARENT_TYPE == 0 || ACC.ACCOUNT_PARENT_TYPE== 1)
            {
                // Returns -1 when another account already has this name. Single quotes are doubled
                // to keep the name inside the literal, and a null name is compared as an empty
                // string.
                if (DAL_GENERAL.select("SELECT acc_name FROM ACCOUNT WHERE ACCOUNT_ID_PK <>" + ACC.ACCOUNT_ID_PK.ToString() +
                          " AND ACCOUNT_NAME='" + (ACC.ACCOUNT_NAME ?? "").Replace("'", "''") + "'").Rows.Count > 0
                     )
                {
                    return -1;
                }
                
                // The first half finds a customer on another account that RELATION links to this
                // account as DESTINATION_ID. The second half finds a customer whose own account is
                // this one and that has no RELATION row as SOURCE_ID. Any row found returns -2.
                if (DAL_GENERAL.select("SELECT TOP 1 CUSTOMER_ID_PK FROM CUSTOMER WHERE ACCOUNT_ID_FK<>" + ACC.ACCOUNT_ID_PK.ToString() +
                       " AND CUSTOMER_ID_PK IN(SELECT SOURCE_ID FROM RELATION WHERE DESTINATION_ID=" + ACC.ACCOUNT_ID_PK.ToString() +
                       ") UNION ALL SELECT TOP 1 CUSTOMER_ID_PK FROM CUSTOMER WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " AND CUSTOMER_ID_PK NOT IN(SELECT SOURCE_ID FROM RELATION) AND ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0
                    )
                {
                    return -2;
                }
                // Applies the same two-part pattern to suppliers and employees, and adds any
                // SIMPLE_INVOICE row on this account; any row found returns -3.
                if (DAL_GENERAL.select("SELECT TOP 1 SUPPLIER_ID_PK FROM SUPPLIER WHERE ACCOUNT_ID_FK<>" + ACC.ACCOUNT_ID_PK.ToString() +
                        " AND SUPPLIER_ID_PK IN(SELECT SOURCE_ID FROM RELATION WHERE DESTINATION_ID=" + ACC.ACCOUNT_ID_PK.ToString() +
                       ") UNION ALL SELECT TOP 1 SUPPLIER_ID_PK FROM SUPPLIER WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " AND SUPPLIER_ID_PK NOT IN(SELECT SOURCE_ID FROM RELATION) AND ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " UNION ALL SELECT TOP 1 EMP_ID_PK FROM EMPLOYEE WHERE ACCOUNT_ID_FK<>" + ACC.ACCOUNT_ID_PK.ToString() +
                       " AND EMP_ID_PK IN(SELECT SOURCE_ID FROM RELATION WHERE DESTINATION_ID=" + ACC.ACCOUNT_ID_PK.ToString() +
                       ") UNION ALL SELECT TOP 1 EMP_ID_PK FROM EMPLOYEE WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " AND EMP_ID_PK NOT IN(SELECT SOURCE_ID FROM RELATION) AND ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " UNION ALL SELECT TOP 1 ACCOUNT_ID_FK FROM SIMPLE_INVOICE WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0
                     )
                {
                    return -3;
                }
                // SIMPLE_INVOICE is already covered by the -3 query, so on this path -4 is reached
                // only through JVD rows.
                if (DAL_GENERAL.select("SELECT TOP 1 ACCOUNT_ID_FK FROM JVD WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " UNION ALL SELECT TOP 1 ACCOUNT_ID_FK FROM SIMPLE_INVOICE WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0
                    )
                    return -4;
            }
            // For type 4, any child account blocks the update with -5. Children of other types are
            // not checked here, and the DELETE further down removes them.
            if (ACC.ACCOUNT_PARENT_TYPE == 4)
            {
                if (DAL_GENERAL.select("SELECT TOP 1 ACCOUNT_ID_PK FROM ACCOUNT WHERE PARENT_ID=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0
                     )
                    return -5;
            }

            SqlConnection mysqlcon = new SqlConnection();
            mysqlcon.ConnectionString = DAL_GENERAL.str_connection_string;
            // The pre-checks above ran on separate connections through DAL_GENERAL.select, outside
            // this transaction.
            mysqlcon.Open();
            SqlTransaction mysqltransaction = mysqlcon.BeginTransaction();
            
            try
            {
                string ins_acc = "UPDATE_ACCOUNT";
                SqlCommand mysql_insert_acc_command = new SqlCommand(ins_acc, mysqlcon, mysqltransaction);
                mysql_insert_acc_command.CommandType = CommandType.StoredProcedure;
                // Parameters of a stored procedure command are matched by name, so their order
                // here does not have to match ADD. The five trimmed strings must be non-null, as
                // in ADD.
                SqlParameter D_M = mysql_insert_acc_command.Parameters.Add("@DEBIT_MEMO", (ACC).DEBIT_MEMO.TrimStart().TrimEnd());
                SqlParameter acc_name = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_NAME", (ACC).ACCOUNT_NAME);
                SqlParameter C_M = mysql_insert_acc_command.Parameters.Add("@CREDIT_MEMO", (ACC).CREDIT_MEMO.TrimStart().TrimEnd());
                SqlParameter D_M2 = mysql_insert_acc_command.Parameters.Add("@DEBIT_MEMO2", (ACC).DEBIT_MEMO2.TrimStart().TrimEnd());
                SqlParameter ac_acty = mysql_insert_acc_command.Parameters.Add("@NATURAL_ACCOUNT_TYPE", (ACC).NATURAL_ACCOUNT_TYPE.TrimStart().TrimEnd());
                SqlParameter ac_stat = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_STATEMENT", (ACC).ACCOUNT_STATEMENT.TrimStart().TrimEnd());
                SqlParameter parent = mysql_insert_acc_command.Parameters.Add("@PARENT_ID", (ACC).PARENT_ID);
                SqlParameter D_S = mysql_insert_acc_command.Parameters.Add("@DEBIT_SUFFIX", (ACC).DEBIT_SUFFIX);
                SqlParameter C_S = mysql_insert_acc_command.Parameters.Add("@CREDIT_SUFFIX", (ACC).CREDIT_SUFFIX);
                SqlParameter parent_type = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_PARENT_TYPE", (ACC).ACCOUNT_PARENT_TYPE);
                SqlParameter laccount_type = mysql_insert_acc_command.Parameters.Add("@LOCALE_ACCOUNT_TYPE", (ACC).LOCALE_ACCOUNT_TYPE);
       
                if ((ACC).DELETED_FROM == null)
                {
                    SqlParameter DELETED_FROM = mysql_insert_acc_command.Parameters.Add("@DELETED_FROM", DBNull.Value);
                }
                else
                {
                    SqlParameter DELETED_FROM = mysql_insert_acc_command.Parameters.Add("@DELETED_FROM", (ACC).DELETED_FROM);
                }
                SqlParameter isdepo = mysql_insert_acc_command.Parameters.Add("@INSERT_DEPOSIT", (ACC).INSERT_DEPOSIT);
                SqlParameter CURRENCY_ID = mysql_insert_acc_command.Parameters.Add("@CURRENCY_ID", (ACC).CURRENCY_ID);
                // The key selects which account row UPDATE_ACCOUNT changes.
                SqlParameter acc_id = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_ID_PK", (ACC).ACCOUNT_ID_PK);
                int NEW_ID1 = mysql_insert_acc_command.ExecuteNonQuery();
                // Detail constraints are replaced wholesale: all existing rows go first, then the
                // model's rows are inserted. An empty model table leaves the account with none.
                string sql_remove_detail = "DELETE ACCOUNT_DETAIL_CONSTRAINT WHERE ACCOUNT_ID_FK=" + (ACC).ACCOUNT_ID_PK.ToString();
                SqlCommand mysql_remove_detail = new SqlCommand(sql_remove_detail, mysqlcon, mysqltransaction);
                mysql_remove_detail.CommandType = CommandType.Text;
                int NEW_ID2 = mysql_remove_detail.ExecuteNonQuery();
                foreach (DataRow row in (ACC).ACCOUNT_DETAIL_CONSTRAINT.Rows)
                {
                    string ins_mandatory = "INSERT INTO ACCOUNT_DETAIL_CONSTRAINT(ACCOUNT_ID_FK,DETAIL_TYPE_ID_FK) VALUES(" +
                    (ACC).ACCOUNT_ID_PK.ToString() + 
                        "," + row["DETAIL_TYPE_ID_FK"]?.ToString() + ")";
                    SqlCommand mysql_insert_mand_command = new SqlCommand(ins_mandatory, mysqlcon, mysqltransaction);
                    mysql_insert_mand_command.CommandType = CommandType.Text;
                     NEW_ID2 = mysql_insert_mand_command.ExecuteNonQuery();
                }

                // Every child account of this account is deleted, and only type 7 recreates
                // children from PARENT_ACCOUNT_CONSTRAINT. Children are therefore replaced rather
                // than matched, and earlier child rows do not survive an update.
                string sql_remove_parent = "DELETE Account WHERE PARENT_ID=" + (ACC).ACCOUNT_ID_PK.ToString();
                SqlCommand mysql_remove_parent = new SqlCommand(sql_remove_parent, mysqlcon, mysqltransaction);
                mysql_remove_parent.CommandType = CommandType.Text;
                NEW_ID2 = mysql_remove_parent.ExecuteNonQuery();
         
                if ((ACC).ACCOUNT_PARENT_TYPE == 7)
                {
                    foreach (DataRow row in ((ACC).PARENT_ACCOUNT_CONSTRAINT).Rows)
                    {
                        string ins_mandatory_parent = "INSERT INTO ACCOUNT(PARENT_ID,ACC_TYPE_ID,ACCOUNT_TEMPLATE) VALUES(" +
                        (ACC).ACCOUNT_ID_PK.ToString() + 
                            "," + row["ACC_TYPE_ID"]?.ToString() + "," + row["ACCOUNT_TEMPLATE"]?.ToString() + ");";
                        SqlCommand mysql_insert_mand_parent_command = new SqlCommand(ins_mandatory_parent, mysqlcon, mysqltransaction);
                        mysql_insert_mand_parent_command.CommandType = CommandType.Text;
                        NEW_ID2 = mysql_insert_mand_parent_command.ExecuteNonQuery();
                    }
                }

                // NEW_ID is set before Commit; if Commit throws a SqlException, the handler puts
                // it back to 0.
                NEW_ID = 1;
                mysqltransaction.Commit();
            }
            catch (SqlException sql_ex)
            {
                mysqltransaction.Rollback();
                NEW_ID = 0;
                if (sql_ex.Number == 515)
                    throw sql_ex;
            }
            finally
            {
                mysqlcon.Close();
            }

            return NEW_ID;
        }


        /// <summary>
        /// Moves one account under PARENT_ID with a parameterized UPDATE. It returns true after
        /// commit, even when no row has acc_id_pk, because the affected count is not examined. It
        /// returns false after a swallowed SqlException and null when the identification check is
        /// true.
        /// </summary>
        public static bool? UPDATE(int acc_id_pk, int PARENT_ID)
        {

            if (Global_Identifications.ID_CUSTOMER_SUPLIER(false))
                return null;
            bool NEW_ID = true;
            
            SqlConnection mysqlcon = new SqlConnection();
            mysqlcon.ConnectionString = DAL_GENERAL.str_connection_string;
            mysqlcon.Open();
            SqlTransaction mysqltransaction = mysqlcon.BeginTransaction();

            try
            {
                string ins_acc = "UPDATE ACCOUNT SET PARENT_ID=@PARENT_ID WHERE ACCOUNT_ID_PK=@ACCOUNT_ID_PK";
                SqlCommand mysql_insert_acc_command = new SqlCommand(ins_acc, mysqlcon, mysqltransaction);
                mysql_insert_acc_command.CommandType = CommandType.Text;
                SqlParameter acc_id = mysql_insert_acc_command.Parameters.Add("@ACCOUNT_ID_PK", acc_id_pk);
                SqlParameter ac_type1 = mysql_insert_acc_command.Parameters.Add("@PARENT_ID", PARENT_ID);
                int x = mysql_insert_acc_command.ExecuteNonQuery();
                mysqltransaction.Commit();
            }
            catch (SqlException sql_ex)
            {
                mysqltransaction.Rollback();
                NEW_ID = false;
                if (sql_ex.Number == 515)
                    throw sql_ex;
            }
            finally
            {
                mysqlcon.Close();
            }

            return NEW_ID;
        }


         /// <summary>
         /// Runs its blocking checks in a fixed order and returns the first code that applies: -1,
         /// -2, -4, -5, -6, then -3. It then deletes the account row, its detail constraints and
         /// its child accounts in one transaction. It returns 1 after commit, 0 after a swallowed
         /// SqlException, or null when the identification check is true.
         /// </summary>
         public static int? DELETE(MODEL.ACCOUNT ACC)
         {
             if (Global_Identifications.ID_CUSTOMER_SUPLIER(false))
                 return null;
             int NEW_ID = 0;
             if (DAL_GENERAL.select("SELECT acc_name FROM ACCOUNT WHERE ACCOUNT_ID_PK <>" + ACC.ACCOUNT_ID_PK.ToString() +
                        " AND ACCOUNT_NAME=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0)
                 return -1;

             // The pieces are joined with string.Concat. Finding a linked customer does not block
             // deletion by itself; it only triggers the cheque check below.
             string[] cc = { "SELECT CUSTOMER_ID_PK FROM CUSTOMER WHERE ACCOUNT_ID_FK<>", ACC.ACCOUNT_ID_PK.ToString(),
                       " AND CUSTOMER_ID_PK IN(SELECT SOURCE_ID FROM RELATION WHERE DESTINATION_ID=" , ACC.ACCOUNT_ID_PK.ToString(),
                       ") UNION ALL SELECT TOP 1 CUSTOMER_ID_PK FROM CUSTOMER WHERE ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString(),
                       " AND CUSTOMER_ID_PK NOT IN(SELECT SOURCE_ID FROM RELATION) AND ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString() };
             if (DAL_GENERAL.select(string.Concat(cc)).Rows.Count > 0)
             {
                 // -2 is returned only when a linked customer exists and a CHQU_BOND row names
                 // this account as ACCOUNT_BMK_ID_FK or ACCOUNT_DRAWEE_ID_FK.
                 if (DAL_GENERAL.select("SELECT TOP 1 BOND_ID_PK FROM CHQU_BOND WHERE ACCOUNT_BMK_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                           " OR ACCOUNT_DRAWEE_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0)
                     return -2;
             }

             // This runs before the -3 query, so an account referenced only by a simple invoice
             // gets -4 here, where UPDATE would give -3.
             if (DAL_GENERAL.select("SELECT TOP 1 ACCOUNT_ID_FK FROM JVD WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString() +
                       " UNION ALL SELECT TOP 1 ACCOUNT_ID_FK FROM SIMPLE_INVOICE WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0)
                 return -4;

             // Unlike UPDATE, any child blocks deletion for every parent type. The child DELETE
             // below therefore only affects children added after this check.
             if (DAL_GENERAL.select("SELECT TOP 1 ACCOUNT_ID_PK FROM ACCOUNT WHERE PARENT_ID=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0)
                 return -5;

             // A CHQU_ROCEIVING_INFO row that points at this account through REL_ACCOUNT_ID_FK
             // blocks deletion with -6.
             if (DAL_GENERAL.select("SELECT TOP 1 REL_ACCOUNT_ID_FK FROM CHQU_ROCEIVING_INFO WHERE REL_ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString()).Rows.Count > 0)
                 return -6;

             // Uses the same supplier, employee and simple-invoice test as UPDATE's -3 check.
             string[] cc1 = { "SELECT TOP 1 SUPPLIER_ID_PK FROM SUPPLIER WHERE ACCOUNT_ID_FK<>", ACC.ACCOUNT_ID_PK.ToString(),
                        " AND SUPPLIER_ID_PK IN(SELECT SOURCE_ID FROM RELATION WHERE DESTINATION_ID=" , ACC.ACCOUNT_ID_PK.ToString(),
                       ") UNION ALL SELECT TOP 1 SUPPLIER_ID_PK FROM SUPPLIER WHERE ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString(),
                       " AND SUPPLIER_ID_PK NOT IN(SELECT SOURCE_ID FROM RELATION) AND ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString(),
                       " UNION ALL SELECT TOP 1 EMP_ID_PK FROM EMPLOYEE WHERE ACCOUNT_ID_FK<>", ACC.ACCOUNT_ID_PK.ToString(),
                        " AND EMP_ID_PK IN(SELECT SOURCE_ID FROM RELATION WHERE DESTINATION_ID=" , ACC.ACCOUNT_ID_PK.ToString(),
                       ") UNION ALL SELECT TOP 1 EMP_ID_PK FROM EMPLOYEE WHERE ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString(),
                       " AND EMP_ID_PK NOT IN(SELECT SOURCE_ID FROM RELATION) AND ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString(),
                       " UNION ALL SELECT TOP 1 ACCOUNT_ID_FK FROM SIMPLE_INVOICE WHERE ACCOUNT_ID_FK=" , ACC.ACCOUNT_ID_PK.ToString() };
             if (DAL_GENERAL.select(string.Concat(cc1)).Rows.Count > 0)
                 return -3;

             SqlConnection mysqlcon = new SqlConnection();
             mysqlcon.ConnectionString = DAL_GENERAL.str_connection_string;
             mysqlcon.Open();
             SqlTransaction mysqltransaction = mysqlcon.BeginTransaction();
             try
             {
                 // The account row, its detail constraints and its child accounts are removed
                 // together, or none are if any statement fails.
                 string SQL41 = "DELETE FROM ACCOUNT WHERE ACCOUNT_ID_PK=" + ACC.ACCOUNT_ID_PK.ToString();
                 SqlCommand mysqlcommand0 = new SqlCommand(SQL41, mysqlcon, mysqltransaction);
                 mysqlcommand0.CommandType = CommandType.Text;
                 int z = mysqlcommand0.ExecuteNonQuery();

                 string SQL42 = "DELETE ACCOUNT_DETAIL_CONSTRAINT WHERE ACCOUNT_ID_FK=" + ACC.ACCOUNT_ID_PK.ToString();
                 SqlCommand mysqlcommand1 = new SqlCommand(SQL42, mysqlcon, mysqltransaction);
                 mysqlcommand1.CommandType = CommandType.Text;
                 z = mysqlcommand1.ExecuteNonQuery();

                 string SQL43 = "DELETE Account WHERE PARENT_ID=" + ACC.ACCOUNT_ID_PK.ToString();
                 SqlCommand mysqlcommand2 = new SqlCommand(SQL43, mysqlcon, mysqltransaction);
                 mysqlcommand2.CommandType = CommandType.Text;
                 z = mysqlcommand2.ExecuteNonQuery();

                 mysqltransaction.Commit();
                 // Here NEW_ID becomes 1 only after Commit returns.
                 NEW_ID = 1;
             }
             catch (SqlException sql_ex)
             {
                 mysqltransaction.Rollback();
                 NEW_ID = 0;
                 if (sql_ex.Number == 515)
                     throw sql_ex;
             }
             // Close is outside a finally block, so it runs only when the try completes or a
             // SqlException is swallowed, not when error 515 is rethrown.
             mysqlcon.Close();
             return NEW_ID;
         }

         /// <summary>
         /// Loads one account by key. When no row matches, it returns a model whose ACCOUNT_ID_PK
         /// is 0. It also attaches SET_NUMBER_N for every account, and SET_NUMBER_C only for parent
         /// type 7. A SqlException is rethrown after the connection is closed.
         /// </summary>
         public static MODEL.ACCOUNT GET(int acc_id_pk)
         {
             DataTable table = new DataTable();
             SqlConnection mysqlcon = new SqlConnection();
             MODEL.ACCOUNT new_accc = new MODEL.ACCOUNT();
             // ACCOUNT_ID_PK is set to 0 in advance so that "not found" shows up as 0 in the
             // returned object.
             new_accc.ACCOUNT_ID_PK = 0;
             mysqlcon.ConnectionString = DAL_GENERAL.str_connection_string;
             string get_table = "select * from Account where ACCOUNT_ID_PK=" + acc_id_pk.ToString();
             try
             {
                 mysqlcon.Open();
                 SqlDataAdapter mydata = new SqlDataAdapter(get_table, mysqlcon);
                 mydata.Fill(table);
                 if (table.Rows.Count > 0)
                 {
                     // The direct int casts and the Convert.ToInt32 parses need non-null values; a
                     // DBNull turns into an empty string and fails to parse. Text columns read
                     // through ToString become an empty string when NULL.
                     new_accc.ACCOUNT_ID_PK = (int)table.Rows[0]["ACCOUNT_ID_PK"];
                     new_accc.PARENT_ID = (int)table.Rows[0]["PARENT_ID"];
                     new_accc.ACCOUNT_NAME = (table.Rows[0]["ACCOUNT_NAME"]).ToString();
                     new_accc.CURRENCY_ID = (table.Rows[0]["CURRENCY_ID"]).ToString();
                     new_accc.DEBIT_MEMO = (table.Rows[0]["DEBIT_MEMO"]).ToString();
                     new_accc.CREDIT_MEMO = (table.Rows[0]["CREDIT_MEMO"]).ToString();
                     // DEBIT_MEMO2 and DELETED_FROM are the only columns mapped to null when the
                     // database value is NULL.
                     if ((table.Rows[0]["DEBIT_MEMO2"]).Equals(DBNull.Value))
                         new_accc.DEBIT_MEMO2 = null;
                     else
                         new_accc.DEBIT_MEMO2 = (table.Rows[0]["DEBIT_MEMO2"]).ToString();
                     new_accc.ACCOUNT_PARENT_TYPE = Convert.ToInt32((table.Rows[0]["ACCOUNT_PARENT_TYPE"]).ToString());
                     new_accc.DEBIT_SUFFIX = Convert.ToInt32((table.Rows[0]["DEBIT_SUFFIX"]).ToString());
                     new_accc.CREDIT_SUFFIX = Convert.ToInt32((table.Rows[0]["CREDIT_SUFFIX"]).ToString());
                     new_accc.INSERT_DEPOSIT = Convert.ToInt32((table.Rows[0]["INSERT_DEPOSIT"]).ToString());
                     new_accc.LOCALE_ACCOUNT_TYPE = Convert.ToInt32((table.Rows[0]["LOCALE_ACCOUNT_TYPE"]).ToString());
                     new_accc.NATURAL_ACCOUNT_TYPE = (table.Rows[0]["NATURAL_ACCOUNT_TYPE"]).ToString();
                     new_accc.ISALLOWEDCHANGE = Convert.ToInt32((table.Rows[0]["ISALLOWEDCHANGE"]).ToString());
                     if (!(table.Rows[0]["DELETED_FROM"]).Equals(DBNull.Value))
                         new_accc.DELETED_FROM = Convert.ToInt32((table.Rows[0]["DELETED_FROM"]).ToString());
                     else
                         new_accc.DELETED_FROM = null;
                 
                     // This is a one-row table whose NUM column holds the sum of the child keys.
                     // For example, children 12 and 15 give 27, and no children give 0.
                     string sql_set_num = "SELECT isnull(sum(ACCOUNT_ID_PK),0) as NUM FROM ACCOUNT WHERE PARENT_ID="+new_accc.ACCOUNT_ID_PK.ToString();
                     new_accc.SET_NUMBER_N = DAL_GENERAL.select(sql_set_num);
                     if (new_accc.ACCOUNT_PARENT_TYPE == 7)
                     {
                         // NUM is the highest CUSTOMER_ID_PK that refers to this account, or 0
                         // when none does.
                         string sql_set_num_customer = "SELECT isnull(max(CUSTOMER_ID_PK),0) as NUM FROM CUSTOMER WHERE ACCOUNT_ID_FK="+new_accc.ACCOUNT_ID_PK.ToString();
                         new_accc.SET_NUMBER_C = DAL_GENERAL.select(sql_set_num_customer);  
                     }
                     else
                         new_accc.SET_NUMBER_C = null;

                 }

             }
             catch (SqlException sql_ex)
             {
                 new_accc.ACCOUNT_ID_PK = 0;
                 throw sql_ex;
             }
             finally
             {
                 mysqlcon.Close();
             }
             return new_accc;
         }
         /// <summary>
         /// Returns true when an account other than acc_id_pk has this name in its acc_name column.
         /// Quotes are doubled, and a null name is compared as an empty string.
         /// </summary>
         public static bool ACCOUNT_NAME_CHECK(string acc_name, int acc_id_pk)
         {
             if (DAL_GENERAL.select("SELECT ACCOUNT_NAME FROM Account WHERE acc_name='" + (acc_name ?? "").Replace("'", "''") + "' AND ACCOUNT_ID_PK <>" + acc_id_pk.ToString()).Rows.Count > 0)
                 return true;
             else
                 return false;
         }

      /// <summary>
      /// Builds one UNION ALL query from the rows of DAL_GENERAL.ACCOUNT_TEMPLATES_GET, runs it,
      /// and splits each FINAL_BALANCE into DEBIT_BALANCE or CREDIT_BALANCE. condtions is appended
      /// as raw SQL to every branch, so it has to begin with a connector such as AND.
      /// </summary>
      public static  DataTable GetAll(string condtions)
      {

           string SQL = "";
           foreach (DataRow dr in DAL_GENERAL.ACCOUNT_TEMPLATES_GET().Rows)
           {
               int acc_type = Convert.ToInt32(dr["ACC_TYPE"].ToString());
               string acc_key = dr["ACC_KEY"].ToString();
               decimal acc_template = Convert.ToDecimal(dr["ACC_TEMPLATE"].ToString());
               // A type 10 template replaces all the text built so far, while every other template
               // appends a UNION ALL branch. The final query is therefore the last type 10 SELECT
               // followed by the branches of the templates after it.
               if (acc_type == 10)
               {
                   // acc_key is placed inside left() without quotes, so it is read as a column or
                   // expression. DEBIT_BALANCE and CREDIT_BALANCE start as NULL placeholders that
                   // are filled in C# below. TYPE is text, so it sorts as text; SPREAD 1 with key
                   // 25 gives "125".
                   SQL = "SELECT ACCOUNT_ID_PK ,PARENT_ID ,CURRENCY_ID ,CURRENCY_RATE "+
                                         ",ACCOUNT_NAME ,ACCOUNT_PARENT_TYPE ,DEBIT_MEMO ,CREDIT_MEMO ,"+
                                         "ACCOUNT_STATEMENT ,CREDIT_SUFFIX ,DEBIT_SUFFIX ,INSERT_DEPOSIT ,"+
                                         "DEBIT_MEMO2 ,NATURAL_ACCOUNT_TYPE ,LOCALE_ACCOUNT_TYPE ,INSERT_DATE ,UPDATED_DATE ,DELETED_FROM ,"+
                                         "FINAL_BALANCE ,CAST(NULL AS DECIMAL(18,4)) AS DEBIT_BALANCE ,CAST(NULL AS DECIMAL(18,4)) AS CREDIT_BALANCE ,"+
                                         "(CAST((SPREAD) AS VARCHAR(50))+CAST((ACCOUNT_ID_PK) AS VARCHAR(50))) AS TYPE ,"+
                                         "left(" + acc_key + ",2) as SUB_NAME FROM ACCOUNT WHERE ACC_TYPE_ID=10 " + condtions + " ";
               }
               else
               {
                   // SQL1 matches accounts where FIRST_PER and TWO_PER both equal the template,
                   // and SQL11 matches accounts where either differs. Between them they accept
                   // every account of this type whose two columns are both non-NULL.
                   string SQL1 = " SELECT ACCOUNT_ID_PK FROM ACCOUNT WHERE ACC_TYPE_ID=" + acc_type.ToString() +
                                        " AND (FIRST_PER=" + acc_template.ToString() +
                                        " AND TWO_PER=" + acc_template.ToString() + ")";
                   string SQL11 = "SELECT ACCOUNT_ID_PK FROM ACCOUNT WHERE ACC_TYPE_ID=" + acc_type.ToString() +
                                        " AND (FIRST_PER<>" + acc_template.ToString() +
                                        " OR TWO_PER<>" + acc_template.ToString() + ")";
                   // Accounts whose name starts with acc_key are left out; with acc_key "AB", a
                   // name "ABC" is dropped. If acc_key is longer than two characters, left() never
                   // equals it and nothing is dropped. SUB_NAME is empty in these branches.
                   SQL = SQL + " UNION ALL SELECT a.ACCOUNT_ID_PK ,a.PARENT_ID ,a.CURRENCY_ID ,a.CURRENCY_RATE ,a.ACCOUNT_NAME ,a.ACCOUNT_PARENT_TYPE ,a.DEBIT_MEMO ," +
                               " a.CREDIT_MEMO ,a.ACCOUNT_STATEMENT ,a.CREDIT_SUFFIX ,a.DEBIT_SUFFIX ,a.INSERT_DEPOSIT ,a.DEBIT_MEMO2 ," +
                               " a.NATURAL_ACCOUNT_TYPE ,a.LOCALE_ACCOUNT_TYPE ,a.INSERT_DATE ,a.UPDATED_DATE ,a.DELETED_FROM ," +
                               " a.FINAL_BALANCE ,CAST(NULL AS DECIMAL(18,4)) AS DEBIT_BALANCE ,CAST(NULL AS DECIMAL(18,4)) AS CREDIT_BALANCE ," +
                               " (CAST((a.SPREAD) AS VARCHAR(50))+CAST((a.ACCOUNT_ID_PK) AS VARCHAR(50))) AS TYPE ,'' as SUB_NAME" +
                               " FROM ACCOUNT AS a WHERE (a.ACCOUNT_ID_PK IN(" + SQL11 + ") OR a.ACCOUNT_ID_PK IN(" + SQL1 +
                               ")) AND left(a.ACCOUNT_NAME,2)<>'" + acc_key + "' AND a.ACC_TYPE_ID=" + acc_type.ToString() + " " + condtions + " ";
               }
           }

           // ORDER BY applies to the whole union, not to one branch.
           SQL = SQL + " ORDER BY TYPE";
           DataTable Table = DAL_GENERAL.select(SQL);
           foreach (DataRow dr in Table.Rows)
           {
               // A positive balance goes to DEBIT_BALANCE; zero or negative goes to CREDIT_BALANCE
               // as an absolute value. Math.Round on a decimal rounds halves to even, so with 2
               // places -150.456 becomes credit 150.46 and 2.345 becomes 2.34. A zero balance
               // becomes a credit of 0.
               if ((dr["FINAL_BALANCE"]) != DBNull.Value)
               {
                   decimal O_BALANCE = Convert.ToDecimal(dr["FINAL_BALANCE"].ToString());

                   if (O_BALANCE > 0)
                       dr["DEBIT_BALANCE"] = Math.Round(Math.Abs(O_BALANCE), DAL_GENERAL.current_settings.DECIMAL_PLACES);
                   else
                       dr["CREDIT_BALANCE"] = Math.Round(Math.Abs(O_BALANCE), DAL_GENERAL.current_settings.DECIMAL_PLACES);
               }
           }
           // FINAL_BALANCE is removed so that callers see only the split columns.
           Table.Columns.Remove("FINAL_BALANCE");
           return Table;
      }
      /// <summary>
      /// Returns true when the name is already used. For a model with key 0 every account counts;
      /// otherwise the model's own row is excluded.
      /// </summary>
      public static bool Is_Found(MODEL.ACCOUNT acc, string name)
      {
          bool isfound = false;
          string SQL="";
          if(acc.ACCOUNT_ID_PK==0)
            SQL = "SELECT ACCOUNT_ID_PK FROM Account WHERE ACCOUNT_NAME='" + (name ?? "").Replace("'", "''") + "'";
          else
            SQL = "SELECT ACCOUNT_ID_PK FROM Account WHERE ACCOUNT_NAME='" + (name ?? "").Replace("'", "''") + "' AND ACCOUNT_ID_PK<>" + acc.ACCOUNT_ID_PK.ToString();
          if (DAL_GENERAL.select(SQL).Rows.Count > 0)
              isfound = true;
          return isfound;

      }

      /// <summary>
      /// Returns a live DataView over the table that was passed in, not over a copy, so later
      /// changes to dt_out show through the view. It keeps rows with ACCOUNT_PARENT_TYPE '3' whose
      /// name or key contains the text. An empty filter gives '%%' and keeps every type 3 row with
      /// a name.
      /// </summary>
      public static DataView Filter(string strFilter, DataTable dt_out)
          {
              try
              {
                  DataTable results = dt_out;
                  
                  string likeValue = EscapeLikeValue(strFilter);
                  DataView DV_filter = new DataView(results, "ACCOUNT_PARENT_TYPE='3' AND (ACCOUNT_NAME LIKE '%" + likeValue + "%' OR ACCOUNT_ID_PK LIKE '%" + likeValue + "%')", "", DataViewRowState.CurrentRows);
                  return DV_filter;
              }
              catch (SqlException sql_ex)
              {
                  throw sql_ex;
              }
          }
      /// <summary>
      /// Wraps [, ], % and * in brackets so the DataView LIKE treats them as plain characters, and
      /// doubles single quotes so the value stays inside its literal. For example, "50%" becomes
      /// "50[%]", and null becomes an empty string.
      /// </summary>
      private static string EscapeLikeValue(string value)
      {
          StringBuilder sb = new StringBuilder();
          foreach (char c in value ?? "")
          {
              switch (c)
              {
                  case '[':
                  case ']':
                  case '%':
                  case '*':
                      sb.Append('[').Append(c).Append(']');
                      break;
                  case '\'':
                      sb.Append("''");
                      break;
                  default:
                      sb.Append(c);
                      break;
              }
          }
          return sb.ToString();
      }
      /// <summary>
      /// ACCOUNT_ID_GENERATE numbers accounts within one parent. Accounts under different parents
      /// can therefore share a number, and all of them are returned.
      /// </summary>
      public static DataTable Get_By_Number( int acc_number)
      {
          return DAL_GENERAL.select("SELECT * FROM ACCOUNT WHERE ACC_NUMBER=" + acc_number.ToString());
      }
             public static bool Account_Merg(int ACC_ID_destination, string cond1, string cond2,string cond3,string cond4, DateTime from_date, DateTime to_date)
      {
          bool result = false;
          SqlConnection conn = new SqlConnection();
          conn.ConnectionString = DAL_GENERAL.str_connection_string;
          conn.Open();
          SqlTransaction mysqltransaction = conn.BeginTransaction();
          try
          {
              // cond1 is appended right after the number, so it must start with a space, for
              // example " WHERE ...".
              string Sql_Array = "UPDATE JVD set ACCOUNT_ID_FK =" + ACC_ID_destination.ToString() + cond1;
              SqlCommand Cmd = new SqlCommand(Sql_Array, conn, mysqltransaction);
              Cmd.CommandType = CommandType.Text;
              SqlParameter DATE_FROM = Cmd.Parameters.Add("@DATE_FROM", from_date);
              SqlParameter DATE_TO = Cmd.Parameters.Add("@DATE_TO", to_date);
              int NEW_ID = Cmd.ExecuteNonQuery();

              string Sql_Array1 = "UPDATE SIMPLE_INVOICE set ACCOUNT_ID_FK =" + ACC_ID_destination.ToString() + cond2;
              SqlCommand Cmd1 = new SqlCommand(Sql_Array1, conn, mysqltransaction);
              Cmd1.CommandType = CommandType.Text;
              SqlParameter DATE_FROM1 = Cmd1.Parameters.Add("@DATE_FROM", from_date);
              SqlParameter DATE_TO1 = Cmd1.Parameters.Add("@DATE_TO", to_date);
              int NEW_ID1 = Cmd1.ExecuteNonQuery();

              // cond3 must not be null. When it is empty, both the second SIMPLE_INVOICE update
              // and the CHQU_PAY_CHECK update using cond4 are skipped.
              if (cond3.Length > 0)
              {
                  string Sql_Array2 = "UPDATE SIMPLE_INVOICE set ACCOUNT_ID_FK =" + ACC_ID_destination.ToString() + cond3;
                  SqlCommand Cmd2 = new SqlCommand(Sql_Array2, conn, mysqltransaction);
                  Cmd2.CommandType = CommandType.Text;
                  SqlParameter DATE_FROM2 = Cmd2.Parameters.Add("@DATE_FROM", from_date);
                  SqlParameter DATE_TO2 = Cmd2.Parameters.Add("@DATE_TO", to_date);
                  int NEW_ID2 = Cmd2.ExecuteNonQuery();

                  string Sql_Array3 = "UPDATE CHQU_PAY_CHECK set ACCOUNT_ID_FK =" + ACC_ID_destination.ToString() + cond4;
                  SqlCommand Cmd3 = new SqlCommand(Sql_Array3, conn, mysqltransaction);
                  Cmd3.CommandType = CommandType.Text;
                  SqlParameter DATE_FROM3 = Cmd3.Parameters.Add("@DATE_FROM", from_date);
                  SqlParameter DATE_TO3 = Cmd3.Parameters.Add("@DATE_TO", to_date);
                  int NEW_ID3 = Cmd3.ExecuteNonQuery();
              }

              mysqltransaction.Commit();
              result = true;
          }
          catch (SqlException)
          {
              mysqltransaction.Rollback();
              // The connection is closed here and again in finally; calling Close on a closed
              // SqlConnection does not throw.
              conn.Close();
              result = false;
          }
          finally
          {
              conn.Close();
          }
          
          return result;
      }
      /// <summary>
      /// ids is placed inside IN(...) as given, so it must be a comma-separated list such as
      /// "3,8,12". An empty string gives "IN()", which is not valid SQL.
      /// </summary>
      public static DataTable ACCOUNTS_IDENTICAL_GET(string ids)
      {
          return DAL_GENERAL.select("SELECT ACCOUNT_ID_PK,acc_NAME,ACC_NUMBER FROM ACCOUNT WHERE ACCOUNT_ID_PK IN(" + ids + ")");
      }
    }
}
