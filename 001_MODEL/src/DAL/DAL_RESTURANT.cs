/*
 * Reads and writes restaurant bills in a MySQL database. It numbers, inserts, updates, deletes,
 * fixes and reverses bills, loads one bill with its detail rows, builds two date-range report data
 * sets, and loads the restaurant settings into shared state. Each write method opens its own
 * connection and runs all its statements in one transaction on that connection. It commits when
 * its success conditions hold, rolls back on a MySqlException and closes the connection in
 * finally. Fixing a bill inserts a copy with its details and stores debit rows from
 * Build_Bill_Debit under a debit header whose note the reverse path later searches for.
 * Setting_Resturant_Get fills DAL_GENERAL.setting_resturant, which Build_Bill_Debit and BILL_Fix
 * read, so it has to run first.
 */
using MODEL;
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Stateless static data-access methods for bills. Every method takes its connection string,
    /// current user, PC name and restaurant settings from static members of DAL_GENERAL rather than
    /// from parameters.
    /// </summary>
    public class DAL_RESTURANT
    {
        public DAL_RESTURANT() { }
        /// <summary>
        /// Asks the database function bill_seq for the next bill number and returns it as an int. A
        /// fresh connection is opened for this one call.
        /// </summary>
        public static int Bill_New_NO()
        {
            MySqlCommand cmd = new MySqlCommand();
            int intNewID = 0;
            MySqlConnection conn = new MySqlConnection();

            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            // The database function bill_seq computes the number; this method only reads back the
            // single scalar it returns.
            string strMySQL = " SELECT bill_seq()";
            cmd.CommandText = strMySQL;
            try
            {
                // The scalar is turned to text and parsed, so a NULL or non-numeric result makes
                // Int32.Parse throw instead of returning a number.
                conn.Open();
                //execute command
                intNewID = Int32.Parse(cmd.ExecuteScalar().ToString());
                return intNewID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs after both the return and the rethrow, so the connection is closed on every
                // path once the try block is entered.
                conn.Close();
            }
        }
        /// <summary>
        /// Builds an in-memory table of debit lines for a bill; nothing is written to the database
        /// here. Rows come in pairs in which the account id of one row is the des_ter value of the
        /// other. One pair is always added for the bill due. Further pairs are added for cash, bank
        /// card and customer debit when those amounts are set. A final pass appends one derived row
        /// per existing row. BILL_Fix inserts every row through SP_ADD_DEBIT_DETAIL, in this row
        /// order.
        /// </summary>
        public static DataTable Build_Bill_Debit(BILL bill)
        {
            DataTable dt = new DataTable("INVOICES_DEBIT");


            // These column names are the same strings BILL_Fix reads back by name, so renaming one
            // here means changing the readers too.
            DataColumn col_debt_amount = dt.Columns.Add("des_debit_amount", typeof(decimal));
            DataColumn col_debt_amount_foreign = dt.Columns.Add("des_debit_amount_foreign", typeof(decimal));
            DataColumn col_ac_id = dt.Columns.Add("des_ac_id", typeof(int));
            DataColumn col_currency_id = dt.Columns.Add("des_currency_id", typeof(int));
            DataColumn col_debit_type = dt.Columns.Add("des_debit_type", typeof(int));
            DataColumn col_sub = dt.Columns.Add("des_sub", typeof(decimal));
            DataColumn col_com = dt.Columns.Add("des_com", typeof(string));
            DataColumn col_ter = dt.Columns.Add("des_ter", typeof(string));

            // Both values come from the settings object that Setting_Resturant_Get loads. Despite
            // its name, curent_account holds the configured sales-debit currency id and fills
            // every row's currency column.
            int cash_acount = DAL_GENERAL.setting_resturant.SalesCash_AccountId;
            int curent_account = DAL_GENERAL.setting_resturant.SalesDebit_CurrencyId;
            // The bill's customer is the default account. A bill for the general cash customer is
            // booked on the configured cash sales account instead, so every pair below then uses
            // that account.
            int account = bill.V_CUSOMER;
            if (bill.V_CUSOMER == DAL_GENERAL.V_CUSTOMER_CASH)
                account = DAL_GENERAL.setting_resturant.SalesCash_AccountId;

            // First row of the always-present pair: the full bill due is booked on the chosen
            // account, with a blank des_com and STR_NULL as des_ter.
            DataRow row1 = dt.NewRow();
            row1[col_debt_amount.ColumnName] = bill.BIL_BILL_DUE;
            row1[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
            row1[col_ac_id.ColumnName] = account;
            row1[col_currency_id.ColumnName] = curent_account;
            row1[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_INVOICE_ADD;
            row1[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
            row1[col_com.ColumnName] = "";
            row1[col_ter.ColumnName] = DAL_GENERAL.STR_NULL;
            dt.Rows.Add(row1);

            // Mirror of row1 with the sides swapped: the account id is int_invalid and the chosen
            // account goes into des_ter. des_ter is a string column, so the int is stored as its
            // text.
            DataRow row2 = dt.NewRow();
            row2[col_debt_amount.ColumnName] = bill.BIL_BILL_DUE;
            row2[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
            row2[col_ac_id.ColumnName] = DAL_GENERAL.int_invalid;
            row2[col_currency_id.ColumnName] = curent_account;
            row2[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_INVOICE_ADD;
            row2[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
            row2[col_com.ColumnName] = "";
            row2[col_ter.ColumnName] = account;
            dt.Rows.Add(row2);

            // The cash pair is added only when BIL_CASH holds a real amount, that is, anything
            // other than the decimal_invalid marker. In row3 the cash account is the account id
            // and the customer account is des_ter; row4 reverses them.
            if (bill.BIL_CASH != DAL_GENERAL.decimal_invalid)
            {
                DataRow row3 = dt.NewRow();
                row3[col_debt_amount.ColumnName] = bill.BIL_CASH;
                row3[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                row3[col_ac_id.ColumnName] = cash_acount;
                row3[col_currency_id.ColumnName] = curent_account;
                row3[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                row3[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                row3[col_com.ColumnName] = "";
                row3[col_ter.ColumnName] = account;
                dt.Rows.Add(row3);

                DataRow row4 = dt.NewRow();
                row4[col_debt_amount.ColumnName] = bill.BIL_CASH;
                row4[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                row4[col_ac_id.ColumnName] = account;
                row4[col_currency_id.ColumnName] = curent_account;
                row4[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                row4[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                row4[col_com.ColumnName] = "";
                row4[col_ter.ColumnName] = cash_acount;
                dt.Rows.Add(row4);
            }
            // Same pattern for the bank-card amount, using the configured bank-card sales account
            // as the counterpart of the customer account.
            if (bill.BIL_BNAK_CARD != DAL_GENERAL.decimal_invalid)
            {
                DataRow row5 = dt.NewRow();
                row5[col_debt_amount.ColumnName] = bill.BIL_BNAK_CARD;
                row5[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                row5[col_ac_id.ColumnName] = DAL_GENERAL.setting_resturant.SalesBankCard_AccountId;
                row5[col_currency_id.ColumnName] = curent_account;
                row5[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                row5[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                row5[col_com.ColumnName] = "";
                row5[col_ter.ColumnName] = account;
                dt.Rows.Add(row5);

                DataRow row6 = dt.NewRow();
                row6[col_debt_amount.ColumnName] = bill.BIL_BNAK_CARD;
                row6[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                row6[col_ac_id.ColumnName] = account;
                row6[col_currency_id.ColumnName] = curent_account;
                row6[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                row6[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                row6[col_com.ColumnName] = "";
                row6[col_ter.ColumnName] = DAL_GENERAL.setting_resturant.SalesBankCard_AccountId;
                dt.Rows.Add(row6);
            }
            // The customer-debit pair needs a real BIL_DEBIT and a customer other than the
            // configured cash customer. It compares against setting_resturant.V_CUSTOMER_CASH,
            // while the account choice above compares against DAL_GENERAL.V_CUSTOMER_CASH. Its
            // account id is BIL_CUSTOMER_ID, not the account chosen above.
            if (bill.BIL_DEBIT != DAL_GENERAL.decimal_invalid && bill.V_CUSOMER != DAL_GENERAL.setting_resturant.V_CUSTOMER_CASH)
            {
                DataRow row7 = dt.NewRow();
                row7[col_debt_amount.ColumnName] = bill.BIL_DEBIT;
                row7[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                row7[col_ac_id.ColumnName] = bill.BIL_CUSTOMER_ID;
                row7[col_currency_id.ColumnName] = curent_account;
                row7[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                row7[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                row7[col_com.ColumnName] = "";
                row7[col_ter.ColumnName] = account;
                dt.Rows.Add(row7);

                DataRow row8 = dt.NewRow();
                row8[col_debt_amount.ColumnName] = bill.BIL_DEBIT;
                row8[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                row8[col_ac_id.ColumnName] = account;
                row8[col_currency_id.ColumnName] = curent_account;
                row8[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                row8[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                row8[col_com.ColumnName] = "";
                row8[col_ter.ColumnName] = bill.BIL_CUSTOMER_ID;
                dt.Rows.Add(row8);
            }
            // dt.Select() returns an array of the rows present at call time. The rows appended
            // inside the loop are therefore not visited again, and the loop ends. With cash and
            // bank card set but no debit pair, 6 rows exist, 6 more are appended, and 12 are
            // returned.
            foreach (DataRow dr in dt.Select())
            {
                decimal amount = (decimal.Parse(dr["des_debit_amount"].ToString()));
                decimal sub_amount = (decimal.Parse(dr["des_sub"].ToString()));
                int acc_id = int.Parse(dr["des_ac_id"].ToString());
                decimal foriegn_amounr = 0;
                // A positive des_sub is read as a percentage of the row amount: amount 80 with sub
                // 25 gives 80 × 25 / 100 = 20. Otherwise the whole amount is carried over. Every
                // row built above sets des_sub to int_invalid, so which branch runs depends on
                // that constant.
                if (sub_amount > 0)
                    foriegn_amounr += (amount * (sub_amount / 100));
                else
                    foriegn_amounr += amount;
                // The derived row always books on the cash account and records the source row's
                // account id in des_ter. It is a cash-side counterpart for each line above.
                DataRow drr = dt.NewRow();
                drr[col_debt_amount.ColumnName] = foriegn_amounr;
                drr[col_debt_amount_foreign.ColumnName] = DAL_GENERAL.V_DEFAULT_RATED;
                drr[col_ac_id.ColumnName] = cash_acount;
                drr[col_currency_id.ColumnName] = curent_account;
                drr[col_debit_type.ColumnName] = DAL_GENERAL.V_DEBIT_CHECK_IN;
                drr[col_sub.ColumnName] = DAL_GENERAL.int_invalid;
                drr[col_com.ColumnName] = "";
                drr[col_ter.ColumnName] = acc_id;
                dt.Rows.Add(drr);


            }
            // The table is returned unsaved; the caller decides whether and where its rows are
            // inserted.
            return dt;

        }
            /// <summary>
            /// Inserts a new bill header and stamps it with this PC and the logged-in user. Returns
            /// the new bill_id on success. On a MySqlException it returns int_invalid, or rethrows
            /// when the error number matches int_Sql_IntgerateExsption. Details are not inserted
            /// here.
            /// </summary>
            public static int BILL_ADD(BILL bill)
        {
            // Stays int_invalid unless the insert succeeds, after which it holds the new bill_id
            // rather than an error code.
            int intError = DAL_GENERAL.int_invalid;
            //instancia un objeto conection y le asigna el valor de 
            MySqlConnection conn = new MySqlConnection();
            //inicializa la cadena de conexion 
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            //open conection
            conn.Open();
            //instancia un obj de transaccion 
            MySqlTransaction MTRANS = conn.BeginTransaction();

            try
            {
                string strQuery;


                // SP_ADD_BILL receives only the code, reverse date, customer, employee, insert
                // time and user. All other header values are left to the procedure.
                strQuery = "SP_ADD_BILL";
                MySqlCommand cmd = new MySqlCommand(strQuery, conn, MTRANS);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("@pBIL_CODE", MySqlDbType.Int32).Value = bill.BIL_CODE;
                cmd.Parameters.Add("@pBIL_DATE_REVERSE", MySqlDbType.DateTime).Value = bill.BIL_DATE_REVERSE;
                // int_invalid is the in-memory marker for "no customer" and is sent as SQL NULL.
                // The employee id below follows the same rule.
                if (bill.BIL_CUSTOMER_ID == DAL_GENERAL.int_invalid)
                    cmd.Parameters.Add("@pCustomer_id", MySqlDbType.Int32).Value = System.DBNull.Value;
                else
                    cmd.Parameters.Add("@pCustomer_id", MySqlDbType.Int32).Value = bill.BIL_CUSTOMER_ID;

                if (bill.BIL_EMPLOYEE_ID == DAL_GENERAL.int_invalid)
                    cmd.Parameters.Add("@pEmployee_id", MySqlDbType.Int32).Value = System.DBNull.Value;
                else
                    cmd.Parameters.Add("@pEmployee_id", MySqlDbType.Int32).Value = bill.BIL_EMPLOYEE_ID;
                cmd.Parameters.Add("@pBill_Datetime", MySqlDbType.DateTime).Value = bill.BIL_INSERT_DATETIME;
                // Entered_user must already be set by a login step, because its id is read for
                // both this call and the follow-up update.
                cmd.Parameters.Add("@pInsert_User", MySqlDbType.Int32).Value = DAL_GENERAL.Entered_user.Get_U_id();
                int rslta = cmd.ExecuteNonQuery();

                // LAST_INSERT_ID is per connection in MySQL. It must run on this same connection
                // and transaction, right after the procedure's insert, to get this bill's id.
                intError = Convert.ToInt32(new MySqlCommand("SELECT LAST_INSERT_ID()", conn, MTRANS).ExecuteScalar());


                // Writes the PC name and user onto the row just created. The row is identified by
                // the id fetched above.
                string[] str = new string[] {"Update bill Set "
                    ,"  bill_pc_name= @pc_name "
                    ,", bill_insert_user = @user_id"
                    ," WHERE  bill_id= @bill_id" };
                string query = String.Concat(str);
                MySqlCommand cmd2 = new MySqlCommand(query, conn, MTRANS);
                cmd2.CommandType = CommandType.Text;
                //The UPDATED user is stored in a global variable created in DAL_GENERAL
                cmd2.Parameters.AddWithValue("@pc_name", DAL_GENERAL.pc_name);
                cmd2.Parameters.AddWithValue("@user_id", DAL_GENERAL.Entered_user.Get_U_id());
                cmd2.Parameters.AddWithValue("@bill_id", intError);
                int rslta2 = cmd2.ExecuteNonQuery();

                // The transaction is committed only when the procedure and the update each report
                // at least one affected row.
                if (rslta > 0 && rslta2 > 0)
                {
                    // The Transaction will be committed.
                    MTRANS.Commit();
                }
            }
            catch (MySqlException mySqlException)
            {
                // if a problem is encountered, Transaction is resolved 
                //to its orifinal state
                MTRANS.Rollback();
                // Any MySqlException resets the result to int_invalid. Only the error number
                // int_Sql_IntgerateExsption goes on to the caller; all others end here with the
                // rollback.
                intError = DAL_GENERAL.int_invalid;
                if (mySqlException.Number == DAL_GENERAL.int_Sql_IntgerateExsption)
                    throw mySqlException;
            }
            finally
            {
                //closing connection
                conn.Close();
            }
            //Returns -1, to indicate a failure 
            return intError;
        }
        /// <summary>
        /// Updates a bill header through SP_UPDATE_BILL. It then replaces all of that bill's detail
        /// rows with the rows in bill.BILL_DETAILS, inside one transaction. Returns the header
        /// update's affected-row count, or int_invalid after a MySqlException.
        /// </summary>
        public static int BILL_UPDATE(BILL bill)
        {
            int intError = DAL_GENERAL.int_invalid;
            //instantiates an object conection and set its instance equal to command 
            MySqlConnection conn = new MySqlConnection();
            //initialize the connection string
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            //opening connection
            conn.Open();
            //instantiate a transction obj
            MySqlTransaction MTRANS = conn.BeginTransaction();

            try
            {
                string strQuery;
                strQuery = "SP_UPDATE_BILL";
                MySqlCommand cmd = new MySqlCommand(strQuery, conn, MTRANS);
                cmd.CommandType = CommandType.StoredProcedure;
                // The bill's key comes from Get_ID, so the caller must have set it, for example
                // from BILL_GET_BY_ID.
                cmd.Parameters.Add("@pBIL_ID", MySqlDbType.Int32).Value = bill.Get_ID();
                cmd.Parameters.Add("@pBIL_CODE", MySqlDbType.Int32).Value = bill.BIL_CODE;
                cmd.Parameters.Add("@pBIL_DATE_REVERSE", MySqlDbType.DateTime).Value = bill.BIL_DATE_REVERSE;
                if (bill.BIL_CUSTOMER_ID == DAL_GENERAL.int_invalid)
                    cmd.Parameters.Add("@pCustomer_id", MySqlDbType.Int32).Value = System.DBNull.Value;
                else
                    cmd.Parameters.Add("@pCustomer_id", MySqlDbType.Int32).Value = bill.BIL_CUSTOMER_ID;
                //employee
                if (bill.BIL_EMPLOYEE_ID == DAL_GENERAL.int_invalid)
                    cmd.Parameters.Add("@pEmployee_id", MySqlDbType.Int32).Value = System.DBNull.Value;
                else
                    cmd.Parameters.Add("@pEmployee_id", MySqlDbType.Int32).Value = bill.BIL_EMPLOYEE_ID;

                // intError now holds a row count. The same variable is returned at the end, so a
                // successful call returns that count rather than an id.
                intError = cmd.ExecuteNonQuery(); //execute command
                // Detail rows are rewritten only when the header update touched more rows than
                // int_SQl_DelteCount. Otherwise the method returns the count without committing
                // anything.
                if (intError > DAL_GENERAL.int_SQl_DelteCount)
                {
                    //delete bill details and reinsert it again. causse after Update we have to make sure the position number is right 
                    strQuery = "Delete from Bill_Detail where bilde_bill_id= @bill_id";
                    MySqlCommand cmd2 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd2.CommandType = CommandType.Text;
                    cmd2.Parameters.AddWithValue("@bill_id", bill.Get_ID());

                    // The number of deleted detail rows is not checked. A bill that had no details
                    // goes straight on to the insert loop.
                    int intError2 = cmd2.ExecuteNonQuery(); //execute command

                    strQuery = "SP_ADD_BILL_DETAIL";

                    // One procedure call per in-memory detail row, in table order. An empty
                    // BILL_DETAILS leaves the bill with no details after the commit.
                    foreach (DataRow row in bill.BILL_DETAILS.Rows)
                    {

                        MySqlCommand cmd3 = new MySqlCommand(strQuery, conn, MTRANS);
                        cmd3.CommandType = CommandType.StoredProcedure;
                        cmd3.Parameters.Add("@pBILD_BILL_ID", MySqlDbType.Int32).Value = bill.Get_ID();
                        // Detail values are read by the column names held in DAL_GENERAL
                        // constants. Those names must match the columns of the table the caller
                        // filled.
                        cmd3.Parameters.Add("@pBILD_ITEM_ID", MySqlDbType.Int32).Value = row[DAL_GENERAL.str_bild_item_id];
                        cmd3.Parameters.Add("@pBILD_CODE", MySqlDbType.Int32).Value = row[DAL_GENERAL.str_bild_code];
                        cmd3.Parameters.Add("@pBILD_DISC_AMOUNT", MySqlDbType.Double).Value = row[DAL_GENERAL.str_bild_disc_amount];
                        cmd3.Parameters.Add("@pBILD_DISC_PERCENT", MySqlDbType.Decimal).Value = row[DAL_GENERAL.str_bild_disc_percent];
                        cmd3.Parameters.Add("@pBILD_NAME", MySqlDbType.VarChar).Value = row[DAL_GENERAL.str_bild_name];
                        cmd3.Parameters.Add("@pBILD_UNIT", MySqlDbType.VarChar).Value = row[DAL_GENERAL.str_bild_unit];
                        cmd3.Parameters.Add("@pBILD_VAT", MySqlDbType.Decimal).Value = row[DAL_GENERAL.str_bild_vat];
                        cmd3.Parameters.Add("@pBILD_BASE_PRICE", MySqlDbType.Double).Value = row[DAL_GENERAL.str_bild_base_price];
                        cmd3.Parameters.Add("@pBILD_SALE_PRICE", MySqlDbType.Double).Value = row[DAL_GENERAL.str_bild_sale_price];
                        cmd3.Parameters.Add("@pBILD_VAT_INCLUDED", MySqlDbType.Decimal).Value = row[DAL_GENERAL.str_bille_vat_include];
                        // The quantity is parsed from text and rounded with decimal.Round, which
                        // rounds halves to even. At two places, 2.345 becomes 2.34 and 2.355
                        // becomes 2.36.
                        cmd3.Parameters.Add("@pBILD_QTY", MySqlDbType.Double).Value = decimal.Round(decimal.Parse(row[DAL_GENERAL.str_bild_qty].ToString()), DAL_GENERAL.V_DEFAULT_ROUNDING);
                        // The return quantity and return value parameters get the same rounded
                        // quantity as @pBILD_QTY, not separate amounts.
                        cmd3.Parameters.Add("@pBILD_RETURN_QTY", MySqlDbType.Decimal).Value = decimal.Round((decimal.Parse(row[DAL_GENERAL.str_bild_qty].ToString())), DAL_GENERAL.V_DEFAULT_ROUNDING);
                        cmd3.Parameters.Add("@pBILD_RETURN_VAL", MySqlDbType.Decimal).Value = decimal.Round((decimal.Parse(row[DAL_GENERAL.str_bild_qty].ToString())), DAL_GENERAL.V_DEFAULT_ROUNDING);


                        // The VAT amount comes from bill.Get_bill_value_vat, given the row's VAT
                        // rate, quantity and sale price, and is rounded like the quantity.
                        cmd3.Parameters.Add("@pBILD_VAT_VALUE", MySqlDbType.Decimal).Value = decimal.Round(bill.Get_bill_value_vat(decimal.Parse(row[DAL_GENERAL.str_bild_vat].ToString()), decimal.Parse(row[DAL_GENERAL.str_bild_qty].ToString()), decimal.Parse(row[DAL_GENERAL.str_bild_sale_price].ToString())), DAL_GENERAL.V_DEFAULT_ROUNDING);


                        cmd3.ExecuteNonQuery(); //execute command



                    }
                    // The commit sits inside the branch, so the header update, the delete and
                    // every detail insert become visible together or not at all.
                    MTRANS.Commit();
                }


            }
            catch (MySqlException mySqlException)
            {
                // if a problem is encountered, Transaction is resolved 
                //to its orifinal state
                MTRANS.Rollback();
                intError = DAL_GENERAL.int_invalid;
                if (mySqlException.Number == DAL_GENERAL.int_Sql_IntgerateExsption)
                    throw mySqlException;
            }
            finally
            {
                //closing connection
                conn.Close();
            }
            //Returns -1, to indicate a failure 
            return intError;
        }
        /// <summary>
        /// Removes every Invoice_Payment row for the bill and records the action in Action_Log, in
        /// one transaction. Returns true unless a MySqlException occurs. No payment rows are
        /// inserted here.
        /// </summary>
        public static bool BILL_PAYEMENT(BILL bill)
        {
            bool boolError = true;
            //instantiates an object conection and set its instance equal to command 
            MySqlConnection conn = new MySqlConnection();
            //initialize the connection string
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            //opening connection
            conn.Open();
            //instantiate a transction obj
            MySqlTransaction MTRANS = conn.BeginTransaction();

            try
            {
                // All payment rows tied to the bill id are deleted. Zero matches is not treated as
                // an error.
                string strQuery = "Delete from Invoice_Payment where ip_bill_id= @bill_id";
                MySqlCommand cmd = new MySqlCommand(strQuery, conn, MTRANS);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@bill_id", bill.Get_ID());

                int intError = cmd.ExecuteNonQuery(); //execute command
                // The action type number is joined into the SQL text as a literal. The PC name,
                // user and bill id go in as parameters. The form name is the fixed text
                // BILL_PAYMENT.
                string[] str = new string[] {"Insert into Action_Log(al_pc_name,al_insert_user_id,al_action_type_id ," +
                        "al_form_name,al_form_source_id) VALUES ( @pc_name ",
                    ",", "@user_id",
                    ",",  DAL_GENERAL.int_action_log_type_pyment.ToString(),


                    ",'BILL_PAYMENT',@source_id",
                    ")"
            };
                string query = String.Concat(str);
                MySqlCommand cmd2 = new MySqlCommand(query, conn, MTRANS);
                cmd2.CommandType = CommandType.Text;
                cmd2.Parameters.AddWithValue("@pc_name", DAL_GENERAL.pc_name);
                cmd2.Parameters.AddWithValue("@user_id", DAL_GENERAL.Entered_user.Get_U_id());
                cmd2.Parameters.AddWithValue("@source_id", bill.Get_ID());
                intError = cmd2.ExecuteNonQuery(); //execute command

                // The commit does not depend on how many rows the delete or the log insert
                // affected.
                MTRANS.Commit();



            }
            catch (MySqlException mySqlException)
            {
                // if a problem is encountered, Transaction is resolved 
                //to its orifinal state
                MTRANS.Rollback();
                // false signals failure. As in the other writers, only the
                // int_Sql_IntgerateExsption error number is rethrown.
                boolError = false;
                if (mySqlException.Number == DAL_GENERAL.int_Sql_IntgerateExsption)
                    throw mySqlException;
            }
            finally
            {
                //closing connection
                conn.Close();
            }
            // true also covers the case where the bill had no payment rows to delete.
            return boolError;
        }
        /// <summary>
        /// Deletes the bill header row by id and writes a delete entry, with the caller's note, to
        /// Action_Log in the same transaction. Returns the log insert's row count on success and
        /// int_invalid on any MySqlException.
        /// </summary>
        public static int BILL_DELETE(BILL bill, string log_notes)
        {
            int intError = DAL_GENERAL.int_invalid;
            //instantiates an object conection and set its instance equal to command 
            MySqlConnection conn = new MySqlConnection();
            //initialize the connection string
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            //opening connection
            conn.Open();
            //instantiate a transction obj
            MySqlTransaction MTRANS = conn.BeginTransaction();

            try
            {
                // Only the Bill row is deleted here; any effect on related tables is left to the
                // database.
                string strQuery = "Delete from Bill where bill_id= @bill_id";
                MySqlCommand cmd = new MySqlCommand(strQuery, conn, MTRANS);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@bill_id", bill.Get_ID());

                // This count is overwritten by the log insert below. A delete that matched no row
                // still logs, commits and returns the log count.
                intError = cmd.ExecuteNonQuery(); //execute command
                string[] str = new string[] {"Insert into Action_Log(al_pc_name,al_insert_user_id,al_action_type_id ," +
                        "al_form_name,al_form_source_id,al_text_note) VALUES ( @pc_name ",
                    ",", "@user_id",
                    ",",  DAL_GENERAL.int_action_log_type_delete.ToString(),


                    ",'DEL BILL',@source_id,@note",
                    ")"
            };
                string query = String.Concat(str);
                MySqlCommand cmd2 = new MySqlCommand(query, conn, MTRANS);
                cmd2.CommandType = CommandType.Text;
                cmd2.Parameters.AddWithValue("@pc_name", DAL_GENERAL.pc_name);
                cmd2.Parameters.AddWithValue("@user_id", DAL_GENERAL.Entered_user.Get_U_id());
                cmd2.Parameters.AddWithValue("@source_id", bill.Get_ID());
                cmd2.Parameters.AddWithValue("@note", log_notes);
                intError = cmd2.ExecuteNonQuery(); //execute command

                MTRANS.Commit();



            }
            catch (MySqlException)
            {
                // if a problem is encountered, Transaction is resolved 
                //to its orifinal state
                MTRANS.Rollback();
                // Unlike the other writers, this catch rethrows no MySqlException. Every database
                // error becomes int_invalid for the caller.
                conn.Close();

                intError = DAL_GENERAL.int_invalid;
            }
            finally
            {
                //closing connection
                conn.Close();
            }
            //Returns -1, to indicate a failure 
            return intError;
        }
        /// <summary>
        /// Turns a bill into a fixed one. SP_FIX_BILL updates the original bill. A copy of the
        /// header and details is then inserted, debit rows from Build_Bill_Debit are stored under a
        /// new debit header, the original is linked to the copy, and the action is logged. Returns
        /// the copy's new bill id. Returns V_ERROR_PAYMENT when the procedure changes too few rows,
        /// and int_invalid after a MySqlException.
        /// </summary>
        public static int BILL_Fix(BILL bill)
        {
            int intError = DAL_GENERAL.int_invalid;
            //instantiates an object conection and set its instance equal to command 
            MySqlConnection conn = new MySqlConnection();
            //initialize the connection string
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            //opening connection
            conn.Open();
            //instantiate a transction obj
            MySqlTransaction MTRANS = conn.BeginTransaction();

            try
            {
                string strQuery;
                strQuery = "SP_FIX_BILL";
                MySqlCommand cmd = new MySqlCommand(strQuery, conn, MTRANS);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@pBIL_ID", MySqlDbType.Int32).Value = bill.Get_ID();
                // The totals, discount, text and paid amount written here come straight from the
                // in-memory bill, so the caller's values overwrite the stored ones.
                cmd.Parameters.Add("@pBIL_BILL_DUE", MySqlDbType.Double).Value = bill.BIL_BILL_DUE;
                cmd.Parameters.Add("@pBIL_BILL_DISCOUNT", MySqlDbType.Double).Value = bill.BIL_BILL_DISCOUNT;
                cmd.Parameters.Add("@pBIL_BILL_DISCOUNT_P", MySqlDbType.Double).Value = bill.BIL_BILL_DISCOUNT_P;
                cmd.Parameters.Add("@pBIL_TEXT", MySqlDbType.VarChar).Value = bill.BIL_TEXT;
                cmd.Parameters.Add("@pBIL_BILL_PAIED", MySqlDbType.Double).Value = bill.BIL_BILL_PAIED;
                // A missing customer is sent as SQL NULL under a VarChar parameter type; a real
                // one is sent as Int32.
                if (bill.V_CUSOMER == DAL_GENERAL.int_invalid)
                    cmd.Parameters.Add("@p_customer_id", MySqlDbType.VarChar).Value = System.DBNull.Value;
                else
                    cmd.Parameters.Add("@p_customer_id", MySqlDbType.Int32).Value = bill.V_CUSOMER;
                int intFixed = cmd.ExecuteNonQuery(); //execute command           

                // The later steps run only when the procedure changed more than int_SQl_DelteCount
                // rows. Otherwise the method returns V_ERROR_PAYMENT from inside the try, without
                // committing, and finally still closes the connection.
                if (intFixed > DAL_GENERAL.int_SQl_DelteCount)
                {
                    // fixed bill header
                    strQuery = "SP_ADD_FIXED_BILL";
                    // Inserts the copy of the header through SP_ADD_FIXED_BILL. The original
                    // bill's id is its source id, and notes, agent, employee and batch are left
                    // empty.
                    MySqlCommand cmd2 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd2.CommandType = CommandType.StoredProcedure;
                    cmd2.Parameters.Add("@pBIL_CODE", MySqlDbType.Int32).Value = bill.BIL_CODE;
                    cmd2.Parameters.Add("@pBIL_DATE", MySqlDbType.DateTime).Value = bill.BIL_DATE;
                    // This changes the caller's bill object, not just the parameter.
                    // Build_Bill_Debit later sees the cash customer id. Because that equals
                    // setting_resturant.V_CUSTOMER_CASH, the customer-debit pair is then skipped.
                    if (bill.V_CUSOMER == DAL_GENERAL.int_invalid)
                        bill.V_CUSOMER = DAL_GENERAL.setting_resturant.V_CUSTOMER_CASH;
                    cmd2.Parameters.Add("@pBIL_CUSTOMER_ID", MySqlDbType.Int32).Value = bill.V_CUSOMER;
                    cmd2.Parameters.Add("@pBIL_NOTES", MySqlDbType.VarChar).Value = "";
                    cmd2.Parameters.Add("@pBIL_CASH", MySqlDbType.Double).Value = bill.BIL_CASH;
                    cmd2.Parameters.Add("@pBIL_BILL_DUE", MySqlDbType.Double).Value = bill.BIL_BILL_DUE;
                    cmd2.Parameters.Add("@pBIL_BILL_DISCOUNT", MySqlDbType.Double).Value = bill.BIL_BILL_DISCOUNT;
                    cmd2.Parameters.Add("@pBIL_TEXT", MySqlDbType.VarChar).Value = bill.BIL_TEXT;
                    cmd2.Parameters.Add("@pBIL_BILL_PAIED", MySqlDbType.Double).Value = bill.BIL_BILL_PAIED;
                    cmd2.Parameters.Add("@pBIL_DATE_REVERSE", MySqlDbType.DateTime).Value = bill.BIL_DATE_REVERSE;
                    cmd2.Parameters.Add("@pBIL_AGENT_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                    cmd2.Parameters.Add("@pBIL_SOURCE_ID", MySqlDbType.Int32).Value = bill.Get_ID();
                    cmd2.Parameters.Add("@pBIL_EMPLOYEE_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                    cmd2.Parameters.Add("@pBIL_BATCH_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                    cmd2.Parameters.Add("@pBIL_BILL_DISCOUNT_P", MySqlDbType.Double).Value = bill.BIL_BILL_DISCOUNT_P;
                    // The configured cash customer is always passed separately, whichever customer
                    // the bill has.
                    cmd2.Parameters.Add("@pBIL_CASH_CUSTOMER_ID", MySqlDbType.Int32).Value = DAL_GENERAL.setting_resturant.V_CUSTOMER_CASH;
                    cmd2.ExecuteNonQuery(); //execute command
                    // The new header's id, read on the same connection, becomes both the return
                    // value and the parent id for the copied detail rows.
                    intError = Convert.ToInt32(new MySqlCommand("SELECT LAST_INSERT_ID()", conn, MTRANS).ExecuteScalar());

                    // bill details
                    decimal factor = decimal.One;
                    strQuery = "SP_ADD_BILL_DETAIL";
                    // Every in-memory detail row is inserted again under the new bill id. factor
                    // is fixed at one, so the final price, quantity and reverse quantity keep the
                    // row's values. Changing factor would scale all three at once.
                    foreach (DataRow row1 in bill.BILL_DETAILS.Rows)
                    {
                        MySqlCommand cmd3 = new MySqlCommand(strQuery, conn, MTRANS);
                        cmd3.CommandType = CommandType.StoredProcedure;
                        cmd3.Parameters.Add("@pBILD_BILL_ID", MySqlDbType.Int32).Value = intError;
                        cmd3.Parameters.Add("@pBILD_ITEM_ID", MySqlDbType.Int32).Value = row1[DAL_GENERAL.str_bild_item_id];
                        cmd3.Parameters.Add("@pBILD_CODE", MySqlDbType.Int32).Value = row1[DAL_GENERAL.str_bild_code];
                        cmd3.Parameters.Add("@pBILD_DISC_AMOUNT", MySqlDbType.Double).Value = row1[DAL_GENERAL.str_bild_disc_amount];
                        // Copied rows are always marked as not internal, and their batch, expiry,
                        // source, barcode and cost fields are left empty.
                        cmd3.Parameters.Add("@pBILD_INTERNAL_ITEM", MySqlDbType.Int32).Value = 0;
                        cmd3.Parameters.Add("@pBILD_DISC_PERCENT", MySqlDbType.Decimal).Value = row1[DAL_GENERAL.str_bild_disc_percent];
                        cmd3.Parameters.Add("@pBILD_NAME", MySqlDbType.VarChar).Value = row1[DAL_GENERAL.str_bild_name];
                        cmd3.Parameters.Add("@pBILD_UNIT", MySqlDbType.VarChar).Value = row1[DAL_GENERAL.str_bild_unit];
                        cmd3.Parameters.Add("@pBILD_VAT", MySqlDbType.Decimal).Value = row1[DAL_GENERAL.str_bild_vat];
                        cmd3.Parameters.Add("@pBILD_BASE_PRICE", MySqlDbType.Double).Value = row1[DAL_GENERAL.str_bild_base_price];
                        cmd3.Parameters.Add("@pBILD_SOURCE_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                        // The VAT id parameter is filled from the same VAT column as @pBILD_VAT.
                        cmd3.Parameters.Add("@pBILD_VAT_ID", MySqlDbType.Decimal).Value = row1[DAL_GENERAL.str_bild_vat];
                        cmd3.Parameters.Add("@pBILD_SALE_PRICE", MySqlDbType.Double).Value = row1[DAL_GENERAL.str_bild_sale_price];
                        cmd3.Parameters.Add("@pBILD_SOURCE_NAME", MySqlDbType.VarChar).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_BATCH_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_EXPIRE_DATE", MySqlDbType.DateTime).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_BIL_SOURCE_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_PACH_DETAILS_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@MAIN_CURRENCY_ID", MySqlDbType.Int32).Value = DAL_GENERAL.setting_resturant.SETTING_MAIN_CURRENCY_ID;
                        cmd3.Parameters.Add("@pBILD_PACH_DETAILS", MySqlDbType.VarChar).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_BARCODE", MySqlDbType.VarChar).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_UNIT_COST", MySqlDbType.Double).Value = System.DBNull.Value;
                        cmd3.Parameters.Add("@pBILD_FDA_CODE", MySqlDbType.VarChar).Value = "";
                        // The final price is the unit sale price times factor, not multiplied by
                        // the quantity.
                        cmd3.Parameters.Add("@pBILD_FINAL_PRICE", MySqlDbType.Decimal).Value = decimal.Parse(row1[DAL_GENERAL.str_bild_sale_price].ToString()) * factor;
                        cmd3.Parameters.Add("@pBILD_QTY", MySqlDbType.Decimal).Value = decimal.Parse(row1[DAL_GENERAL.str_bild_qty].ToString()) * factor;
                        cmd3.Parameters.Add("@pBILD_REVERSE_QTY", MySqlDbType.Decimal).Value = decimal.Parse(row1[DAL_GENERAL.str_bild_qty].ToString()) * factor;

                        cmd3.ExecuteNonQuery(); //execute command
                    }

                    // debit header
                    DataTable dt_debit = Build_Bill_Debit(bill);
                    // The debit rows are built only after V_CUSOMER may have been replaced above,
                    // so they reflect the cash-customer substitution.
                    strQuery = "SP_ADD_DEBIT";
                    MySqlCommand cmd4 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd4.CommandType = CommandType.StoredProcedure;
                    cmd4.Parameters.Add("@pDEB_DATE", MySqlDbType.DateTime).Value = bill.BIL_DATE;
                    cmd4.Parameters.Add("@PDEB_BNAK_ID", MySqlDbType.Int32).Value = System.DBNull.Value;
                    // The note text "BILL " plus the bill code is what BILL_UnFix matches on to
                    // find and delete these debit details. Changing its format here breaks that
                    // link.
                    cmd4.Parameters.Add("@PEBEB_NOTES", MySqlDbType.VarChar).Value = "BILL " + bill.BIL_CODE.ToString();
                    cmd4.Parameters.Add("@pBILD_BILL_ID", MySqlDbType.Int32).Value = intError;
                    cmd4.ExecuteNonQuery(); //execute command
                    // The debit header's id, again taken with LAST_INSERT_ID on this connection,
                    // ties every detail row inserted below to this header.
                    int debit_id = Convert.ToInt32(new MySqlCommand("SELECT LAST_INSERT_ID()", conn, MTRANS).ExecuteScalar());

                    // debit details
                    strQuery = "SP_ADD_DEBIT_DETAIL";
                    // Each row of the built table is inserted as-is, including the derived rows
                    // appended at the end of Build_Bill_Debit.
                    foreach (DataRow row in dt_debit.Rows)
                    {
                        MySqlCommand cmd5 = new MySqlCommand(strQuery, conn, MTRANS);
                        cmd5.CommandType = CommandType.StoredProcedure;
                        cmd5.Parameters.Add("@pDeb_id", MySqlDbType.Int32).Value = debit_id;
                        cmd5.Parameters.Add("@pDEB_AMOUNT", MySqlDbType.Double).Value = row["des_debit_amount"];
                        cmd5.Parameters.Add("@pDEB_CURRENCY_AMOUNT", MySqlDbType.Double).Value = row["des_debit_amount_foreign"];
                        cmd5.Parameters.Add("@pDEB_SUB", MySqlDbType.Decimal).Value = row["des_sub"];
                        cmd5.Parameters.Add("@pDEB_AC_ID", MySqlDbType.Int32).Value = row["des_ac_id"];
                        cmd5.Parameters.Add("@pDEB_CURRANCY_ID", MySqlDbType.Int32).Value = row["des_currency_id"];
                        cmd5.Parameters.Add("@pDEB_COM_ID", MySqlDbType.VarChar).Value = row["des_com"];
                        cmd5.Parameters.Add("@pDEB_TER_ID", MySqlDbType.VarChar).Value = row["des_ter"];
                        cmd5.ExecuteNonQuery(); //execute command
                    }

                    // Stores the copy's id on the original bill, linking the two records.
                    strQuery = "Update Bill set bill_fix_id = @new_id where bill_id = @bill_id";
                    MySqlCommand cmd6 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd6.CommandType = CommandType.Text;
                    cmd6.Parameters.AddWithValue("@new_id", intError);
                    cmd6.Parameters.AddWithValue("@bill_id", bill.Get_ID());
                    cmd6.ExecuteNonQuery(); //execute command

                    // Unlike the other log entries, this insert gives no action type or note. It
                    // records only the PC, user, the fixed text FIX BILL and the original bill id.
                    string[] str = new string[] {"Insert into Action_Log(al_pc_name,al_insert_user_id," +
                        "al_form_name,al_form_source_id) VALUES ( @pc_name ",
                    ",", "@user_id",
                    ",'FIX BILL',@source_id",
                    ")"
            };
                    string query = String.Concat(str);
                    MySqlCommand cmd7 = new MySqlCommand(query, conn, MTRANS);
                    cmd7.CommandType = CommandType.Text;
                    cmd7.Parameters.AddWithValue("@pc_name", DAL_GENERAL.pc_name);
                    cmd7.Parameters.AddWithValue("@user_id", DAL_GENERAL.Entered_user.Get_U_id());
                    cmd7.Parameters.AddWithValue("@source_id", bill.Get_ID());
                    cmd7.ExecuteNonQuery(); //execute command
                }
                else
                    return DAL_GENERAL.V_ERROR_PAYMENT;

                // Reached only after the fixed branch completes, so the header copy, details,
                // debits, link and log are committed together.
                MTRANS.Commit();
            }
            catch (MySqlException mySqlException)
            {
                // if a problem is encountered, Transaction is resolved 
                //to its orifinal state
                MTRANS.Rollback();
                // Failure returns int_invalid, with the same selective rethrow as the other
                // writers.
                intError = DAL_GENERAL.int_invalid;
                if (mySqlException.Number == DAL_GENERAL.int_Sql_IntgerateExsption)
                    throw mySqlException;
            }
            finally
            {
                //closing connection
                conn.Close();
            }
            //Returns -1, to indicate a failure 
            return intError;
        }
        /// <summary>
        /// Reverses a fixed bill. SP_UNFIX_BILL updates the bill, then rows keyed by the bill code
        /// are deleted from the cost-center, debit-detail and DEBIT_43_BUILD tables, and the
        /// reversal is logged with the caller's note, all in one transaction. Returns the
        /// procedure's affected-row count on success.
        /// </summary>
        public static int BILL_UnFix(BILL bill, string log_note)
        {
            int intError = DAL_GENERAL.int_invalid;
            //instantiates an object conection and set its instance equal to command 
            MySqlConnection conn = new MySqlConnection();
            //initialize the connection string
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            //opening connection
            conn.Open();
            //instantiate a transction obj
            MySqlTransaction MTRANS = conn.BeginTransaction();

            try
            {
                string strQuery;
                strQuery = "SP_UNFIX_BILL";
                MySqlCommand cmd = new MySqlCommand(strQuery, conn, MTRANS);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@pBIL_ID", MySqlDbType.Int32).Value = bill.Get_ID();
                intError = cmd.ExecuteNonQuery(); //execute command           

                // When the procedure changes too few rows, the method returns
                // V_REVERSE_ERROR_ALREADY_REVERSED without committing, and the cleanup below never
                // runs.
                if (intError > DAL_GENERAL.int_SQl_DelteCount)
                {
                    // Cost-center detail rows are matched on their parent id against the bill
                    // code, not the bill id.
                    strQuery = "DELETE from COST_CENTER_DETAILS WHERE COCD_PARANT_ID= @code";
                    MySqlCommand cmd2 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd2.CommandType = CommandType.Text;
                    cmd2.Parameters.AddWithValue("@code", bill.BIL_CODE);
                    cmd2.ExecuteNonQuery(); //execute command           

                    // Finds the debit headers whose note is "BILL " plus the code, the format
                    // BILL_Fix writes, and deletes only their detail rows. The headers themselves
                    // stay.
                    strQuery = "DELETE from DEBIT_DETAILS WHERE Deb_id IN (SELECT deb_id FROM DEBIT WHERE deb_notes = CONCAT('BILL ', @code))";
                    cmd2 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd2.CommandType = CommandType.Text;
                    cmd2.Parameters.AddWithValue("@code", bill.BIL_CODE);
                    cmd2.ExecuteNonQuery(); //execute command           

                    // DEBIT_43_BUILD rows are matched by their code column against the same bill
                    // code.
                    strQuery = "DELETE from DEBIT_43_BUILD WHERE d43b_code= @code";
                    cmd2 = new MySqlCommand(strQuery, conn, MTRANS);
                    cmd2.CommandType = CommandType.Text;
                    cmd2.Parameters.AddWithValue("@code", bill.BIL_CODE);
                    cmd2.ExecuteNonQuery(); //execute command   
                    // Logged with the reverse action type, the fixed text Reverse Bill, the bill
                    // id and the caller's note.
                    string[] str = new string[] {"Insert into Action_Log(al_pc_name,al_insert_user_id,al_action_type_id ," +
                        "al_form_name,al_form_source_id,al_text_note) VALUES ( @pc_name ",
                    ",", "@user_id",
                    ",",  DAL_GENERAL.int_action_log_type_reverse.ToString(),


                    ",'Reverse Bill',@source_id,@note",
                    ")"
            };
                    string query = String.Concat(str);
                    MySqlCommand cmd3 = new MySqlCommand(query, conn, MTRANS);
                    cmd3.CommandType = CommandType.Text;
                    cmd3.Parameters.AddWithValue("@pc_name", DAL_GENERAL.pc_name);
                    cmd3.Parameters.AddWithValue("@user_id", DAL_GENERAL.Entered_user.Get_U_id());
                    cmd3.Parameters.AddWithValue("@source_id", bill.Get_ID());
                    cmd3.Parameters.AddWithValue("@note", log_note);
                    cmd3.ExecuteNonQuery(); //execute command           

                    // All three deletes and the log entry are committed together, after the unfix
                    // procedure has succeeded.
                    MTRANS.Commit();
                }
                else
                    return DAL_GENERAL.V_REVERSE_ERROR_ALREADY_REVERSED;
            }
            catch (MySqlException mySqlException)
            {
                // if a problem is encountered, Transaction is resolved 
                //to its orifinal state
                MTRANS.Rollback();
                intError = DAL_GENERAL.int_invalid;
                if (mySqlException.Number == DAL_GENERAL.int_Sql_IntgerateExsption)
                    throw mySqlException;
            }
            finally
            {
                //closing connection
                conn.Close();
            }
            //Returns -1, to indicate a failure 
            return intError;
        }
        /// <summary>
        /// Loads one bill header and its detail rows into a new BILL object. The header is looked
        /// up by bill_code and the details by bilde_bill_id, both using the argument. When no
        /// header matches, the returned bill has id and customer set to int_invalid, but details
        /// are still loaded.
        /// </summary>
        public static BILL BILL_GET_BY_ID(int BIL_ID)
        {
            DataTable dt = new DataTable();

            #region Instruction Region

            MySqlConnection conn = new MySqlConnection();
            BILL bill = new BILL();
            // The argument is stored as the id first, so it stays in place if the lookup finds
            // nothing before the else branch resets it.
            bill.Set_ID(BIL_ID);

            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // Despite the parameter name @bill_id, the filter is on the bill_code column.
            string strMySQL = "SELECT * FROM Bill where bill_code =  @bill_id";
            try
            {
                conn.Open();

                MySqlDataAdapter da = new MySqlDataAdapter(strMySQL, conn);
                da.SelectCommand.Parameters.AddWithValue("@bill_id", BIL_ID);

                //Mapping the result with a table, and calculating index  
                int k = da.Fill(dt);

                // Only the first matching row is used. int_empty serves both as the count
                // threshold and as the row index.
                if (dt.Rows.Count > DAL_GENERAL.int_empty)
                {

                    // The direct (int) casts here and below unbox the cell. They require the
                    // column to come back as a 32-bit integer, and any other type throws
                    // InvalidCastException.
                    bill.Set_ID((int)dt.Rows[DAL_GENERAL.int_empty]["Bill_Code"]);
                    bill.BIL_DATE = DateTime.Parse(dt.Rows[DAL_GENERAL.int_empty]["Bill_Date"].ToString());
                    bill.BIL_CODE = int.Parse(dt.Rows[DAL_GENERAL.int_empty]["Bill_Dueamt"].ToString());
                    bill.BIL_TEXT = dt.Rows[DAL_GENERAL.int_empty]["Bill_Paid"].ToString();
                    bill.BIL_BILL_DISCOUNT = decimal.Parse(dt.Rows[DAL_GENERAL.int_empty]["Bill_Disc"].ToString());
                    bill.BIL_BILL_DISCOUNT_P = decimal.Parse(dt.Rows[DAL_GENERAL.int_empty]["Dp"].ToString());
                    bill.BIL_CASH = decimal.Parse(dt.Rows[DAL_GENERAL.int_empty]["Bill_cash"].ToString());
                    bill.BIL_BNAK_CARD = decimal.Parse(dt.Rows[DAL_GENERAL.int_empty]["bill_bankcard"].ToString());
                    bill.BIL_DEBIT = decimal.Parse(dt.Rows[DAL_GENERAL.int_empty]["bill_debit"].ToString());
                    bill.BIL_OUTSTANDING_BALANCE = decimal.Parse(dt.Rows[DAL_GENERAL.int_empty]["bill_pb"].ToString());

                    // Nullable id columns map DBNull to int_invalid, the same marker the writers
                    // turn back into SQL NULL.
                    if (dt.Rows[DAL_GENERAL.int_empty]["bill_employee"] == System.DBNull.Value)
                        bill.BIL_EMPLOYEE_ID = DAL_GENERAL.int_invalid;
                    else
                        bill.BIL_EMPLOYEE_ID = int.Parse(dt.Rows[DAL_GENERAL.int_empty]["bill_employee"].ToString());

                    if (dt.Rows[DAL_GENERAL.int_empty]["bill_user"] == System.DBNull.Value)
                        bill.BIL_CUSTOMER_ID = DAL_GENERAL.int_invalid;
                    else
                        bill.BIL_CUSTOMER_ID = (int)dt.Rows[DAL_GENERAL.int_empty]["bill_user"];

                    // The customer used by the fix and debit code, V_CUSOMER, is read from the
                    // bill_agent_id column.
                    if (dt.Rows[DAL_GENERAL.int_empty]["bill_agent_id"] == System.DBNull.Value)
                        bill.V_CUSOMER = DAL_GENERAL.int_invalid;
                    else
                        bill.V_CUSOMER = (int)dt.Rows[DAL_GENERAL.int_empty]["bill_agent_id"];
                    // A missing type is stored as the text form of int_invalid, so callers compare
                    // against that string rather than null.
                    if (dt.Rows[DAL_GENERAL.int_empty]["Type"] == System.DBNull.Value)
                        bill.BIL_TYPE = DAL_GENERAL.int_invalid.ToString();
                    else
                        bill.BIL_TYPE = dt.Rows[DAL_GENERAL.int_empty]["Type"].ToString();
                    // A DBNull commission becomes an empty string through ToString.
                    bill.BIL_COMISION = dt.Rows[DAL_GENERAL.int_empty]["bill_commission"].ToString();

                }
                else
                {
                    // Marks the result as not found. Callers must check the id instead of
                    // expecting null.
                    bill.Set_ID(DAL_GENERAL.int_invalid);
                    bill.V_CUSOMER = DAL_GENERAL.int_invalid;
                }

                // The detail query uses the argument as a bilde_bill_id, while the header was
                // matched by bill_code. The number is joined into the SQL text and the query runs
                // through DAL_GENERAL.select.
                string strMySQLDetail = "SELECT * FROM Bill_detail where bilde_bill_id =  " + BIL_ID.ToString();
               bill.BILL_DETAILS = DAL_GENERAL.select(strMySQLDetail);
       
            }
            catch (MySqlException MyExcep)
            {
                // Only MySqlException is caught and rethrown. Parse and cast errors from the
                // mapping above propagate as their own types.
                throw MyExcep;
            }
            finally
            {
                conn.Close();
            }
            #endregion

            return bill;
        }

        /// <summary>
        /// Returns a DataSet with two tables for one date range. Table 0 holds action-log header
        /// rows; table 1, named DETAILS, holds production-manufacturing rows. Both bounds are
        /// inclusive, and the caller's extra filter text is appended unchanged.
        /// </summary>
        public static DataSet RESURANT_REPORT_LOGS(Parm p)
        {
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();

            #region Instruction Region

            MySqlConnection conn = new MySqlConnection();

            conn.ConnectionString = DAL_GENERAL.str_connection_string;

            // PM_EXTREA_FILTTERING is joined directly after the last condition. It must be empty
            // or begin with a separator and condition, such as " and ...", or the SQL is invalid.
            string strMySQL = "SELECT action_log_id as ID, date(action_log.Action_Log_Date) as Date, time(Action_Log.Action_Log_Date) as Time,U.U_name as User, AL_text1 as COST,AL_text2 as Remark, 'LOGS' as type FROM action_log left join user as u on u.u_id = action_log.Action_Log_Insert_User "
                               + " WHERE action_log.Action_Log_Date >= @pFROM and action_log.Action_Log_Date  <= @pTO" + p.PM_EXTREA_FILTTERING;

            try
            {
                MySqlCommand mc_header = new MySqlCommand(strMySQL, conn);
                mc_header.CommandType = CommandType.Text;
                // The range bounds are bound as DateTime parameters; only the extra filter is
                // plain text.
                mc_header.Parameters.Add("@pFROM", MySqlDbType.DateTime).Value = p.PM_FROM;
                mc_header.Parameters.Add("@pTO", MySqlDbType.DateTime).Value = p.PM_TO;
                conn.Open();
   
                MySqlDataAdapter da = new MySqlDataAdapter(mc_header);

                //Mapping the result with a table, and calculating index  
                int k = da.Fill(dt);

                // Two selects over production_manufacturing are joined with union all: one row
                // labelled Bill_Reference with the quantity and one labelled Cost with the
                // material cost. Every record therefore appears twice. The extra filter follows
                // the second WHERE only, so it limits only the second half.
                strMySQL = "Select production_manufacturing_id as ID, date(production_manufacturing_date) as Date, time(production_manufacturing_date) as Time, U.U_name as User, 'Bill_Reference' as MAT_NAME, Production_Quantity as MAT_QTY, Unit_Cost as QTY, 'MAN' as type  FROM  production_manufacturing left join user as U on U.U_id = production_manufacturing.Production_Insert_User WHERE production_manufacturing_date >= @pFROM and   production_manufacturing_date <= @pTO union all Select production_manufacturing_id as ID, date(production_manufacturing_date) as Date, time(production_manufacturing_date) as Time, U.U_name as User, 'Cost' as item_name, Material_Cost as MAT_QTY, Unit_Cost as QTY, 'MAN' as type  FROM  production_manufacturing left join user as U on U.U_id = production_manufacturing.Production_Insert_User  WHERE production_manufacturing_date >= @pFROM and   production_manufacturing_date <= @pTO " + p.PM_EXTREA_FILTTERING;

                DataTable dr = new DataTable("DETAILS");
                MySqlCommand mc = new MySqlCommand(strMySQL, conn);
                mc.Parameters.Add("@pFROM", MySqlDbType.DateTime).Value = p.PM_FROM;
                mc.Parameters.Add("@pTO", MySqlDbType.DateTime).Value = p.PM_TO;

                da = new MySqlDataAdapter(mc);

                //Mapping the result with a table, and calculating index   
                k = da.Fill(dr);

                // Tables are added in this order, so report code can rely on index 0 for the
                // header and index 1 for DETAILS.
                ds.Tables.Add(dt);
                ds.Tables.Add(dr);
            }
            catch (MySqlException MyExcep)
            {
                throw MyExcep;
            }
            finally
            {
                conn.Close();
            }
            #endregion

            return ds;
        }

        /// <summary>
        /// Returns a DataSet with the bills in a date range as table 0 and their detail lines as
        /// table 1, named DETAILS. The same extra filter text is appended to both queries.
        /// </summary>
        public static DataSet RESURANT_REPORT_BILL(Parm p)
        {
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();

            #region Instruction Region

            MySqlConnection conn = new MySqlConnection();

            conn.ConnectionString = DAL_GENERAL.str_connection_string;

            // RES_BILL_TYPE_ALL is joined in as the first WHERE condition, so it has to be a
            // complete SQL condition. The range and extra filter follow it.
            string strMySQL = "SELECT bill_id as ID, bill.Bill_code as Ref, date(bill_date) as date, time(bill_date) as time, bill_due as Cost,bill_discount as Remark, u.u_name as user ,'BILL' as type FROM bill left join user as u on u.u_id = bill.bill_insert_user WHERE " + DAL_GENERAL.RES_BILL_TYPE_ALL + "  and bill_date >= @pFROM and bill_date  <= @pTO" + p.PM_EXTREA_FILTTERING;

            try
            {
                MySqlCommand mc_header = new MySqlCommand(strMySQL, conn);
                mc_header.CommandType = CommandType.Text;
                mc_header.Parameters.Add("@pFROM", MySqlDbType.DateTime).Value = p.PM_FROM;
                mc_header.Parameters.Add("@pTO", MySqlDbType.DateTime).Value = p.PM_TO;
                conn.Open();
     
  
                MySqlDataAdapter da = new MySqlDataAdapter(mc_header);



                //Mapping the result with a table, and calculating index  
                int k = da.Fill(dt);


                // The joins start from bill with left joins, so a bill without details still
                // yields one row with empty item columns. Price and quantity are rounded to two
                // places and returned as text followed by the unit name. The bill-type condition
                // is not applied here.
                strMySQL = "SELECT  bill_id as ID, bill_detail.Bilde_code as code,  item.Item_name as Item_Name, CONCAT(cast(round(bilde_sale_price,2)  as char),'  ', unit_name_a) as ITEM_PRICE, "
              +"  CONCAT(convert(round(bilde_qty,2) ,char),'  ',unit_name_a) as QTY, round(bilde_final_price,2) as TOTAL, Item_type as ITEM_TYPE, 'BILL_DETAILS' as CATEGORY FROM   ((bill bill left join bill_detail bill_detail on bill.bill_id=bill_detail.bilde_bill_id) left join item item on bill_detail.bilde_item_id=item.item_id) Left join item_classification itemclassification on Item.item_2category_id=itemclassification.item_classification_id left join item_unit_name_and_factor on unit_name_id=bilde_unit where bill_date >= @pFROM and bill_date <= @pTO" + p.PM_EXTREA_FILTTERING;

                DataTable dr = new DataTable("DETAILS");
                MySqlCommand mc = new MySqlCommand(strMySQL, conn);
                mc.Parameters.Add("@pFROM", MySqlDbType.DateTime).Value = p.PM_FROM;
                mc.Parameters.Add("@pTO", MySqlDbType.DateTime).Value = p.PM_TO;

                 da = new MySqlDataAdapter(mc);

                //Mapping the result with a table, and calculating index  
                k = da.Fill(dr);

                
                // Same table order as the logs report: index 0 is the bill header list and index 1
                // is DETAILS.
                ds.Tables.Add(dt);
                ds.Tables.Add(dr);
            }
            catch (MySqlException MyExcep)
            {
                throw MyExcep;
            }
            finally
            {
                conn.Close();
            }
            #endregion

            return ds;
        }
        /// <summary>
        /// Loads the first settings row into a new SETTING_RESTURANT and publishes it in
        /// DAL_GENERAL.setting_resturant, the object Build_Bill_Debit and BILL_Fix read.
        /// </summary>
        public static void Setting_Resturant_Get()
        {
            // Only the row at index int_first is read; additional settings rows have no effect.
            DataRow row = DAL_GENERAL.Get_setting().Rows[DAL_GENERAL.int_first];
            SETTING_RESTURANT setting = new SETTING_RESTURANT();
            // Every value goes through ToString and int.Parse, so a NULL column, which becomes an
            // empty string, throws FormatException.
            setting.QTY_DIGITS = int.Parse(row["Setting_Qty_Digits"].ToString());
            setting.PRICE_DIGITS = int.Parse(row["Setting_Price_Decimal"].ToString());
            setting.AMOUNT_DIGITS = int.Parse(row["Setting_Amount_Decimal"].ToString());
            setting.RATE_DIGITS = int.Parse(row["Setting_Rate_Decimal"].ToString());
            setting.VAT = Int32.Parse(row["Setting_VAT"].ToString());
            // The same VAT column is parsed twice: once stored as a number and once passed to
            // DAL_GENERAL.Get_Vat for the VAT object.
            setting.SETTING_VAT = DAL_GENERAL.Get_Vat(Int32.Parse(row["Setting_VAT"].ToString()));
            setting.SETTING_OPENNING_AC_ID = int.Parse(row["Setting_Openning_Ac_Id"].ToString());
            setting.SETTING_CAST_CENTER_AC_TYPE = int.Parse(row["Setting_Cost_Center_Ac_Type"].ToString());
            setting.SETTING_CLOSING_AC_ID = int.Parse(row["Setting_Closing_Ac_Id"].ToString());
            setting.SETTING_PR_AC_ID = int.Parse(row["Setting_Pr_Ac_Id"].ToString());
            setting.SETTING_SALES_AC = int.Parse(row["Setting_Sales_Ac"].ToString());
            setting.SETTING_PURCH_RETURN_AC = int.Parse(row["Setting_Purch_Return_Ac"].ToString());
            setting.SETTING_SALES_RETURN_AC = int.Parse(row["Setting_Sales_Return_Ac"].ToString());
            setting.SETTING_PURCH_AC = int.Parse(row["Setting_Purch_Ac"].ToString());
            setting.SETTING_INDISCOUNT_AC = int.Parse(row["Setting_Indiscount_Ac"].ToString());
            setting.SETTING_OUT_DISC = int.Parse(row["Setting_Out_Disc"].ToString());
            // Each precision is derived by DAL_GENERAL.PRECISION_1 from the digit counts parsed
            // just above, so those counts must be set first.
            setting.QTY_PRECISION = DAL_GENERAL.PRECISION_1(setting.QTY_DIGITS);
            setting.PRICE_PRECISION = DAL_GENERAL.PRECISION_1(setting.PRICE_DIGITS);
            setting.AMOUNT_PERCISION = DAL_GENERAL.PRECISION_1(setting.AMOUNT_DIGITS);
            setting.RATE_PERCISION = DAL_GENERAL.PRECISION_1(setting.RATE_DIGITS);
            setting.SETTING_MAIN_CURRENCY_ID = int.Parse(row["Setting_Main_Currency_id"].ToString());
            setting.SETTING_ALL_CURRENCY_ID = int.Parse(row["Setting_All_Currency_id"].ToString());
            setting.SETTING_TYPE_ID_OUT = int.Parse(row["Setting_type_id_out"].ToString());
            setting.SETTING_TYPE_ID_IN = int.Parse(row["Setting_type_id_in"].ToString());
            // These accounts and the cash customer id feed the debit rows built for fixed bills.
            setting.SalesCash_AccountId = int.Parse(row["Setting_Sales_Cah"].ToString());
            setting.SalesBankCard_AccountId = int.Parse(row["Setting_Sales_Bankcard"].ToString());
            setting.SalesDebit_CurrencyId = int.Parse(row["Setting_Sales_Dueamt"].ToString());
            setting.V_CUSTOMER_CASH = int.Parse(row["Setting_cash_customer_id"].ToString());

            // The shared object is replaced only after every field parsed. A parse failure leaves
            // the previous settings in place.
            DAL_GENERAL.setting_resturant= setting;


        }
    }
}
