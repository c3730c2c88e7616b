/*
 * Runs the restaurant bill work against SQL Server: getting the next bill number, adding,
 * updating, paying, soft-deleting, fixing and unfixing bills, reading one bill with its lines, two
 * date-range reports, and loading the restaurant settings. The methods that talk to the database
 * directly each open their own SqlConnection from DAL_GENERAL.str_connection_string and close it
 * in a finally block. The writing methods run all their commands in one SqlTransaction. Add,
 * payment, delete, fix and unfix also write a row to SRP_BILL_LOGS inside that transaction, so the
 * bill change and its log entry commit or roll back together. Setting_Resturant_Get fills
 * DAL_GENERAL.setting_resturant, which Build_Bill_Debit and BILL_Fix read, so it has to run before
 * them. BILL_Fix copies a bill into a new finished bill, posts the balanced entries built by
 * Build_Bill_Debit, and stores the new key in BIL_FIX_NUMBER; BILL_UnFix uses that key to remove
 * what the fix posted.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using MODEL;
using DAL;

namespace DAL_SQL
{
    
    
    /// <summary>
    /// A holder for static methods only. The connection string, the current user, the PC name and
    /// the cached restaurant settings all come from DAL_GENERAL, not from fields of this class.
    /// </summary>
    public class DAL_RESTURANT
    {
        
        /// <summary>
        /// Nothing is set up here, because every member of the class is static and none of them
        /// reads instance state.
        /// </summary>
        public DAL_RESTURANT()
        {
        }
        
        // ----------------------- Main Bill ------------------------------------------
        public static int Bill_New_NO()
        {
            // Asks the stored procedure SRP_Get_BILL_NO for the next bill number. It runs outside
            // any transaction, so the number it returns is not tied to a later BILL_ADD call.
            SqlCommand cmdMySql = new SqlCommand();
            int new_bill_id = 0; 
            SqlConnection m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            cmdMySql.Connection = m_SqlConnction;
            cmdMySql.CommandType = System.Data.CommandType.StoredProcedure;
            string sql = "SRP_Get_BILL_NO";
            cmdMySql.CommandText = sql;
            try
            {
                m_SqlConnction.Open();
                // Convert.ToInt32 turns a null scalar (no row returned) into 0, but a DBNull value
                // throws InvalidCastException, which the catch below rethrows to the caller.
                new_bill_id = System.Convert.ToInt32(cmdMySql.ExecuteScalar());
                return new_bill_id;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs after the return value has been computed and also when an exception is
                // thrown, so the connection is closed on every path.
                m_SqlConnction.Close();
            }
        }
        
        public static DataTable Build_Bill_Debit(BILL bill)
        {
            DataTable dt;
            dt = new DataTable();
            // The rows below write "Entry_Type" while the column is named "ENTRY_TYPE". DataRow
            // lookup by name falls back to a case-insensitive match, so those writes land in this
            // column.
            dt.Columns.Add("DEBIT", typeof(decimal));
            dt.Columns.Add("CREDIT", typeof(decimal));
            dt.Columns.Add("BIL_ORDERTYPE", typeof(int));
            dt.Columns.Add("ACC_ID", typeof(int));
            dt.Columns.Add("CUR_ID", typeof(int));
            dt.Columns.Add("CUR_RATE", typeof(decimal));
            dt.Columns.Add("NOTES", typeof(string));
            dt.Columns.Add("ENTRY_TYPE", typeof(string));
            int delivery_acc;
            // Both account ids come from the cached settings. A NullReferenceException occurs here
            // if Setting_Resturant_Get has not filled DAL_GENERAL.setting_resturant.
            delivery_acc = DAL_GENERAL.setting_resturant.setting_to_delivery;
            int delivery_disc_acc;
            delivery_disc_acc = DAL_GENERAL.setting_resturant.Setting_To_Payment1;
            int order_type;
            order_type = bill.BIL_ORDERTYPE;
            // An order type of 0 is treated as the default sale type. For example, with
            // BIL_ORDERTYPE 0 and setting_to_sale 7, order_type becomes 7, while
            // bill.BIL_ORDERTYPE itself stays 0.
            if ((bill.BIL_ORDERTYPE == 0))
            {
                order_type = DAL_GENERAL.setting_resturant.setting_to_sale;
            }
            // This sales pair is added for every bill, even when BIL_NET is 0. Its debit row has
            // order_type in BIL_ORDERTYPE and the constant 1 in ACC_ID; the credit row holds the
            // same two values the other way round.
            DataRow dr_sale_debit;
            dr_sale_debit = dt.NewRow();
            dr_sale_debit["DEBIT"] = bill.BIL_NET;
            dr_sale_debit["CREDIT"] = 0m;
            dr_sale_debit["BIL_ORDERTYPE"] = order_type;
            dr_sale_debit["ACC_ID"] = 1;
            dr_sale_debit["CUR_ID"] = 1;
            dr_sale_debit["CUR_RATE"] = 1m;
            dr_sale_debit["NOTES"] = "Sales, Bill No. " + bill.BIL_ID.ToString();
            dr_sale_debit["Entry_Type"] = "Sales";
            dt.Rows.Add(dr_sale_debit);
            DataRow dr_sale_credit;
            dr_sale_credit = dt.NewRow();
            dr_sale_credit["DEBIT"] = 0m;
            dr_sale_credit["CREDIT"] = bill.BIL_NET;
            dr_sale_credit["BIL_ORDERTYPE"] = 1;
            dr_sale_credit["ACC_ID"] = order_type;
            dr_sale_credit["CUR_ID"] = 1;
            dr_sale_credit["CUR_RATE"] = 1m;
            dr_sale_credit["NOTES"] = "Sales, Bill No. " + bill.BIL_ID.ToString();
            dr_sale_credit["Entry_Type"] = "Sales";
            dt.Rows.Add(dr_sale_credit);
            // The delivery pair is added only for a positive delivery charge. Zero or negative
            // values add no rows.
            if ((bill.BIL_DELIVERY > 0))
            {
                DataRow dr_delivery_debit;
                dr_delivery_debit = dt.NewRow();
                dr_delivery_debit["DEBIT"] = bill.BIL_DELIVERY;
                dr_delivery_debit["CREDIT"] = 0m;
                dr_delivery_debit["BIL_ORDERTYPE"] = delivery_acc;
                dr_delivery_debit["ACC_ID"] = order_type;
                dr_delivery_debit["CUR_ID"] = 1;
                dr_delivery_debit["CUR_RATE"] = 1m;
                dr_delivery_debit["NOTES"] = "Delivery, Bill No. " + bill.BIL_ID.ToString();
                dr_delivery_debit["Entry_Type"] = "Delivery";
                dt.Rows.Add(dr_delivery_debit);
                DataRow dr_delivery_credit;
                dr_delivery_credit = dt.NewRow();
                dr_delivery_credit["DEBIT"] = 0m;
                dr_delivery_credit["CREDIT"] = bill.BIL_DELIVERY;
                dr_delivery_credit["BIL_ORDERTYPE"] = order_type;
                dr_delivery_credit["ACC_ID"] = delivery_acc;
                dr_delivery_credit["CUR_ID"] = 1;
                dr_delivery_credit["CUR_RATE"] = 1m;
                dr_delivery_credit["NOTES"] = "Delivery, Bill No. " + bill.BIL_ID.ToString();
                dr_delivery_credit["Entry_Type"] = "Delivery";
                dt.Rows.Add(dr_delivery_credit);
            }
            // The delivery discount pair follows the same rule. Here the debit row carries
            // order_type in BIL_ORDERTYPE, which is the reverse of the delivery pair above.
            if ((bill.BIL_DELIVERY_DISC > 0))
            {
                DataRow dr_delivery_disc_debit;
                dr_delivery_disc_debit = dt.NewRow();
                dr_delivery_disc_debit["DEBIT"] = bill.BIL_DELIVERY_DISC;
                dr_delivery_disc_debit["CREDIT"] = 0m;
                dr_delivery_disc_debit["BIL_ORDERTYPE"] = order_type;
                dr_delivery_disc_debit["ACC_ID"] = delivery_disc_acc;
                dr_delivery_disc_debit["CUR_ID"] = 1;
                dr_delivery_disc_debit["CUR_RATE"] = 1m;
                dr_delivery_disc_debit["NOTES"] = "Delivery Discount, Bill No. " + bill.BIL_ID.ToString();
                dr_delivery_disc_debit["Entry_Type"] = "Delivery Discount";
                dt.Rows.Add(dr_delivery_disc_debit);
                DataRow dr_delivery_disc_credit;
                dr_delivery_disc_credit = dt.NewRow();
                dr_delivery_disc_credit["DEBIT"] = 0m;
                dr_delivery_disc_credit["CREDIT"] = bill.BIL_DELIVERY_DISC;
                dr_delivery_disc_credit["BIL_ORDERTYPE"] = delivery_disc_acc;
                dr_delivery_disc_credit["ACC_ID"] = order_type;
                dr_delivery_disc_credit["CUR_ID"] = 1;
                dr_delivery_disc_credit["CUR_RATE"] = 1m;
                dr_delivery_disc_credit["NOTES"] = "Delivery Discount, Bill No. " + bill.BIL_ID.ToString();
                dr_delivery_disc_credit["Entry_Type"] = "Delivery Discount";
                dt.Rows.Add(dr_delivery_disc_credit);
            }
            // The test and the debit row use the raw bill.BIL_ORDERTYPE, not order_type. A raw 0
            // passes this test unless setting_to_sale is also 0. BILL_Fix, however, replaces 0
            // with setting_to_sale before calling here, so for those bills the discount pair is
            // skipped.
            if (((bill.BIL_DISC > 0) && (bill.BIL_ORDERTYPE != DAL_GENERAL.setting_resturant.setting_to_sale)))
            {
                DataRow dr_disc_debit;
                dr_disc_debit = dt.NewRow();
                dr_disc_debit["DEBIT"] = bill.BIL_DISC;
                dr_disc_debit["CREDIT"] = 0m;
                dr_disc_debit["BIL_ORDERTYPE"] = bill.BIL_ORDERTYPE;
                dr_disc_debit["ACC_ID"] = DAL_GENERAL.setting_resturant.setting_to_sale;
                dr_disc_debit["CUR_ID"] = 1;
                dr_disc_debit["CUR_RATE"] = 1m;
                dr_disc_debit["NOTES"] = "Discount, Bill No. " + bill.BIL_ID.ToString();
                dr_disc_debit["Entry_Type"] = "Discount";
                dt.Rows.Add(dr_disc_debit);
                DataRow dr_disc_credit;
                dr_disc_credit = dt.NewRow();
                dr_disc_credit["DEBIT"] = 0m;
                dr_disc_credit["CREDIT"] = bill.BIL_DISC;
                dr_disc_credit["BIL_ORDERTYPE"] = DAL_GENERAL.setting_resturant.setting_to_sale;
                dr_disc_credit["ACC_ID"] = order_type;
                dr_disc_credit["CUR_ID"] = 1;
                dr_disc_credit["CUR_RATE"] = 1m;
                dr_disc_credit["NOTES"] = "Discount, Bill No. " + bill.BIL_ID.ToString();
                dr_disc_credit["Entry_Type"] = "Discount";
                dt.Rows.Add(dr_disc_credit);
            }
            // A pair is added for every row of the cached expense table, whatever the bill, and
            // even when the computed amount is 0. A DBNull in EXP_VALUE, EXP_PERCENT or EXP_ACC_ID
            // makes the Convert call throw InvalidCastException.
            foreach (DataRow dr_expense in DAL_GENERAL.setting_resturant.Expenses_Table.Rows)
            {
                decimal expense_value;
                expense_value = System.Convert.ToDecimal(dr_expense["EXP_VALUE"]);
                decimal expense_percent;
                expense_percent = System.Convert.ToDecimal(dr_expense["EXP_PERCENT"]);
                int expense_acc;
                expense_acc = System.Convert.ToInt32(dr_expense["EXP_ACC_ID"]);
                decimal amount;
                amount = 0m;
                // A zero percent means a fixed amount. Otherwise the percent multiplies BIL_NET
                // directly, with no division by 100: with BIL_NET 200 and EXP_PERCENT 0.05 the
                // amount is 10, and with EXP_PERCENT 0 and EXP_VALUE 3 the amount is 3.
                if ((expense_percent == 0))
                {
                    amount = amount + expense_value;
                }
                else
                {
                    amount = amount + (bill.BIL_NET * expense_percent);
                }
                DataRow dr_expense_debit;
                dr_expense_debit = dt.NewRow();
                dr_expense_debit["DEBIT"] = amount;
                dr_expense_debit["CREDIT"] = 0m;
                dr_expense_debit["BIL_ORDERTYPE"] = expense_acc;
                dr_expense_debit["ACC_ID"] = order_type;
                dr_expense_debit["CUR_ID"] = 1;
                dr_expense_debit["CUR_RATE"] = 1m;
                dr_expense_debit["NOTES"] = "Expense, Bill No. " + bill.BIL_ID.ToString();
                dr_expense_debit["Entry_Type"] = "Expense";
                dt.Rows.Add(dr_expense_debit);
                DataRow dr_expense_credit;
                dr_expense_credit = dt.NewRow();
                dr_expense_credit["DEBIT"] = 0m;
                dr_expense_credit["CREDIT"] = amount;
                dr_expense_credit["BIL_ORDERTYPE"] = order_type;
                dr_expense_credit["ACC_ID"] = expense_acc;
                dr_expense_credit["CUR_ID"] = 1;
                dr_expense_credit["CUR_RATE"] = 1m;
                dr_expense_credit["NOTES"] = "Expense Due, Bill No. " + bill.BIL_ID.ToString();
                dr_expense_credit["Entry_Type"] = "Expense";
                dt.Rows.Add(dr_expense_credit);
            }
            // Row count is 2 for sales, plus 2 each for delivery, delivery discount and discount
            // when their conditions hold, plus 2 per expense row. For example, delivery 5, no
            // delivery discount, no discount and two expense rows give 2 + 2 + 4 = 8 rows.
            return dt;
        }
        
        /// <summary>
        /// Inserts a new bill header through SRP_Add_BILL and logs it as 'New Bill'. It returns the
        /// key the procedure returns, or 0 when a SqlException other than 2627 occurs. Open is
        /// called before the try block, so a connection failure throws straight to the caller,
        /// before any transaction exists.
        /// </summary>
        public static int BILL_ADD(BILL bill)
        {
            int x;
            x = 0;
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            m_SqlConnction.Open();
            SqlTransaction trans;
            trans = m_SqlConnction.BeginTransaction();
            try
            {
                string sql;
                sql = "SRP_Add_BILL";
                SqlCommand cmdMySql;
                cmdMySql = new SqlCommand(sql, m_SqlConnction, trans);
                cmdMySql.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter p1;
                p1 = cmdMySql.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                SqlParameter p7;
                p7 = cmdMySql.Parameters.AddWithValue("@PAY_ID", bill.PAY_ID);
                // A parameter whose value is null is not sent to the server, so an empty nullable
                // is passed as DBNull.Value explicitly. That way the procedure always receives
                // @TBL_NUMBER, and @SERVER_ID below follows the same rule.
                if (!bill.TBL_NUMBER.HasValue)
                {
                    cmdMySql.Parameters.AddWithValue("@TBL_NUMBER", System.DBNull.Value);
                }
                else
                {
                    SqlParameter p8;
                    p8 = cmdMySql.Parameters.AddWithValue("@TBL_NUMBER", bill.TBL_NUMBER);
                }
                if (!bill.SERVER_ID.HasValue)
                {
                    cmdMySql.Parameters.AddWithValue("@SERVER_ID", System.DBNull.Value);
                }
                else
                {
                    SqlParameter p9;
                    p9 = cmdMySql.Parameters.AddWithValue("@SERVER_ID", bill.SERVER_ID);
                }
                SqlParameter p10;
                p10 = cmdMySql.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
                SqlParameter p11;
                // The current user id comes from the shared DAL_GENERAL.Entered_user, which must
                // be set before any write method is called.
                p11 = cmdMySql.Parameters.AddWithValue("@UserID", DAL_GENERAL.Entered_user.usr_id);
                // The direct (int) cast needs the procedure's first returned value to be a
                // non-null SQL int. Any other type, or no row at all, throws instead of
                // converting.
                x = ((int)(cmdMySql.ExecuteScalar()));
                string str;
                // The log row takes the new key x, so it can only be written after the insert
                // above. The user id and key are numbers joined into the SQL text, and the PC name
                // is bound as @PC_Name, with an empty string when it is null.
                str = (("Insert into SRP_BILL_LOGS (Operation_Type, PC_Name, Opreation_Date, " + "Opreation_User_ID, BIL_ID) values(\'New Bill\', @PC_Name")
                            + (", GETDATE(), " + DAL_GENERAL.Entered_user.usr_id) 
                            + (", " + x.ToString()) 
                            + ")");
                SqlCommand cmd_LOGS;
                cmd_LOGS = new SqlCommand(str, m_SqlConnction, trans);
                cmd_LOGS.CommandType = System.Data.CommandType.Text;
                cmd_LOGS.Parameters.AddWithValue("@PC_Name", DAL_GENERAL.pc_name ?? "");
                int n;
                n = cmd_LOGS.ExecuteNonQuery();
                // The commit happens only after both the header and the log row have been written,
                // so neither persists without the other.
                trans.Commit();
            }
            catch (SqlException e)
            {
                // After rollback, error 2627 (SQL Server's primary key or unique constraint
                // violation) is rethrown, and every other SqlException leaves x at 0 as the
                // result. Exceptions of other types skip this block; the connection is then closed
                // without a commit, and SqlClient rolls the open transaction back on close.
                trans.Rollback();
                x = 0;
                if ((e.Number == 2627))
                {
                    throw e;
                }
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return x;
        }
        
        /// <summary>
        /// Updates a bill header through SRP_Update_BILL and replaces its detail lines. The result
        /// is the number of header rows affected, or 0 when a SqlException other than 2627 occurs.
        /// Unlike the other write methods, it writes no log row.
        /// </summary>
        public static int BILL_UPDATE(BILL bill)
        {
            int x;
            x = 0;
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            m_SqlConnction.Open();
            SqlTransaction trans;
            trans = m_SqlConnction.BeginTransaction();
            try
            {
                string sql;
                sql = "SRP_Update_BILL";
                SqlCommand cmdMySql;
                cmdMySql = new SqlCommand(sql, m_SqlConnction, trans);
                cmdMySql.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter p1;
                // The header is matched by BIL_NUMBER, the internal key, not by the displayed
                // BIL_ID.
                p1 = cmdMySql.Parameters.AddWithValue("@BIL_NUMBER", bill.BIL_NUMBER);
                SqlParameter p7;
                p7 = cmdMySql.Parameters.AddWithValue("@BIL_NET", bill.BIL_NET);
                SqlParameter p8;
                p8 = cmdMySql.Parameters.AddWithValue("@PAY_ID", bill.PAY_ID);
                if (!bill.TBL_NUMBER.HasValue)
                {
                    cmdMySql.Parameters.AddWithValue("@TBL_NUMBER", System.DBNull.Value);
                }
                else
                {
                    SqlParameter p9;
                    p9 = cmdMySql.Parameters.AddWithValue("@TBL_NUMBER", bill.TBL_NUMBER);
                }
                x = cmdMySql.ExecuteNonQuery();
                // Lines are replaced only when the header update matched a row, so a bill that no
                // longer exists keeps its detail rows untouched.
                if ((x > 0))
                {
                    string str3;
                    // All existing lines are deleted first and every row in BILL_DETAILS is
                    // reinserted, so the table must hold the full list, not only the changes.
                    str3 = "Delete from SRP_BILLDETAIL where BIL_NUMBER = " + bill.BIL_NUMBER.ToString();
                    SqlCommand d_cmdMySql;
                    d_cmdMySql = new SqlCommand(str3, m_SqlConnction, trans);
                    d_cmdMySql.CommandType = System.Data.CommandType.Text;
                    d_cmdMySql.ExecuteNonQuery();
                    System.Collections.IEnumerator myEnumerator;
                    // Every DataRow must have the BD_ITM_ID, BD_ITM_ARB_NAME, BD_COST_PRICE,
                    // BD_SELL_PRICE, BD_QTY, BD_Additions, BD_NOTE, BD_ORG_QTY and BD_Item_Disc1
                    // columns. A missing column throws ArgumentException, which the SqlException
                    // catch does not handle, and the uncommitted work is rolled back when the
                    // connection closes.
                    myEnumerator = bill.BILL_DETAILS.Rows.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        DataRow dr;
                        dr = (DataRow)(myEnumerator.Current);
                        string str;
                        str = "SRP_Add_BILLDETAIL";
                        SqlCommand cmd_BilDetails;
                        // A new command is built for each line but shares the same connection and
                        // transaction, so one failing line rolls back the header update and the
                        // delete as well.
                        cmd_BilDetails = new SqlCommand(str, m_SqlConnction, trans);
                        cmd_BilDetails.CommandType = System.Data.CommandType.StoredProcedure;
                        SqlParameter p15;
                        p15 = cmd_BilDetails.Parameters.AddWithValue("@BIL_NUMBER", bill.BIL_NUMBER);
                        p15 = cmd_BilDetails.Parameters.AddWithValue("@ITM_ID", dr["BD_ITM_ID"]);
                        SqlParameter p16;
                        p16 = cmd_BilDetails.Parameters.AddWithValue("@ITM_ARB_NAME", dr["BD_ITM_ARB_NAME"]);
                        p15 = cmd_BilDetails.Parameters.AddWithValue("@COST_PRICE", dr["BD_COST_PRICE"]);
                        p15 = cmd_BilDetails.Parameters.AddWithValue("@SELL_PRICE", dr["BD_SELL_PRICE"]);
                        SqlParameter p19;
                        p19 = cmd_BilDetails.Parameters.AddWithValue("@QTY", dr["BD_QTY"]);
                        SqlParameter p20;
                        p20 = cmd_BilDetails.Parameters.AddWithValue("@Additions", dr["BD_Additions"]);
                        SqlParameter p21;
                        p21 = cmd_BilDetails.Parameters.AddWithValue("@NOTE", dr["BD_NOTE"]);
                        p15 = cmd_BilDetails.Parameters.AddWithValue("@ORG_QTY", dr["BD_ORG_QTY"]);
                        p15 = cmd_BilDetails.Parameters.AddWithValue("@Item_Disc1", dr["BD_Item_Disc1"]);
                        int n;
                        n = cmd_BilDetails.ExecuteNonQuery();
                    }
                }
                // The commit is also reached when x is 0; in that case nothing was changed.
                trans.Commit();
            }
            catch (SqlException e)
            {
                // Same rule as in BILL_ADD: rollback, then only error 2627 is rethrown; any other
                // SqlException gives 0.
                trans.Rollback();
                x = 0;
                if ((e.Number == 2627))
                {
                    throw e;
                }
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return x;
        }
        
        /// <summary>
        /// Marks a bill as finished by setting BIL_IS_FINISHED to 1 and logs a 'Payment' row, both
        /// in one transaction.
        /// </summary>
        public static bool BILL_PAYEMENT(BILL bill)
        {
            bool flag;
            flag = false;
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            m_SqlConnction.Open();
            SqlTransaction trans;
            trans = m_SqlConnction.BeginTransaction();
            try
            {
                string str;
                // The WHERE clause compares the BIL_ID column with bill.BIL_NUMBER, and the number
                // is joined into the SQL text as an integer.
                str = ("Update SRP_BILL set BIL_IS_FINISHED=1 where BIL_ID = " + bill.BIL_NUMBER.ToString());
                SqlCommand cmd;
                cmd = new SqlCommand(str, m_SqlConnction, trans);
                cmd.CommandType = System.Data.CommandType.Text;
                int n;
                // The count of updated rows is not checked, so the log row is written even when no
                // bill matched.
                n = cmd.ExecuteNonQuery();
                string strLogs;
                strLogs = (("Insert into SRP_BILL_LOGS (Operation_Type, PC_Name, Opreation_Date, " + "Opreation_User_ID, BIL_ID) values(\'Payment\', @PC_Name") 
                            + (", GETDATE(), " + DAL_GENERAL.Entered_user.usr_id) 
                            + (", " + bill.BIL_NUMBER.ToString()) 
                            + ")");
                SqlCommand cmd_LOGS;
                cmd_LOGS = new SqlCommand(strLogs, m_SqlConnction, trans);
                cmd_LOGS.CommandType = System.Data.CommandType.Text;
                cmd_LOGS.Parameters.AddWithValue("@PC_Name", DAL_GENERAL.pc_name ?? "");
                int n1;
                n1 = cmd_LOGS.ExecuteNonQuery();
                // Both statements commit together; a SqlException rolls both back, and only error
                // 2627 is rethrown.
                trans.Commit();
            }
            catch (SqlException e)
            {
                trans.Rollback();
                flag = false;
                if ((e.Number == 2627))
                {
                    throw e;
                }
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return flag;
        }
        
        
        /// <summary>
        /// Soft-deletes a bill by setting BIL_ISDELETED to 1 instead of removing rows, and logs
        /// 'Delete Bill' with the caller's note. The result is the number of rows the update
        /// touched.
        /// </summary>
        public static int BILL_DELETE(BILL bill, string log_notes)
        {
            int x;
            x = 0;
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            m_SqlConnction.Open();
            SqlTransaction trans;
            trans = m_SqlConnction.BeginTransaction();
            try
            {
                string str;
                // As in BILL_PAYEMENT, the WHERE clause compares the BIL_ID column with
                // bill.BIL_NUMBER.
                str = ("Update SRP_BILL SET BIL_ISDELETED = 1 where BIL_ID = " + bill.BIL_NUMBER.ToString());
                SqlCommand cmdMySql;
                cmdMySql = new SqlCommand(str, m_SqlConnction, trans);
                cmdMySql.CommandType = System.Data.CommandType.Text;
                x = cmdMySql.ExecuteNonQuery();
                string strLogs;
                // The log row is written even when x is 0. The note is bound as @LOG_NOTE, so any
                // text can be stored; a null note is stored as an empty string.
                strLogs = (("Insert into SRP_BILL_LOGS (Operation_Type, PC_Name, Opreation_Date, " + "Opreation_User_ID, BIL_ID,LOG_NOTE) values(\'Delete Bill\', @PC_Name") 
                            + (", GETDATE(), " + DAL_GENERAL.Entered_user.usr_id) 
                            + (", " + bill.BIL_NUMBER.ToString()) 
                            + (", @LOG_NOTE") 
                            + ")");
                SqlCommand cmd_LOGS;
                cmd_LOGS = new SqlCommand(strLogs, m_SqlConnction, trans);
                cmd_LOGS.CommandType = System.Data.CommandType.Text;
                cmd_LOGS.Parameters.AddWithValue("@PC_Name", DAL_GENERAL.pc_name ?? "");
                cmd_LOGS.Parameters.AddWithValue("@LOG_NOTE", log_notes ?? "");
                int n;
                n = cmd_LOGS.ExecuteNonQuery();
                trans.Commit();
            }
            catch (SqlException)
            {
                trans.Rollback();
                m_SqlConnction.Close();
                x = 0;
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return x;
        }
        
        // ---------------------------------------------------------------------------------
        // -------------------------------- Fix -------------------------------------------
        public static int BILL_Fix(BILL bill)
        {
            // Turns an open bill into a finished copy. First SRP_Update_Bill_For_Fix updates the
            // original. If that matched a row, the method inserts a new bill with the same totals,
            // copies every detail line to it, and posts a payment with the entries from
            // Build_Bill_Debit. It then stores the new key in the original's BIL_FIX_NUMBER and
            // logs 'Fix'. All of this happens in one transaction, and the method returns the new
            // bill's key.
            int x;
            x = 0;
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            m_SqlConnction.Open();
            SqlTransaction trans;
            trans = m_SqlConnction.BeginTransaction();
            try
            {
                string sql;
                sql = "SRP_Update_Bill_For_Fix";
                SqlCommand cmdMySql;
                cmdMySql = new SqlCommand(sql, m_SqlConnction, trans);
                cmdMySql.CommandType = System.Data.CommandType.StoredProcedure;
                SqlParameter p1;
                p1 = cmdMySql.Parameters.AddWithValue("@BIL_NUMBER", bill.BIL_NUMBER);
                SqlParameter p7;
                p7 = cmdMySql.Parameters.AddWithValue("@BIL_DELIVERY", bill.BIL_DELIVERY);
                SqlParameter p8;
                p8 = cmdMySql.Parameters.AddWithValue("@BIL_DELIVERY_DISC", bill.BIL_DELIVERY_DISC);
                cmdMySql.Parameters.AddWithValue("@BIL_Off_Item", bill.BIL_Off_Item);
                cmdMySql.Parameters.AddWithValue("@BIL_GROSS_Item", bill.BIL_GROSS_Item);
                SqlParameter p10;
                p10 = cmdMySql.Parameters.AddWithValue("@BIL_DISC", bill.BIL_DISC);
                // @SERVER_ID gets the order type itself, or DBNull when the type is 1. This runs
                // before the 0-to-sale replacement below, so a type of 0 is sent here as 0.
                if ((bill.BIL_ORDERTYPE == 1))
                {
                    SqlParameter p11;
                    p11 = cmdMySql.Parameters.AddWithValue("@SERVER_ID", System.DBNull.Value);
                }
                else
                {
                    SqlParameter p12;
                    p12 = cmdMySql.Parameters.AddWithValue("@SERVER_ID", bill.BIL_ORDERTYPE);
                }
                x = cmdMySql.ExecuteNonQuery();
                // When the original bill is not matched, the method returns 0 through the else
                // branch and nothing further is written.
                if ((x > 0))
                {
                    sql = "SRP_Add_BILL_For_Fix";
                    SqlCommand cmd_Bill;
                    cmd_Bill = new SqlCommand(sql, m_SqlConnction, trans);
                    cmd_Bill.CommandType = System.Data.CommandType.StoredProcedure;
                    // BIL_ID_Text must hold an integer. Empty or non-numeric text throws
                    // FormatException, which is not a SqlException, so it leaves the method, and
                    // the uncommitted first update is rolled back when the connection closes.
                    bill.BIL_ID = int.Parse(bill.BIL_ID_Text.Trim());
                    cmd_Bill.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                    cmd_Bill.Parameters.AddWithValue("@CURRENCY_ID", bill.CurrencyType);
                    // This changes the caller's BILL object. The new bill, Build_Bill_Debit and
                    // the caller all see setting_to_sale instead of 0 from here on.
                    if ((bill.BIL_ORDERTYPE == 0))
                    {
                        bill.BIL_ORDERTYPE = DAL_GENERAL.setting_resturant.setting_to_sale;
                    }
                    cmd_Bill.Parameters.AddWithValue("@BIL_ORDERTYPE", bill.BIL_ORDERTYPE);
                    cmd_Bill.Parameters.AddWithValue("@BIL_NOTES", "");
                    cmd_Bill.Parameters.AddWithValue("@BIL_NET", bill.BIL_NET);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DELIVERY_VALUE", bill.BIL_DELIVERY);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DELIVERY_DISC", bill.BIL_DELIVERY_DISC);
                    cmd_Bill.Parameters.AddWithValue("@BIL_GROSS", bill.BIL_GROSS_Item);
                    // The copy is marked as coming from FIX, finished, not deleted, with no
                    // customer, driver, customer discount or service charge, whatever the original
                    // held.
                    cmd_Bill.Parameters.AddWithValue("@BIL_SOURCE", "FIX");
                    cmd_Bill.Parameters.AddWithValue("@BIL_DISC", bill.BIL_DISC);
                    cmd_Bill.Parameters.AddWithValue("@PAY_ID", bill.PAY_ID);
                    cmd_Bill.Parameters.AddWithValue("@CUST_ID", System.DBNull.Value);
                    cmd_Bill.Parameters.AddWithValue("@BIL_IS_FINISHED", 1);
                    cmd_Bill.Parameters.AddWithValue("@BIL_ISDELETED", 0);
                    cmd_Bill.Parameters.AddWithValue("@DRIVER_FLAG", 0);
                    cmd_Bill.Parameters.AddWithValue("@DRIVER_ID", System.DBNull.Value);
                    cmd_Bill.Parameters.AddWithValue("@BIL_NET_COST", bill.BIL_NET_COST);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DISC_CUSTOMER", 0);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DISC_CUSTOMER_NOTE", System.DBNull.Value);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DISC_CUSTOMER_AMOUNT", 0);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DISC_USER", System.DBNull.Value);
                    cmd_Bill.Parameters.AddWithValue("@BIL_SERVICE", 0);
                    cmd_Bill.Parameters.AddWithValue("@BIL_SERVICE_NOTE", System.DBNull.Value);
                    cmd_Bill.Parameters.AddWithValue("@BIL_DEFAULT_TYPE", DAL_GENERAL.setting_resturant.setting_to_sale);
                    // From here on, x is the new bill's key rather than a row count. The detail
                    // lines, the payment, BIL_FIX_NUMBER and the return value all use it.
                    x = ((int)(cmd_Bill.ExecuteScalar()));
                    decimal rate;
                    rate = decimal.One;
                    System.Collections.IEnumerator myEnumerator;
                    myEnumerator = bill.BILL_DETAILS.Rows.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        DataRow dr;
                        dr = (DataRow)(myEnumerator.Current);
                        string strBilDetails;
                        strBilDetails = "SRP_Add_BILLDETAIL";
                        SqlCommand cmdBilDetails;
                        cmdBilDetails = new SqlCommand(strBilDetails, m_SqlConnction, trans);
                        cmdBilDetails.CommandType = System.Data.CommandType.StoredProcedure;
                        SqlParameter p15;
                        // The lines are attached to the new bill x, not the original. Each line is
                        // reset to not printed, not returned and without extra discounts.
                        p15 = cmdBilDetails.Parameters.AddWithValue("@BIL_NUMBER", x);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@ITM_ID", dr["BD_ITM_ID"]);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@COST_PRICE", dr["BD_COST_PRICE"]);
                        SqlParameter p16;
                        p16 = cmdBilDetails.Parameters.AddWithValue("@BD_Status", 0);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@SELL_PRICE", dr["BD_SELL_PRICE"]);
                        SqlParameter p19;
                        p19 = cmdBilDetails.Parameters.AddWithValue("@QTY", dr["BD_QTY"]);
                        SqlParameter p20;
                        p20 = cmdBilDetails.Parameters.AddWithValue("@Additions", dr["BD_Additions"]);
                        SqlParameter p21;
                        p21 = cmdBilDetails.Parameters.AddWithValue("@NOTE", dr["BD_NOTE"]);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@ORG_QTY", dr["BD_ORG_QTY"]);
                        SqlParameter p22;
                        p22 = cmdBilDetails.Parameters.AddWithValue("@BD_TIME", System.DBNull.Value);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@BD_PRINTED", 0);
                        // The line's current note is also stored as its original note.
                        p15 = cmdBilDetails.Parameters.AddWithValue("@ORG_NOTE", dr["BD_NOTE"]);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@Item_Disc1", dr["BD_Item_Disc1"]);
                        SqlParameter p23;
                        p23 = cmdBilDetails.Parameters.AddWithValue("@Item_Disc2", System.DBNull.Value);
                        SqlParameter p24;
                        p24 = cmdBilDetails.Parameters.AddWithValue("@Item_Disc3", System.DBNull.Value);
                        SqlParameter p25;
                        p25 = cmdBilDetails.Parameters.AddWithValue("@Item_Disc_User", System.DBNull.Value);
                        SqlParameter p26;
                        p26 = cmdBilDetails.Parameters.AddWithValue("@Item_Disc_Notes", System.DBNull.Value);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@Item_Disc_Date", System.DBNull.Value);
                        // Every copied line gets the same offer flag, taken from the settings
                        // rather than from the source line.
                        p15 = cmdBilDetails.Parameters.AddWithValue("@Item_Off", DAL_GENERAL.setting_resturant.setting_to_offer_flag);
                        SqlParameter p27;
                        p27 = cmdBilDetails.Parameters.AddWithValue("@BD_Return_Flag", 0);
                        SqlParameter p28;
                        p28 = cmdBilDetails.Parameters.AddWithValue("@BD_Return_Date", System.DBNull.Value);
                        SqlParameter p29;
                        p29 = cmdBilDetails.Parameters.AddWithValue("@BD_Return_Note", System.DBNull.Value);
                        SqlParameter p30;
                        p30 = cmdBilDetails.Parameters.AddWithValue("@BD_Time_Order_Sent", System.DBNull.Value);
                        p15 = cmdBilDetails.Parameters.AddWithValue("@BD_Note_Notes", "");
                        SqlParameter p31;
                        // rate is always 1 here, so the exchange-rate columns carry the row's _EX
                        // prices and its additions scaled by one.
                        p31 = cmdBilDetails.Parameters.AddWithValue("@COST_PRICE_EXRATE", ExchangeRate.exchange_rate(System.Convert.ToDecimal(dr["BD_COST_PRICE_EX"]), rate));
                        SqlParameter p32;
                        p32 = cmdBilDetails.Parameters.AddWithValue("@SELL_PRICE_EXRATE", ExchangeRate.exchange_rate(System.Convert.ToDecimal(dr["BD_SELL_PRICE_EX"]), rate));
                        SqlParameter p33;
                        p33 = cmdBilDetails.Parameters.AddWithValue("@Additions_EXRATE", ExchangeRate.exchange_rate(System.Convert.ToDecimal(dr["BD_Additions"]), rate));
                        int n_detail;
                        n_detail = cmdBilDetails.ExecuteNonQuery();
                    }
                    DataTable debit;
                    // This is built after the BIL_ORDERTYPE change above, so the entries use the
                    // replaced order type, and for such bills the discount pair is skipped.
                    debit = Build_Bill_Debit(bill);
                    string strPayment;
                    strPayment = "SRP_Add_BILL_PAYMENTS";
                    SqlCommand cmdPayment;
                    cmdPayment = new SqlCommand(strPayment, m_SqlConnction, trans);
                    cmdPayment.CommandType = System.Data.CommandType.StoredProcedure;
                    // One payment header is created per fix. Its returned key, read with a direct
                    // (int) cast, links all of the detail entries below.
                    cmdPayment.Parameters.AddWithValue("@PAY_TYPE_ID", bill.CurrencyType);
                    cmdPayment.Parameters.AddWithValue("@PAY_VALUE", bill.TotalToPay);
                    cmdPayment.Parameters.AddWithValue("@PAY_CURRENCY_VALUE_RATE", ExchangeRate.CURRENCY_VALUE_RATE);
                    cmdPayment.Parameters.AddWithValue("@PAY_CARD_NO", System.DBNull.Value);
                    cmdPayment.Parameters.AddWithValue("@PAY_IS_DEBIT", 1);
                    cmdPayment.Parameters.AddWithValue("@CUR_ID", 1);
                    cmdPayment.Parameters.AddWithValue("@CUR_RATE", 1);
                    cmdPayment.Parameters.AddWithValue("@PAY_NOTE", "Bill No. " + bill.BIL_ID.ToString());
                    cmdPayment.Parameters.AddWithValue("@BIL_NUMBER", x);
                    int payment_id;
                    payment_id = ((int)(cmdPayment.ExecuteScalar()));
                    // Each entry becomes one payment detail row, with DEBIT, CREDIT, CUR_RATE,
                    // NOTES and ENTRY_TYPE copied over, BIL_ORDERTYPE sent as @SERVER_ID and
                    // ACC_ID as @ACC_ID.
                    foreach (DataRow dr_debit in debit.Rows)
                    {
                        string strPaymentDetail;
                        strPaymentDetail = "SRP_Add_BILL_PAYMENT_DETAIL";
                        SqlCommand cmdPaymentDetail;
                        cmdPaymentDetail = new SqlCommand(strPaymentDetail, m_SqlConnction, trans);
                        cmdPaymentDetail.CommandType = System.Data.CommandType.StoredProcedure;
                        cmdPaymentDetail.Parameters.AddWithValue("@PAYMENT_ID", payment_id);
                        cmdPaymentDetail.Parameters.AddWithValue("@DEBIT", dr_debit["DEBIT"]);
                        cmdPaymentDetail.Parameters.AddWithValue("@CREDIT", dr_debit["CREDIT"]);
                        // The currency id comes from bill.CURRENCY_ID for every row, not from the
                        // row's own CUR_ID column, which the debit table fills with 1.
                        cmdPaymentDetail.Parameters.AddWithValue("@CUR_ID", bill.CURRENCY_ID);
                        cmdPaymentDetail.Parameters.AddWithValue("@CUR_RATE", dr_debit["CUR_RATE"]);
                        cmdPaymentDetail.Parameters.AddWithValue("@SERVER_ID", dr_debit["BIL_ORDERTYPE"]);
                        cmdPaymentDetail.Parameters.AddWithValue("@ACC_ID", dr_debit["ACC_ID"]);
                        cmdPaymentDetail.Parameters.AddWithValue("@NOTES", dr_debit["NOTES"]);
                        cmdPaymentDetail.Parameters.AddWithValue("@ENTRY_TYPE", dr_debit["ENTRY_TYPE"]);
                        cmdPaymentDetail.ExecuteNonQuery();
                    }
                    string strFix;
                    // This link from the original bill to the new one is what BILL_UnFix reads
                    // back to find the rows it must delete.
                    strFix = "Update SRP_BILL set BIL_FIX_NUMBER = " + x.ToString() + " where BIL_NUMBER = " + bill.BIL_NUMBER.ToString();
                    SqlCommand cmd_Fix;
                    cmd_Fix = new SqlCommand(strFix, m_SqlConnction, trans);
                    cmd_Fix.CommandType = System.Data.CommandType.Text;
                    int n_fix;
                    n_fix = cmd_Fix.ExecuteNonQuery();
                    string strLogs;
                    // The log entry refers to the original bill's BIL_NUMBER, not the new key.
                    strLogs = (("Insert into SRP_BILL_LOGS (Operation_Type, PC_Name, Opreation_Date, " + "Opreation_User_ID, BIL_ID) values(\'Fix\', @PC_Name") 
                                + (", GETDATE(), " + DAL_GENERAL.Entered_user.usr_id) 
                                + (", " + bill.BIL_NUMBER.ToString()) 
                                + ")");
                    SqlCommand cmd_LOGS;
                    cmd_LOGS = new SqlCommand(strLogs, m_SqlConnction, trans);
                    cmd_LOGS.CommandType = System.Data.CommandType.Text;
                    cmd_LOGS.Parameters.AddWithValue("@PC_Name", DAL_GENERAL.pc_name ?? "");
                    int n;
                    n = cmd_LOGS.ExecuteNonQuery();
                }
                else
                {
                    // Returning here skips the Commit. The finally block closes the connection,
                    // and SqlClient rolls back an uncommitted transaction on close.
                    return 0;
                }
                trans.Commit();
            }
            catch (SqlException e)
            {
                // Same catch rule as the other write methods: rollback, rethrow only 2627,
                // otherwise return 0.
                trans.Rollback();
                x = 0;
                if ((e.Number == 2627))
                {
                    throw e;
                }
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return x;
        }
        
        /// <summary>
        /// Reverses BILL_Fix. It reopens the original bill by setting BIL_IS_FINISHED to 0, then
        /// removes the detail lines and payments stored under the fix number, removes the customer
        /// points for it, and resets the customer discount flags. It logs 'UnFix' with the caller's
        /// note, and the result is the number of original bills reopened.
        /// </summary>
        public static int BILL_UnFix(BILL bill, string log_note)
        {
            int x;
            x = 0;
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            m_SqlConnction.Open();
            SqlTransaction trans;
            trans = m_SqlConnction.BeginTransaction();
            try
            {
                string sql;
                // Unlike the other statements in this file, the bill number here is bound as a
                // parameter rather than joined into the SQL text.
                sql = "Update SRP_BILL set BIL_IS_FINISHED = 0 where BIL_NUMBER = @BIL_NUMBER";
                SqlCommand cmdMySql;
                cmdMySql = new SqlCommand(sql, m_SqlConnction, trans);
                cmdMySql.CommandType = System.Data.CommandType.Text;
                cmdMySql.Parameters.AddWithValue("@BIL_NUMBER", bill.BIL_NUMBER);
                x = cmdMySql.ExecuteNonQuery();
                if ((x > 0))
                {
                    string str;
                    // bill.BIL_FIX_NUMBER must have a value. An empty Nullable<int> turns into an
                    // empty string, which leaves malformed SQL; the SqlException that follows
                    // rolls everything back and the method returns 0.
                    str = ("Delete from SRP_BILLDETAIL where BIL_NUMBER in (" + bill.BIL_FIX_NUMBER.ToString() + ")");
                    SqlCommand cmd;
                    cmd = new SqlCommand(str, m_SqlConnction, trans);
                    cmd.CommandType = System.Data.CommandType.Text;
                    int n;
                    n = cmd.ExecuteNonQuery();
                    // Payments are removed by the fix bill's key, the same key BILL_Fix passed as
                    // @BIL_NUMBER when it created the payment.
                    str = "Delete from SRP_BILL_PAYMENTS where BIL_NUMBER = " + bill.BIL_FIX_NUMBER.ToString();
                    SqlCommand cmd_Payment;
                    cmd_Payment = new SqlCommand(str, m_SqlConnction, trans);
                    cmd_Payment.CommandType = System.Data.CommandType.Text;
                    int n1;
                    n1 = cmd_Payment.ExecuteNonQuery();
                    // Customer points and discount flags are cleared by the same fix key. The
                    // discount rows are kept, with their flag set to 0.
                    str = "Delete from SRP_Customer_Points where BIL_NUMBER = " + bill.BIL_FIX_NUMBER.ToString();
                    SqlCommand cmd_Cus;
                    cmd_Cus = new SqlCommand(str, m_SqlConnction, trans);
                    cmd_Cus.CommandType = System.Data.CommandType.Text;
                    int n2;
                    n2 = cmd_Cus.ExecuteNonQuery();
                    str = "Update SRP_CAN_DISC_CUSTOMERS SET flag = 0 where BIL_NUMBER = " + bill.BIL_FIX_NUMBER.ToString();
                    SqlCommand cmd_Disc;
                    cmd_Disc = new SqlCommand(str, m_SqlConnction, trans);
                    cmd_Disc.CommandType = System.Data.CommandType.Text;
                    int n3;
                    n3 = cmd_Disc.ExecuteNonQuery();
                    string strLogs;
                    // The log row refers to the original BIL_NUMBER, matching the 'Fix' entry, and
                    // the note is bound as @LOG_NOTE.
                    strLogs = (("Insert into SRP_BILL_LOGS (Operation_Type, PC_Name, Opreation_Date, " + "Opreation_User_ID, BIL_ID,LOG_NOTE) values(\'UnFix\', @PC_Name") 
                                + (", GETDATE(), " + DAL_GENERAL.Entered_user.usr_id) 
                                + (", " + bill.BIL_NUMBER.ToString()) 
                                + (", @LOG_NOTE") 
                                + ")");
                    SqlCommand cmd_LOGS;
                    cmd_LOGS = new SqlCommand(strLogs, m_SqlConnction, trans);
                    cmd_LOGS.CommandType = System.Data.CommandType.Text;
                    cmd_LOGS.Parameters.AddWithValue("@PC_Name", DAL_GENERAL.pc_name ?? "");
                    cmd_LOGS.Parameters.AddWithValue("@LOG_NOTE", log_note ?? "");
                    int n4;
                    n4 = cmd_LOGS.ExecuteNonQuery();
                }
                else
                {
                    // As in BILL_Fix, returning here skips the Commit, and the reopen update is
                    // rolled back when the connection closes.
                    return 0;
                }
                trans.Commit();
            }
            catch (SqlException e)
            {
                trans.Rollback();
                x = 0;
                if ((e.Number == 2627))
                {
                    throw e;
                }
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return x;
        }
        
        /// <summary>
        /// Loads one bill by its displayed BIL_ID together with its detail lines. A BILL object is
        /// returned even when no header is found; in that case BIL_NUMBER is 0 and BIL_ORDERTYPE is
        /// 1.
        /// </summary>
        public static BILL BILL_GET_BY_ID(int BIL_ID)
        {
            DataTable dt;
            dt = new DataTable();
            SqlConnection m_SqlConnction;
            m_SqlConnction = new SqlConnection();
            BILL bill;
            bill = new BILL();
            // This preset value is overwritten from the row when one is found, or set to 0 when
            // none is.
            bill.BIL_NUMBER = BIL_ID;
            m_SqlConnction.ConnectionString = DAL_GENERAL.str_connection_string;
            string cmdText;
            cmdText = "Select * from SRP_BILL where BIL_ID = " + BIL_ID.ToString();
            try
            {
                m_SqlConnction.Open();
                SqlDataAdapter myAdabter;
                myAdabter = new SqlDataAdapter(cmdText, m_SqlConnction);
                int modifiedRows;
                modifiedRows = myAdabter.Fill(dt);
                if ((dt.Rows.Count > 0))
                {
                    // BIL_NUMBER, CUST_ID, BIL_ORDERTYPE and DRIVER_ID are unboxed with direct
                    // (int) casts, so those columns must be SQL int. The Convert calls used for
                    // the other columns accept other numeric types.
                    bill.BIL_NUMBER = ((int)(dt.Rows[0]["BIL_NUMBER"]));
                    bill.BIL_DATE = System.Convert.ToDateTime(dt.Rows[0]["BIL_DATE"]);
                    bill.BIL_ID = System.Convert.ToInt32(dt.Rows[0]["BIL_ID"]);
                    bill.PAY_ID = System.Convert.ToString(dt.Rows[0]["PAY_ID"]);
                    bill.BIL_DELIVERY = System.Convert.ToDecimal(dt.Rows[0]["BIL_DELIVERY"]);
                    bill.BIL_DELIVERY_DISC = System.Convert.ToDecimal(dt.Rows[0]["BIL_DELIVERY_DISC"]);
                    bill.BIL_GROSS_Item = System.Convert.ToDecimal(dt.Rows[0]["BIL_GROSS_Item"]);
                    bill.BIL_DISC = System.Convert.ToDecimal(dt.Rows[0]["BIL_DISC"]);
                    bill.BIL_NET = System.Convert.ToDecimal(dt.Rows[0]["BIL_NET"]);
                    bill.BIL_NET_COST = System.Convert.ToDecimal(dt.Rows[0]["BIL_NET_COST"]);
                    // A null BIL_FIX_NUMBER is kept as null, like the null checks on the columns
                    // below.
                    bill.BIL_FIX_NUMBER = (dt.Rows[0]["BIL_FIX_NUMBER"] == System.DBNull.Value) ? new Nullable<int>() : new Nullable<int>(System.Convert.ToInt32(dt.Rows[0]["BIL_FIX_NUMBER"]));
                    // An empty customer becomes 0, not null, unlike DRIVER_ID below, which stays
                    // null.
                    if ((dt.Rows[0]["CUST_ID"] == System.DBNull.Value))
                    {
                        bill.CUST_ID = new Nullable<int>(0);
                    }
                    else
                    {
                        bill.CUST_ID = new Nullable<int>(((int)(dt.Rows[0]["CUST_ID"])));
                    }
                    // An empty order type becomes 0, which Build_Bill_Debit and BILL_Fix treat as
                    // the default sale type.
                    if ((dt.Rows[0]["BIL_ORDERTYPE"] == System.DBNull.Value))
                    {
                        bill.BIL_ORDERTYPE = 0;
                    }
                    else
                    {
                        bill.BIL_ORDERTYPE = ((int)(dt.Rows[0]["BIL_ORDERTYPE"]));
                    }
                    if ((dt.Rows[0]["DRIVER_ID"] == System.DBNull.Value))
                    {
                        bill.DRIVER_ID = new Nullable<int>();
                    }
                    else
                    {
                        bill.DRIVER_ID = new Nullable<int>(((int)(dt.Rows[0]["DRIVER_ID"])));
                    }
                    bill.BIL_NOTES = System.Convert.ToString(dt.Rows[0]["BIL_NOTES"]);
                }
                else
                {
                    // These defaults mark "not found" for callers; the detail query below still
                    // runs, using bill number 0.
                    bill.BIL_NUMBER = 0;
                    bill.BIL_ORDERTYPE = 1;
                }
                string sql;
                // Detail lines are read by the BIL_NUMBER read from the header, ordered by
                // AUTO_ID so lines keep insert order.
                sql = "Select * from SRP_BILLDETAIL where BIL_NUMBER = " + bill.BIL_NUMBER.ToString() + " Order By AUTO_ID";
                // The detail table comes from DAL_GENERAL.select, outside the connection opened
                // here.
                bill.BILL_DETAILS = DAL_GENERAL.select(sql);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                m_SqlConnction.Close();
            }
            return bill;
        }
        
        /// <summary>
        /// Reports rows of SRP_BILL_LOGS dated within the range, filtered to the comma-separated
        /// p.Bill_Types. Table 0 of the returned DataSet holds the individual rows and table 1
        /// holds the totals grouped by BIL_TYPE.
        /// </summary>
        public static DataSet RESURANT_REPORT_LOGS(Parm p)
        {
            DataTable dt;
            dt = new DataTable();
            DataSet myDataSet;
            myDataSet = new DataSet();
            SqlConnection myConnection;
            myConnection = new SqlConnection();
            myConnection.ConnectionString = DAL_GENERAL.str_connection_string;
            string stringSQL;
            // Every row gets the literal 'Bill' as BIL_TYPE_ALIAS. BETWEEN includes both ends, so
            // a DateTo at midnight leaves out later times on that day.
            stringSQL = ("Select BIL_BAL_ID AutoCol, " + "BIL_TYPE,ORIGIN_BRANCH_CODE [Branch Code],\'Bill\' BIL_TYPE_ALIAS\r\n" + "                     ,BIL_NUMBER [Bill No] \r\n                     ,BIL_DATE [Bill Date],BIL_TIME [Bill Time] \r\n                     ,BIL_TOTAL_QTY [Quantity],BIL_NET [Net],BIL_NET_COST [Bill Cost] \r\n                     from SRP_BILL_LOGS Where BIL_DATE BETWEEN @DATE_FROM and @DATE_TO ");
            SqlCommand cmdMySql;
            cmdMySql = new SqlCommand();
            cmdMySql.Connection = myConnection;
            // Each type value becomes its own parameter (@BIL_TYPE_0, @BIL_TYPE_1, …) added to
            // this command, so the values never enter the SQL text.
            stringSQL = (stringSQL + " and BIL_TYPE in (" + Add_In_Parameters(cmdMySql, "BIL_TYPE", p.Bill_Types) + ")");
            cmdMySql.CommandText = stringSQL;
            cmdMySql.CommandType = System.Data.CommandType.Text;
            cmdMySql.Parameters.AddWithValue("@DATE_FROM", p.DateFrom);
            cmdMySql.Parameters.AddWithValue("@DATE_TO", p.DateTo);
            try
            {
                myConnection.Open();
                SqlDataAdapter myAdabter;
                myAdabter = new SqlDataAdapter(cmdMySql);
                int modifiedRows;
                modifiedRows = myAdabter.Fill(dt);
                stringSQL = ("Select BIL_TYPE,\'Bill\' BIL_TYPE_ALIAS \r\n                        ,SUM(BIL_TOTAL_QTY) [Quantity],SUM(BIL_NET) [Net]" + ",SUM(BIL_NET_COST) [Bill Cost] " + " from SRP_BILL_LOGS Where BIL_DATE BETWEEN @DATE_FROM and @DATE_TO ");
                SqlCommand cmdTotals;
                cmdTotals = new SqlCommand();
                cmdTotals.Connection = myConnection;
                // The helper is called again for the totals command because a SqlParameter can
                // belong to only one command's collection; reusing the first command's parameters
                // would throw.
                stringSQL = (stringSQL + " and BIL_TYPE in (" + Add_In_Parameters(cmdTotals, "BIL_TYPE", p.Bill_Types) + ") Group By BIL_TYPE");
                cmdTotals.CommandText = stringSQL;
                cmdTotals.CommandType = System.Data.CommandType.Text;
                cmdTotals.Parameters.AddWithValue("@DATE_FROM", p.DateFrom);
                cmdTotals.Parameters.AddWithValue("@DATE_TO", p.DateTo);
                DataTable dt2;
                dt2 = new DataTable();
                SqlDataAdapter totalsAdapter;
                totalsAdapter = new SqlDataAdapter(cmdTotals);
                totalsAdapter.Fill(dt2);
                // Both tables are added only after both fills succeed, so a caller never gets a
                // DataSet with only one of them.
                myDataSet.Tables.Add(dt);
                myDataSet.Tables.Add(dt2);
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                myConnection.Close();
            }
            return myDataSet;
        }
        
        /// <summary>
        /// Same shape as RESURANT_REPORT_LOGS, but it reads SRP_BILL and filters ORIGIN_BRANCH_CODE
        /// by the comma-separated p.Branch_Codes. Table 0 holds the bills and table 1 the
        /// per-BIL_TYPE totals.
        /// </summary>
        public static DataSet RESURANT_REPORT_BILL(Parm p)
        {
            DataTable dt;
            dt = new DataTable();
            DataSet myDataSet;
            myDataSet = new DataSet();
            SqlConnection myConnection;
            myConnection = new SqlConnection();
            myConnection.ConnectionString = DAL_GENERAL.str_connection_string;
            string stringSQL;
            stringSQL = ("Select BIL_BAL_ID AutoCol, " + "BIL_TYPE,ORIGIN_BRANCH_CODE [Branch Code],\'Bill\' BIL_TYPE_ALIAS\r\n" + "                     ,BIL_NUMBER [Bill No] \r\n                     ,BIL_DATE [Bill Date],BIL_TIME [Bill Time] \r\n                     ,BIL_TOTAL_QTY [Quantity],BIL_NET [Net],BIL_NET_COST [Bill Cost] \r\n                     from SRP_BILL Where BIL_DATE BETWEEN @DATE_FROM and @DATE_TO ");
            SqlCommand cmdMySql;
            cmdMySql = new SqlCommand();
            cmdMySql.Connection = myConnection;
            // Branch codes are bound as @BRANCH_CODE_0, @BRANCH_CODE_1, and so on, on this
            // command.
            stringSQL = (stringSQL + " and ORIGIN_BRANCH_CODE in (" + Add_In_Parameters(cmdMySql, "BRANCH_CODE", p.Branch_Codes) + ")");
            cmdMySql.CommandText = stringSQL;
            cmdMySql.CommandType = System.Data.CommandType.Text;
            cmdMySql.Parameters.AddWithValue("@DATE_FROM", p.DateFrom);
            cmdMySql.Parameters.AddWithValue("@DATE_TO", p.DateTo);
            try
            {
                myConnection.Open();
                SqlDataAdapter myAdabter;
                myAdabter = new SqlDataAdapter(cmdMySql);
                int modifiedRows;
                modifiedRows = myAdabter.Fill(dt);
                stringSQL = ("Select BIL_TYPE,\'Bill\' BIL_TYPE_ALIAS \r\n                        ,SUM(BIL_TOTAL_QTY) [Quantity],SUM(BIL_NET) [Net]" + ",SUM(BIL_NET_COST) [Bill Cost] " + " from SRP_BILL Where BIL_DATE BETWEEN @DATE_FROM and @DATE_TO ");
                SqlCommand cmdTotals;
                cmdTotals = new SqlCommand();
                cmdTotals.Connection = myConnection;
                // The totals are grouped only by BIL_TYPE, so sums from all selected branches are
                // combined into one row per type.
                stringSQL = (stringSQL + " and ORIGIN_BRANCH_CODE in (" + Add_In_Parameters(cmdTotals, "BRANCH_CODE", p.Branch_Codes) + ") Group By BIL_TYPE");
                cmdTotals.CommandText = stringSQL;
                cmdTotals.CommandType = System.Data.CommandType.Text;
                cmdTotals.Parameters.AddWithValue("@DATE_FROM", p.DateFrom);
                cmdTotals.Parameters.AddWithValue("@DATE_TO", p.DateTo);
                DataTable dt2;
                dt2 = new DataTable();
                SqlDataAdapter totalsAdapter;
                totalsAdapter = new SqlDataAdapter(cmdTotals);
                totalsAdapter.Fill(dt2);
                myDataSet.Tables.Add(dt);
                myDataSet.Tables.Add(dt2);
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                myConnection.Close();
            }
            return myDataSet;
        }
        
        private static string Add_In_Parameters(SqlCommand cmd, string prefix, string values)
        {
            // A null list is treated as empty. Splitting happens before quote handling, so a
            // quoted value containing a comma is cut into two items.
            string[] items = (values ?? "").Split(',');
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach (string raw in items)
            {
                string item = raw.Trim();
                // Blank items such as the one in "A,,B" are dropped.
                if (item.Length == 0)
                {
                    continue;
                }
                // One pair of surrounding single quotes is removed, and doubled quotes inside are
                // turned back into single ones, since the value is now bound rather than written
                // into SQL.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                // Names are numbered by the count of items kept so far, so dropped blanks leave no
                // gaps: "A,,B" gives _0 and _1.
                string name = "@" + prefix + "_" + names.Count.ToString();
                cmd.Parameters.AddWithValue(name, item);
                names.Add(name);
            }
            // When no items remain, the result is an empty string and the caller's SQL ends in "in
            // ()", which SQL Server rejects. At least one value is needed.
            return string.Join(", ", names);
        }
        
        /// <summary>
        /// Reads the single restaurant settings row and its expense, payment and account tables,
        /// then publishes them as DAL_GENERAL.setting_resturant for the rest of the program.
        /// </summary>
        public static void Setting_Resturant_Get()
        {
            DataRow dr;
            // Only the first row is used. An empty settings table throws IndexOutOfRangeException,
            // and a DBNull in any of the Convert.ToInt32 columns below throws
            // InvalidCastException.
            dr = DAL_GENERAL.select("Select * from SRP_Setting_Resturant").Rows[0];
            SETTING_RESTURANT setting;
            setting = new SETTING_RESTURANT();
            setting.Setting_To_Payment1 = System.Convert.ToInt32(dr["Setting_To_Payment1"]);
            setting.Setting_To_Payment2 = System.Convert.ToInt32(dr["Setting_To_Payment2"]);
            setting.setting_resturant_log_age = System.Convert.ToInt32(dr["setting_resturant_log_age"]);
            setting.Setting_To_Payment3 = System.Convert.ToInt32(dr["Setting_To_Payment3"]);
            setting.setting_to_sale = SETTING_RESTURANT.getOrderType(System.Convert.ToInt32(dr["setting_to_sale"]));
            setting.setting_to_offer = SETTING_RESTURANT.getOrderType(System.Convert.ToInt32(dr["setting_to_offer"]));
            setting.setting_to_offer_flag = System.Convert.ToInt32(dr["setting_to_offer_flag"]);
            setting.Setting_Sort_Item_Flag = System.Convert.ToInt32(dr["Setting_Sort_Item_Flag"]);
            setting.setting_to_inventory = System.Convert.ToInt32(dr["setting_to_inventory"]);
            setting.setting_to_delivery = System.Convert.ToInt32(dr["setting_to_delivery"]);
            setting.setting_to_innotes = System.Convert.ToInt32(dr["setting_to_innotes"]);
            setting.setting_to_TblNumber = System.Convert.ToInt32(dr["setting_to_TblNumber"]);
            setting.Expense1 = DAL_GENERAL.To_Double(dr["Expense1"]);
            setting.Expense2 = DAL_GENERAL.To_Double(dr["Expense2"]);
            setting.Expense3 = DAL_GENERAL.To_Double(dr["Expense3"]);
            setting.Expense4 = DAL_GENERAL.To_Double(dr["Expense4"]);
            setting.Expense5 = DAL_GENERAL.To_Double(dr["Expense5"]);
            setting.Setting_Printer_Name = System.Convert.ToString(dr["Setting_Printer_Name"]);
            // Build_Bill_Debit reads EXP_VALUE, EXP_PERCENT and EXP_ACC_ID from every row of this
            // table, so those columns must be present and non-null.
            setting.Expenses_Table = DAL_GENERAL.select("Select * from SRP_Setting_Expenses");
            setting.Payments_Table = DAL_GENERAL.select("Select * from SRP_Setting_Payments");
            setting.Accounts_Table = DAL_GENERAL.select("Select * from SRP_Setting_Accounts");
            // The shared settings are replaced only after every read has succeeded, so a failure
            // partway through leaves the earlier settings in place.
            DAL_GENERAL.setting_resturant = setting;
            return;
        }
    }
}
