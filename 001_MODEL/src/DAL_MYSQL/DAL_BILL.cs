/*
 * Reads and writes bill records and their item rows in MySQL through static methods that each
 * build their own SQL commands. BILL_ADD, BILL_UPDATE and BILL_DELETE each open a private
 * connection and transaction. They write the header and items, or for delete flag the header and
 * clear linked cash rows, then commit, and only after that log types MAR, AAT and POT.
 * BILL_CACH_MERG and BILL_MERG run inside a connection and transaction the caller owns, and also
 * post a journal entry from the bill's DEBITS_TABLE. Connection string, current user, shift and
 * settings all come from shared state in DAL.DAL_GENERAL.
 */
using MySql.Data.MySqlClient;
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlTypes;

namespace DAL_MYSQL
{
    /// <summary>
    /// Holds only static data-access methods; each reads its connection string and session values
    /// from DAL.DAL_GENERAL at call time, so that state must be set before any call.
    /// </summary>
    public class DAL_BILL
    {
        /// <summary>
        /// Has nothing to initialise; all members are static, so an instance carries no state.
        /// </summary>
        public DAL_BILL()
        {

        }

        /// <summary>
        /// Returns the highest BIL_No stored for form_id, or 0 when that form has no bills. For
        /// example, with bills numbered 3 and 7 under form 2 the result is 7. The connection is
        /// opened per call and closed in finally whether the query succeeds or throws, and errors
        /// go back to the caller.
        /// </summary>
        public static int Bill_New_NO(int form_id)
        {
            MySqlCommand cmd = new MySqlCommand();
            int BIL_No = 0;
            MySqlConnection con = new MySqlConnection();
            // The connection string is read from DAL_GENERAL on every call, so changing it there
            // redirects all later calls.
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // MAX over no matching rows yields NULL, which IFNULL maps to 0, so Convert.ToInt32
            // below never receives DBNull.
            cmd.CommandText = "select IFNULL(Max(BIL_No),0) From TBL_Bill where Form_id =" + form_id;
            try
            {
                con.Open();
                // Convert.ToInt32 converts from whichever numeric type the server returns for MAX,
                // where a direct (int) cast would require the value to arrive as exactly Int32.
                BIL_No = Convert.ToInt32(cmd.ExecuteScalar());
                return BIL_No;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                con.Close();
            }
        }
        /// <summary>
        /// Inserts a new bill header plus one item row per BASKET_TABLE row inside one transaction
        /// and returns the new Bil_id. Returns null without touching the database when
        /// DAL_GENERAL.Compiled_by_source_code is 0. Returns 0 when a MySqlException other than
        /// number 1451 occurs; 1451 is rethrown after rollback. Callers must tell null (nothing
        /// ran), 0 (failed and rolled back) and a positive id apart.
        /// </summary>
        public static int? BILL_ADD(MODEL.BILL bill)
        {
            // This check runs before any connection is opened, so a null result means no SQL was
            // sent at all.
            if (DAL.DAL_GENERAL.Compiled_by_source_code == 0)
            {
                return null;
            }
            else
            {


                // bill_id starts at 0 so the catch path can return 0 as the failure value.
                int bill_id = 0;
                MySqlConnection con = new MySqlConnection();

                con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                // The connection is opened outside the try, so a failure to connect propagates
                // straight to the caller and never reaches the rollback in the catch block.
                con.Open();
                // Header insert, item inserts and commit share this transaction, so a
                // MySqlException on any item also rolls back the header.
                MySqlTransaction transaction = con.BeginTransaction();
                try
                {
                    // Placeholders are bound by name in the AddWithValue calls below, so the order
                    // of those calls need not follow the column order.
                    string BILL_ADD_QUERY = "INSERT INTO tbl_bill(MEM_CUST_ID,MEM_EMP_ID,BIL_DESC,BIL_TYPE,BIL_TOTAL,BIL_DISCOUNT,BIL_BALANCE,BIL_DATE,BIL_PAYMENT_MOD,BIL_ENTERED_USER,MEM_SHIFT_ID,BIL_LAST_BALANCE,BIL_NO,Form_id,BIL_BON_NUM,BIL_DATE_WORK,BIL_BON_REF,BIL_BON_REF_DEBIT,BIL_SLE_REF,BIL_BON_REF_CACH,BIL_TOTAL_REALIZED,PAC_ID,BIL_ENTERED_USER_NAME,BIL_TAX_VALUE,BIL_TAX_PER,BIL_DISCOUNT_PER)" +
                                                    " VALUES(@BIL_MEM_CUST_ID,@BIL_MEM_EMP_ID,@BIL_DESC,@bil_type_ID,@BIL_TOTAL,@BIL_DISCOUNT,@BIL_BALANCE,@BIL_DATE,@BIL_PAYMENT_MOD,@BIL_ENTERED_USER,@BIL_SHIFT_ID,@BIL_LAST_BALANCE,@BIL_NO,@Form_id,@BIL_BON_NUM,@BIL_DATE_WORK,@BIL_BON_REF,@BIL_BON_REF_DEBIT,@BIL_BANK_REF_ID,@BIL_CACH_REF,@BIL_TOTAL_REALIZED,@BIL_PAC_ID,@BIL_ENTERED_USER_NAME,@BIL_TAX_VALUE,@BIL_TAX_PER,@BIL_DISCOUNT_PER)";

                    MySqlCommand cmd = new MySqlCommand(BILL_ADD_QUERY, con, transaction);
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@BIL_NO", bill.BIL_NUMBER);
                    cmd.Parameters.AddWithValue("@bil_payment_mod", bill.BIL_PAY_CACH_OR_BON);
                    cmd.Parameters.AddWithValue("@bil_type_ID", bill.BIL_TYPE);
                    cmd.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
                    cmd.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
                    cmd.Parameters.AddWithValue("@Form_id", bill.FORM_ID);
                    cmd.Parameters.AddWithValue("@BIL_PAC_ID", bill.BIL_PAC_ID);
                    cmd.Parameters.AddWithValue("@BIL_TOTAL", bill.BIL_TOTAL);
                    cmd.Parameters.AddWithValue("@BIL_DISCOUNT_PER", bill.BIL_DISCOUNT_PER);
                    cmd.Parameters.AddWithValue("@BIL_DISCOUNT", bill.BIL_DISCOUNT);
                    cmd.Parameters.AddWithValue("@BIL_BALANCE", bill.BIL_BALANCE);
                    cmd.Parameters.AddWithValue("@BIL_LAST_BALANCE", bill.BIL_LAST_BALANCE);
                    // Tax percent is rounded to two places before storing; Math.Round on a decimal
                    // rounds halves to even, so 14.567 becomes 14.57 and 14.565 becomes 14.56.
                    cmd.Parameters.AddWithValue("@BIL_TAX_PER", Math.Round(bill.BIL_TAX_PER, 2));
                    cmd.Parameters.AddWithValue("@BIL_TAX_VALUE", bill.BIL_TAX_VALUE);
                    cmd.Parameters.AddWithValue("@BIL_ENTERED_USER_NAME", bill.BIL_ENTERED_USER_NAME);
                    // A null employee or customer id is sent as DBNull.Value so the column stores
                    // SQL NULL.
                    if (bill.BIL_MEM_EMP_ID == null) cmd.Parameters.AddWithValue("@BIL_MEM_EMP_ID", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_MEM_EMP_ID", bill.BIL_MEM_EMP_ID);
                    if (bill.BIL_MEM_CUST_ID == null) cmd.Parameters.AddWithValue("@BIL_MEM_CUST_ID", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_MEM_CUST_ID", bill.BIL_MEM_CUST_ID);

                    // Bon references are written only when the bill carries a non-zero bon
                    // discount; otherwise BIL_BON_REF is stored as 0 and its debit reference as
                    // NULL, so a zero discount never keeps reference ids left in the model.
                    if (bill.BIL_BON_DISCOUNT != 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_BON_REF", bill.BIL_BON_REF);
                        cmd.Parameters.AddWithValue("@BIL_BON_REF_DEBIT", bill.BIL_BON_REF_DEBIT);
                        cmd.Parameters.AddWithValue("@BIL_SLE_REF", bill.BIL_SLE_REF);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_BON_REF", 0);
                        cmd.Parameters.AddWithValue("@BIL_BON_REF_DEBIT", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_SLE_REF", DBNull.Value);
                    }
                    if (bill.BIL_CHEQ_DISCOUNT != 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_CHEQUE_REF", bill.BIL_CHEQUE_REF);
                        cmd.Parameters.AddWithValue("@BIL_CHEQUE_REF_DEBIT", bill.BIL_CHEQUE_REF_DEBIT);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_ID", bill.BIL_BANK_REF_ID);

                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_CHEQUE_REF", 0);
                        cmd.Parameters.AddWithValue("@BIL_CHEQUE_REF_DEBIT", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_ID", DBNull.Value);


                    }
                    // With a zero cash discount the cash reference is sent as 0 and its debit
                    // values as NULL instead of the model's values.
                    if (bill.BIL_CACH_DISCOUNT != 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF", bill.BIL_CACH_REF);
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF_DEBIT", bill.BIL_CACH_REF_DEBIT);
                        cmd.Parameters.AddWithValue("@BIL_CACH_DEBIT", bill.BIL_ACC_CACH_REF_DEBIT);

                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF", 0);
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF_DEBIT", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_CACH_DEBIT", DBNull.Value);

                    }
                    int convertQ = bill.BIL_ACC_QUEUE_NUM;
                    if (convertQ == 0) cmd.Parameters.AddWithValue("@BIL_ACC_QUEUE_NUM", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_ACC_QUEUE_NUM", bill.BIL_ACC_QUEUE_NUM);
                    // BIL_EARNINGS is nullable; null stores NULL in BIL_TOTAL_REALIZED, which
                    // BILL_GET_BY_ID later reads back as a null BIL_EARNINGS and a zero
                    // BIL_PAYED_BALANCE.
                    if (bill.BIL_EARNINGS == null) cmd.Parameters.AddWithValue("@BIL_TOTAL_REALIZED", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_TOTAL_REALIZED", bill.BIL_EARNINGS);
                    cmd.Parameters.AddWithValue("@BIL_DATE_WORK", bill.BIL_DATE_WORK);
                    // BIL_BON_NUM is always stored as NULL here, whatever the model holds.
                    cmd.Parameters.AddWithValue("@BIL_BON_NUM", DBNull.Value);
                    if (bill.BIL_WARE_HOUSE_FROM == null)
                    {
                        cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_FROM", DBNull.Value);

                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_FROM", bill.BIL_WARE_HOUSE_FROM);
                    }
                    cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_TO", bill.BIL_WARE_HOUSE_TO);
                    cmd.Parameters.AddWithValue("@BIL_IS_USED_POINTS", bill.BIL_IS_USED_POINTS);
                    cmd.Parameters.AddWithValue("@BIL_USED_POINTS", bill.BIL_USED_POINTS);
                    // Shift and entering user come from the session values in DAL_GENERAL, not
                    // from the bill, so a new bill is stamped with the current shift and logged-in
                    // user; BILL_UPDATE instead takes both from the bill.
                    cmd.Parameters.AddWithValue("@bil_shift_id", DAL.DAL_GENERAL.current_shift_id);
                    cmd.Parameters.AddWithValue("@bil_entered_user", DAL.DAL_GENERAL.Entered_user.usr_id);

                    cmd.ExecuteNonQuery();
                    // LastInsertedId is the auto-increment key produced by the header insert; it
                    // is narrowed to int and becomes the Bil_id of every item row below.
                    bill_id = (int)cmd.LastInsertedId;


                    // One insert per basket row, each with a fresh command on the same connection
                    // and transaction; an empty basket still commits a header with no item rows.
                    foreach (DataRow r in bill.BASKET_TABLE.Rows)
                    {
                        string sql_str = "insert into tbl_bill_items(Bil_id,Mat_id,Mat_quantity,MAT_PRICE_SOLD,MAT_COST,MAT_PRICE_NORMAL,MAT_UNIT_NAME,UNT_ID,MAT_QUANTITY_REAL,MAT_CODE,MAT_NAME,UNT_RELATION,UNT_NAME,MAT_DESC,MAT_SERIAL)" +
                                        "Values(@bil_id, @mat_id, @Mat_quantity,@mat_price_sold,@MAT_COST,@mat_price_normal,@mat_unit_name,@unit_id,@MAT_QUANTITY_REAL,@MAT_CODE,@MAT_NAME,@UNT_RELATION,@UNT_NAME,@MAT_DESC,@MAT_SERIAL);";
                        MySqlCommand cmd2 = new MySqlCommand(sql_str, con, transaction);
                        cmd2.CommandType = CommandType.Text;
                        cmd2.Parameters.AddWithValue("@BIL_id", bill_id);
                        cmd2.Parameters.AddWithValue("@mat_id", r["Mat_id"]);
                        // Both Mat_quantity and MAT_QUANTITY_REAL are fed from the row's
                        // MAT_QUANTITY_REAL, so the two columns hold the same value for every item
                        // written here.
                        cmd2.Parameters.AddWithValue("@Mat_quantity", r["MAT_QUANTITY_REAL"]);
                        cmd2.Parameters.AddWithValue("@mat_price_sold", r["mat_price_sold"]);

                        cmd2.Parameters.AddWithValue("@MAT_COST", r["MAT_COST"]);
                        cmd2.Parameters.AddWithValue("@MAT_PRICE_NORMAL", r["MAT_PRICE_NORMAL"]);

                        cmd2.Parameters.AddWithValue("@mat_unit_name", r["MAT_UNIT_NAME"]);
                        cmd2.Parameters.AddWithValue("@unit_id", r["UNT_id"]);
                        cmd2.Parameters.AddWithValue("@mat_QUANTITY_REAL", r["MAT_QUANTITY_REAL"]);
                        cmd2.Parameters.AddWithValue("@MAT_CODE", r["MAT_CODE"]);
                        cmd2.Parameters.AddWithValue("@MAT_NAME", r["MAT_NAME"]);
                        cmd2.Parameters.AddWithValue("@UNT_RELATION", r["UNT_RELATION"]);
                        cmd2.Parameters.AddWithValue("@UNT_NAME", r["UNT_NAME"]);
                        cmd2.Parameters.AddWithValue("@MAT_DESC", r["MAT_DESC"]);
                        cmd2.Parameters.AddWithValue("@MAT_SERIAL", r["MAT_SERIAL"]);


                        cmd2.ExecuteNonQuery();

                    }

                    // Commit happens before logging, so the log entry is written outside the
                    // transaction and the bill stays committed whatever happens in the logging
                    // step.
                    transaction.Commit();

                    // Only the three bill types MAR, AAT and POT produce a log entry; each gets
                    // its own screen name from the chain below, and the operation name is the
                    // fixed text this method uses for creation.
                    if (bill.BIL_TYPE == "MAR" || bill.BIL_TYPE == "AAT" || bill.BIL_TYPE == "POT")
                    {
                        // Log_Record supplies the log object; only its screen, operation, notes,
                        // id and sender fields are set here before LOG_Save.
                        MODEL.LOGS lOGS = DAL.DAL_GENERAL.Log_Record();
                        if (bill.BIL_TYPE == "MAR") lOGS.LOG_SCREEN_NAME = "مقاصة";
                        else if (bill.BIL_TYPE == "AAT") lOGS.LOG_SCREEN_NAME = "تحويل";
                        else if (bill.BIL_TYPE == "POT") lOGS.LOG_SCREEN_NAME = "شحن كارت";
                        lOGS.LOG_OPERATION_NAME = "انشاء";
                        lOGS.LOG_NOTES = "";
                        // The log points at the new bill id so the entry can be traced back to the
                        // header row.
                        lOGS.LOG_OPERATION_ID = bill_id;
                        lOGS.LOG_USER_SEND = "بائع";
                        lOGS.LOG_Save();
                    }

                }
                catch (MySqlException ex)
                {
                    // Rollback undoes header and items together; afterwards only error 1451
                    // escapes to the caller, and every other MySqlException ends as a return value
                    // of 0.
                    transaction.Rollback();
                    bill_id = 0;
                    if (ex.Number == 1451) throw ex; else bill_id = 0;
                }
                finally
                {
                    con.Close();

                }
                return bill_id;
            }
        }

        /// <summary>
        /// Replaces a stored bill with the model's contents in one transaction. It first snapshots
        /// the current items into the edit log, then updates the header, clears the bill's cash
        /// rows and items, and re-inserts items from BASKET_TABLE under the same BIL_ID. Returns
        /// null when Compiled_by_source_code is 0 and true after commit. Returns false when a
        /// MySqlException other than 1451 is rolled back; 1451 is rethrown.
        /// </summary>
        public static bool? BILL_UPDATE(MODEL.BILL bill, string notes)
        {
            if (DAL.DAL_GENERAL.Compiled_by_source_code == 0)
            {
                return null;
            }
            else
            {


                // result stays false unless the commit below is reached.
                bool result = false;
                MySqlConnection con = new MySqlConnection();
                con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                con.Open();
                MySqlTransaction transaction = con.BeginTransaction();
                try
                {
                    // The edit-log row records the current session user and the supplied notes; it
                    // must be written first because its new id labels the item snapshot that
                    // follows.
                    string sql_bil_history_backup = "insert into bill_edit_log(BEL_ENTERED_USER,BEL_NOTES,BIL_ID)values(" + DAL.DAL_GENERAL.Entered_user.usr_id + ",@BEL_NOTES," + bill.BIL_ID + ");";


                    MySqlCommand cmd4 = new MySqlCommand(sql_bil_history_backup, con, transaction);
                    cmd4.CommandType = CommandType.Text;
                    // Null notes become an empty string in the edit log, while the activity log
                    // after commit receives notes unchanged.
                    cmd4.Parameters.AddWithValue("@BEL_NOTES", notes ?? "");
                    int effectedcount3 = cmd4.ExecuteNonQuery();
                    // This LastInsertedId is the bill_edit_log key, bound as @BA so every copied
                    // item row carries a BEL_ID pointing at this edit.
                    var bill_Item_insertID = cmd4.LastInsertedId;

                    // INSERT ... SELECT copies the bill's item rows as they stand before the
                    // update; it has to run before the item delete further down, otherwise the
                    // snapshot would be empty.
                    string insert_bil_items_backup_sql = "insert into bill_edit_log_items(MAT_ID,MAT_CODE,MAT_NAME,MAT_BARCODE,MAT_QUENTETY,MAT_AVERAGE_COST,MAT_UNIT_ID,MAT_UNIT,MAT_MULTI_CODE,MAT_SINGLE_VAT,MAT_SINGLE_AVERAGE_COST,MAT_TOTAL,MAT_TOTAL_VAT,MAT_TOTAL_AVERAGE_COST,DIS_PRICE_UNIT,DIS_PRICE,INC_PRICE_UNIT,INC_PRICE,ACC_REPLACEMENT,OLD_TOTAL,MAT_TOTAL_ORG,AMOUNT,CUR_ID,CUR_FACTOR,CUR_CODE,BEL_ID,BIL_ITEM_ID) select MAT_ID,MAT_CODE,MAT_NAME,MAT_BARCODE,MAT_QUENTETY,MAT_AVERAGE_COST,MAT_UNIT_ID,MAT_UNIT,MAT_MULTI_CODE,MAT_SINGLE_VAT,MAT_SINGLE_AVERAGE_COST,MAT_TOTAL,MAT_TOTAL_VAT,MAT_TOTAL_AVERAGE_COST,DIS_PRICE_UNIT,DIS_PRICE,INC_PRICE_UNIT,INC_PRICE,ACC_REPLACEMENT,OLD_TOTAL,MAT_TOTAL_ORG,AMOUNT,CUR_ID,CUR_FACTOR,CUR_CODE,@BA,BIL_ITEM_ID from tbl_bill_items where Bil_id = " + bill.BIL_ID + ";";


                    MySqlCommand cmd5 = new MySqlCommand(insert_bil_items_backup_sql, con, transaction);
                    cmd5.Parameters.AddWithValue("@BA", bill_Item_insertID);

                    cmd5.CommandType = CommandType.Text;
                    int effectedcount4 = cmd5.ExecuteNonQuery();
                    // Every listed header column is overwritten, including the reference columns,
                    // so values the model leaves at their defaults replace what was stored.
                    string update_bill = "UPDATE tbl_bill SET MEM_CUST_ID=@BIL_MEM_CUST_ID,MEM_EMP_ID=@BIL_MEM_EMP_ID,BIL_DESC=@BIL_DESC," +
                             "BIL_TYPE=@bil_type_ID,BIL_TOTAL=@BIL_TOTAL,BIL_DISCOUNT=@BIL_DISCOUNT,BIL_BALANCE=@BIL_BALANCE,BIL_DATE=@BIL_DATE," +
                             "BIL_PAYMENT_MOD=@BIL_PAYMENT_MOD,BIL_ENTERED_USER=@BIL_ENTERED_USER," +
                             "MEM_SHIFT_ID = @BIL_SHIFT_ID,BIL_LAST_BALANCE=@BIL_LAST_BALANCE,BIL_NO=@BIL_NO," +
                             "Form_id=@Form_id,BIL_BON_NUM=@BIL_BON_NUM,BIL_DATE_WORK=@BIL_DATE_WORK," +
                             "BIL_BON_REF=@BIL_ADD_REF_ID,BIL_BON_REF_DEBIT=@BIL_ADD_REF_ID_DEBIT," +
                             "BIL_SLE_REF=@BIL_SLE_REF,BIL_BON_REF_CACH=@BIL_CACH_REF_ID,BIL_BON_CACH_DEBIT=@BIL_CACH_DEBIT," +
                             "BIL_CHEQUE_REF=@BIL_BANK_REF_ID,BIL_CHEQUE_REF_DEBIT=@BIL_BANK_REF_DEBIT,BIL_CACH_REF=@BIL_CACH_REF_ID,BIL_CACH_REF_DEBIT=@BIL_CACH_REF_DEBIT,BIL_TOTAL_REALIZED=@BIL_TOTAL_REALIZED,BIL_TAX_VALUE=@BIL_TAX_VALUE,BIL_TAX_PER=@BIL_TAX_PER,BIL_DISCOUNT_PER=@BIL_DISCOUNT_PER WHERE Bil_id=" + bill.BIL_ID + ";";


                    MySqlCommand cmd = new MySqlCommand(update_bill, con, transaction);

                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@BIL_NO", bill.BIL_NUMBER);
                    cmd.Parameters.AddWithValue("@bil_payment_mod", bill.BIL_PAY_CACH_OR_BON);
                    cmd.Parameters.AddWithValue("@bil_type_ID", bill.BIL_TYPE);
                    cmd.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
                    cmd.Parameters.AddWithValue("@BIL_TOTAL", bill.BIL_TOTAL);
                    cmd.Parameters.AddWithValue("@BIL_DISCOUNT_PER", bill.BIL_DISCOUNT_PER);
                    cmd.Parameters.AddWithValue("@BIL_DISCOUNT", bill.BIL_DISCOUNT);
                    cmd.Parameters.AddWithValue("@BIL_BALANCE", bill.BIL_BALANCE);
                    cmd.Parameters.AddWithValue("@BIL_LAST_BALANCE", bill.BIL_LAST_BALANCE);
                    // Same two-place rounding as BILL_ADD, so saving an unchanged bill again
                    // leaves the stored tax percent as it was.
                    cmd.Parameters.AddWithValue("@BIL_TAX_PER", Math.Round(bill.BIL_TAX_PER, 2));
                    cmd.Parameters.AddWithValue("@BIL_TAX_VALUE", bill.BIL_TAX_VALUE);
                    cmd.Parameters.AddWithValue("@BIL_NOTES", bill.BIL_ENTERED_USER_NAME);
                    if (bill.BIL_MEM_EMP_ID == null) cmd.Parameters.AddWithValue("@BIL_MEM_EMP_ID", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_MEM_EMP_ID", bill.BIL_MEM_EMP_ID);
                    if (bill.BIL_MEM_CUST_ID == null) cmd.Parameters.AddWithValue("@BIL_MEM_CUST_ID", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_MEM_CUST_ID", bill.BIL_MEM_CUST_ID);
                    cmd.Parameters.AddWithValue("@Form_id", bill.FORM_ID);
                    // As in BILL_ADD, a zero bon discount stores 0 for the bon reference and NULL
                    // for its debit reference, clearing whatever reference the row had before.
                    if (bill.BIL_BON_DISCOUNT != 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_ADD_REF_ID", bill.BIL_BON_REF);
                        cmd.Parameters.AddWithValue("@BIL_ADD_REF_ID_DEBIT", bill.BIL_BON_REF_DEBIT);
                        cmd.Parameters.AddWithValue("@BIL_SLE_REF", bill.BIL_SLE_REF);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_ADD_REF_ID", 0);
                        cmd.Parameters.AddWithValue("@BIL_ADD_REF_ID_DEBIT", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_SLE_REF", DBNull.Value);
                    }
                    // A zero cheque discount clears the stored cheque reference to 0 and its debit
                    // reference to NULL.
                    if (bill.BIL_CHEQ_DISCOUNT != 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_ID", bill.BIL_CHEQUE_REF);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_DEBIT", bill.BIL_CHEQUE_REF_DEBIT);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_CUR_ID", bill.BIL_CHEQUE_REF_CUR_ID);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_CUR_FACTOR", bill.BIL_CHEQUE_REF_CUR_FACTOR);



                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_ID", 0);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_DEBIT", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_CUR_ID", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_BANK_REF_CUR_FACTOR", DBNull.Value);


                    }
                    // The cash reference id feeds two columns, BIL_BON_REF_CACH and BIL_CACH_REF,
                    // so both change together; a zero cash discount sets both to 0 and the cash
                    // debit columns to NULL.
                    if (bill.BIL_CACH_DISCOUNT != 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF_ID", bill.BIL_CACH_REF);
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF_DEBIT", bill.BIL_CACH_REF_DEBIT);
                        cmd.Parameters.AddWithValue("@BIL_CACH_DEBIT", bill.BIL_ACC_CACH_REF_DEBIT);

                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF_ID", 0);
                        cmd.Parameters.AddWithValue("@BIL_CACH_REF_DEBIT", DBNull.Value);
                        cmd.Parameters.AddWithValue("@BIL_CACH_DEBIT", DBNull.Value);

                    }
                    if (bill.BIL_EARNINGS == null) cmd.Parameters.AddWithValue("@BIL_TOTAL_REALIZED", DBNull.Value); else cmd.Parameters.AddWithValue("@BIL_TOTAL_REALIZED", bill.BIL_EARNINGS);

                    cmd.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
                    cmd.Parameters.AddWithValue("@BIL_DATE_WORK", bill.BIL_DATE_WORK);
                    cmd.Parameters.AddWithValue("@BIL_BON_NUM", DBNull.Value);
                    if (bill.BIL_WARE_HOUSE_FROM == null)
                    {
                        cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_FROM", DBNull.Value);

                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_FROM", bill.BIL_WARE_HOUSE_FROM);
                    }
                    cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_TO", bill.BIL_WARE_HOUSE_TO);
                    cmd.Parameters.AddWithValue("@BIL_IS_USED_POINTS", bill.BIL_IS_USED_POINTS);
                    cmd.Parameters.AddWithValue("@BIL_USED_POINTS", bill.BIL_USED_POINTS);
                    // Unlike BILL_ADD, shift and entering user come from the bill, so the header
                    // keeps the values it was created with rather than the current session's.
                    cmd.Parameters.AddWithValue("@BIL_SHIFT_ID", bill.BIL_SHIFT_ID);
                    cmd.Parameters.AddWithValue("@BIL_ENTERED_USER", bill.BIL_ENTERED_USER);
                    cmd.Parameters.AddWithValue("@BIL_PAC_ID", bill.BIL_PAC_ID);
                    cmd.Parameters.AddWithValue("@BIL_COMPLETE_STATUES_ID", bill.BIL_COMPLETE_STATUES_ID);





                    int effectedcount = cmd.ExecuteNonQuery();


                    // delete bill cach record
                    string sql_delete2 = "Delete from tbl_bill_cach WHERE BIL_ID =" + bill.BIL_ID + ";";
                    // For MAR, AAT and POT the cash rows live in tbl_cach, for every other type in
                    // tbl_bill_cach; only the one matching table is cleared.
                    if (bill.BIL_TYPE == "MAR" || bill.BIL_TYPE == "AAT" || bill.BIL_TYPE == "POT") sql_delete2 = "Delete from tbl_cach WHERE BIL_ID =" + bill.BIL_ID + ";";

                    MySqlCommand cmd3 = new MySqlCommand(sql_delete2, con, transaction);
                    cmd3.CommandType = CommandType.Text;
                    cmd3.ExecuteNonQuery();

                    // All items are deleted and then recreated from the basket, so item ids change
                    // on every update and an empty basket leaves the bill with no items.
                    string sql_delete = "Delete from tbl_bill_items WHERE Bil_id =" + bill.BIL_ID + ";";
                    cmd = new MySqlCommand(sql_delete, con, transaction);
                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();
                    foreach (DataRow r in bill.BASKET_TABLE.Rows)
                    {
                        string sql_str = "insert into tbl_bill_items(Bil_id,Mat_id,Mat_quantity,MAT_PRICE_SOLD,MAT_COST,MAT_PRICE_NORMAL,MAT_UNIT_NAME,UNT_ID,MAT_QUANTITY_REAL,MAT_CODE,MAT_NAME,UNT_RELATION,UNT_NAME,MAT_DESC,MAT_SERIAL)" +
                                        "Values(@bil_id, @mat_id, @Mat_quantity,@mat_price_sold,@MAT_COST,@mat_price_normal,@mat_unit_name,@unit_id,@MAT_QUANTITY_REAL,@MAT_CODE,@MAT_NAME,@UNT_RELATION,@UNT_NAME,@MAT_DESC,@MAT_SERIAL);";
                        MySqlCommand cmd2 = new MySqlCommand(sql_str, con, transaction);
                        cmd2.CommandType = CommandType.Text;


                        // Recreated rows take the existing bill.BIL_ID rather than a new key,
                        // which keeps them attached to the updated header.
                        cmd2.Parameters.AddWithValue("@BIL_id", bill.BIL_ID);
                        cmd2.Parameters.AddWithValue("@mat_id", r["Mat_id"]);
                        cmd2.Parameters.AddWithValue("@Mat_quantity", r["MAT_QUANTITY_REAL"]);
                        cmd2.Parameters.AddWithValue("@mat_price_sold", r["mat_price_sold"]);

                        cmd2.Parameters.AddWithValue("@MAT_COST", r["MAT_COST"]);
                        cmd2.Parameters.AddWithValue("@MAT_PRICE_NORMAL", r["MAT_PRICE_NORMAL"]);

                        cmd2.Parameters.AddWithValue("@mat_unit_name", r["MAT_UNIT_NAME"]);
                        cmd2.Parameters.AddWithValue("@unit_id", r["UNT_id"]);
                        cmd2.Parameters.AddWithValue("@mat_QUANTITY_REAL", r["MAT_QUANTITY_REAL"]);
                        cmd2.Parameters.AddWithValue("@MAT_CODE", r["MAT_CODE"]);
                        cmd2.Parameters.AddWithValue("@MAT_NAME", r["MAT_NAME"]);
                        cmd2.Parameters.AddWithValue("@UNT_RELATION", r["UNT_RELATION"]);
                        cmd2.Parameters.AddWithValue("@UNT_NAME", r["UNT_NAME"]);
                        cmd2.Parameters.AddWithValue("@MAT_DESC", r["MAT_DESC"]);
                        cmd2.Parameters.AddWithValue("@MAT_SERIAL", r["MAT_SERIAL"]);
                        cmd2.ExecuteNonQuery();
                    }

                    // result is set only after commit, so true always means the update was
                    // committed.
                    transaction.Commit();
                    result = true;

                    if (bill.BIL_TYPE == "MAR" || bill.BIL_TYPE == "AAT" || bill.BIL_TYPE == "POT")
                    {
                        MODEL.LOGS lOGS = DAL.DAL_GENERAL.Log_Record();
                        if (bill.BIL_TYPE == "MAR") lOGS.LOG_SCREEN_NAME = "مقاصة";
                        else if (bill.BIL_TYPE == "AAT") lOGS.LOG_SCREEN_NAME = "تحويل";
                        else if (bill.BIL_TYPE == "POT") lOGS.LOG_SCREEN_NAME = "شحن كارت";
                        lOGS.LOG_OPERATION_NAME = "تعديل";
                        // The log carries the edit notes and the bill's own id, with the
                        // operation-name text this method uses for edits.
                        lOGS.LOG_NOTES = notes;
                        lOGS.LOG_OPERATION_ID = bill.BIL_ID;
                        lOGS.LOG_USER_SEND = "بائع";
                        lOGS.LOG_Save();
                    }




                }
                catch (MySqlException ex)
                {
                    transaction.Rollback();
                    result = false;
                    // As in BILL_ADD, only 1451 is rethrown; any other MySqlException leaves
                    // result false.
                    if (ex.Number == 1451) throw ex;

                }
                finally
                {
                    con.Close();

                }
                return result;
            }
        }

        /// <summary>
        /// Soft-deletes a bill: snapshots its items into the edit log as BILL_UPDATE does, sets
        /// BIL_IS_DELETED to 1 while keeping header and item rows, and removes rows linked by
        /// BIL_ID from the cash and cost tables. Returns null when Compiled_by_source_code is 0,
        /// true after commit, and false after rollback on any MySqlException; unlike add and
        /// update, error 1451 is not rethrown.
        /// </summary>
        public static bool? BILL_DELETE(MODEL.BILL bill, string notes)
        {
            if (DAL.DAL_GENERAL.Compiled_by_source_code == 0)
            {
                return null;
            }
            else
            {


                bool return_result = false;
                MySqlConnection con = new MySqlConnection();
                con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                con.Open();
                MySqlTransaction transaction = con.BeginTransaction();
                try
                {
                    // History entry and item snapshot are written in the same transaction as the
                    // delete, so a rolled-back delete leaves no edit-log row either.
                    string sql_bil_history_backup = "insert into bill_edit_log(BEL_ENTERED_USER,BEL_NOTES,BIL_ID)values(" +
                        DAL.DAL_GENERAL.Entered_user.usr_id + ",@BEL_NOTES," + bill.BIL_ID + ");";


                    MySqlCommand cmd4 = new MySqlCommand(sql_bil_history_backup, con, transaction);
                    cmd4.CommandType = CommandType.Text;
                    cmd4.Parameters.AddWithValue("@BEL_NOTES", notes ?? "");
                    int effectedcount3 = cmd4.ExecuteNonQuery();
                    var bill_Item_insertID = cmd4.LastInsertedId;

                    string insert_bil_items_backup_sql = "insert into bill_edit_log_items(MAT_ID,MAT_CODE,MAT_NAME,MAT_BARCODE,MAT_QUENTETY,MAT_AVERAGE_COST,MAT_UNIT_ID,MAT_UNIT,MAT_MULTI_CODE,MAT_SINGLE_VAT,MAT_SINGLE_AVERAGE_COST,MAT_TOTAL,MAT_TOTAL_VAT,MAT_TOTAL_AVERAGE_COST,DIS_PRICE_UNIT,DIS_PRICE,INC_PRICE_UNIT,INC_PRICE,ACC_REPLACEMENT,OLD_TOTAL,MAT_TOTAL_ORG,AMOUNT,CUR_ID,CUR_FACTOR,CUR_CODE,BEL_ID,BIL_ITEM_ID) select MAT_ID,MAT_CODE,MAT_NAME,MAT_BARCODE,MAT_QUENTETY,MAT_AVERAGE_COST,MAT_UNIT_ID,MAT_UNIT,MAT_MULTI_CODE,MAT_SINGLE_VAT,MAT_SINGLE_AVERAGE_COST,MAT_TOTAL,MAT_TOTAL_VAT,MAT_TOTAL_AVERAGE_COST,DIS_PRICE_UNIT,DIS_PRICE,INC_PRICE_UNIT,INC_PRICE,ACC_REPLACEMENT,OLD_TOTAL,MAT_TOTAL_ORG,AMOUNT,CUR_ID,CUR_FACTOR,CUR_CODE,@BA,BIL_ITEM_ID from tbl_bill_items where Bil_id = " + bill.BIL_ID + ";";


                    MySqlCommand cmd5 = new MySqlCommand(insert_bil_items_backup_sql, con, transaction);
                    cmd5.Parameters.AddWithValue("@BA", bill_Item_insertID);

                    cmd5.CommandType = CommandType.Text;

                    int effectedcount4 = cmd5.ExecuteNonQuery();





                    // Only the flag changes; BILLS_BETWEEN_DATE_GET filters on BIL_IS_DELETED=0,
                    // so the bill drops out of that list while BILL_GET_BY_ID can still load it.
                    string delete_bill = "UPDATE tbl_bill SET BIL_IS_DELETED = 1 WHERE Bil_id=" + bill.BIL_ID + ";";


                    MySqlCommand cmd = new MySqlCommand(delete_bill, con, transaction);

                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();


                    // delete bill cach record
                    string sql_delete2 = "Delete from tbl_bill_cach WHERE BIL_ID =" + bill.BIL_ID + ";";
                    // Same table choice as BILL_UPDATE: tbl_cach for MAR, AAT and POT,
                    // tbl_bill_cach for every other type.
                    if (bill.BIL_TYPE == "MAR" || bill.BIL_TYPE == "AAT" || bill.BIL_TYPE == "POT") sql_delete2 = "Delete from tbl_cach WHERE BIL_ID =" + bill.BIL_ID + ";";

                    MySqlCommand cmd3 = new MySqlCommand(sql_delete2, con, transaction);
                    cmd3.CommandType = CommandType.Text;
                    cmd3.ExecuteNonQuery();


                    // delete income service cost
                    string sql_delete3 = "Delete from tbl_income_outout_cost WHERE BIL_ID =" + bill.BIL_ID + ";";


                    // Service cost rows in tbl_income_outout_cost tied to this bill are removed
                    // inside the same transaction.
                    MySqlCommand cmd4b = new MySqlCommand(sql_delete3, con, transaction);
                    cmd4b.CommandType = CommandType.Text;
                    cmd4b.ExecuteNonQuery();


                    string sql_delete4 = "Delete from bill_cach WHERE BIL_ID =" + bill.BIL_ID + ";";


                    // This bill_cach delete runs for every bill type, in addition to the
                    // type-dependent cash delete above.
                    MySqlCommand cmd5b = new MySqlCommand(sql_delete4, con, transaction);
                    cmd5b.CommandType = CommandType.Text;
                    cmd5b.ExecuteNonQuery();


                    transaction.Commit();
                    return_result = true;


                    if (bill.BIL_TYPE == "MAR" || bill.BIL_TYPE == "AAT" || bill.BIL_TYPE == "POT")
                    {
                        MODEL.LOGS lOGS = DAL.DAL_GENERAL.Log_Record();
                        if (bill.BIL_TYPE == "MAR") lOGS.LOG_SCREEN_NAME = "مقاصة";
                        else if (bill.BIL_TYPE == "AAT") lOGS.LOG_SCREEN_NAME = "تحويل";
                        else if (bill.BIL_TYPE == "POT") lOGS.LOG_SCREEN_NAME = "شحن كارت";
                        // The log keeps the delete notes and the bill id; LOG_USER_SEND is not set
                        // here, so it keeps whatever Log_Record returned.
                        lOGS.LOG_OPERATION_NAME = "حذف";
                        lOGS.LOG_NOTES = notes;
                        lOGS.LOG_OPERATION_ID = bill.BIL_ID;

                        lOGS.LOG_Save();
                    }
                }
                catch (MySqlException)
                {
                    // Any MySqlException rolls back and returns false at once; the finally block
                    // still runs after this return.
                    transaction.Rollback();
                    con.Close();
                    return false;

                }
                finally { con.Close(); }
                return return_result;
            }
        }

        /// <summary>
        /// Builds a MODEL.BILL from the tbl_bill row with the given id, then attaches its item
        /// rows, a barcode per item and a serial-number text per item. When no header row exists
        /// BIL_ID and BIL_NUMBER are reset to 0, yet the item queries still run for the requested
        /// id, so callers should test BIL_ID before trusting the rest. MySqlExceptions are
        /// rethrown, and the connection is closed in finally.
        /// </summary>
        public static MODEL.BILL BILL_GET_BY_ID(int BIL_ID)
        {
            DataTable DT = new DataTable();
            MySqlConnection Conn = new MySqlConnection();
            MODEL.BILL b = new MODEL.BILL();

            // BIL_ID is set to the requested id up front and is replaced only by the stored value,
            // or by 0 when no row is found.
            b.BIL_ID = BIL_ID;
            Conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string SQL_STR_SELECT = "Select * from tbl_bill where Bil_id =" + BIL_ID;
            try
            {
                Conn.Open();
                MySqlDataAdapter ADRA_BILL = new MySqlDataAdapter(SQL_STR_SELECT, Conn);
                // Fill uses the already-open Conn and leaves it open; the finally block closes it.
                ADRA_BILL.Fill(DT);

                if (DT.Rows.Count > 0)
                {


                    // Convert.ToInt32 requires BIL_COMPLETE_STATUES_ID to be non-NULL; converting
                    // DBNull throws InvalidCastException, which escapes because the catch handles
                    // only MySqlException.
                    b.BIL_COMPLETE_STATUES_ID = Convert.ToInt32(DT.Rows[0]["BIL_COMPLETE_STATUES_ID"]);
                    b.BIL_ID = Convert.ToInt32(DT.Rows[0]["BIL_ID"]);
                    b.BIL_DATE = Convert.ToDateTime(DT.Rows[0]["BIL_DATE"]);
                    b.BIL_NUMBER = Convert.ToInt32(DT.Rows[0]["BIL_NO"]);
                    b.BIL_TYPE = DT.Rows[0]["BIL_TYPE"].ToString();
                    b.BIL_TOTAL = Convert.ToDecimal(DT.Rows[0]["BIL_TOTAL"]);
                    b.BIL_LAST_BALANCE = Convert.ToDecimal(DT.Rows[0]["BIL_LAST_BALANCE"]);
                    b.BIL_BALANCE = Convert.ToDecimal(DT.Rows[0]["BIL_BALANCE"]);
                    b.BIL_DISCOUNT = Convert.ToDecimal(DT.Rows[0]["BIL_DISCOUNT"]);
                    b.BIL_DISCOUNT_PER = Convert.ToDecimal(DT.Rows[0]["BIL_DISCOUNT_PER"]);
                    // BIL_TOTAL_REALIZED feeds two fields: BIL_EARNINGS stays null when the column
                    // is NULL while BIL_PAYED_BALANCE below becomes 0; a stored 250.00 sets both
                    // to 250.00.
                    if (DT.Rows[0]["BIL_TOTAL_REALIZED"] != DBNull.Value) b.BIL_EARNINGS = Convert.ToDecimal(DT.Rows[0]["BIL_TOTAL_REALIZED"]);
                    b.BIL_DATE_WORK = Convert.ToDateTime(DT.Rows[0]["BIL_DATE_WORK"]);
                    b.BIL_PAYTYPE = Convert.ToDecimal(DT.Rows[0]["BIL_PAYTYPE"]);

                    b.BIL_ENTERED_USER = Convert.ToInt32(DT.Rows[0]["bil_entered_user"]);
                    b.BIL_ENTERED_USER_NAME = DT.Rows[0]["BIL_ENTERED_USER_NAME"].ToString();

                    if (DT.Rows[0]["MEM_SHIFT_ID"] != DBNull.Value) b.BIL_SHIFT_ID = Convert.ToInt32(DT.Rows[0]["MEM_SHIFT_ID"]);
                    if (DT.Rows[0]["MEM_EMP_ID"] != DBNull.Value) b.BIL_MEM_EMP_ID = Convert.ToInt32(DT.Rows[0]["MEM_EMP_ID"]);
                    if (DT.Rows[0]["MEM_CUST_ID"] != DBNull.Value) b.BIL_MEM_CUST_ID = Convert.ToInt32(DT.Rows[0]["MEM_CUST_ID"]);
                    // Direct (decimal) and (int) casts unbox the column value and require its CLR
                    // type to match exactly; a value delivered as another numeric type throws,
                    // where the Convert calls above would convert it.
                    if (DT.Rows[0]["BIL_TAX_VALUE"] != DBNull.Value) b.BIL_TAX_VALUE = (decimal)DT.Rows[0]["BIL_TAX_VALUE"];
                    if (DT.Rows[0]["BIL_TAX_PER"] != DBNull.Value) b.BIL_TAX_PER = (decimal)DT.Rows[0]["BIL_TAX_PER"];
                    b.BIL_PAC_ID = DT.Rows[0]["PAC_ID"].ToString();
                    // The timestamp goes through ToString and then Convert.ToDateTime, so the text
                    // must parse under the current culture; a NULL column yields an empty string,
                    // which does not parse.
                    b.BIL_COMPLETE_STATUES_IDDateTime_update = Convert.ToDateTime(DT.Rows[0]["BIL_COMPLETE_STATUES_IDDateTime_update"].ToString());

                    b.BIL_PAY_CACH_OR_BON = Convert.ToInt32(DT.Rows[0]["bil_payment_mod"]);
                    b.FORM_ID = Convert.ToInt32(DT.Rows[0]["Form_id"]);
                    b.BIL_DESC = DT.Rows[0]["BIL_DESC"].ToString();




                    if (DT.Rows[0]["BIL_TOTAL_REALIZED"] == DBNull.Value) b.BIL_PAYED_BALANCE = 0; else b.BIL_PAYED_BALANCE = Convert.ToDecimal(DT.Rows[0]["BIL_TOTAL_REALIZED"]);


                    // Discount and reference fields default to 0 when the column is NULL, so a
                    // missing reference reads the same as the 0 that BILL_ADD and BILL_UPDATE
                    // store for a zero discount.
                    if (DT.Rows[0]["BIL_BON_DISCOUNT"] != DBNull.Value) b.BIL_BON_DISCOUNT = (decimal)DT.Rows[0]["BIL_BON_DISCOUNT"]; else b.BIL_BON_DISCOUNT = 0m;
                    if (DT.Rows[0]["BIL_BON_REF"] != DBNull.Value) b.BIL_BON_REF = (int)DT.Rows[0]["BIL_BON_REF"]; else b.BIL_BON_REF = 0;
                    if (DT.Rows[0]["BIL_BON_REF_DEBIT"] != DBNull.Value) b.BIL_BON_REF_DEBIT = (int)DT.Rows[0]["BIL_BON_REF_DEBIT"]; else b.BIL_BON_REF_DEBIT = 0;

                    if (DT.Rows[0]["BIL_BANK_DISCOUNT"] != DBNull.Value) b.BIL_BANK_DISCOUNT = (decimal)DT.Rows[0]["BIL_BANK_DISCOUNT"]; else b.BIL_BANK_DISCOUNT = 0m;
                    if (DT.Rows[0]["BIL_CHEQUE_REF"] != DBNull.Value) b.BIL_CHEQUE_REF = (int)DT.Rows[0]["BIL_CHEQUE_REF"]; else b.BIL_CHEQUE_REF = 0;
                    if (DT.Rows[0]["BIL_CHEQUE_REF_DEBIT"] != DBNull.Value) b.BIL_CHEQUE_REF_DEBIT = (int)DT.Rows[0]["BIL_CHEQUE_REF_DEBIT"]; else b.BIL_CHEQUE_REF_DEBIT = 0;
                    if (DT.Rows[0]["BIL_CHEQUE_REF_CUR_ID"] != DBNull.Value) b.BIL_CHEQUE_REF_CUR_ID = (int)DT.Rows[0]["BIL_CHEQUE_REF_CUR_ID"]; else b.BIL_CHEQUE_REF_CUR_ID = 0;


                    if (DT.Rows[0]["BIL_CACH_DISCOUNT"] != DBNull.Value) b.BIL_CACH_DISCOUNT = (decimal)DT.Rows[0]["BIL_CACH_DISCOUNT"]; else b.BIL_CACH_DISCOUNT = 0m;
                    if (DT.Rows[0]["BIL_CACH_REF"] != DBNull.Value) b.BIL_CACH_REF = (int)DT.Rows[0]["BIL_CACH_REF"]; else b.BIL_CACH_REF = 0;
                    if (DT.Rows[0]["BIL_CACH_REF_DEBIT"] != DBNull.Value) b.BIL_CACH_REF_DEBIT = (int)DT.Rows[0]["BIL_CACH_REF_DEBIT"]; else b.BIL_CACH_REF_DEBIT = 0;


                    if (DT.Rows[0]["BIL_ADD_SLE_DISCOUNT"] != DBNull.Value) b.BIL_ADD_SLE_DISCOUNT = (decimal)DT.Rows[0]["BIL_ADD_SLE_DISCOUNT"]; else b.BIL_ADD_SLE_DISCOUNT = decimal.Zero;
                    if (DT.Rows[0]["BIL_SLE_REF"] != DBNull.Value) b.BIL_SLE_REF = (int)DT.Rows[0]["BIL_SLE_REF"]; else b.BIL_SLE_REF = 0;
                    if (DT.Rows[0]["BIL_SLE_REF_DEBIT"] != DBNull.Value) b.BIL_SLE_REF_DEBIT = (int)DT.Rows[0]["BIL_SLE_REF_DEBIT"]; else b.BIL_SLE_REF_DEBIT = 0;

                }
                else
                {
                    b.BIL_ID = 0;
                    b.BIL_NUMBER = 0;
                }

                // Service items (flag -1) are ordered by when they were added and non-service
                // items (flag 0) by material code; the second query only supplies barcodes below.
                string slect = "select * from tbl_bill_items where Bil_id =" + BIL_ID + " and BIL_ITEM_IS_SERVICE =-1 Order by BIL_ITEM_ID";// 'ترتيب المواد حسب اضافة العناصر
                string basket_select_2 = "select * from tbl_bill_items where Bil_id =" + BIL_ID + " and BIL_ITEM_IS_SERVICE =0 Order By MAT_CODE";

                if (DAL.DAL_GENERAL.current_settings.material_name_type == 0) slect = "select * from tbl_bill_items where Bil_id =" + BIL_ID;
                // material_name_type 1 reads both item sets from the normal-mode view and any
                // other value uses the general-mode view; these assignments decide which SQL
                // actually runs.
                if (DAL.DAL_GENERAL.current_settings.material_name_type == 1)
                {
                    slect = "select * from view_bill_item_normal_mode where Bil_id =" + BIL_ID + " and MAT_IS_SERVICE =-1  Order By MAT_INSERT_DATE_TIME";
                    basket_select_2 = "select * from view_bill_item_normal_mode where Bil_id =" + BIL_ID + " and MAT_IS_SERVICE =0 Order By MAT_CODE";
                }
                else
                {
                    slect = "select* from view_bill_item_general_mode where Bil_id = " + BIL_ID + " and MAT_IS_SERVICE =-1 Order By MAT_INSERT_DATE_TIME";
                    basket_select_2 = "select* from view_bill_item_general_mode where Bil_id = " + BIL_ID + " and MAT_IS_SERVICE =0 Order By MAT_CODE";
                }


                // The basket holds the service-item rows of the chosen view; non-service rows are
                // not added to it.
                b.BASKET_TABLE = DAL.DAL_GENERAL.select(slect);

                // get bill material by barocde

                DataTable BARCODE_DT = DAL.DAL_GENERAL.select(basket_select_2);
                // Each basket row copies the barcode of the first non-service row with the same
                // MAT_ID, or "-" when none exists; a basket MAT_ID 12 with no matching non-service
                // row gets "-".
                foreach (DataRow R in b.BASKET_TABLE.Rows)
                {

                    DataRow[] R2 = BARCODE_DT.Select("MAT_ID=" + R["MAT_ID"]);
                    if (R2.Length > 0) R["MAT_BARCODE"] = R2[0]["MAT_BARCODE"]; else R["MAT_BARCODE"] = "-";

                }


                // ============  add service note in matrial ===================

                string display_member_for_serial = "MAT_DESC";
                // The grouped serial text is aliased to display_member_for_serial, which is
                // MAT_DESC unless DISPLAY_MEMBER_SERIAL itself is MAT_DESC, in which case
                // DISPLAY_MEMBER_SERIAL2 is used.
                if (DAL.DAL_GENERAL.DISPLAY_MEMBER_SERIAL == "MAT_DESC") display_member_for_serial = DAL.DAL_GENERAL.DISPLAY_MEMBER_SERIAL2;

                // GROUP_CONCAT joins all serial numbers of one item with '-', so serials S1, S2
                // and S3 become "S1-S2-S3".
                string Group_string_serial = display_member_for_serial + ", (  GROUP_CONCAT(BIL_SERIAL_NO SEPARATOR '-')) as " + display_member_for_serial;

                // Check_Use_Per_Computer chooses which serial table is read; BILL_CACH_MERG always
                // writes the per-computer table.
                string comp_table_name = DAL.DAL_GENERAL.Check_Use_Per_Computer ? "bill_serial_no_per_computer" : "bill_serial_no";



                // BIL_ITEM_ID is aliased as Mat_id so the grouped rows can be matched to basket
                // rows by Bil_id and Mat_id below.
                string SerialStr = "Select Bil_id,BIL_ITEM_ID as Mat_id," + Group_string_serial
                    + " from " + comp_table_name + " where Bil_id = " + BIL_ID + " group by Bil_id,BIL_ITEM_ID";

                // This adapter gets the connection string rather than Conn, so Fill opens and
                // closes a connection of its own.
                MySqlDataAdapter SERIAL_DA = new MySqlDataAdapter(SerialStr, DAL.DAL_GENERAL.str_connection_string);


                DataTable SERIAL_DT = new DataTable();
                SERIAL_DA.Fill(SERIAL_DT);
                foreach (DataRow R in b.BASKET_TABLE.Rows)
                {
                    // Every basket row's MAT_DESC is replaced, with the matching serial text when
                    // one exists and otherwise with an empty string, so stored descriptions never
                    // reach the returned basket.
                    DataRow[] NOTES_ROW = SERIAL_DT.Select("Bil_id=" + R["Bil_id"] + " and Mat_id =" + R["Mat_id"]);
                    if (NOTES_ROW.Length > 0) R["MAT_DESC"] = NOTES_ROW[0][display_member_for_serial] + ""; else R["MAT_DESC"] = "";

                }




            }
            catch (MySqlException ex)
            {
                throw ex;
            }
            finally
            {
                Conn.Close();
            }



            return b;
        }

        /// <summary>
        /// Returns selected columns of view_bill rows that satisfy the caller's condition, are not
        /// soft-deleted and have BIL_DATE between dt1 and dt2. condition is placed into the WHERE
        /// clause as raw SQL ahead of the fixed filters, so it must be a complete boolean
        /// expression; an empty string produces invalid SQL. Only the two dates are bound as
        /// parameters.
        /// </summary>
        public static DataTable BILLS_BETWEEN_DATE_GET(string condition, DateTime dt1, DateTime dt2)
        {
            DataTable DT = new DataTable();

            MySqlConnection Conn = new MySqlConnection();

            Conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;


            try
            {

                // Both bounds use >= and <=, so a bill dated exactly dt2 is included; when
                // BIL_DATE carries a time, a dt2 at midnight excludes the rest of that day.
                string SQL_STR_SELECT = "Select BIL_NO,BIL_ID,BIL_DATE,BIL_TYPE,BIL_TOTAL,BIL_DESC,BIL_TOTAL_REALIZED,BIL_IS_USED_POINTS,BIL_USED_POINTS,pac_id,MEM_CUST_ID,MEM_EMP_ID from view_bill where " + condition + " and BIL_IS_DELETED=0 and BIL_DATE >=@DATE1 and BIL_DATE <=@DATE2";

                MySqlCommand SELECT = new MySqlCommand(SQL_STR_SELECT, Conn);
                SELECT.CommandType = CommandType.Text;

                SELECT.Parameters.AddWithValue("@DATE1", dt1);
                SELECT.Parameters.AddWithValue("@DATE2", dt2);

                Conn.Open();
                MySqlDataAdapter ADRA_BILL = new MySqlDataAdapter(SELECT);
                // Fill runs on the already-open Conn, which the finally block closes.
                int RESULT = ADRA_BILL.Fill(DT);

            }
            catch (MySqlException ex)
            {
                throw ex;
            }
            finally
            {
                Conn.Close();
            }

            return DT;
        }

        /// <summary>
        /// Selects every view_bill column for the raw cond fragment and adds emp_name, the
        /// comma-joined names of the employees listed in BIL_SERVICE_EMP. parm1 and parm2 are
        /// handed to DAL_GENERAL.select with the SQL. No deleted-bill filter is added here, so cond
        /// has to supply one where needed.
        /// </summary>
        public static DataTable Bills_Get(string cond, DateTime parm1, DateTime parm2)
        {
            // BIL_SERVICE_EMP may separate ids with ';' or ','; semicolons are turned into commas
            // because FIND_IN_SET splits only on commas, so "3;5" matches employees 3 and 5.
            return DAL.DAL_GENERAL.select(@" 
            select *, 
            (select group_concat(EMP_NAME) from TBL_EMPLOYEES where FIND_IN_SET (EMP_ID, 
            IF(LOCATE(';', BIL_SERVICE_EMP) > 0, REPLACE(BIL_SERVICE_EMP, ';', ','), BIL_SERVICE_EMP))) as emp_name
            from view_bill where " + cond, parm1, parm2);
        }

        /// <summary>
        /// Loads a bill from the log tables, tbl_bill_log and the item log views, instead of the
        /// live tables, returning BIL_ID and BIL_NUMBER 0 when op_id has no log row. Only
        /// non-service items go into BASKET_TABLE, and fewer header fields are read than in
        /// BILL_GET_BY_ID: no tax, status or reference fields.
        /// </summary>
        public static MODEL.BILL DELETE_BILL_GET_BY_ID(int op_id)
        {
            DataTable DT = new DataTable();
            MySqlConnection Conn = new MySqlConnection();
            MODEL.BILL b = new MODEL.BILL();
            b.BIL_ID = op_id;
            Conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string SQL_STR_SELECT = "Select * from tbl_bill_log where BIL_ID =" + op_id;
            try
            {
                Conn.Open();
                MySqlDataAdapter ADRA_BILL = new MySqlDataAdapter(SQL_STR_SELECT, Conn);
                ADRA_BILL.Fill(DT);
                if (DT.Rows.Count > 0)
                {
                    b.BIL_ID = Convert.ToInt32(DT.Rows[0]["BIL_ID"]);
                    // A direct DateTime cast requires BIL_DATE to arrive as DateTime; a NULL
                    // column throws.
                    b.BIL_DATE = (DateTime)DT.Rows[0]["BIL_DATE"];
                    b.BIL_NUMBER = Convert.ToInt32(DT.Rows[0]["BIL_NO"]);
                    b.BIL_TYPE = DT.Rows[0]["BIL_TYPE"].ToString();
                    b.BIL_TOTAL = Convert.ToDecimal(DT.Rows[0]["BIL_TOTAL"]);
                    b.BIL_LAST_BALANCE = Convert.ToDecimal(DT.Rows[0]["BIL_LAST_BALANCE"]);
                    b.BIL_BALANCE = Convert.ToDecimal(DT.Rows[0]["BIL_BALANCE"]);
                    b.BIL_DISCOUNT = Convert.ToDecimal(DT.Rows[0]["BIL_DISCOUNT"]);
                    b.BIL_DISCOUNT_PER = Convert.ToDecimal(DT.Rows[0]["BIL_DISCOUNT_PER"]);
                    // There is no NULL check here, so a log row with NULL BIL_TOTAL_REALIZED makes
                    // Convert.ToDecimal throw InvalidCastException.
                    b.BIL_EARNINGS = Convert.ToDecimal(DT.Rows[0]["BIL_TOTAL_REALIZED"]);

                    b.BIL_DATE_WORK = Convert.ToDateTime(DT.Rows[0]["BIL_DATE_WORK"]);
                    if (DT.Rows[0]["MEM_SHIFT_ID"] != DBNull.Value) b.BIL_SHIFT_ID = Convert.ToInt32(DT.Rows[0]["MEM_SHIFT_ID"]);
                    if (DT.Rows[0]["MEM_EMP_ID"] != DBNull.Value) b.BIL_MEM_EMP_ID = Convert.ToInt32(DT.Rows[0]["MEM_EMP_ID"]);
                    if (DT.Rows[0]["MEM_CUST_ID"] != DBNull.Value) b.BIL_MEM_CUST_ID = Convert.ToInt32(DT.Rows[0]["MEM_CUST_ID"]);

                    b.BIL_PAY_CACH_OR_BON = Convert.ToInt32(DT.Rows[0]["BIL_PAYMENT_MOD"]);
                    b.FORM_ID = Convert.ToInt32(DT.Rows[0]["Form_id"]);
                    b.BIL_DESC = DT.Rows[0]["BIL_DESC"].ToString();

                    if (DT.Rows[0]["BIL_DISCOUNT"] != DBNull.Value) b.BIL_DISCOUNT = (decimal)DT.Rows[0]["BIL_DISCOUNT"];
                    if (DT.Rows[0]["Form_id"] != DBNull.Value) b.FORM_ID = (int)DT.Rows[0]["Form_id"]; else b.FORM_ID = 0;
                }
                else
                {
                    b.BIL_ID = 0;
                    b.BIL_NUMBER = 0;
                }

                string basket_select = "select * from tbl_bill_items_log where Bil_id =" + op_id + " and BIL_ITEM_IS_SERVICE =0 Order By MAT_CODE";

                // material_name_type 1 reads from the normal-mode log view and any other value
                // from the general-mode log view; both keep only non-service rows ordered by code.
                if (DAL.DAL_GENERAL.current_settings.material_name_type == 1)
                {
                    basket_select = "select * from view_bill_item_normal_mode_log where Bil_id =" + op_id + " and MAT_IS_SERVICE =0 Order By MAT_CODE";
                }
                else
                {
                    basket_select = "select* from view_bill_item_general_mode_log where Bil_id = " + op_id + " and MAT_IS_SERVICE =0 Order By MAT_CODE";
                }
                b.BASKET_TABLE = DAL.DAL_GENERAL.select(basket_select);
            }
            catch (MySqlException e)
            {
                throw e;
            }
            finally
            {
                Conn.Close();
            }

            return b;
        }
        /// <summary>
        /// Writes a new bill built from an existing one inside the caller's connection and
        /// transaction: header, item rows that remember their source item, transfer of serial
        /// numbers, and a journal entry from DEBITS_TABLE numbered deb_number. It opens, commits,
        /// rolls back and closes nothing, so the caller must commit and handle failure; any
        /// exception propagates unchanged.
        /// </summary>
        public static void BILL_CACH_MERG(
         MODEL.BILL bill,
         MySqlConnection con,
         MySqlTransaction transaction, int deb_number)
        {
            int bill_id = 0;

            // BIL_DEBTS_TOTAL is written as the literal 0 for every merged bill.
            string BILL_CACH_MERG = "INSERT INTO tbl_bill(MEM_CUST_ID,MEM_EMP_ID,BIL_DESC,BIL_TYPE,BIL_TOTAL,BIL_DISCOUNT,BIL_BALANCE,BIL_DATE,BIL_PAYMENT_MOD,BIL_ENTERED_USER,MEM_SHIFT_ID,BIL_LAST_BALANCE,BIL_NO,Form_id,BIL_DATE_WORK,BIL_WARE_HOUSE_TO,BIL_WARE_HOUSE_FROM,BIL_PAC_ID,BIL_DEBTS_TOTAL,BIL_ENTERED_USER_NAME)" +
                                    " VALUES(@BIL_MEM_CUST_ID,@BIL_MEM_EMP_ID,@BIL_DESC,@BIL_TYPE,@BIL_TOTAL,@BIL_DISCOUNT,@BIL_BALANCE,@BIL_DATE,@BIL_PAYMENT_MOD,@BIL_ENTERED_USER,@BIL_SHIFT_ID,@BIL_LAST_BALANCE,@BIL_NO,@Form_id,@BIL_DATE_WORK,@BIL_WARE_HOUSE_TO,@BIL_WARE_HOUSE_FROM," +
                                    "@BIL_PAC_ID,0,@BIL_ENTERED_USER_NAME)";

            MySqlCommand cmd = new MySqlCommand(BILL_CACH_MERG, con, transaction);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@BIL_NO", bill.BIL_NUMBER);
            cmd.Parameters.AddWithValue("@bil_payment_mod", bill.BIL_PAY_CACH_OR_BON);
            cmd.Parameters.AddWithValue("@BIL_MEM_EMP_ID", bill.BIL_MEM_EMP_ID);
            cmd.Parameters.AddWithValue("@BIL_TYPE", bill.BIL_TYPE);
            cmd.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
            cmd.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
            cmd.Parameters.AddWithValue("@Form_id", bill.FORM_ID);
            cmd.Parameters.AddWithValue("@BIL_TOTAL", bill.BIL_TOTAL);
            cmd.Parameters.AddWithValue("@BIL_DISCOUNT", bill.BIL_DISCOUNT);
            cmd.Parameters.AddWithValue("@BIL_DISCOUNT_PER", bill.BIL_DISCOUNT_PER);
            cmd.Parameters.AddWithValue("@BIL_BALANCE", bill.BIL_BALANCE);
            cmd.Parameters.AddWithValue("@BIL_LAST_BALANCE", bill.BIL_LAST_BALANCE);
            cmd.Parameters.AddWithValue("@BIL_DATE_WORK", bill.BIL_DATE_WORK);
            if (bill.BIL_WARE_HOUSE_FROM == null)
            {
                cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_FROM", DBNull.Value);
            }
            else
            {
                cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_FROM", bill.BIL_WARE_HOUSE_FROM);
            }
            cmd.Parameters.AddWithValue("@BIL_WARE_HOUSE_TO", bill.BIL_WARE_HOUSE_TO);
            cmd.Parameters.AddWithValue("@BIL_CUST_ACC_ID", bill.BIL_MEM_CUST_ID);
            cmd.Parameters.AddWithValue("@BIL_MEM_CUST_ID", bill.BIL_MEM_CUST_ID);
            cmd.Parameters.AddWithValue("@BIL_TOTAL_REALIZED", bill.BIL_EARNINGS);
            cmd.Parameters.AddWithValue("@BIL_IS_USED_POINTS", bill.BIL_IS_USED_POINTS);
            cmd.Parameters.AddWithValue("@BIL_USED_POINTS", bill.BIL_USED_POINTS);
            cmd.Parameters.AddWithValue("@BIL_PAC_ID", bill.BIL_PAC_ID);

            // Shift and user come from the session values, as in BILL_ADD.
            cmd.Parameters.AddWithValue("@bil_shift_id", DAL.DAL_GENERAL.current_shift_id);
            cmd.Parameters.AddWithValue("@bil_entered_user", DAL.DAL_GENERAL.Entered_user.usr_id);
            cmd.Parameters.AddWithValue("@BIL_ENTERED_USER_NAME", bill.BIL_ENTERED_USER_NAME);
            cmd.Parameters.AddWithValue("@BIL_DEBTS_TRIED", 0);
            cmd.ExecuteNonQuery();
            // The new header id links the item rows, the copied serial rows and the journal header
            // written below.
            bill_id = (int)cmd.LastInsertedId;

            // Each basket row must carry the source columns MAT_ID_Old, MAT_CODE_Old,
            // MAT_NAME_Old, RELATION, BIL_ITEM_ID, Bil_id and MAT_IS_SERIAL_CLASS as well as the
            // item fields; a missing column makes the DataRow indexer throw ArgumentException.
            foreach (DataRow r2 in bill.BASKET_TABLE.Rows)
            {
                string sql_str = "insert into tbl_bill_items(Bil_id,Mat_id,Mat_quentety,MAT_PRICE_SOLD,MAT_COST,MAT_PRICE_NORMAL,MAT_PRICE_WHOLESALE,MAT_UNIT_NAME,MATQ_ID,MAT_ID_OLD,MAT_CODE_OLD,MAT_NAME_OLD,RELATION,UNIT_NAME,MAT_DESC_OLD,BIL_ITEM_ID_FROM_ORG,BIL_ITEM_Q_FROM_ORG)" +
                    "Values(@bil_id, @mat_id, @Mat_quentety,@mat_price_sold,@mat_cost,@mat_price_normal,@MAT_PRICE_WHOLESALE," +
                    "@mat_unit_name,@unit_id,@Old_mat_id,@Old_mat_code,@Old_mat_name,@Old_RELATION,@unit_type,@BIL_SERIAL," +
                    "@BIL_BIL_ITEM_ID," +
                    "@BIL_ITEM_Q_FROM_ORG);";
                MySqlCommand cmd2 = new MySqlCommand(sql_str, con, transaction);
                cmd2.CommandType = CommandType.Text;
                cmd2.Parameters.AddWithValue("@BIL_id", bill_id);
                cmd2.Parameters.AddWithValue("@mat_id", r2["Mat_id"]);
                cmd2.Parameters.AddWithValue("@Mat_quentety", r2["MAT_QUANTITY_REAL"]);
                cmd2.Parameters.AddWithValue("@mat_price_sold", r2["mat_price_sold"]);
                cmd2.Parameters.AddWithValue("@mat_cost", r2["MAT_COST"]);
                cmd2.Parameters.AddWithValue("@mat_price_normal", r2["MAT_PRICE_NORMAL"]);
                cmd2.Parameters.AddWithValue("@mat_price_wholesale", r2["MAT_PRICE_WHOLESALE"]);
                cmd2.Parameters.AddWithValue("@mat_unit_name", r2["MAT_UNIT_NAME"]);
                cmd2.Parameters.AddWithValue("@unit_id", r2["UNT_id"]);
                cmd2.Parameters.AddWithValue("@Old_mat_id", r2["MAT_ID_Old"]);
                cmd2.Parameters.AddWithValue("@Old_mat_code", r2["MAT_CODE_Old"]);
                cmd2.Parameters.AddWithValue("@Old_mat_name", r2["MAT_NAME_Old"]);
                cmd2.Parameters.AddWithValue("@Old_RELATION", r2["RELATION"]);
                cmd2.Parameters.AddWithValue("@unit_type", r2["UNIT_NAME"]);
                cmd2.Parameters.AddWithValue("@BIL_SERIAL", r2["MAT_DESC_Old"]);
                cmd2.Parameters.AddWithValue("@BIL_BIL_ITEM_ID", r2["BIL_ITEM_ID"]);
                // The quantity is also kept in BIL_ITEM_Q_FROM_ORG, so both quantity columns start
                // out equal.
                cmd2.Parameters.AddWithValue("@BIL_ITEM_Q_FROM_ORG", r2["MAT_QUANTITY_REAL"]);
                cmd2.ExecuteNonQuery();
                // The new item row id is kept to tag the copied serial numbers with the item they
                // now belong to.
                int N_Bil = (int)cmd2.LastInsertedId;
                // Convert.ToBoolean treats any non-zero number as true, so a flag stored as -1 or
                // 1 copies serials and 0 skips them.
                if (Convert.ToBoolean(r2["MAT_IS_SERIAL_CLASS"]))
                {
                    // Copies only the serials of the source bill item still marked
                    // STORE_INPUT_TO=0 into the new bill, recording the source bill id in
                    // NOTE_PARENT.
                    string sqlInsertSerial = @"insert into bill_serial_no_per_computer(Bil_id,BIL_ITEM_ID,BIL_ITEM_Q_ID,BIL_SERIAL_NO,BIL_SERIAL_NO_STEPS,NOTE_PARENT)"
                    + " select @bil_id,BIL_ITEM_ID,@BIL_ITEM_Q_ID,BIL_SERIAL_NO,BIL_SERIAL_NO_STEPS,BIL_ID from bill_serial_no_per_computer where Bil_id = @BIL_ID_ORG and BIL_ITEM_ID=@Old_mat_id and STORE_INPUT_TO=0";

                    MySqlCommand cmd3 = new MySqlCommand(sqlInsertSerial, con, transaction);
                    cmd3.CommandType = CommandType.Text;
                    cmd3.Parameters.AddWithValue("@Old_mat_id", r2["MAT_ID_Old"]);
                    cmd3.Parameters.AddWithValue("@BIL_ID_ORG", r2["Bil_id"]);
                    cmd3.Parameters.AddWithValue("@bil_id", bill_id);
                    cmd3.Parameters.AddWithValue("@BIL_ITEM_Q_ID", N_Bil);
                    cmd3.ExecuteNonQuery();



                    // Marks the same source serials as transferred and records the target bill; it
                    // must follow the copy, because the copy selects STORE_INPUT_TO=0 and would
                    // find nothing once they are marked. Merging the same source item again
                    // therefore copies no serial twice.
                    MySqlCommand ccmd4 = new MySqlCommand("UPDATE bill_serial_no_per_computer SET STORE_INPUT_TO=1,BIL_ID_TO=@bil_id WHERE Bil_id =@BIL_ID_ORG and BIL_ITEM_ID = @MAT_ID and STORE_INPUT_TO=0"
                       , con, transaction);
                    ccmd4.CommandType = CommandType.Text;
                    ccmd4.Parameters.AddWithValue("@MAT_ID", r2["MAT_ID_Old"]);
                    ccmd4.Parameters.AddWithValue("@BIL_ID_ORG", r2["Bil_id"]);
                    ccmd4.Parameters.AddWithValue("@bil_id", bill_id);
                    ccmd4.ExecuteNonQuery();



                }
            }

            DataTable dt_debits = bill.DEBITS_TABLE;
            // One journal header per merged bill, numbered by the caller's deb_number and linked
            // by BIL_ID to the new bill.
            string sql_debet = "INSERT INTO TBL_debits(DEB_NOTE,DEB_NUMBER,DEB_DESC,BIL_ID) VALUES(@DEB_NOTE,@DEB_NUMBER,@DEB_DESC,@BIL_id)";
            MySqlCommand cmd4 = new MySqlCommand(sql_debet, con, transaction);
            cmd4.CommandType = CommandType.Text;
            cmd4.Parameters.AddWithValue("@DEB_NOTE", bill.BIL_DESC);
            cmd4.Parameters.AddWithValue("@DEB_NUMBER", deb_number);
            // The description wording depends on the type, one text for SLE and another for PUR,
            // each followed by the bill number; bill 15 ends with "15".
            if (bill.BIL_TYPE == "SLE")
            {
                cmd4.Parameters.AddWithValue("@DEB_DESC", "قيد فاتورة مبيعات رقم " + bill.BIL_NUMBER);
            }
            else if (bill.BIL_TYPE == "PUR")
            {
                cmd4.Parameters.AddWithValue("@DEB_DESC", "قيد فاتورة مشتريات رقم " + bill.BIL_NUMBER);
            }
            cmd4.Parameters.AddWithValue("@BIL_id", bill_id);
            cmd4.ExecuteNonQuery();
            int deb_id = (int)cmd4.LastInsertedId;

            // One account line per DEBITS_TABLE row; every line takes the currency id from the
            // bill, while the factor and amounts come from each row.
            foreach (DataRow r in dt_debits.Rows)
            {
                string sql_deb_acc = "INSERT INTO TBL_debits_accounts(DEB_ID,ACC_ID,DEB_DEBIT,CUR_ID,CUR_FACTOR,DEB_CREDIT,DEB_DEBIT_ORG,DEB_CREDIT_ORG,PER_TYPE_ID)" +
                    " VALUES(@DEB_ID,@DEB_ACC_ID,@DEB_DEBIT,@CUR_ID,@CUR_FACTOR,@DEB_CREDIT,@DEB_DEBIT_ORG,@DEB_CREDIT_ORG,@PER_TYPE_ID)";
                MySqlCommand cmd5 = new MySqlCommand(sql_deb_acc, con, transaction);
                cmd5.CommandType = CommandType.Text;
                cmd5.Parameters.AddWithValue("@DEB_ID", deb_id);
                cmd5.Parameters.AddWithValue("@DEB_ACC_ID", r["ACC_ID"]);
                cmd5.Parameters.AddWithValue("@DEB_DEBIT", r["DEB_DEBIT"]);
                cmd5.Parameters.AddWithValue("@CUR_ID", bill.CURRENCY_ID);
                cmd5.Parameters.AddWithValue("@CUR_FACTOR", r["CUR_FACTOR"]);
                cmd5.Parameters.AddWithValue("@DEB_CREDIT", r["DEB_CREDIT"]);
                cmd5.Parameters.AddWithValue("@DEB_DEBIT_ORG", r["DEB_DEBIT_ORG"]);
                cmd5.Parameters.AddWithValue("@DEB_CREDIT_ORG", r["DEB_CREDIT_ORG"]);
                cmd5.Parameters.AddWithValue("@PER_TYPE_ID", r["PER_TYPE_ID"]);
                cmd5.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Closes out a bill inside the caller's transaction. It finds the latest open merge source
        /// of the same type and flags bill.BIL_ID as finished with a link to that source. It then
        /// posts a journal entry from DEBITS_TABLE marked as coming from an update. Nothing is
        /// committed, rolled back or closed here.
        /// </summary>
        public static void BILL_MERG(MODEL.BILL bill, MySqlConnection con, MySqlTransaction transaction, int deb_number)
        {

            DataTable dt = new DataTable();

            // Takes the highest BIL_ID among view_bill_merg rows still open (BIL_IS_FINISHED = -1)
            // for this type; with ids 40 and 52 open, 52 is chosen.
            MySqlCommand cmd2 = new MySqlCommand("select BIL_ID from view_bill_merg where BIL_IS_FINISHED =-1 and BIL_TYPE=@BIL_TYPE order by BIL_ID desc LIMIT 1", con, transaction);
            cmd2.CommandType = CommandType.Text;
            cmd2.Parameters.AddWithValue("@BIL_TYPE", bill.BIL_TYPE);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd2);
            int RESULT = da.Fill(dt);
            // At least one such row must exist; otherwise Rows[0] throws and the caller's
            // transaction is left for the caller to roll back.
            int bil_id = Convert.ToInt32(dt.Rows[0][0]);


            // The WHERE also requires a matching BIL_TYPE, so a bill id of another type is left
            // unchanged without an error; BIL_TAX_PER is stored unrounded here.
            string sql_str2 = "Update tbl_bill set BIL_IS_FINISHED = 1, BIL_TAX_PER = @BIL_TAX_PER, BIL_ACC_QUEUE_NUM = @BIL_ACC_QUEUE_NUM, BIL_MERG_FROM = @BIL_MERG_FROM where BIL_ID = @BIL_MERG_ID and BIL_TYPE = @BIL_TYPE";
            cmd2 = new MySqlCommand(sql_str2, con, transaction);
            cmd2.CommandType = CommandType.Text;
            cmd2.Parameters.AddWithValue("@BIL_TYPE", bill.BIL_TYPE);
            cmd2.Parameters.AddWithValue("@BIL_MERG_ID", bill.BIL_ID);
            cmd2.Parameters.AddWithValue("@BIL_TAX_PER", bill.BIL_TAX_PER);
            cmd2.Parameters.AddWithValue("@BIL_MERG_FROM", bil_id);
            cmd2.Parameters.AddWithValue("@BIL_ACC_QUEUE_NUM", bill.BIL_ACC_QUEUE_NUM);
            cmd2.ExecuteNonQuery();

            DataTable dt_debits = bill.DEBITS_TABLE;
            // FROM_UPDATE_BIL is fixed at 1, and the entry is linked to bill.BIL_ID, the bill
            // being finished, not to the source bill found above.
            string sql_debet = "INSERT INTO TBL_debits(DEB_NOTE,DEB_NUMBER,DEB_DESC,BIL_ID,FROM_UPDATE_BIL) VALUES(@DEB_NOTE,@DEB_NUMBER,@DEB_DESC,@BIL_id,1)";
            MySqlCommand cmd = new MySqlCommand(sql_debet, con, transaction);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@DEB_NOTE", bill.BIL_DESC);
            cmd.Parameters.AddWithValue("@DEB_NUMBER", deb_number);
            if (bill.BIL_TYPE == "SLE")
            {
                cmd.Parameters.AddWithValue("@DEB_DESC", "قيد فاتورة مبيعات رقم " + bill.BIL_NUMBER);
            }
            else if (bill.BIL_TYPE == "PUR")
            {
                cmd.Parameters.AddWithValue("@DEB_DESC", "قيد فاتورة مشتريات رقم " + bill.BIL_NUMBER);
            }
            cmd.Parameters.AddWithValue("@BIL_id", bill.BIL_ID);
            cmd.ExecuteNonQuery();
            int deb_id = (int)cmd.LastInsertedId;

            // Same account-line rule as BILL_CACH_MERG: currency id from the bill, factor and
            // amounts from each row.
            foreach (DataRow r2 in dt_debits.Rows)
            {
                string sql_deb_acc = "INSERT INTO TBL_debits_accounts(DEB_ID,ACC_ID,DEB_DEBIT,CUR_ID,CUR_FACTOR,DEB_CREDIT,DEB_DEBIT_ORG,DEB_CREDIT_ORG,PER_TYPE_ID)" +
                    " VALUES(@DEB_ID,@DEB_ACC_ID,@DEB_DEBIT,@CUR_ID,@CUR_FACTOR,@DEB_CREDIT,@DEB_DEBIT_ORG,@DEB_CREDIT_ORG,@PER_TYPE_ID)";
                MySqlCommand cmd3 = new MySqlCommand(sql_deb_acc, con, transaction);
                cmd3.CommandType = CommandType.Text;
                cmd3.Parameters.AddWithValue("@DEB_ID", deb_id);
                cmd3.Parameters.AddWithValue("@DEB_ACC_ID", r2["ACC_ID"]);
                cmd3.Parameters.AddWithValue("@DEB_DEBIT", r2["DEB_DEBIT"]);
                cmd3.Parameters.AddWithValue("@CUR_ID", bill.CURRENCY_ID);
                cmd3.Parameters.AddWithValue("@CUR_FACTOR", r2["CUR_FACTOR"]);
                cmd3.Parameters.AddWithValue("@DEB_CREDIT", r2["DEB_CREDIT"]);
                cmd3.Parameters.AddWithValue("@DEB_DEBIT_ORG", r2["DEB_DEBIT_ORG"]);
                cmd3.Parameters.AddWithValue("@DEB_CREDIT_ORG", r2["DEB_CREDIT_ORG"]);
                cmd3.Parameters.AddWithValue("@PER_TYPE_ID", r2["PER_TYPE_ID"]);
                cmd3.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Inserts one tbl_services row on its own connection, outside any transaction, and returns
        /// its new id. Every exception, including a failed open, is swallowed, so 0 is the only
        /// sign of failure.
        /// </summary>
        public static int BILL_SERVICE_ADD(int mat_id, DateTime srv_date, decimal srv_single_price, decimal srv_cost, int acc_id, string srv_note)
        {
            int return_value = 0;
            MySqlConnection connection = new MySqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string SQLSTR = "INSERT INTO tbl_services(SRV_COST,SRV_DATE,SRV_NOTE,SRV_SINGLE_PRICE,MAT_ID,ACC_ID) " +
                "VALUES(@SRV_COST,@SRV_DATE,@SRV_NOTE,@SRV_SINGLE_PRICE,@MAT_ID,@ACC_ID)";
            MySqlCommand command = new MySqlCommand(SQLSTR, connection);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@SRV_COST", srv_cost);
            command.Parameters.AddWithValue("@SRV_DATE", srv_date);
            command.Parameters.AddWithValue("@SRV_NOTE", srv_note);
            command.Parameters.AddWithValue("@SRV_SINGLE_PRICE", srv_single_price);
            command.Parameters.AddWithValue("@MAT_ID", mat_id);
            command.Parameters.AddWithValue("@ACC_ID", acc_id);

            try
            {
                connection.Open();
                command.ExecuteNonQuery();
                // LastInsertedId is a long; it is narrowed to int for the return value.
                return_value = (int)command.LastInsertedId;
            }
            catch (Exception)
            {
            }
            finally
            {
                connection.Close();
            }
            return return_value;
        }


        /// <summary>
        /// Returns the journal rows DAL_GENERAL.Bill_Journal builds for the bill with false as its
        /// second argument; the third argument is true only for type PUR.
        /// </summary>
        public static DataTable Build_Bill_Debit(MODEL.BILL bill)
        {
            return DAL.DAL_GENERAL.Bill_Journal(bill, false, bill.BIL_TYPE == "PUR");
        }
        /// <summary>
        /// Same as Build_Bill_Debit except that true is passed as the second argument to
        /// Bill_Journal; the PUR flag is computed the same way.
        /// </summary>
        public static DataTable Build_Bill_Debit2(MODEL.BILL bill)
        {
            return DAL.DAL_GENERAL.Bill_Journal(bill, true, bill.BIL_TYPE == "PUR");
        }
    }
}
