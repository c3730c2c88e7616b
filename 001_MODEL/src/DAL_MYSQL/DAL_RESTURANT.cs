/*
 * Reads, creates, updates, posts and reverses restaurant bills in MySQL, and builds two report
 * data sets. Each method opens its own connection from DAL_GENERAL.str_connection_string and
 * closes it in a finally block. The write methods run all their statements in one
 * MySqlTransaction, and all of them except the update also write a user_activity row through
 * user_activity_ADD, so the log entry commits or rolls back with the change. Posting a bill reads
 * the bill's detail table, uses Build_Bill_Debit to build the journal lines, and writes cashier,
 * detail and journal rows. The reversal method deletes the cashing and journal rows again.
 * Build_Bill_Debit and the posting path read DAL_GENERAL.setting_resturant, so
 * Setting_Resturant_Get must run before either of them.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using MODEL;
using MySql.Data.MySqlClient;
using DAL;



namespace DAL_MYSQL
{
    /// <summary>
    /// Every member is static and the class has no fields; shared state comes only from
    /// DAL_GENERAL: the connection string, the entered user, the PC name, the world currency and
    /// the restaurant settings.
    /// </summary>
    public class DAL_RESTURANT
    {
        // Use to get the new Bill number , this function call back from Master table
        public static Int32 Bill_New_NO()
        {

            // The procedure is called as plain text with a literal 0. ExecuteScalar returns the
            // first column of the first row; Convert.ToInt32 turns a null result into 0 and throws
            // InvalidCastException on a DBNull value.
            MySqlCommand com = new MySqlCommand();
            // -1 is never returned: the method either returns the value it read or throws.
            Int32 retVal = -1;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            com.Connection = conn;
            com.CommandType = CommandType.Text;
            string sp_name = @"call get_master_by_id(0);";
            com.CommandText = sp_name;            
            try
            {
                conn.Open();                
                retVal = Convert.ToInt32(com.ExecuteScalar());
                return retVal;
            }
            catch (Exception ex)
            {
                // Any failure, including a failed Open, goes back to the caller; the finally block
                // still closes the connection.
                throw ex;

            }
            finally
            {
                conn.Close();
            }

        }







        /// <summary>
        /// Builds in memory the rows that the posting method inserts into post_all_journal_debit;
        /// nothing here touches the database. Rows always come in pairs that share department,
        /// currency, rate, reference and post name. The first row of a pair holds the amount in
        /// ACCOUNT_ID with a zero DEBIT_AMOUNT; the second holds ACCOUNT_ID 0 with the amount as
        /// DEBIT_AMOUNT.
        /// </summary>
        public static DataTable Build_Bill_Debit(BILL bill)
        {
            // Row count example: a fee of 5, health 0, a discount of 3 on a bill whose
            // DEPARTMENT_ID differs from the settings department, and two ITEM_SELLING rows give 2
            // + 2 + 0 + 2 + 4 = 10 rows.
            DataTable dt_journal_debit = new DataTable();
            DataColumn col_ACCOUNT_ID = dt_journal_debit.Columns.Add("ACCOUNT_ID", typeof(decimal));
            DataColumn col_DEBIT_AMOUNT = dt_journal_debit.Columns.Add("DEBIT_AMOUNT", typeof(decimal));
            DataColumn col_DEPARTMENT_ID = dt_journal_debit.Columns.Add("DEPARTMENT_ID", typeof(int));
            DataColumn col_CURRENCY_ID = dt_journal_debit.Columns.Add("CURRENCY_ID", typeof(int));
            // RATE is typed int, so only whole-number rates fit; every row built here sets it to
            // 1.
            DataColumn col_RATE = dt_journal_debit.Columns.Add("RATE", typeof(int));
            DataColumn col_FCY_AMOUNT = dt_journal_debit.Columns.Add("FCY_AMOUNT", typeof(decimal));
            DataColumn col_REF_DOC_NO = dt_journal_debit.Columns.Add("REF_DOC_NO", typeof(string));
            DataColumn col_POST_NAME = dt_journal_debit.Columns.Add("POST_NAME", typeof(string));
            // Reads the global restaurant settings, so Setting_Resturant_Get must have run first.
            Int32 department_id = DAL_GENERAL.setting_resturant.DEPARTMENT_ID;
            Int32 currency_id_1 = bill.CURRENCY_ID;
            if (bill.CURRENCY_ID == DAL.DAL_GENERAL.world_currency) currency_id_1 = DAL.DAL_GENERAL.setting_resturant.CURRENCY_ID;
            // The bill-total pair always uses the settings department, currency 1 and rate 1,
            // whatever the bill's own currency. Every row's REF_DOC_NO is "BILL:" plus the bill
            // id, for example "BILL:42".
            DataRow dr_total = dt_journal_debit.NewRow();
            dr_total[col_ACCOUNT_ID] = bill.GRAND_TOTAL_USD;
            dr_total[col_DEBIT_AMOUNT] = 0.0m;
            dr_total[col_DEPARTMENT_ID] = department_id;
            dr_total[col_CURRENCY_ID] = 1;
            dr_total[col_RATE] = 1;
            dr_total[col_FCY_AMOUNT] = 0.0m;
            dr_total[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
            dr_total[col_POST_NAME] = "AR:Bill Amount";
            dt_journal_debit.Rows.Add(dr_total);

            DataRow dr_total_acc = dt_journal_debit.NewRow();
            dr_total_acc[col_ACCOUNT_ID] = 0;
            dr_total_acc[col_DEBIT_AMOUNT] = bill.GRAND_TOTAL_USD;
            dr_total_acc[col_DEPARTMENT_ID] = department_id;
            dr_total_acc[col_CURRENCY_ID] = 1;
            dr_total_acc[col_RATE] = 1;
            dr_total_acc[col_FCY_AMOUNT] = 0m;
            dr_total_acc[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
            dr_total_acc[col_POST_NAME] = "AR:Bill Amount";
            dt_journal_debit.Rows.Add(dr_total_acc);


            // Fee rows are added only for a positive fee; a zero or negative fee adds nothing.
            // Unlike the total pair, these rows use the settings currency instead of 1.
            if (bill.FEE_AMOUNT > 0)
            {
                DataRow dr_fee = dt_journal_debit.NewRow();
                dr_fee[col_ACCOUNT_ID] = bill.FEE_AMOUNT;
                dr_fee[col_DEBIT_AMOUNT] = 0.0m;
                dr_fee[col_DEPARTMENT_ID] = department_id;
                dr_fee[col_CURRENCY_ID] = DAL.DAL_GENERAL.setting_resturant.CURRENCY_ID;
                dr_fee[col_RATE] = 1;
                dr_fee[col_FCY_AMOUNT] = 0.0m;
                dr_fee[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_fee[col_POST_NAME] = "FEE:Bill Amount";
                dt_journal_debit.Rows.Add(dr_fee);

                DataRow dr_fee_acc = dt_journal_debit.NewRow();
                dr_fee_acc[col_ACCOUNT_ID] = 0;
                dr_fee_acc[col_DEBIT_AMOUNT] = bill.FEE_AMOUNT;
                dr_fee_acc[col_DEPARTMENT_ID] = department_id;
                dr_fee_acc[col_CURRENCY_ID] = DAL.DAL_GENERAL.setting_resturant.CURRENCY_ID;
                dr_fee_acc[col_RATE] = 1;
                dr_fee_acc[col_FCY_AMOUNT] = 0.0m;
                dr_fee_acc[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_fee_acc[col_POST_NAME] = "FEE:Bill Amount";
                dt_journal_debit.Rows.Add(dr_fee_acc);
            }

            // Both rows go to the health department from the settings.
            if (bill.HEALTH_AMOUNT > 0)
            {

                DataRow dr_health = dt_journal_debit.NewRow();
                dr_health[col_ACCOUNT_ID] = bill.HEALTH_AMOUNT;
                dr_health[col_DEBIT_AMOUNT] = 0.0m;
                dr_health[col_DEPARTMENT_ID] = DAL.DAL_GENERAL.setting_resturant.HEALTH_DEPARTMENT_ID;
                dr_health[col_CURRENCY_ID] = 1;
                dr_health[col_RATE] = 1;
                dr_health[col_FCY_AMOUNT] = 0.0m;
                dr_health[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_health[col_POST_NAME] = "AR:Bill Amount";
                dt_journal_debit.Rows.Add(dr_health);

                DataRow dr_health_acc = dt_journal_debit.NewRow();
                dr_health_acc[col_ACCOUNT_ID] = 0;
                dr_health_acc[col_DEBIT_AMOUNT] = bill.HEALTH_AMOUNT;
                dr_health_acc[col_DEPARTMENT_ID] = DAL.DAL_GENERAL.setting_resturant.HEALTH_DEPARTMENT_ID;
                dr_health_acc[col_CURRENCY_ID] = 1;
                dr_health_acc[col_RATE] = 1;
                dr_health_acc[col_FCY_AMOUNT] = 0.0m;
                dr_health_acc[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_health_acc[col_POST_NAME] = "AR:Bill Amount";
                dt_journal_debit.Rows.Add(dr_health_acc);

            }
            // Discount rows need two things: a positive discount, and a bill department that
            // differs from the settings department. A bill in the settings department gets no
            // discount rows. These rows carry the bill's own department.
            if (bill.DISCOUNT_AMOUNT_USD > 0 && bill.DEPARTMENT_ID != DAL.DAL_GENERAL.setting_resturant.DEPARTMENT_ID)
            {
                DataRow dr_dic = dt_journal_debit.NewRow();
                dr_dic[col_ACCOUNT_ID] = bill.DISCOUNT_AMOUNT_USD;
                dr_dic[col_DEBIT_AMOUNT] = 0.0m;
                dr_dic[col_DEPARTMENT_ID] = bill.DEPARTMENT_ID;
                dr_dic[col_CURRENCY_ID] = DAL.DAL_GENERAL.setting_resturant.CURRENCY_ID;
                dr_dic[col_RATE] = 1;
                dr_dic[col_FCY_AMOUNT] = 0.0m;
                dr_dic[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_dic[col_POST_NAME] = "AR:DISCOUNT";
                dt_journal_debit.Rows.Add(dr_dic);

                DataRow dr_dic_acc = dt_journal_debit.NewRow();
                dr_dic_acc[col_ACCOUNT_ID] = 0;
                dr_dic_acc[col_DEBIT_AMOUNT] = bill.DISCOUNT_AMOUNT_USD;
                dr_dic_acc[col_DEPARTMENT_ID] = bill.DEPARTMENT_ID;
                dr_dic_acc[col_CURRENCY_ID] = DAL.DAL_GENERAL.setting_resturant.CURRENCY_ID;
                dr_dic_acc[col_RATE] = 1;
                dr_dic_acc[col_FCY_AMOUNT] = 0.0m;
                dr_dic_acc[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_dic_acc[col_POST_NAME] = "AR:DISCOUNT";
                dt_journal_debit.Rows.Add(dr_dic_acc);

            }
            
            // Adds one pair per configured selling row, so an empty ITEM_SELLING table adds
            // nothing. Each row needs ITEM_ACC_ID, PERCENTAGE_OF_TOTAL and DEPARTMENT_ID; a DBNull
            // in any of them makes the Convert calls throw.
            foreach (DataRow item in DAL.DAL_GENERAL.setting_resturant.ITEM_SELLING.Rows)
            {
                Decimal account_id = Convert.ToDecimal(item["ITEM_ACC_ID"]);
                Decimal percent = Convert.ToDecimal(item["PERCENTAGE_OF_TOTAL"]);
                Int32 department_id_1 = Convert.ToInt32(item["DEPARTMENT_ID"]);
                Decimal credit_amount;
                credit_amount = 0.0m;
                // With a zero percentage the amount comes from ITEM_ACC_ID. Otherwise it is
                // GRAND_TOTAL_USD times the percentage, rounded to 5 places with decimal's default
                // to-even rounding. For example, 100 × 0.35 gives 35.00000, and 12.345678 × 0.1 =
                // 1.2345678 gives 1.23457.
                if (percent == 0m) credit_amount += account_id;
                else credit_amount += Math.Round((bill.GRAND_TOTAL_USD * percent), 5);
                DataRow dr = dt_journal_debit.NewRow();
                dr[col_ACCOUNT_ID] = credit_amount;
                dr[col_DEBIT_AMOUNT] = 0.0m;
                dr[col_DEPARTMENT_ID] = department_id_1;
                dr[col_CURRENCY_ID] = 1;
                dr[col_RATE] = 1;
                dr[col_FCY_AMOUNT] = 0.0m;
                dr[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr[col_POST_NAME] = "POS: Item Amount";
                dt_journal_debit.Rows.Add(dr);

                DataRow dr_acc = dt_journal_debit.NewRow();
                dr_acc[col_ACCOUNT_ID] = 0;
                dr_acc[col_DEBIT_AMOUNT] = credit_amount;
                dr_acc[col_DEPARTMENT_ID] = department_id_1;
                dr_acc[col_CURRENCY_ID] = 1;
                dr_acc[col_RATE] = 1;
                dr_acc[col_FCY_AMOUNT] = 0.0m;
                dr_acc[col_REF_DOC_NO] = "BILL:" + bill.BIL_ID.ToString();
                dr_acc[col_POST_NAME] = "POS: Item Amount";
                dt_journal_debit.Rows.Add(dr_acc);
            }





            // The caller owns the returned table; the column names are the ones the posting method
            // reads back by name.
            return dt_journal_debit;
        }





        /// <summary>
        /// Creates a bill header through the BILL_ADD procedure and logs it. Returns the
        /// procedure's scalar, which is also written into the log as the record number. Returns -1
        /// when MySQL error 1042 is caught and swallowed.
        /// </summary>
        public static Int32 BILL_ADD(BILL bill)
        {
            Int32 retVal = -1;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Open sits outside the try, so a connection failure here goes straight to the caller
            // instead of becoming -1. The transaction begins only once the connection is open.
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {
                string sp_name = "BILL_ADD";
                MySqlCommand com = new MySqlCommand(sp_name, conn, trans);
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.AddWithValue("?inout_BIL_NO", bill.BIL_NO);
                com.Parameters.AddWithValue("?in_BIL_DATE_TIME", bill.BIL_DATE_TIME);
                // A null table number and a table id of 0 are both sent as database NULL rather
                // than as values.
                if (bill.BIL_TABLE_NO == null) com.Parameters.AddWithValue("?in_BIL_TABLE_NO", DBNull.Value); else com.Parameters.AddWithValue("?in_BIL_TABLE_NO", bill.BIL_TABLE_NO);
                if (bill.BIL_TABLE_ID == 0) com.Parameters.AddWithValue("?in_BIL_TABLE_ID", DBNull.Value); else com.Parameters.AddWithValue("?in_BIL_TABLE_ID", bill.BIL_TABLE_ID);
                com.Parameters.AddWithValue("?in_CURRENCY_ID", bill.CURRENCY_ID);
                com.Parameters.AddWithValue("?in_RATE", bill.RATE);
                // Reads DAL_GENERAL.Entered_user, so a user must be set before a bill is added.
                com.Parameters.AddWithValue("?in_ENTERED_BY_USER", DAL.DAL_GENERAL.Entered_user.usr_id);
                // The id returned here is pasted into the log call text below, so the log must run
                // after this call and on the same transaction.
                retVal = Convert.ToInt32(com.ExecuteScalar());
                // The string literals are double-quoted inside the SQL text and the numeric id is
                // pasted in. Only the computer name and user id are sent as parameters, and "A" is
                // the last argument.
                String sp_name_user = @"call user_activity_ADD(" + '"' + "CASHIER" + '"' + ",?in_COMPUTER,0," + '"' + "BILL" + '"' + ",?in_USER_ID,curdate()," + '"' + "BILL ID " + '"' + "," + retVal + "," + '"' + "A" + '"' + ");";
                MySqlCommand com_user = new MySqlCommand(sp_name_user, conn, trans);
                com_user.CommandType = CommandType.Text;
                com_user.Parameters.AddWithValue("?in_COMPUTER", DAL.DAL_GENERAL.pc_name);
                com_user.Parameters.AddWithValue("?in_USER_ID", DAL.DAL_GENERAL.Entered_user.usr_id);
                Int32 r_user = com_user.ExecuteNonQuery();
                // The commit covers both the header and the log row; if either fails with a
                // MySqlException, both are rolled back.
                trans.Commit();
            }
            catch (MySqlException ex)
            {
                trans.Rollback();
                retVal = -1;
                // The rollback always happens first. Error 1042 is then swallowed and -1 returned;
                // any other MySQL error is rethrown.
                if (ex.Number != 1042) throw ex;

            }
            finally
            {
                conn.Close();
            }
         return retVal;
        }
        /// <summary>
        /// Updates a bill's date and customer, then replaces all of its detail rows. Returns the
        /// procedure's affected-row count, where 0 means nothing matched. Returns -1 after a
        /// swallowed 1042 error.
        /// </summary>
        public static Int32 BILL_UPDATE(BILL bill)
        {
            Int32 retVal = -1;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {
                //add Master
                string sp_name = "BILL_UPDATE";
                MySqlCommand com = new MySqlCommand(sp_name, conn, trans);
                com.CommandType = CommandType.StoredProcedure;
                // The same bill id is passed as both in_ID and in_BIL_ID.
                com.Parameters.AddWithValue("?in_ID", bill.BIL_ID);
                com.Parameters.AddWithValue("?in_BIL_ID", bill.BIL_ID);
                com.Parameters.AddWithValue("?in_BIL_DATE_TIME", bill.BIL_DATE_TIME);
                // A customer of 0 is sent as NULL, which mirrors BILL_GET_BY_ID turning a NULL
                // customer back into 0.
                if (bill.CUSTOMER_ID == 0) com.Parameters.AddWithValue("?in_CUSTOMER_ID", DBNull.Value); else com.Parameters.AddWithValue("?in_CUSTOMER_ID", bill.CUSTOMER_ID);

                retVal = com.ExecuteNonQuery();
                // Details are rewritten only when the header update touched a row, so an unknown
                // id leaves bill_detaile as it was.
                if (retVal > 0)
                {
                    //Clear Detaile

                    string sql_bil_clear = @"DELETE FROM bill_detaile WHERE BIL_ID=" + bill.BIL_ID + ";";

                    // Because the delete and the inserts share one transaction, a MySqlException
                    // during any insert also rolls back the delete; the bill does not end up with
                    // a partial detail set.
                    MySqlCommand myCommand_clear_bd = new MySqlCommand(sql_bil_clear, conn, trans);
                    myCommand_clear_bd.CommandType = CommandType.Text;
                    myCommand_clear_bd.ExecuteNonQuery();

                    // Each row of bill.detaile must have ITM_ID, ITS_ID, BID_WH_ID, BID_EXTRA_ID,
                    // BID_ITEM_PRICE, BID_ITEM_UNIT, BID_DISC and BID_ITEM_QTY. An empty table
                    // leaves the bill with no detail rows.
                    foreach (DataRow item in bill.detaile.Rows)
                    {
                        string sql_bil_detaile = @"insert into bill_detaile (BIL_ID,ITM_ID,ITS_ID,BID_ITEM_PRICE,
                   BID_ITEM_QTY,BID_ITEM_UNIT,BID_DISC,BID_EXP_DATE,BID_WH_ID,BID_EXTRA_ID)
                    values(?in_BIL_ID,?in_ITM_ID,?in_ITS_ID,?in_BID_ITEM_PRICE
                    ,?in_BID_ITEM_QTY,?in_BID_ITEM_UNIT,?in_BID_DISC,?in_BID_EXP_DATE,?in_BID_WH_ID,?in_BID_EXTRA_ID);";
                        MySqlCommand myCommand = new MySqlCommand(sql_bil_detaile, conn, trans);

                        myCommand.CommandType = CommandType.Text;
                        myCommand.Parameters.AddWithValue("?in_BIL_ID", bill.BIL_ID);
                        myCommand.Parameters.AddWithValue("?in_ITM_ID", item["ITM_ID"]);
                        myCommand.Parameters.AddWithValue("?in_ITS_ID", item["ITS_ID"]);
                        myCommand.Parameters.AddWithValue("?in_BID_WH_ID", item["BID_WH_ID"]);
                        myCommand.Parameters.AddWithValue("?in_BID_EXTRA_ID", item["BID_EXTRA_ID"]);
                        myCommand.Parameters.AddWithValue("?in_BID_ITEM_PRICE", item["BID_ITEM_PRICE"]);
                        myCommand.Parameters.AddWithValue("?in_BID_EXP_DATE", null);
                        myCommand.Parameters.AddWithValue("?in_BID_ITEM_UNIT", item["BID_ITEM_UNIT"]);

                        myCommand.Parameters.AddWithValue("?in_BID_DISC", item["BID_DISC"]);
                        myCommand.Parameters.AddWithValue("?in_BID_ITEM_QTY", item["BID_ITEM_QTY"]);
                        int r = myCommand.ExecuteNonQuery();
                    }

                }
                trans.Commit();
            }
            catch (MySqlException ex)
            {
                trans.Rollback();
                retVal = -1;
                if (ex.Number != 1042) throw ex;

            }
            finally
            {
                conn.Close();
            }
            return retVal;
           
        }

        /// <summary>
        /// Sets the remaining balance of the bill's customer to zero and logs a PAYEMENT entry with
        /// code "U". Returns true, or false only after a swallowed 1042 error.
        /// </summary>
        public static Boolean BILL_PAYEMENT(BILL bill)
        {
            Boolean retVal = true;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {
                // The join with bill_detaile means a bill with no detail rows matches no customer.
                // CUSTOMER_ID <> 0 leaves out bills stored with customer 0. The balance is set to
                // exactly 0, not reduced by an amount.
                string sql_update = @"update customers set CUST_REMAIN_BALANCE=0 WHERE CUST_ID IN(select CUSTOMER_ID from bill ,bill_detaile where CUSTOMER_ID <> 0 AND bill.BIL_ID=bill_detaile.BIL_ID AND bill.BIL_ID =" + bill.BIL_ID + " );";
                MySqlCommand sql_update_com = new MySqlCommand(sql_update, conn, trans);
                sql_update_com.CommandType = CommandType.Text;
                sql_update_com.ExecuteNonQuery();
                // Apart from the action text and the code, the log call has the same shape as the
                // one in BILL_ADD; here the bill id passed in is used as the record number.
                String sp_name_user = @"call user_activity_ADD(" + '"' + "CASHIER" + '"' + ",?in_COMPUTER,0," + '"' + "PAYEMENT" + '"' + ",?in_USER_ID,curdate()," + '"' + "BILL ID " + '"' + "," + bill.BIL_ID + "," + '"' + "U" + '"' + ");";
                MySqlCommand com_user = new MySqlCommand(sp_name_user, conn, trans);
                com_user.CommandType = CommandType.Text;
                com_user.Parameters.AddWithValue("?in_COMPUTER", DAL.DAL_GENERAL.pc_name);
                com_user.Parameters.AddWithValue("?in_USER_ID", DAL.DAL_GENERAL.Entered_user.usr_id);
                Int32 r_user = com_user.ExecuteNonQuery();
                trans.Commit();
            }
            catch (MySqlException ex)
            {
                trans.Rollback();
                retVal = false;
                if (ex.Number != 1042) throw ex;
            }
            finally
            {
                conn.Close();
            }

            return retVal;

        }

        /// <summary>
        /// Lowers cashing quantities by the bill's detail quantities and logs a BILL DELETE entry
        /// with the caller's notes. Returns the update's row count. Any MySqlException is caught,
        /// rolled back and turned into -1 without being rethrown, unlike the other write methods.
        /// </summary>
        public static Int32 BILL_DELETE(BILL bill, string log_notes)
        {
            Int32 retVal = -1;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {
                //Update Qty_ON_HAND by Delete Transaction
                string sql_update = @"update cashing set QTY_ON_HAND =(QTY_ON_HAND - bill_detaile.BID_ITEM_QTY) from cashing ,bill_detaile
                WHERE cashing.ITM_ID=bill_detaile.ITM_ID AND bill_detaile.BIL_ID=" + bill.BIL_ID;
                MySqlCommand sql_update_com = new MySqlCommand(sql_update, conn, trans);
                sql_update_com.CommandType = CommandType.Text;
                // retVal is the number of cashing rows changed. It can be 0 when no item matches,
                // and the log row is still committed in that case.
                retVal = sql_update_com.ExecuteNonQuery();
                String sp_name_user = @"call user_activity_ADD(" + '"' + "CASHIER" + '"' + ",?in_COMPUTER,0," + '"' + "BILL DELETE" + '"' + ",?in_USER_ID,curdate()," + '"' + "BILL ID " + '"' + "," + bill.BIL_ID + ",?in_NOTES);";
                MySqlCommand com_user = new MySqlCommand(sp_name_user, conn, trans);
                com_user.CommandType = CommandType.Text;
                com_user.Parameters.AddWithValue("?in_COMPUTER", DAL.DAL_GENERAL.pc_name);
                com_user.Parameters.AddWithValue("?in_USER_ID", DAL.DAL_GENERAL.Entered_user.usr_id);
                // The notes go in as a parameter, so any text the caller passes is stored as
                // given.
                com_user.Parameters.AddWithValue("?in_NOTES", log_notes);
                Int32 r_user = com_user.ExecuteNonQuery();
                trans.Commit();
            }
            catch (MySqlException)
            {
                trans.Rollback();
                conn.Close();
                retVal = -1;
            }
            finally
            {
                conn.Close();
            }

            return retVal;

        }


        /// <summary>
        /// Posts a bill in one transaction. First it calls the stored procedure with the totals;
        /// only if that affects a row does it write the cashier header, one cashier detail per bill
        /// detail row, the journal master, the debit lines from Build_Bill_Debit, the credit lines
        /// copied from bill_detaile, and a log entry. Returns the cashier id, -2 when no row was
        /// affected, or -1 after a swallowed 1042 error.
        /// </summary>
        public static Int32 BILL_Fix(BILL bill)
        {
            Int32 retVal = -1;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();

            try
            {
                string sp_name_tabel_fix = "BILL_Fix";
                MySqlCommand com_table_fix = new MySqlCommand(sp_name_tabel_fix, conn, trans);
                com_table_fix.CommandType = CommandType.StoredProcedure;
                com_table_fix.Parameters.AddWithValue("?inout_BILL_ID", bill.BIL_ID);
                com_table_fix.Parameters.AddWithValue("?in_BIL_TOTAL_BEFORE_DISC_USD", bill.BIL_TOTAL_BEFORE_DISC_USD);
                com_table_fix.Parameters.AddWithValue("?in_BIL_TOTAL_AFTER_DISC_USD", bill.BIL_TOTAL_AFTER_DISC_USD);
                com_table_fix.Parameters.AddWithValue("?in_DISCOUNT_PERCENTAGE_ON_TOTAL", bill.DISCOUNT_PERCENTAGE_ON_TOTAL);
                com_table_fix.Parameters.AddWithValue("?in_DISCOUNT_AMOUNT_USD", bill.DISCOUNT_AMOUNT_USD);
                com_table_fix.Parameters.AddWithValue("?in_FEE_AMOUNT", bill.FEE_AMOUNT);
                // As in BILL_UPDATE, a customer of 0 is sent as NULL to this first procedure.
                if (bill.CUSTOMER_ID == 0)
                {
                    com_table_fix.Parameters.AddWithValue("?in_CUSTOMER_ID", DBNull.Value);
                }
                else
                {
                    com_table_fix.Parameters.AddWithValue("?in_CUSTOMER_ID", bill.CUSTOMER_ID);
                }
                Int32 r_fix = com_table_fix.ExecuteNonQuery();
                if (r_fix > 0)
                {
                    string sp_name_cashier = "post_all_cashier_ADD_ALL";
                    MySqlCommand com_cashier = new MySqlCommand(sp_name_cashier, conn, trans);
                    com_cashier.CommandType = CommandType.StoredProcedure;
                    com_cashier.Parameters.AddWithValue("?in_BIL_ID", bill.BIL_TABLE_ID);

                    com_cashier.Parameters.AddWithValue("?in_BIL_NO", bill.BIL_NO);
                    com_cashier.Parameters.AddWithValue("?in_BIL_DATE_TIME", DateTime.Now);
                    // This changes the caller's BILL object: a customer of 0 becomes the settings
                    // default, and the caller sees that value after the method returns.
                    if (bill.CUSTOMER_ID == 0) bill.CUSTOMER_ID = DAL.DAL_GENERAL.setting_resturant.DEFAULT_CUSTOMER_ID;
                    com_cashier.Parameters.AddWithValue("?in_CUSTOMER_ID", bill.CUSTOMER_ID);
                    if (bill.BIL_TABLE_ID == 0) com_cashier.Parameters.AddWithValue("?in_BIL_TABLE_ID", DBNull.Value); else com_cashier.Parameters.AddWithValue("?in_BIL_TABLE_ID", bill.BIL_TABLE_ID);
                    com_cashier.Parameters.AddWithValue("?in_BIL_TABLE_NO", bill.BIL_NO);
                    com_cashier.Parameters.AddWithValue("?in_BIL_TOTAL_BEFORE_DISC_USD", bill.BIL_TOTAL_BEFORE_DISC_USD);
                    com_cashier.Parameters.AddWithValue("?in_BIL_TOTAL_AFTER_DISC_USD", bill.BIL_TOTAL_AFTER_DISC_USD);
                    com_cashier.Parameters.AddWithValue("?in_DISCOUNT_PERCENTAGE_ON_TOTAL", bill.DISCOUNT_PERCENTAGE_ON_TOTAL);
                    com_cashier.Parameters.AddWithValue("?in_DISCOUNT_AMOUNT_USD", bill.DISCOUNT_AMOUNT_USD);
                    com_cashier.Parameters.AddWithValue("?in_HEALTH_AMOUNT_USD", bill.HEALTH_AMOUNT);
                    com_cashier.Parameters.AddWithValue("?in_FEE_AMOUNT", bill.FEE_AMOUNT);
                    com_cashier.Parameters.AddWithValue("?in_CURRENCY_ID", bill.CURRENCY_ID);
                    com_cashier.Parameters.AddWithValue("?in_RATE", bill.RATE);
                    com_cashier.Parameters.AddWithValue("?in_CASHING_ACCOUNT_ID", bill.CASHING_ACCOUNT_ID);
                    com_cashier.Parameters.AddWithValue("?in_GRAND_TOTAL_IN_USD", bill.GRAND_TOTAL_USD);
                    // The cashier record is written as paid, with type 0 and every paid and
                    // remaining amount set to 0.
                    com_cashier.Parameters.AddWithValue("?in_PAID_STATUS", true);
                    com_cashier.Parameters.AddWithValue("?in_PAID_TYPE", 0);
                    com_cashier.Parameters.AddWithValue("?in_PAID_AMOUNT_USD", 0);
                    com_cashier.Parameters.AddWithValue("?in_PAID_AMOUNT_RIEL", 0);
                    com_cashier.Parameters.AddWithValue("?in_PAID_AMOUNT_CARD", 0);
                    com_cashier.Parameters.AddWithValue("?in_REMAIN_AMOUNT_USD", 0);
                    com_cashier.Parameters.AddWithValue("?in_ENTERED_BY_USER", DAL.DAL_GENERAL.Entered_user.usr_id);
                    com_cashier.Parameters.AddWithValue("?in_ENTERED_DATE", DateTime.Now);
                    com_cashier.Parameters.AddWithValue("?in_DEPARTMENT_ID", DAL.DAL_GENERAL.setting_resturant.DEPARTMENT_ID);
                    // The direct cast needs the scalar to be a boxed Int32. This id links each
                    // cashier detail through in_CS_ID and is the value the method returns.
                    retVal = (Int32)com_cashier.ExecuteScalar();
                    // rate stays 1, so the quantity and tax values below are sent unchanged; for
                    // example, a quantity of 3 goes in as 3.
                    Decimal rate = 1m;
                    //add detaile
                    DataTable bill_detaile = bill.detaile;

                    // Each detail row needs BID_ITEM_PRICE, BID_ITEM_QTY, BID_DISC, ITM_ID, WH_ID
                    // and BID_TAX_AMOUNT_USD. Convert.ToDecimal throws on a DBNull quantity or tax
                    // value.
                    foreach (DataRow item in bill_detaile.Rows)
                    {
                        string sp_name_pos_detaile = "post_all_cashier_detaile_ADD_ALL";
                        MySqlCommand com_table_detaile = new MySqlCommand(sp_name_pos_detaile, conn, trans);
                        com_table_detaile.CommandType = CommandType.StoredProcedure;
                        com_table_detaile.Parameters.AddWithValue("?in_CS_ID", retVal);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_BILL_NO", bill.BIL_NO);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_ITEM_PRICE", item["BID_ITEM_PRICE"]);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_ITEM_QTY", item["BID_ITEM_QTY"]);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_ITEM_UNIT", 0);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_DISC", item["BID_DISC"]);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_DATE_TIME", bill.BIL_DATE_TIME);
                        com_table_detaile.Parameters.AddWithValue("?in_ITM_ID", item["ITM_ID"]);
                        com_table_detaile.Parameters.AddWithValue("?in_DEPARTMENT_ID", bill.DEPARTMENT_ID);
                        com_table_detaile.Parameters.AddWithValue("?in_SOLD_BALANCE_DATE", DateTime.Now);
                        com_table_detaile.Parameters.AddWithValue("?in_BIL_ID", bill.BIL_ID);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_COST", 0);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_COST_CURRENCY", 0);
                        com_table_detaile.Parameters.AddWithValue("?in_BIL_EXPIRE_DATE", DateTime.Now);
                        com_table_detaile.Parameters.AddWithValue("?in_WH_ID", item["WH_ID"]);
                        // Every detail row gets the same extra id, taken from the settings rather
                        // than from the row.
                        com_table_detaile.Parameters.AddWithValue("?in_BID_EXTRA_ID", DAL.DAL_GENERAL.setting_resturant.Extra_Account_ID);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_ITEM_QTY_CURRENCY", Convert.ToDecimal(item["BID_ITEM_QTY"]) * rate);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_TAX_AMOUNT_USD", Convert.ToDecimal(item["BID_TAX_AMOUNT_USD"]) * rate);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_TAX_AMOUNT_CURRENCY", Convert.ToDecimal(item["BID_TAX_AMOUNT_USD"]) * rate);
                        com_table_detaile.Parameters.AddWithValue("?in_BID_EXTRA_QTY", 0);
                        int r = com_table_detaile.ExecuteNonQuery();


                    } //Add Journal entry 


                    // The bill id is pasted into the call text and the exchange source is sent as
                    // a parameter. The procedure's scalar becomes j_id, which every debit line
                    // below refers to.
                    string sql_journal = @"call post_all_journal_ADD_ALL(0," + bill.BIL_ID + ",curdate(),null,?in_EXCHANGE_SOURCE,0)";
                    MySqlCommand sql_journal_com = new MySqlCommand(sql_journal, conn, trans);
                    sql_journal_com.CommandType = CommandType.Text;
                    sql_journal_com.Parameters.AddWithValue("?in_EXCHANGE_SOURCE", bill.BIL_EXCHANGE_SOURCE);

                    //Insert into Master
                    Int32 j_id = (Int32)sql_journal_com.ExecuteScalar();

                    // The debit lines are built after the journal master so that j_id already
                    // exists. Building them reads setting_resturant, so the settings must already
                    // be loaded.
                    DataTable dt_journal_debit= Build_Bill_Debit(bill);


                    // Inserts one row per built debit line, copying the columns one for one under
                    // the same names.
                    foreach (DataRow item in dt_journal_debit.Rows)
                    {
                        //Insert into Details
                        string sql_journal_debit = @"insert into post_all_journal_debit(J_ID,ACC_ID,DEBIT_AMOUNT,DEPARTMENT_ID,CURRENCY_ID,RATE,FCY_AMOUNT,REF_DOC_NO,POST_NAME)
                        values(?in_J_ID,?in_ACC_ID,?in_DEBIT_AMOUNT,?in_DEPARTMENT_ID,?in_CURRENCY_ID,?in_RATE,?in_FCY_AMOUNT,?in_REF_DOC_NO,?in_POST_NAME);";
                        MySqlCommand com_journal_debit = new MySqlCommand(sql_journal_debit, conn, trans);
                        com_journal_debit.CommandType = CommandType.Text;
                        com_journal_debit.Parameters.AddWithValue("?in_J_ID", j_id);
                        com_journal_debit.Parameters.AddWithValue("?in_ACC_ID", item["ACCOUNT_ID"]);
                        com_journal_debit.Parameters.AddWithValue("?in_DEBIT_AMOUNT", item["DEBIT_AMOUNT"]);
                        com_journal_debit.Parameters.AddWithValue("?in_DEPARTMENT_ID", item["DEPARTMENT_ID"]);
                        com_journal_debit.Parameters.AddWithValue("?in_CURRENCY_ID", item["CURRENCY_ID"]);
                        com_journal_debit.Parameters.AddWithValue("?in_RATE", item["RATE"]);
                        com_journal_debit.Parameters.AddWithValue("?in_FCY_AMOUNT", item["FCY_AMOUNT"]);
                        com_journal_debit.Parameters.AddWithValue("?in_REF_DOC_NO", item["REF_DOC_NO"]);
                        com_journal_debit.Parameters.AddWithValue("?in_POST_NAME", item["POST_NAME"]);
                        com_journal_debit.ExecuteNonQuery();

                    }
                    //Insert into Credit
                    string sql_credit = @"insert into post_all_journal_credit(J_ID,ACC_ID,CREDIT_AMOUNT,DEPARTMENT_ID,CURRENCY_ID,RATE,FCY_AMOUNT,REF_DOC_NO,POST_NAME)
                    select " + retVal + ",bill_detaile.ID,0,bill.DEPARTMENT_ID,1,1,0,'BILL:'||bill.BIL_ID,'AR:Bill Amount' from bill, bill_detaile where bill.BIL_ID=bill_detaile.BIL_ID AND bill.BIL_ID=" + bill.BIL_ID;
                    // The database itself produces the credit lines: one per bill_detaile row of
                    // this bill, each with amount 0, the bill's department, currency 1 and rate 1.
                    MySqlCommand com_journal_credit = new MySqlCommand(sql_credit, conn, trans);
                    com_journal_credit.CommandType = CommandType.Text;
                    com_journal_credit.ExecuteNonQuery();
                    // Logs a BILL ACTIVITY entry for the bill id with code "F". It runs last, so
                    // it is only written when every posting step before it succeeded.
                    String sp_name_user = @"call user_activity_ADD(" + '"' + "CASHIER" + '"' + ",?in_COMPUTER,0," + '"' + "BILL ACTIVITY" + '"' + ",?in_USER_ID,curdate()," + '"' + "Bill ID" + '"' + "," + bill.BIL_ID + "," + '"' + "F" + '"' + ");";
                    MySqlCommand com_user = new MySqlCommand(sp_name_user, conn, trans);
                    com_user.CommandType = CommandType.Text;
                    com_user.Parameters.AddWithValue("?in_COMPUTER", DAL.DAL_GENERAL.pc_name);
                    com_user.Parameters.AddWithValue("?in_USER_ID", DAL.DAL_GENERAL.Entered_user.usr_id);
                    Int32 r_user = com_user.ExecuteNonQuery();
                }
                else
                {
                    // Returns from inside the try without calling Commit. The finally block closes
                    // the connection with the transaction still uncommitted.
                    return -2;
                }

                // A single commit makes every insert above and the log entry permanent together.
                trans.Commit();
            }
            catch (MySqlException ex)
            {
                trans.Rollback();
                retVal = -1;
                if (ex.Number != 1042) throw ex;

            }
            finally
            {
                conn.Close();
            }



            return retVal;
        }



        /// <summary>
        /// Reverses a posting. It calls the stored procedure for the bill, then deletes the bill's
        /// cashing rows and its journal debit, credit and master rows, and logs the caller's note.
        /// Returns the procedure's affected-row count, -2 when that is 0, or -1 after a swallowed
        /// 1042 error.
        /// </summary>
        public static Int32 BILL_UnFix(BILL bill, string log_note)
        {
            Int32 retVal = -1;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();

            try
            {
                string sp_name_tabel_fix = "BILL_UNFix";
                MySqlCommand com_table_fix = new MySqlCommand(sp_name_tabel_fix, conn, trans);
                com_table_fix.CommandType = CommandType.StoredProcedure;
                com_table_fix.Parameters.AddWithValue("?in_BILL_ID", bill.BIL_ID);
                retVal = com_table_fix.ExecuteNonQuery();

                // Nothing is deleted unless the procedure affected a row.
                if (retVal > 0)
                {
                    //UNFIX CASHING
                    string cashing_ref = "CS:" + bill.BIL_ID.ToString();
                    // LIKE with no wildcard is an exact match, so only cashing rows whose
                    // REF_DOC_NO equals "CS:" plus the id, for example "CS:42", are deleted.
                    string sql_cash = @"delete from cashing WHERE REF_DOC_NO  like '" + cashing_ref + "';";
                    MySqlCommand com_cashing = new MySqlCommand(sql_cash, conn, trans);
                    com_cashing.CommandType = CommandType.Text;
                    com_cashing.ExecuteNonQuery();

                    //UNFIX JOURNALS
                    string sql_j_d = @"DELETE FROM post_all_journal_debit where J_ID IN (select J_ID from post_all_journal WHERE REF_DOC_NO  like '%BILL:" + bill.BIL_ID.ToString() + "%');";
                    // Debit and credit lines are deleted before the journal master because both
                    // subqueries find their J_ID values in post_all_journal. Deleting the master
                    // first would leave these lines with nothing to match, so they would not be
                    // deleted.
                    MySqlCommand com_j = new MySqlCommand(sql_j_d, conn, trans);
                    com_j.CommandType = CommandType.Text;
                    com_j.ExecuteNonQuery();

                    string sql_j_c = @"DELETE FROM post_all_journal_credit where J_ID IN (select J_ID from post_all_journal WHERE REF_DOC_NO  like '%BILL:" + bill.BIL_ID.ToString() + "%');";
                    MySqlCommand com_j_c = new MySqlCommand(sql_j_c, conn, trans);
                    com_j_c.CommandType = CommandType.Text;
                    com_j_c.ExecuteNonQuery();

                    string sql_j = @"DELETE FROM post_all_journal WHERE REF_DOC_NO  like '%BILL:" + bill.BIL_ID.ToString() + "%';";
                    MySqlCommand com_j_del = new MySqlCommand(sql_j, conn, trans);
                    com_j_del.CommandType = CommandType.Text;
                    Int32 r_j_del = com_j_del.ExecuteNonQuery();


                    String sp_name_user = @"call user_activity_ADD(" + '"' + "CASHIER" + '"' + ",?in_COMPUTER,0," + '"' + "BILL ACTIVITY" + '"' + ",?in_USER_ID,curdate()," + '"' + "Bill UNFIX" + '"' + "," + bill.BIL_ID + ",?in_NOTES);";
                    MySqlCommand com_user = new MySqlCommand(sp_name_user, conn, trans);
                    com_user.CommandType = CommandType.Text;
                    com_user.Parameters.AddWithValue("?in_COMPUTER", DAL.DAL_GENERAL.pc_name);
                    com_user.Parameters.AddWithValue("?in_USER_ID", DAL.DAL_GENERAL.Entered_user.usr_id);
                    // The note is sent as a parameter and stored as given.
                    com_user.Parameters.AddWithValue("?in_NOTES", log_note);
                    Int32 r_user = com_user.ExecuteNonQuery();
                }
                else
                {
                    // As in the posting method, this returns without committing the transaction.
                    return -2;
                }
                trans.Commit();
            }
            catch (MySqlException ex)
            {
                trans.Rollback();
                retVal = -1;
                if (ex.Number != 1042) throw ex;

            }
            finally
            {
                conn.Close();
            }



            return retVal;
        }

        /// <summary>
        /// Loads one bill header and its detail rows into a new BILL. When the id is not found,
        /// BIL_ID is set to 0 and CURRENCY_ID to 1, and the other fields keep the BILL defaults.
        /// </summary>
        public static BILL BILL_GET_BY_ID(Int32 BIL_ID)
        {
            DataTable mytable = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            BILL bill = new BILL();
            bill.BIL_ID = BIL_ID;
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            String mysql = @"select * from bill WHERE BIL_ID =" + BIL_ID;
            try
            {


                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(mysql, conn);

                da.Fill(mytable);
                if (mytable.Rows.Count > 0)
                {
                    // The (int) casts need the columns to come back as 32-bit integers; the other
                    // fields go through Convert and accept any convertible type.
                    bill.BIL_ID = (int)mytable.Rows[0]["BIL_ID"];
                    bill.BIL_NO = Convert.ToInt64(mytable.Rows[0]["BIL_NO"]);
                    bill.BIL_DATE_TIME = Convert.ToDateTime(mytable.Rows[0]["BIL_DATE_TIME"]);
                    bill.BIL_TOTAL_BEFORE_DISC_USD = Convert.ToDecimal(mytable.Rows[0]["BIL_TOTAL_BEFORE_DISC_USD"]);
                    bill.BIL_TOTAL_AFTER_DISC_USD = Convert.ToDecimal(mytable.Rows[0]["BIL_TOTAL_AFTER_DISC_USD"]);
                    bill.DISCOUNT_PERCENTAGE_ON_TOTAL = Convert.ToDecimal(mytable.Rows[0]["DISCOUNT_PERCENTAGE_ON_TOTAL"]);
                    bill.DISCOUNT_AMOUNT_USD = Convert.ToDecimal(mytable.Rows[0]["DISCOUNT_AMOUNT_USD"]);
                    bill.FEE_AMOUNT = Convert.ToDecimal(mytable.Rows[0]["FEE_AMOUNT"]);
                    bill.HEALTH_AMOUNT = Convert.ToDecimal(mytable.Rows[0]["HEALTH_AMOUNT"]);
                    bill.GRAND_TOTAL_USD = Convert.ToDecimal(mytable.Rows[0]["GRAND_TOTAL_USD"]);
                    bill.CURRENCY_ID = Convert.ToInt32(mytable.Rows[0]["CURRENCY_ID"]);
                    // A NULL table id becomes 0. The write methods turn 0 back into NULL, so the
                    // value survives a round trip.
                    if (mytable.Rows[0]["BIL_TABLE_ID"]==DBNull.Value)
                    {
                        bill.BIL_TABLE_ID = 0;
                    }
                    else
                    {
                        bill.BIL_TABLE_ID = (int)mytable.Rows[0]["BIL_TABLE_ID"];
                    }
                    
                    if (mytable.Rows[0]["CUSTOMER_ID"] == DBNull.Value) bill.CUSTOMER_ID = 0; else bill.CUSTOMER_ID = (int)mytable.Rows[0]["CUSTOMER_ID"];
                    // CASHING_ACCOUNT_ID is kept as null rather than 0, and is later passed to the
                    // cashier procedure as it is.
                    if (mytable.Rows[0]["CASHING_ACCOUNT_ID"] == DBNull.Value) bill.CASHING_ACCOUNT_ID = null; else bill.CASHING_ACCOUNT_ID = (int)mytable.Rows[0]["CASHING_ACCOUNT_ID"];
                    bill.RATE = Convert.ToDecimal(mytable.Rows[0]["RATE"]);
                }
                else
                {
                    bill.BIL_ID = 0;
                    bill.CURRENCY_ID = 1;
                }
                //Get Details
                string mysql_det = @"select * from bill_detaile WHERE BIL_ID =" + BIL_ID+ ";";
                // The details are queried even when no header row was found.
                bill.detaile = DAL.DAL_GENERAL.select(mysql_det);


            }
            catch (MySqlException ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }
            return bill;
        }




        /// <summary>
        /// Returns a DataSet with two tables. Table 0 holds activity rows joined with user names
        /// for the last N days, with N from Parm.GetString(p). Table 1 holds counts per computer,
        /// user, module and action between p's start and end dates.
        /// </summary>
        public static DataSet RESURANT_REPORT_LOGS (Parm p)
        {
            DataTable mytable = new DataTable();
            DataSet retDataset = new DataSet();
            
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            try
            {

                string mysql = @"select user_activity.DATE_TIME_LOGGED,user_activity.USER_ID,user.FULL_NAME,user_activity.ACTION_TYPE, user_activity.COMPUTER,user_activity.MODULE, user_activity.NOTES, user_activity.RECORD_NO from user_activity,user where user.USER_ID=user_activity.USER_ID AND user_activity.DATE_TIME_LOGGED BETWEEN curdate() - INTERVAL ?in_DAYS DAY AND curdate();";
          
                MySqlCommand com = new MySqlCommand(mysql, conn);
                com.CommandType= CommandType.Text;
                // The string becomes the INTERVAL count; for example, "7" covers curdate() minus 7
                // days up to curdate().
                com.Parameters.AddWithValue("?in_DAYS", Parm.GetString(p));
                com.Parameters.AddWithValue("?in_M_ID", Parm.GetStartDate(p));
                com.Parameters.AddWithValue("?in_M_ID_END", Parm.GetEndDate(p));
                conn.Open();

                MySqlDataAdapter da = new MySqlDataAdapter(com);
                int retval = da.Fill(mytable);

                string mysql_BY_USER = @"select user_activity.COMPUTER,user_activity.MODULE,user.FULL_NAME,user_activity.ACTION_TYPE,count( user_activity.ACTION_TYPE )as TOTAL from user_activity,user where user.USER_ID=user_activity.USER_ID AND user_activity.DATE_TIME_LOGGED BETWEEN ?in_M_ID  AND ?in_M_ID_END group by user_activity.COMPUTER,user.FULL_NAME,user_activity.MODULE ,user_activity.ACTION_TYPE ORDER BY user_activity.COMPUTER";
                // The summary table goes through DAL_GENERAL.mysql_select, which receives the
                // start and end dates that the query's two parameters use.
                DataTable myUser = DAL.DAL_GENERAL.mysql_select(mysql_BY_USER, Parm.GetStartDate(p), Parm.GetEndDate(p));
                // Callers rely on this order: detail rows at index 0, the summary at index 1.
                retDataset.Tables.Add(mytable);
                retDataset.Tables.Add(myUser);


            }
            catch (MySqlException ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }


            return retDataset;


        }


        /// <summary>
        /// Returns a DataSet with two tables. Table 0 holds the v_bill rows dated within p's range,
        /// ordered by bill id. Table 1 is a per-item sales summary over the same range.
        /// </summary>
        public static DataSet RESURANT_REPORT_BILL(Parm p)
        {
            DataTable mytable = new DataTable();
            DataSet retDataset = new DataSet();


            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            try
            {

                string mysql = @"select * from v_bill where v_bill.BIL_DATE_TIME BETWEEN ?in_M_ID AND ?in_M_ID_END ORDER BY bil_id;";
                MySqlCommand com = new MySqlCommand(mysql, conn);
                com.CommandType = CommandType.Text;
                com.Parameters.AddWithValue("?in_M_ID", Parm.GetStartDate(p));
                com.Parameters.AddWithValue("?in_M_ID_END", Parm.GetEndDate(p));
                conn.Open();

                MySqlDataAdapter da = new MySqlDataAdapter(com);
                int retval = da.Fill(mytable);

                // GT amount applies BID_DISC as a percentage of the price: quantity 2, price 10
                // and discount 15 give 2 × (10 − 1.5) = 17. `#of bill` counts detail rows per
                // item. Cost uses the item's current AVERAGE_COST_PRICE. Both bounds are inclusive
                // here, as with the BETWEEN above.
                string mysql_BY_USER = @"SELECT bill_detaile.ITM_ID,item.ITM_E_DESC `Item name`,sum(bill_detaile.BID_ITEM_QTY) QTY ,count(bill_detaile.ITM_ID) `#of bill`,sum(bill_detaile.BID_ITEM_QTY*(bill_detaile.BID_ITEM_PRICE- ((bill_detaile.BID_ITEM_PRICE*bill_detaile.BID_DISC)/100))) `GT amount`,SUM(bill_detaile.BID_ITEM_QTY * item.AVERAGE_COST_PRICE) Cost FROM bill, bill_detaile, item WHERE  bill.BIL_DATE_TIME >= ?in_M_ID  and BIL_DATE_TIME <= ?in_M_ID_END  and bill.BIL_ID= bill_detaile.BIL_ID and bill_detaile.ITM_ID = item.ITM_ID group by bill_detaile.ITM_ID,item.ITM_E_DESC";
                DataTable myUser = DAL.DAL_GENERAL.mysql_select(mysql_BY_USER, Parm.GetStartDate(p), Parm.GetEndDate(p));
                retDataset.Tables.Add(mytable);
                retDataset.Tables.Add(myUser);


            }
            catch (MySqlException ex)
            {
                throw ex;
            }
            finally
            {
                conn.Close();
            }


            return retDataset;


        }


        /// <summary>
        /// Reads the settings table into a new SETTING_RESTURANT and replaces
        /// DAL_GENERAL.setting_resturant with it. Only the first row is used, and an empty table
        /// makes Rows[0] throw.
        /// </summary>
        public static void Setting_Resturant_Get()
        {
            DataRow myrow = DAL.DAL_GENERAL.select(@"select * from setting_resturant").Rows[0];
            SETTING_RESTURANT setting = new SETTING_RESTURANT();
            // Convert.ToInt32 throws on DBNull, so every one of these numeric columns must be
            // non-null.
            setting.CURRENCY_ID = Convert.ToInt32(myrow["CURRENCY_ID"]);
            setting.DEPARTMENT_ID = Convert.ToInt32(myrow["DEPARTMENT_ID"]);
            setting.HEALTH_DEPARTMENT_ID = Convert.ToInt32(myrow["HEALTH_DEPARTMENT_ID"]);
            setting.HEALTH_ACCOUNT_ID = Convert.ToInt32(myrow["HEALTH_ACCOUNT_ID"]);
            setting.DEFAULT_CUSTOMER_ID = Convert.ToInt32(myrow["DEFAULT_CUSTOMER_ID"]);
            setting.DEFAULT_WAREHOUSE_ID = Convert.ToInt32(myrow["DEFAULT_WAREHOUSE_ID"]);
            setting.DEFAULT_HUMMER_ID = Convert.ToInt32(myrow["DEFAULT_HUMMER_ID"]);
            setting.CURRENCY_ID_BAK = Convert.ToInt32(myrow["CURRENCY_ID_BAK"]);
            setting.Default_Account_ID = Convert.ToInt32(myrow["DEFAULT_ACCOUNT_ID"]);
            setting.Extra_Account_ID = Convert.ToInt32(myrow["EXTRA_DEFAULT_ACCOUNT_ID"]);
            setting.Extra_Account_QTY = Convert.ToInt32(myrow["EXTRA_DEFAULT_QTY"]);
            setting.Fees_Account_ID = Convert.ToInt32(myrow["FEES_ACCOUNT_ID"]);

            // The direct cast needs a binary value; a NULL logo throws InvalidCastException.
            setting.Img_Logo = (Byte[])myrow["img_logo"];
            // The text columns go through Convert.ToString, so NULL in any of them does not throw.
            setting.Company_Name = Convert.ToString(myrow["COMPANY_NAME"]);
            setting.Company_Address = Convert.ToString(myrow["COMPANY_ADDRESS"]);
            setting.Company_Phone = Convert.ToString(myrow["COMPANY_PHONE"]);
            setting.Company_Favebook = Convert.ToString(myrow["COMPANY_FAVEBOOK"]);
            setting.Company_Logo_Edit = Convert.ToString(myrow["LOGO_TITLE_EDIT"]);
            // The global is replaced only after every field has been read, so a failure above
            // leaves the previous settings in place.
            DAL.DAL_GENERAL.setting_resturant = setting;




        }



    }
}
