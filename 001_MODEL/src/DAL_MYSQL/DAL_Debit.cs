/*
 * Reads and writes vouchers in MySQL: a header row in debit with its lines in debit_details,
 * definition rows in debit_def, and trips in trip together with the paired journal rows they post
 * to account_voucher. Each method opens its own connection, usually from
 * DAL_GENERAL.str_connection_string (one balance query uses a separately configured server), and
 * closes it in finally. Write methods run their statements in one transaction and, where they log,
 * write the log entry only after commit. Most of them return null without touching the database
 * when DAL_GENERAL.Test_Update is 1. The *_New_NO methods compute the next number as MAX+1, and
 * the Get methods rebuild model objects from rows, reporting "not found" as an id of 0.
 */
using System;

using System.Collections.Generic;

using System.Data;

using MySql.Data.MySqlClient;
using MyLogs = DAL_MYSQL.DAL_LOGS;
using DAL_LOG = DAL_MYSQL.DAL_LOGS;


namespace DAL_MYSQL

{

    

     /// <summary>
     /// Holds no instance state, and no connection or transaction is shared between calls. When one
     /// method calls another, as Debit_Delete calls Debit_Get and Debit_Def_Delete calls
     /// Debit_Def_Get, the inner call opens its own connection and runs outside the caller's
     /// transaction.
     /// </summary>
     public  class DAL_Debit
    {

        public DAL_Debit()
        { }

        /// <summary>
        /// Returns one more than the highest deb_id in debit. IFNULL turns the NULL that MAX gives
        /// on an empty table into 0, so the first number is 1; a top id of 41 gives 42. The CAST to
        /// UNSIGNED keeps the scalar an integer before Convert.ToInt32 narrows it to int. The
        /// number is only computed, not reserved in the table.
        /// </summary>
        public static int Debit_New_NO()
        {
            
            MySqlCommand cmd = new MySqlCommand();
            int no = 1;

            

            MySqlConnection con_new_no = new MySqlConnection();
            con_new_no.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con_new_no;

            cmd.CommandType = CommandType.Text;
            string sql_string = @"SELECT CAST(ifnull(MAX(deb_id),0)+1 AS UNSIGNED) FROM debit ";
            cmd.CommandText = sql_string;

        

            try
            {
                con_new_no.Open();
                no = Convert.ToInt32(cmd.ExecuteScalar());                
                return no;
            }
            catch (Exception ex)
            {

                throw (ex);
            }

            finally
            { con_new_no.Close(); }
        }

        /// <summary>
        /// Numbers vouchers separately for each deb_type, because MAX only looks at rows whose
        /// deb_type equals ty; types 1 and 2 can therefore each reach voucher 7. A type with no
        /// rows, or with only NULL voucher numbers, starts at 1. Debit_Add stores deb_VOUCHER_NO
        /// only for debit vouchers and writes NULL for other types, and MAX ignores those NULLs.
        /// </summary>
        public static int Voucher_New_NO(int ty)
        {
            MySqlCommand cmd = new MySqlCommand();
            int no = 1;

            MySqlConnection con_new_no = new MySqlConnection();
            con_new_no.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con_new_no;

            cmd.CommandType = CommandType.Text;
            string sql_string = @"SELECT CAST(ifnull(MAX(deb_VOUCHER_NO),0)+1 AS UNSIGNED) FROM debit "+
                                    " WHERE  deb_type=" + ty.ToString();
            cmd.CommandText = sql_string;
      

            try
            {
                con_new_no.Open();
                no = Convert.ToInt32(cmd.ExecuteScalar());
                return no;
            }
            catch (Exception ex)
            {

                throw (ex);
            }

            finally
            { con_new_no.Close(); }
        }

        /// <summary>
        /// Uses the same MAX+1 rule over debit_def.Def_id, here without a CAST; Convert.ToInt32
        /// accepts whichever numeric type MySQL returns for the sum. An empty table yields 0+1 = 1.
        /// </summary>
        public static int Debit_Def_New_NO()

        {

            MySqlCommand cmd = new MySqlCommand();
            int no = 1;



            MySqlConnection con_new_no = new MySqlConnection();
            con_new_no.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con_new_no;

            cmd.CommandType = CommandType.Text;
            string sql_string = @"SELECT IFNULL( MAX(Def_id),0)+1 FROM debit_def ";
            cmd.CommandText = sql_string;

     

            try
            {
                con_new_no.Open();
                no = Convert.ToInt32(cmd.ExecuteScalar());
                return no;
            }
            catch (Exception ex)
            {

                throw (ex);
            }

            finally
            { con_new_no.Close(); }
        }

        /// <summary>
        /// Inserts a voucher header and all of its detail rows in one transaction and returns the
        /// new deb_id. The return value is null when Test_Update is 1 (nothing written) and 0 when
        /// a MySqlException other than a duplicate-key error is caught and rolled back. The header
        /// must be inserted first, because its generated id becomes the deb_id of every detail row.
        /// deb.deb_details must provide the det_* columns read in the loop below.
        /// </summary>
        public static Nullable<int> Debit_Add(MODEL.Debit deb)
        {
            // When Test_Update is 1 nothing is opened or written, and the null return lets callers
            // tell this dry run apart from the 0 of a failed save.
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            int pak_id = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Open and BeginTransaction run before the try block, so a failure to connect goes
            // straight to the caller instead of reaching the rollback in the catch.
            con.Open();
            MySqlTransaction mytrans;
            mytrans = con.BeginTransaction();
            try
            {
                string comm_line = @" INSERT INTO debit( deb_date , deb_type , deb_ACC_ID , deb_cur_id , deb_cur_price , deb_cost_center_ID ,deb_notes ,"
                                                      + " deb_par_1 ,deb_par_2 , deb_ACC_ID_FROM , deb_ch_no , deb_ch_det_no , deb_ch_due_date , deb_VOUCHER_NO"
                                                      + " ,deb_cash_amount ,deb_total_amount ,deb_is_Identical,deb_chdev_ID)" +
                                    " VALUES (@deb_date,@deb_type,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_cost_center_ID ,@deb_notes," +
                                             "@deb_par_1,@deb_par_2,@deb_ACC_ID_FROM,@deb_ch_no,@deb_ch_det_no,@deb_ch_due_date  ,@deb_VOUCHER_NO"
                                              + " ,@deb_cash_amount , @deb_total_amount,@deb_is_Identical,@deb_chdev_ID)";


                MySqlCommand cmd;

                // Passing mytrans ties this insert to the transaction, so the Rollback in the
                // catch undoes it together with any detail rows already written.
                cmd = new MySqlCommand(comm_line, con, mytrans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@deb_date", deb.deb_date);

                cmd.Parameters.AddWithValue("@deb_type", deb.deb_type);

                cmd.Parameters.AddWithValue("@deb_ACC_ID", deb.deb_ACC_ID);
                cmd.Parameters.AddWithValue("@deb_cur_id", deb.deb_cur_id);
                cmd.Parameters.AddWithValue("@deb_cur_price", deb.deb_cur_price);

                // When the model holds null for this optional header field, SQL NULL is written
                // through DBNull.Value; notes and the two par fields below follow the same
                // pattern.
                if (deb.deb_cost_center_ID != null)
                { cmd.Parameters.AddWithValue("@deb_cost_center_ID", deb.deb_cost_center_ID); }
                else { cmd.Parameters.AddWithValue("@deb_cost_center_ID", DBNull.Value); }

                if (deb.deb_notes != null)
                { cmd.Parameters.AddWithValue("@deb_notes", deb.deb_notes); }
                else { cmd.Parameters.AddWithValue("@deb_notes", DBNull.Value); }

                if (deb.deb_par_1 != null)
                { cmd.Parameters.AddWithValue("@deb_par_1", deb.deb_par_1); }
                else { cmd.Parameters.AddWithValue("@deb_par_1", DBNull.Value); }

                if (deb.deb_par_2 != null)
                { cmd.Parameters.AddWithValue("@deb_par_2", deb.deb_par_2); }
                else { cmd.Parameters.AddWithValue("@deb_par_2", DBNull.Value); }

                cmd.Parameters.AddWithValue("@deb_ACC_ID_FROM", deb.deb_ACC_ID_FROM);

                if (deb.deb_ch_no != null)
                { cmd.Parameters.AddWithValue("@deb_ch_no", deb.deb_ch_no); }
                else { cmd.Parameters.AddWithValue("@deb_ch_no", DBNull.Value); }

                if (deb.deb_ch_no != null)
                { cmd.Parameters.AddWithValue("@deb_ch_det_no", deb.deb_ch_det_no); }
                else { cmd.Parameters.AddWithValue("@deb_ch_det_no", DBNull.Value); }

                cmd.Parameters.AddWithValue("@deb_ch_due_date", deb.deb_ch_due_date);


                // Only debit vouchers keep their deb_VOUCHER_NO, and every other type stores NULL.
                // As a result, Voucher_New_NO never sees numbers for the other types.
                if (deb.deb_type == DAL.DAL_GENERAL.st_Debit_Voucher)
                {

                    cmd.Parameters.AddWithValue("@deb_VOUCHER_NO", deb.deb_VOUCHER_NO);

                }
                else { cmd.Parameters.AddWithValue("@deb_VOUCHER_NO", DBNull.Value); }

                cmd.Parameters.AddWithValue("@deb_cash_amount", deb.deb_cash_amount);

                cmd.Parameters.AddWithValue("@deb_total_amount", deb.deb_total_amount);
                cmd.Parameters.AddWithValue("@deb_is_Identical", deb.deb_is_Identical);

                cmd.Parameters.AddWithValue("@deb_chdev_ID", deb.deb_chdev_ID);

                int res = cmd.ExecuteNonQuery();


                // get the deb id
                int my_deb_id;
                // LastInsertedId is the AUTO_INCREMENT value produced by the header INSERT just
                // run on this command. It is read before any detail command executes so that it
                // belongs to the header row.
                my_deb_id = Convert.ToInt32(cmd.LastInsertedId);

                 

                // details

                foreach (DataRow dr in deb.deb_details.Rows)
                {
                    // Runs one INSERT per row of deb_details, all inside mytrans. The DataRow
                    // columns are named det_* and are mapped onto the deb_* columns of
                    // debit_details. An empty details table leaves a header with no lines.
                    string comm_line_del_body = @" INSERT INTO debit_details(deb_id,deb_detail_note,deb_ACC_det_ID," +
                                                                              "deb_cost_center_ID,deb_deb ,deb_cred ,deb_cur_id , deb_cur_price )" +
                                    " VALUES (@deb_id ,@deb_detail_note,@deb_ACC_det_ID,@deb_cost_center_ID,@deb_deb ,@deb_cred ," +
                                    "@deb_cur_id , @deb_cur_price)";
                    MySqlCommand cmd1;
                    cmd1 = new MySqlCommand(comm_line_del_body, con, mytrans);
                    cmd1.CommandType = CommandType.Text;

                    cmd1.Parameters.AddWithValue("@deb_id", my_deb_id);
                    cmd1.Parameters.AddWithValue("@deb_ACC_det_ID", dr["det_ACC_ID"]);
                    if (dr["det_cost_center_ID"] != DBNull.Value)
                    { cmd1.Parameters.AddWithValue("@deb_cost_center_ID", dr["det_cost_center_ID"]); }
                    else { cmd1.Parameters.AddWithValue("@deb_cost_center_ID", DBNull.Value); }

                    cmd1.Parameters.AddWithValue("@deb_detail_note", dr["det_detail_note"]);
                    cmd1.Parameters.AddWithValue("@deb_deb", dr["det_deb"]);
                    cmd1.Parameters.AddWithValue("@deb_cred", dr["det_cred"]);
                    // Journal vouchers take each line's currency from its own det_cur_id, so the
                    // lines of one voucher may differ in currency. Every other type forces the
                    // header currency onto all lines, while the rate always comes from the row's
                    // det_cur_price. For example, a receipt in currency 2 with a row carrying
                    // det_cur_id 3 is stored with deb_cur_id 2.
                    if (deb.deb_type == DAL.DAL_GENERAL.st_Journal_Voucher)
                    { cmd1.Parameters.AddWithValue("@deb_cur_id", dr["det_cur_id"]); }
                    else { cmd1.Parameters.AddWithValue("@deb_cur_id", deb.deb_cur_id); }

                    cmd1.Parameters.AddWithValue("@deb_cur_price", dr["det_cur_price"]);
                    int res1 = cmd1.ExecuteNonQuery();





                }

                // The commit comes before the log write, so the log entry is not part of the
                // transaction. pak_id takes the new id only after the commit has succeeded.
                mytrans.Commit();
                pak_id = my_deb_id;

                // update logs
                bool res_log = MyLogs.Entry_External_LOG(DAL.DAL_GENERAL.st_log_act_new, DAL.DAL_GENERAL.st_log_tb_Debit, "", my_deb_id, DAL.DAL_GENERAL.st_logfiles.Debit, DAL.DAL_GENERAL.MyIP);


            }
            catch (MySqlException sq_ex)
            {
                // Rollback removes the header and any detail rows already inserted. Only MySQL
                // error 1062 (duplicate entry for a unique key) is rethrown; any other
                // MySqlException shows up as a return value of 0.
                mytrans.Rollback();
                pak_id = 0;
                if (sq_ex.Number == 1062) { throw sq_ex; }

            }
            finally { con.Close(); }

            return pak_id;
        }

        /// <summary>
        /// Replaces a saved voucher in one transaction: it deletes the voucher's detail rows,
        /// rewrites the header, copies the header onto any linked account_voucher rows, and
        /// re-inserts the details from deb.deb_details. deb_type and deb_VOUCHER_NO are not in the
        /// UPDATE, so the voucher keeps its type and number. notes goes only into the log entry,
        /// not into the voucher. It returns null under Test_Update and true after commit; on a
        /// MySqlException it rolls back and returns false, except that error 1062 is rethrown.
        /// </summary>
        public static Nullable<bool> Debit_Update(MODEL.Debit deb,string notes)
        { if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            bool saved = true;

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();

            MySqlTransaction mytrans =  con.BeginTransaction();
            try
            {
                // The batch turns FOREIGN_KEY_CHECKS off for this session around the DELETE and
                // UPDATE and turns it back on at the end. Besides the edited fields, the UPDATE
                // always sets deb_at_start to 0, deb_is_Identical to 0 and in_modified to 1. It
                // also stamps deb_add_date with now() and records the editing user. An edited
                // voucher therefore loses any identical mark until Debit_Update_Identical sets it
                // again.
                string sql_update = @"SET FOREIGN_KEY_CHECKS=0;  DELETE FROM debit_details  WHERE debit_details.deb_id =@deb_id_del;  " +
                                    " UPDATE `debit`  SET `deb_date`=@deb_date,`deb_ACC_ID`=@deb_ACC_ID,`deb_cur_id`=@deb_cur_id," +
                                    "`deb_cur_price`=@deb_cur_price   ,`deb_cost_center_ID`=@deb_cost_center_ID   ," +
                                    "`deb_notes`=@deb_notes,`deb_par_1`=@deb_par_1 , `deb_par_2`=@deb_par_2  , " +
                                    "`deb_ACC_ID_FROM`=@deb_ACC_ID_FROM , "+
                                " `deb_ch_no`=@deb_ch_no , `deb_ch_det_no`=@deb_ch_det_no ,`deb_ch_due_date`=@deb_ch_due_date " +
                                    ",`deb_at_start`=0 ,`deb_cash_amount`=@deb_cash_amount ,  `deb_total_amount`=@deb_total_amount "+
                                    " ,`deb_is_Identical`=0,in_modified=1"+
                                    " ,deb_chdev_ID=@deb_chdev_ID ,deb_add_date=now(),deb_edit_user=@deb_edit_user "+
                                    " WHERE `deb_id`=@deb_id ; SET FOREIGN_KEY_CHECKS=1; ";

                MySqlCommand cmd;

                cmd = new MySqlCommand(sql_update, con, mytrans);
                cmd.CommandType = CommandType.Text;

                // The same deb_id is bound twice because the batch names it separately for the
                // DELETE and for the UPDATE.
                cmd.Parameters.AddWithValue("@deb_id_del", deb.deb_id);

                cmd.Parameters.AddWithValue("@deb_id", deb.deb_id);
                cmd.Parameters.AddWithValue("@deb_date", deb.deb_date);

                cmd.Parameters.AddWithValue("@deb_ACC_ID", deb.deb_ACC_ID);
                cmd.Parameters.AddWithValue("@deb_cur_id", deb.deb_cur_id);
                cmd.Parameters.AddWithValue("@deb_cur_price", deb.deb_cur_price);

                if (deb.deb_cost_center_ID != null)
                { cmd.Parameters.AddWithValue("@deb_cost_center_ID", deb.deb_cost_center_ID); }
                else {  cmd.Parameters.AddWithValue("@deb_cost_center_ID", DBNull.Value); }

                cmd.Parameters.AddWithValue("@deb_notes", deb.deb_notes);

                if (deb.deb_par_1 != null)
                { cmd.Parameters.AddWithValue("@deb_par_1", deb.deb_par_1); }
                else {  cmd.Parameters.AddWithValue("@deb_par_1", DBNull.Value); }

                if (deb.deb_par_2 != null)
                { cmd.Parameters.AddWithValue("@deb_par_2", deb.deb_par_2); }
                else { cmd.Parameters.AddWithValue("@deb_par_2", DBNull.Value); }

                cmd.Parameters.AddWithValue("@deb_ACC_ID_FROM", deb.deb_ACC_ID_FROM);


                if (deb.deb_ch_no != null)
                { cmd.Parameters.AddWithValue("@deb_ch_no", deb.deb_ch_no); }
                else { cmd.Parameters.AddWithValue("@deb_ch_no", DBNull.Value); }

                if (deb.deb_ch_no != null)
                { cmd.Parameters.AddWithValue("@deb_ch_det_no", deb.deb_ch_det_no); }
                else { cmd.Parameters.AddWithValue("@deb_ch_det_no", DBNull.Value); }

                cmd.Parameters.AddWithValue("@deb_ch_due_date", deb.deb_ch_due_date);

                cmd.Parameters.AddWithValue("@deb_cash_amount", deb.deb_cash_amount);

                cmd.Parameters.AddWithValue("@deb_total_amount", deb.deb_total_amount);
                cmd.Parameters.AddWithValue("@deb_is_Identical", 0);

                cmd.Parameters.AddWithValue("@deb_chdev_ID", deb.deb_chdev_ID);
                // DAL_GENERAL.Entered_user must be set before this call. Its usr_id is recorded
                // here and again on the account_voucher rows below.
                cmd.Parameters.AddWithValue("@deb_edit_user", DAL.DAL_GENERAL.Entered_user.usr_id);


                int res = cmd.ExecuteNonQuery();








                //Get VOU
                string sql_vou = "SELECT Count(*)  FROM account_voucher  where account_voucher.deb_id = "+ deb.deb_id.ToString();
                cmd = new MySqlCommand(sql_vou, con, mytrans);
                cmd.CommandType = CommandType.Text;
                // Counts the account_voucher rows that point at this deb_id, inside mytrans, so
                // the count sees this transaction's state. The copy UPDATE below runs only when at
                // least one such row exists.
                int no_of_vou= Convert.ToInt32(cmd.ExecuteScalar());

                if (no_of_vou > 0)
                {
                    // Copies the header onto every linked account_voucher row. deb_total_amount
                    // goes into deb_AMOUNT, deb_cash_amount into deb_AMOUNT_ACC_CUR, and the
                    // cheque due date into deb_due_DATE. Account, currency, rate, cost center,
                    // notes, edit user and timestamp are copied straight across, so all linked
                    // rows end up with identical values.
                    string sql_Payment_rec = " UPDATE  account_voucher set account_voucher.deb_ACC_ID=@deb_ACC_ID," +
                                             " account_voucher.deb_cur_id=@deb_cur_id , account_voucher.deb_cur_price=@deb_cur_price ," +
                                             " account_voucher.deb_add_date=now()," +
                                             " account_voucher.deb_edit_user=@deb_edit_user" +
                                             ", account_voucher.deb_AMOUNT=@deb_total_amount   ,account_voucher.deb_AMOUNT_ACC_CUR=@deb_cash_amount, " +
                                             " account_voucher.deb_due_DATE=@deb_ch_due_date   , account_voucher.deb_cost_center_ID=@deb_cost_center_ID ," +
                                             "account_voucher.deb_notes=@deb_notes WHERE account_voucher.deb_id = @deb_id  ";

                    cmd = new MySqlCommand(sql_Payment_rec, con, mytrans);
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.AddWithValue("@deb_ACC_ID", deb.deb_ACC_ID);
                    cmd.Parameters.AddWithValue("@deb_cur_id", deb.deb_cur_id);
                    cmd.Parameters.AddWithValue("@deb_cur_price", deb.deb_cur_price);
                    cmd.Parameters.AddWithValue("@deb_edit_user", DAL.DAL_GENERAL.Entered_user.usr_id);
                    cmd.Parameters.AddWithValue("@deb_total_amount", deb.deb_total_amount);
                    cmd.Parameters.AddWithValue("@deb_cash_amount", deb.deb_cash_amount);
                    cmd.Parameters.AddWithValue("@deb_ch_due_date", deb.deb_ch_due_date);

                    if (deb.deb_cost_center_ID != null)
                    { cmd.Parameters.AddWithValue("@deb_cost_center_ID", deb.deb_cost_center_ID); }
                    else { cmd.Parameters.AddWithValue("@deb_cost_center_ID", DBNull.Value); }

                    cmd.Parameters.AddWithValue("@deb_notes", deb.deb_notes);
                    cmd.Parameters.AddWithValue("@deb_id", deb.deb_id);
                    int  res_ACC_TRA = cmd.ExecuteNonQuery();
                }








                // Details are re-inserted under the existing deb_id rather than a new one. The
                // currency rule is the same as in Debit_Add: each row's own currency for journal
                // vouchers, the header currency for every other type.
                foreach (DataRow dr in deb.deb_details.Rows)
                {
                    string comm_line_del_body = @" INSERT INTO debit_details(deb_id,deb_detail_note,deb_ACC_det_ID," +
                                                                              "deb_cost_center_ID,deb_deb ,deb_cred ,deb_cur_id , deb_cur_price )" +
                                    " VALUES (@deb_id ,@deb_detail_note,@deb_ACC_det_ID,@deb_cost_center_ID,@deb_deb ,@deb_cred ," +
                                    "@deb_cur_id , @deb_cur_price )";
                    MySqlCommand cmd1;
                    cmd1 = new MySqlCommand(comm_line_del_body, con, mytrans);
                    cmd1.CommandType = CommandType.Text;

                    cmd1.Parameters.AddWithValue("@deb_id", deb.deb_id);
                    cmd1.Parameters.AddWithValue("@deb_ACC_det_ID", dr["det_ACC_ID"]);
                    if (dr["det_cost_center_ID"] != DBNull.Value)
                    { cmd1.Parameters.AddWithValue("@deb_cost_center_ID", dr["det_cost_center_ID"]); }
                    else { cmd1.Parameters.AddWithValue("@deb_cost_center_ID", DBNull.Value); }
                  

                    cmd1.Parameters.AddWithValue("@deb_detail_note", dr["det_detail_note"]);
                    cmd1.Parameters.AddWithValue("@deb_deb", dr["det_deb"]);
                    cmd1.Parameters.AddWithValue("@deb_cred", dr["det_cred"]);

                    if (deb.deb_type == DAL.DAL_GENERAL.st_Journal_Voucher)
                    { cmd1.Parameters.AddWithValue("@deb_cur_id", dr["det_cur_id"]); }
                    else { cmd1.Parameters.AddWithValue("@deb_cur_id", deb.deb_cur_id); }

                    cmd1.Parameters.AddWithValue("@deb_cur_price", dr["det_cur_price"]);


                    int res1 = cmd1.ExecuteNonQuery();

                    // update account CURR

                    if (deb.deb_type == DAL.DAL_GENERAL.st_Journal_Voucher)
                    {
                        // For journal vouchers, each line also sets cur_id on its account in the
                        // account table to that line's currency. If one account appears on two
                        // lines, it ends up with the currency of the row processed later.
                        string sql_update_acc = @" UPDATE account set cur_id= @cur_id  WHERE acc_id =@acc_id;";
                        MySqlCommand cmd2 = new MySqlCommand(sql_update_acc, con, mytrans);
                        cmd2.CommandText = sql_update_acc;
                        cmd2.CommandType = CommandType.Text;

                        cmd2.Parameters.AddWithValue("@cur_id", dr["det_cur_id"]);
                        cmd2.Parameters.AddWithValue("@acc_id", dr["det_acc_ID"]);
                        int res2 = cmd2.ExecuteNonQuery();
                    }



                }

                // One commit covers the detail delete, the header update, the account_voucher
                // copy, the detail inserts and the account currency updates, so a MySqlException
                // in any of them rolls back all of them.
                mytrans.Commit();
                saved = true;



                // update logs
                MODEL.LOGS logs = DAL_LOG.Fill_LOGS(DAL.DAL_GENERAL.st_log_act_update, DAL.DAL_GENERAL.st_log_tb_Debit, "",
                     deb.deb_id, DAL.DAL_GENERAL.st_logfiles.Debit, DAL.DAL_GENERAL.MyIP);
                // The entry built by Fill_LOGS is completed with the caller's notes and the
                // voucher number before Entry_External_LOG writes it.
                logs.LOG_NOTES = notes;
                logs.log_no = deb.deb_VOUCHER_NO;
               bool res_log = MyLogs.Entry_External_LOG(logs);

            }
            catch (MySqlException sq_ex)
            {
                mytrans.Rollback();

                saved = false;
                if (sq_ex.Number == 1062) { throw sq_ex; }

            }
            finally { con.Close(); }

            return saved;
        }

        /// <summary>
        /// Sets only the deb_is_Identical column of one voucher, in its own transaction. The bool
        /// is bound as a parameter, so the column receives 1 for true and 0 for false. Unlike the
        /// other writers, this method ignores Test_Update and writes no log. It returns true after
        /// commit and false when a MySqlException is caught, and it rethrows nothing. Debit_Update
        /// resets the column to 0, and Debit_Def_Delete also resets it where it equals a deleted
        /// definition id.
        /// </summary>
        public static bool Debit_Update_Identical(int deb_id,bool identical)
        {
            bool saved = true;

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            MySqlTransaction mytrans;
            mytrans = con.BeginTransaction();
            try
            {

                string sql_update = @" UPDATE `debit`  SET `deb_is_Identical`=@deb_is_Identical WHERE `deb_id`=@deb_id ; ";

                MySqlCommand cmd;

                cmd = new MySqlCommand(sql_update, con, mytrans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@deb_is_Identical", identical);


                cmd.Parameters.AddWithValue("@deb_id", deb_id);
                
                int res = cmd.ExecuteNonQuery();

                mytrans.Commit();
                saved = true;




            }
            catch (MySqlException)
            {
                mytrans.Rollback();
                con.Close();
                saved = false;
               
                
            }
            finally { con.Close(); }

            return saved;
        }

        /// <summary>
        /// Removes a voucher in one transaction: its header, its detail rows, the account_voucher
        /// rows that carry its deb_id, and the account_sequence_no rows whose at_i_no equals it. It
        /// then logs the deletion with the caller's notes. It returns null under Test_Update, true
        /// on success, and false when a MySqlException is caught; nothing is rethrown.
        /// </summary>
        public static Nullable<bool> Debit_Delete(int deb_id,string notes)
        {
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            bool deleted = true;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            MySqlTransaction mytrans;
            mytrans = con.BeginTransaction();
            try
            {
                // The voucher is read first, over Debit_Get's own connection, so its type and
                // voucher number are still available for the log after its rows are gone.
                MODEL.Debit deb = Debit_Get( deb_id);
                
                // The header DELETE matches only rows with deb_at_start = 0, so a voucher whose
                // deb_at_start is nonzero keeps its header row. Foreign key checks are switched
                // off for the batch and back on at its end.
                string comm_line = @"SET FOREIGN_KEY_CHECKS=0; DELETE FROM debit WHERE deb_id = @deb_id  AND (deb_at_start = 0) ;" +
                                     " DELETE FROM debit_details WHERE debit_details.deb_id = @deb_id;" +
                                    "  SET FOREIGN_KEY_CHECKS=1;";


                MySqlCommand cmd;

                cmd = new MySqlCommand(comm_line, con,mytrans);
                cmd.CommandType = CommandType.Text;


                cmd.Parameters.AddWithValue("@deb_id", deb_id );
               
                int res = cmd.ExecuteNonQuery();

                // delete voucher

                string comm_line_vou  = " DELETE FROM account_voucher WHERE account_voucher.deb_id = " + deb_id.ToString();

                // account_voucher rows are matched on deb_id and account_sequence_no rows on
                // at_i_no, both against the same voucher id and both within mytrans.
                cmd = new MySqlCommand(comm_line_vou, con, mytrans);
                cmd.CommandType = CommandType.Text;
                int res_delete_vou = cmd.ExecuteNonQuery();

                string comm_line_sequ = @"delete from account_sequence_no where at_i_no=" + deb_id.ToString();
                cmd = new MySqlCommand(comm_line_sequ, con, mytrans);
                cmd.CommandType = CommandType.Text;
                int res_delete_main = cmd.ExecuteNonQuery();

                // The connection is closed straight after commit because the log write below does
                // not use it. The later Close in finally has no effect on a connection that is
                // already closed.
                mytrans.Commit();
                con.Close();


                // update logs
                MODEL.LOGS logs = DAL_LOG.Fill_LOGS(DAL.DAL_GENERAL.st_log_act_delete, DAL.DAL_GENERAL.st_log_tb_Debit,
                    DAL_LOG.Vou_name(deb.deb_type), deb.deb_id, DAL.DAL_GENERAL.st_logfiles.Debit, DAL.DAL_GENERAL.MyIP);

                // The log call passes Vou_name of the voucher's type where the other log calls
                // pass an empty string, and the voucher number and notes are added before the
                // entry is written.
                logs.log_no = deb.deb_VOUCHER_NO;
                logs.LOG_NOTES = notes;
               bool res_log = MyLogs.Entry_External_LOG(logs);

            }
            catch (MySqlException)
            {
                mytrans.Rollback();
                con.Close();
                deleted = false;
            }
            finally { con.Close(); }

            return deleted;
        }

        /// <summary>
        /// Loads one voucher and its lines. If no header matches, it returns a Debit with deb_id 0
        /// but still runs the detail query. Header columns are aliased as cur_id, cur_price and
        /// acc_id and read back under those names. For receipt and payment vouchers the detail
        /// table is reshaped so that the voucher's own account appears as a single synthetic line
        /// carrying deb_cash_amount. Other types get the detail rows exactly as queried. Any
        /// exception is rethrown.
        /// </summary>
        public static MODEL.Debit Debit_Get(int deb_id)
        {

            DataTable dt = new DataTable();
            MODEL.Debit deb = new MODEL.Debit();

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string sq_cur_1 = @"SELECT  deb_id , deb_par_1 , deb_par_2 , deb_date , deb_cur_id AS cur_id , deb_cur_price AS cur_price , " +
                                " deb_type , deb_VOUCHER_NO , deb_notes , deb_edit_user , deb_chdev_ID , deb_ACC_ID AS acc_id , " +
                                " deb_cost_center_ID , deb_cash_amount , deb_at_start " +
                                    " FROM debit WHERE deb_id =" + deb_id.ToString();

            try
            {
                MySqlDataAdapter da;

                con.Open();

                da = new MySqlDataAdapter(sq_cur_1, con);
                int n = da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    // deb_id, deb_date, cur_id, cur_price, deb_type and deb_at_start are converted
                    // without a DBNull check, so those columns must hold values. Of the optional
                    // fields, deb_par_1, deb_par_2 and deb_chdev_ID are set to null explicitly,
                    // while the others keep the model's defaults when NULL.
                    deb.deb_id = (Convert.ToInt32(dt.Rows[0]["deb_id"]));

                    if (dt.Rows[0]["deb_par_1"] == DBNull.Value) { deb.deb_par_1 = null; }
                    else { deb.deb_par_1 = (Convert.ToInt32(dt.Rows[0]["deb_par_1"])); }

                    if (dt.Rows[0]["deb_par_2"] == DBNull.Value) { deb.deb_par_2 = null; }
                    else { deb.deb_par_2 = (Convert.ToInt32(dt.Rows[0]["deb_par_2"])); }

                    deb.deb_date = (Convert.ToDateTime(dt.Rows[0]["deb_date"]));

                    deb.deb_cur_id = (Convert.ToInt32(dt.Rows[0]["cur_id"]));
                    deb.deb_cur_price = (Convert.ToDecimal(dt.Rows[0]["cur_price"]));

                    deb.deb_type = (Convert.ToInt32(dt.Rows[0]["deb_type"]));
                    // deb_VOUCHER_NO is NULL for every type except debit vouchers (see Debit_Add),
                    // and it is read through DAL_GENERAL.To_Int.
                    deb.deb_VOUCHER_NO = DAL.DAL_GENERAL.To_Int(dt.Rows[0]["deb_VOUCHER_NO"]);

                    // DBNull.ToString() gives an empty string, so for a found voucher deb_notes is
                    // never null after loading.
                    deb.deb_notes = (dt.Rows[0]["deb_notes"].ToString());

                    if (dt.Rows[0]["deb_edit_user"] != DBNull.Value)
                    { deb.deb_edit_user = (Convert.ToInt32(dt.Rows[0]["deb_edit_user"])); }

                    if (dt.Rows[0]["deb_chdev_ID"] != DBNull.Value) { deb.deb_chdev_ID = (Convert.ToInt32(dt.Rows[0]["deb_chdev_ID"])); }
                    else { deb.deb_chdev_ID = null; }

                    if (dt.Rows[0]["acc_id"] != DBNull.Value)
                    { deb.deb_ACC_ID = (Convert.ToInt32(dt.Rows[0]["acc_id"])); }

                    if (dt.Rows[0]["deb_cost_center_ID"] != DBNull.Value)
                    { deb.deb_cost_center_ID = (Convert.ToInt32(dt.Rows[0]["deb_cost_center_ID"])); }

                    if (dt.Rows[0]["deb_cash_amount"] != DBNull.Value)
                    { deb.deb_cash_amount = (Convert.ToDecimal(dt.Rows[0]["deb_cash_amount"])); }

                    deb.deb_at_start = (Convert.ToInt32(dt.Rows[0]["deb_at_start"]));

                }
                else { deb.deb_id = 0; }

                // fill details
                DataTable dt_details = new DataTable();
                // Detail rows are joined to account for the account name and number, and aliased
                // to the same column names that Delete_Debit_Get produces. These names differ from
                // the det_ACC_ID, det_cur_id and det_cur_price that Debit_Add reads. Ordering by
                // det_deb DESC puts the largest debit lines first and the pure credit lines last.
                // The INNER JOIN leaves out any line whose account row does not exist.
                dt_details = DAL.DAL_GENERAL.select("SELECT debit_details.deb_id , debit_details.deb_ACC_det_ID AS acc_id , account.acc_name , account.acc_no ," +
                    " debit_details.deb_cost_center_ID , debit_details.deb_deb AS det_deb , debit_details.deb_cred AS det_cred ," +
                    " debit_details.deb_cur_id AS cur_id , debit_details.deb_detail_note AS det_detail_note , debit_details.deb_cur_price AS cur_price" +
                    " FROM debit_details INNER JOIN account ON debit_details.deb_ACC_det_ID = account.acc_id" +
                    " WHERE debit_details.deb_id =" + deb_id.ToString() + " ORDER BY det_deb DESC");
              
                // For a receipt, every line posted to the voucher's own account is filtered out
                // and replaced by one row at position 0 that debits that account with
                // deb_cash_amount. For example, with header account 5, cash 100, and lines (5,
                // debit 100) and (9, credit 100), the result is the synthetic (5, debit 100)
                // followed by (9, credit 100). If the filter leaves no rows, CopyToDataTable
                // throws InvalidOperationException, which the catch rethrows.
                if (deb.deb_type == DAL.DAL_GENERAL.st_Receipt_Voucher)
                {

                    deb.deb_details = dt_details.Select("acc_id <> " + deb.deb_ACC_ID.ToString()).CopyToDataTable();
                    DataRow dr_acc = deb.deb_details.NewRow();
                    // DAL_ACCOUNT.GET supplies the name and number for the synthetic row. A null
                    // header account is looked up as id 0 through GetValueOrDefault.
                    MODEL.ACCOUNT acc = DAL_ACCOUNT.GET(deb.deb_ACC_ID.GetValueOrDefault());
                    dr_acc["acc_id"] = acc.ACC_ID;
                    dr_acc["deb_id"] = deb.deb_id;
                    dr_acc["acc_name"] = acc.ACC_NAME;
                    dr_acc["acc_no"] = acc.acc_no;
                    dr_acc["deb_cost_center_ID"] = 0;
                    dr_acc["det_deb"] = deb.deb_cash_amount;
                    dr_acc["det_cred"] = 0;
                    dr_acc["cur_id"] = deb.deb_cur_id;
                    dr_acc["det_detail_note"] = "Receipt No. " + deb.deb_par_1.ToString();
                    dr_acc["cur_price"] = deb.deb_cur_price;
                    deb.deb_details.Rows.InsertAt(dr_acc, 0);

                } 
                else if (deb.deb_type == DAL.DAL_GENERAL.st_Payment_Voucher)
                {

                    // Payments repeat the receipt case with the sides swapped: the voucher's own
                    // account row credits deb_cash_amount and is appended last instead of inserted
                    // first, so it follows the lines already sorted by det_deb. Its note starts
                    // with "Payment No." followed by deb_par_1.
                    deb.deb_details = dt_details.Select("acc_id <> " + deb.deb_ACC_ID.ToString()).CopyToDataTable();
                    DataRow dr_acc = deb.deb_details.NewRow();
                    MODEL.ACCOUNT acc = DAL_ACCOUNT.GET(deb.deb_ACC_ID.GetValueOrDefault());
                    dr_acc["acc_id"] = acc.ACC_ID;
                    dr_acc["acc_name"] = acc.ACC_NAME;
                    dr_acc["acc_no"] = acc.acc_no;
                    dr_acc["deb_cost_center_ID"] = 0;
                    dr_acc["det_deb"] = 0;
                    dr_acc["det_cred"] = deb.deb_cash_amount;
                    dr_acc["cur_id"] = deb.deb_cur_id;
                    dr_acc["cur_price"] = deb.deb_cur_price;
                    dr_acc["deb_id"] = deb.deb_id;
                    dr_acc["det_detail_note"] = "Payment No. " + deb.deb_par_1.ToString();
                    deb.deb_details.Rows.Add(dr_acc);
                   
                }

                else
                 { deb.deb_details = dt_details; }




            }
            catch (Exception ex)
            {

                throw (ex);

            }
            finally { con.Close(); }

            return deb;


        }

        // Get deleted one
        public static MODEL.Debit Delete_Debit_Get(int op_id)
        {

            // Builds a Debit from the debit_del and debit_details_del tables for op_id. Columns
            // are aliased to the names Debit_Get produces, so both methods return details in the
            // same shape. Fewer header columns are read here: deb_par_2, deb_edit_user,
            // deb_cost_center_ID and deb_cash_amount keep the model defaults, and deb_chdev_ID is
            // set to null. As in Debit_Get, a missing header gives deb_id 0.
            DataTable dt = new DataTable();
            MODEL.Debit deb = new MODEL.Debit();

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string sq_cur_1 = @"SELECT deb_id
      ,deb_par_1
      ,deb_date
      ,deb_cur_id AS cur_id
      ,deb_cur_price AS cur_price
      ,deb_type
      ,deb_VOUCHER_NO
      ,deb_notes
      ,deb_ACC_ID AS acc_id
      ,deb_at_start
FROM debit_del WHERE deb_id =" + op_id.ToString();

            try
            {
                MySqlDataAdapter da;

                con.Open();

                da = new MySqlDataAdapter(sq_cur_1, con);
                int n = da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    deb.deb_id = (Convert.ToInt32(dt.Rows[0]["deb_id"]));

                    if (dt.Rows[0]["deb_par_1"] == DBNull.Value) { deb.deb_par_1 = null; }
                    else { deb.deb_par_1 = (Convert.ToInt32(dt.Rows[0]["deb_par_1"])); }

                    deb.deb_date = (Convert.ToDateTime(dt.Rows[0]["deb_date"]));

                    deb.deb_cur_id = (Convert.ToInt32(dt.Rows[0]["cur_id"]));
                    deb.deb_cur_price = (Convert.ToDecimal(dt.Rows[0]["cur_price"]));

                    deb.deb_type = (Convert.ToInt32(dt.Rows[0]["deb_type"]));
                    deb.deb_VOUCHER_NO = DAL.DAL_GENERAL.To_Int(dt.Rows[0]["deb_VOUCHER_NO"]);

                    deb.deb_notes = (dt.Rows[0]["deb_notes"].ToString());

                    deb.deb_chdev_ID = null;

                    if (dt.Rows[0]["acc_id"] != DBNull.Value)
                    { deb.deb_ACC_ID = (Convert.ToInt32(dt.Rows[0]["acc_id"])); }

                    deb.deb_at_start = (Convert.ToInt32(dt.Rows[0]["deb_at_start"]));

                }
                else { deb.deb_id = 0; }

                // fill details
                 DataTable dt_details = new DataTable();
                // Deleted lines are selected by del_deb_id and joined to account through
                // del_det_acc_account_ID. Their det_deb, det_cred and det_detail_note columns
                // already have the names the reshaping below expects, so only the other columns
                // are aliased.
                dt_details = DAL.DAL_GENERAL.select("SELECT debit_details_del.del_deb_id AS deb_id , debit_details_del.del_det_acc_account_ID AS acc_id , account.acc_name , account.acc_no ,"+
                    " debit_details_del.det_cost_center_ID AS deb_cost_center_ID , debit_details_del.det_deb , debit_details_del.det_cred ," +
                    " debit_details_del.det_cur_id AS cur_id , debit_details_del.det_detail_note , debit_details_del.det_cur_price AS cur_price" +
                    " FROM debit_details_del INNER JOIN account ON debit_details_del.del_det_acc_account_ID = account.acc_id" +
                    " WHERE debit_details_del.del_deb_id =" + op_id.ToString() + " ORDER BY det_deb DESC");

                // Receipt and payment vouchers are reshaped as in Debit_Get, with the same
                // positions and sides, except that the synthetic row gets no detail note.
                if (deb.deb_type == DAL.DAL_GENERAL.st_Receipt_Voucher)
                {

                    deb.deb_details = dt_details.Select("acc_id <> " + deb.deb_ACC_ID.ToString()).CopyToDataTable();
                    DataRow dr_acc = deb.deb_details.NewRow();
                    MODEL.ACCOUNT acc = DAL_ACCOUNT.GET(deb.deb_ACC_ID.GetValueOrDefault());
                    dr_acc["acc_id"] = acc.ACC_ID;
                    dr_acc["deb_id"] = deb.deb_id;
                    dr_acc["acc_name"] = acc.ACC_NAME;
                    dr_acc["acc_no"] = acc.acc_no;
                    dr_acc["deb_cost_center_ID"] = 0;
                    dr_acc["det_deb"] = deb.deb_cash_amount;
                    dr_acc["det_cred"] = 0;
                    dr_acc["cur_id"] = deb.deb_cur_id;
                    dr_acc["cur_price"] = deb.deb_cur_price;
                    deb.deb_details.Rows.InsertAt(dr_acc, 0);


                }
                else if (deb.deb_type == DAL.DAL_GENERAL.st_Payment_Voucher)
                {

                    deb.deb_details = dt_details.Select("acc_id <> " + deb.deb_ACC_ID.ToString()).CopyToDataTable();
                    DataRow dr_acc = deb.deb_details.NewRow();
                    MODEL.ACCOUNT acc = DAL_ACCOUNT.GET(deb.deb_ACC_ID.GetValueOrDefault());
                    dr_acc["acc_id"] = acc.ACC_ID;
                    dr_acc["acc_name"] = acc.ACC_NAME;
                    dr_acc["acc_no"] = acc.acc_no;
                    dr_acc["deb_cost_center_ID"] = 0;
                    dr_acc["det_deb"] = 0;
                    dr_acc["det_cred"] = deb.deb_cash_amount;
                    dr_acc["cur_id"] = deb.deb_cur_id;
                    dr_acc["cur_price"] = deb.deb_cur_price;
                    dr_acc["deb_id"] = deb.deb_id;
                    deb.deb_details.Rows.Add(dr_acc);

                }
                else
                { deb.deb_details = dt_details; }
            }
            catch (Exception ex)
            {

                throw (ex);

            }
            finally { con.Close(); }

            return deb;


        }

        public static DataTable Debit_Daily(string cond, int acc_id, DateTime start_date, DateTime end_date)
        {

            DataTable dt = new DataTable();
            DataTable dt_1 = new DataTable();

            MySqlConnection con = new MySqlConnection();

            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            try
            {

                // REC_PAY carries the amount only for receipts and PAY_AMOUNT only for payments,
                // so each column can be summed into a separate total. For example, a receipt of
                // 250 yields REC_PAY 250 and PAY_AMOUNT 0. The type constants are concatenated
                // into the SQL text rather than bound.
                string sq_cur_1 = @"SELECT deb_id, deb_type ,fun_name ,acc_name_E ,deb_VOUCHER_NO , deb_cash_amount , deb_notes," +
                                @" case when deb_type="+ DAL.DAL_GENERAL.st_Receipt_Voucher+"  then deb_cash_amount else 0 end AS REC_PAY"+
                                @" , case when deb_type="+ DAL.DAL_GENERAL.st_Payment_Voucher+"  then deb_cash_amount else 0 end AS PAY_AMOUNT  FROM debit" +
                                @" WHERE  " + cond;
                // if acc_id =0 then apply all else
                if (acc_id != DAL.DAL_GENERAL.Int_All)
                { sq_cur_1 += @"  AND  debit.deb_ACC_ID=" + acc_id + @" "; }

                // UNION, unlike UNION ALL, drops rows that match in every selected column. In this
                // half the amount comes from deb_AMOUNT, renamed deb_cash_amount so the columns
                // line up by position with the first half. Fund and account names come from INNER
                // JOINs, so voucher rows without a matching fund or account are left out.
                sq_cur_1 += @" UNION SELECT account_voucher.deb_id,account_voucher.deb_type,funds.fun_name,account.acc_name_E ,"+
                            @" account_voucher.deb_VOUCHER_NO ,account_voucher.deb_AMOUNT AS deb_cash_amount,account_voucher.deb_notes ,"+
                            @" case when account_voucher.deb_type=" + DAL.DAL_GENERAL.st_Receipt_Voucher + "  then  account_voucher.deb_AMOUNT else 0 end AS REC_PAY,"+
                            @" case when account_voucher.deb_type=" + DAL.DAL_GENERAL.st_Payment_Voucher + "  then account_voucher.deb_AMOUNT else 0 end AS PAY_AMOUNT    FROM account_voucher "+
                            @" INNER JOIN funds ON account_voucher.fund_id = funds.fun_id "+
                            @" INNER JOIN account ON account_voucher.deb_ACC_ID = account.acc_id" +
                            @" WHERE account_voucher.deb_type IN ("+ DAL.DAL_GENERAL.st_Receipt_Voucher+","+ DAL.DAL_GENERAL.st_Payment_Voucher+")" +
                            @" AND ("+ cond+")" ;

                if (acc_id != DAL.DAL_GENERAL.Int_All)
                { sq_cur_1 += @"  AND  account_voucher.deb_ACC_ID=" + acc_id + @" "; }







                // The ORDER BY applies to the whole UNION result and sorts it by voucher number,
                // highest first.
                sq_cur_1 = sq_cur_1 + " ORDER BY deb_VOUCHER_NO DESC";






                MySqlCommand cmd = new MySqlCommand(sq_cur_1,con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@start_date", start_date);
                cmd.Parameters.AddWithValue("@end_date", end_date);


                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                int n = da.Fill(dt_1);

                // Clone copies only the schema, giving an empty table with the same columns to
                // receive the regrouped rows.
                dt = dt_1.Clone();

                DataView view = new DataView(dt_1);
                // ToTable with distinct set to true returns each deb_type once, in the order it
                // first appears in the sorted result. The loop then copies rows into dt type by
                // type, and ImportRow keeps each copied row's values.
                DataTable dt_voucher_no = view.ToTable(true, "deb_type");

                foreach (DataRow dr in dt_voucher_no.Rows)
                {
                    DataRow[] dr_first= dt_1.Select("deb_type=" + dr["deb_type"].ToString());
                    dt.ImportRow(dr_first[0]) ; 
                    DataRow[] dr_others = dt_1.Select("deb_type=" + dr["deb_type"].ToString());
                    for (int i=1;i<dr_others.Length;i++)
                    {
                        dt.ImportRow(dr_others[i]);
                    }
                    DataRow[] dr_add= dt_1.Select("deb_type=" + dr["deb_type"].ToString());
                    
                    if (dr_add.Length >0) { dt.ImportRow(dr_add[0]); }




                }
            }

            catch (MySqlException ex)
            {
                throw (ex);

            }
            finally { con.Close(); }

            return dt;


        }


        /// <summary>
        /// Returns a one-row, one-column table whose amount is credit minus debit summed over all
        /// detail lines of acc_id in vouchers dated on or before day_date. For example, lines with
        /// credit 300 and debit 120 give 180. The sign is the reverse of Factory_balance_Date_get,
        /// which counts debits as positive. With no matching lines, SUM yields NULL, so the single
        /// cell holds DBNull.
        /// </summary>
        public static DataTable Debit_Box_Get(DateTime day_date , int acc_id)
        {

            DataTable dt = new DataTable();

       
            MySqlConnection con = new MySqlConnection();

            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            try
            {
                 
                string sq_cur_1 = " SELECT SUM( det.det_cred - det.det_deb ) AS amount FROM debit_details AS det "+
                    " INNER JOIN debit AS deb ON det.deb_id = deb.deb_id WHERE det.deb_acc_det_id="+
                     acc_id.ToString()+" AND deb.deb_date<=@deb_date ";

                MySqlCommand cmd= new MySqlCommand(sq_cur_1 , con);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@deb_date", day_date);

                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                int n = da.Fill(dt);

            }

            catch (MySqlException ex)
            {
                throw (ex);

            }
            finally { con.Close(); }

            return dt;


        }

        /// <summary>
        /// Computes a signed balance for account fid up to and including date d. Each line
        /// contributes det_deb when det_deb is above 0 and minus det_cred otherwise, so a line
        /// holding both amounts counts only its debit. For example, lines (deb 50, cred 0) and (deb
        /// 0, cred 30) give 50 - 30 = 20. For cur_id 1 the currency filter is replaced by a
        /// condition built from DAL_GENERAL.get_synamics_st(1, 1); any other cur_id sums only lines
        /// in that currency. Returns 0 when nothing matches.
        /// </summary>
        public static decimal Factory_balance_Date_get(int fid, int cur_id, DateTime d)
        {
            MySqlCommand cmd = new MySqlCommand();

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con;

            cmd.CommandType = CommandType.Text;

            if (cur_id == 1)
            {
                // get_synamics_st(1, 1) must return at least four strings; they are spliced in as
                // two "a = b" tests joined by OR, and what they compare is decided in DAL_GENERAL.
                string[] st_synamics = DAL.DAL_GENERAL.get_synamics_st(1, 1);
                cmd.CommandText = @" SELECT SUM(CASE WHEN det_deb > 0 THEN det_deb ELSE -det_cred END) AS balance  FROM  debit_details" +
                                  " INNER JOIN debit ON debit_details.deb_id = debit.deb_id WHERE (" + st_synamics[0] +
                                  " = " + st_synamics[1] +
                                  " OR " + st_synamics[2] +
                                  " = " + st_synamics[3] +
                                  ") AND debit_details.deb_acc_det_id = " + fid.ToString() +
                                  " AND debit.deb_date <=@deb_date  ";
            }
            else
            {
                cmd.CommandText = @" SELECT SUM(CASE WHEN det_deb > 0 THEN det_deb ELSE -det_cred END) AS balance  FROM  debit_details" +
                                  " INNER JOIN debit ON debit_details.deb_id = debit.deb_id WHERE debit_details.deb_acc_det_id = " + fid.ToString() +
                                  " AND debit_details.deb_cur_id = " + cur_id.ToString() +
                                  " AND debit.deb_date <=@deb_date  ";
            }

            // @deb_date is the only bound parameter; fid, cur_id and the spliced strings become
            // part of the SQL text itself.
            cmd.Parameters.AddWithValue("@deb_date", d);


            DataTable dt = new DataTable();

            try
            {
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                da.Fill(dt);
                // The connection is closed as soon as the table is filled, and the Close in
                // finally then has no further effect.
                con.Close();


                // SUM over no rows arrives as DBNull and is reported as 0. A non-null sum is
                // converted to decimal through its string form.
                if (dt.Rows[0][0] == DBNull.Value) { return 0; }
                return Convert.ToDecimal(dt.Rows[0][0].ToString ());
            }
            catch (Exception ex)
            {

                throw (ex);
            }

            finally
            { con.Close(); }
        }

        /// <summary>
        /// Computes the same signed balance as Factory_balance_Date_get, but reads it from the
        /// server named by the local setting link_server, using the database in
        /// current_settings.db_name, instead of the shared connection string. Here cur_id 1 adds no
        /// extra filter, so every line of fid up to d is summed whatever its currency. Other cur_id
        /// values filter on the line currency, as in the other method.
        /// </summary>
        public static decimal Factory_balance_Date_link_get(int fid, int cur_id, DateTime d)
        {
            MySqlCommand cmd = new MySqlCommand();

            MySqlConnection con = new MySqlConnection();
            string link_server = DAL.DAL_GENERAL.local_Setting_get("link_server");
            // A server named localhost gets the plain connection string; any other server name
            // gets the same string with SslMode=none added.
            if (link_server == "localhost")
            {
                con.ConnectionString = "server=" + link_server + ";database=" + DAL.DAL_GENERAL.current_settings.db_name +
                                       ";uid=<db_user>;pwd=<db_password>;";
            }
            else
            {
                con.ConnectionString = "server=" + link_server + ";database=" + DAL.DAL_GENERAL.current_settings.db_name +
                                       ";uid=<db_user>;pwd=<db_password>;SslMode=none;";
            }
            cmd.Connection = con;

            cmd.CommandType = CommandType.Text;

            if (cur_id == 1)
            {
                cmd.CommandText = @" SELECT SUM(CASE WHEN det_deb > 0 THEN det_deb ELSE -det_cred END) AS balance  FROM  debit_details" +
                                  " INNER JOIN debit ON debit_details.deb_id = debit.deb_id WHERE debit_details.deb_acc_det_id = " + fid.ToString() +
                                  " AND debit.deb_date <=@deb_date  ";
            }
            else
            {
                cmd.CommandText = @" SELECT SUM(CASE WHEN det_deb > 0 THEN det_deb ELSE -det_cred END) AS balance  FROM  debit_details" +
                                  " INNER JOIN debit ON debit_details.deb_id = debit.deb_id WHERE debit_details.deb_acc_det_id = " + fid.ToString() +
                                  " AND debit_details.deb_cur_id = " + cur_id.ToString() +
                                  " AND debit.deb_date <=@deb_date  ";
            }

            cmd.Parameters.AddWithValue("@deb_date", d);

            DataTable dt = new DataTable();

            try
            {
                con.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                da.Fill(dt);
                con.Close();

                // As in Factory_balance_Date_get, an empty SUM is reported as 0 and other values
                // go through their string form into decimal.
                if (dt.Rows[0][0] == DBNull.Value) { return 0; }
                return Convert.ToDecimal(dt.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {

                throw (ex);
            }

            finally
            { con.Close(); }
        }
        
        /// <summary>
        /// Inserts one debit_def row in its own transaction and returns the def_id from
        /// LastInsertedId. It follows the same contract as Debit_Add: null under Test_Update, 0
        /// after a rolled-back MySqlException, and a rethrow for duplicate-key error 1062. Only
        /// def_cost_center_ID, def_par_1 and def_par_2 are written as NULL when missing; the other
        /// fields are passed as they are. def_start_date, def_end_date, def_last_date,
        /// def_cur_price and def_name are not part of this insert.
        /// </summary>
        public static Nullable<int> Debit_Def_Add(MODEL.DEBIT_DEF def)
        {
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            int pak_id = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            MySqlTransaction mytrans;
            mytrans = con.BeginTransaction();
            try
            {


                string comm_line = @" INSERT INTO debit_def(def_ACC_ID, def_cost_center_ID, def_notes, def_deb_or_cred, def_amount," +
                                                                      " def_all_acc, def_par_1, def_par_2 , def_Rec_or_pay , def_cur_id ,def_INDEX)" +
                                    " VALUES (@def_ACC_ID, @def_cost_center_ID, @def_notes, @def_deb_or_cred, @def_amount, @def_all_acc, " +
                                    "@def_par_1, @def_par_2 , @def_Rec_or_pay , @def_cur_id , @def_INDEX )";


                MySqlCommand cmd;

                cmd = new MySqlCommand(comm_line, con, mytrans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@def_ACC_ID", def.def_ACC_ID);
                if (def.def_cost_center_ID != null) { cmd.Parameters.AddWithValue("@def_cost_center_ID", def.def_cost_center_ID); }
                else { cmd.Parameters.AddWithValue("@def_cost_center_ID", DBNull.Value); }

                cmd.Parameters.AddWithValue("@def_notes", def.def_notes);

                cmd.Parameters.AddWithValue("@def_deb_or_cred", def.def_deb_or_cred);
                cmd.Parameters.AddWithValue("@def_amount", def.def_amount);
                cmd.Parameters.AddWithValue("@def_all_acc", def.def_all_acc);
                if (def.def_par_1 != null) { cmd.Parameters.AddWithValue("@def_par_1", def.def_par_1); }
                else { cmd.Parameters.AddWithValue("@def_par_1", DBNull.Value); }
                if (def.def_par_2 != null) { cmd.Parameters.AddWithValue("@def_par_2", def.def_par_2); }
                else { cmd.Parameters.AddWithValue("@def_par_2", DBNull.Value); }

                cmd.Parameters.AddWithValue("@def_Rec_or_pay", def.def_Rec_or_pay);

                cmd.Parameters.AddWithValue("@def_cur_id", def.def_cur_id);
                cmd.Parameters.AddWithValue("@def_INDEX", def.def_INDEX);

                int res = cmd.ExecuteNonQuery();


                // get the def id
                int my_def_id;
                my_def_id = Convert.ToInt32(cmd.LastInsertedId);


                // There are no child rows, so the transaction covers this single INSERT. The log
                // entry uses the debit_def table constant and is written after commit.
                mytrans.Commit();
                pak_id = my_def_id;

                // update logs
                bool res_log = MyLogs.Entry_External_LOG(DAL.DAL_GENERAL.st_log_act_new, DAL.DAL_GENERAL.st_log_tb_Debit_Def, "", my_def_id, DAL.DAL_GENERAL.st_logfiles.Debit, DAL.DAL_GENERAL.MyIP);


            }
            catch (MySqlException sq_ex)
            {
                mytrans.Rollback();
                pak_id = 0;
                if (sq_ex.Number == 1062) { throw sq_ex; }

            }
            finally { con.Close(); }

            return pak_id;
        }

        /// <summary>
        /// Overwrites the same columns that Debit_Def_Add inserts, matching on def_id. It returns
        /// true whenever the statement runs without a MySqlException, including when no row has
        /// that def_id. It returns null under Test_Update and false after a rolled-back
        /// MySqlException, and it rethrows error 1062.
        /// </summary>
        public static Nullable<bool> Debit_Def_Update(MODEL.DEBIT_DEF def)
        {
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            bool saved = true;

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();

            MySqlTransaction mytrans = con.BeginTransaction();
            try
            {

                string sql_update = @"UPDATE debit_def  SET def_ACC_ID=@def_ACC_ID  ,def_cost_center_ID=@def_cost_center_ID,def_notes=@def_notes,
                             def_deb_or_cred=@def_deb_or_cred  , def_amount=@def_amount , def_all_acc=@def_all_acc  , def_par_1=@def_par_1  ," +
                                    "def_par_2=@def_par_2 ,def_Rec_or_pay=@def_Rec_or_pay ,def_cur_id=@def_cur_id ,def_INDEX=@def_INDEX WHERE def_id=@def_id ";

                MySqlCommand cmd;

                cmd = new MySqlCommand(sql_update, con, mytrans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@def_id", def.def_id);
                cmd.Parameters.AddWithValue("@def_ACC_ID", def.def_ACC_ID);
                if (def.def_cost_center_ID != null) { cmd.Parameters.AddWithValue("@def_cost_center_ID", def.def_cost_center_ID); }
                else { cmd.Parameters.AddWithValue("@def_cost_center_ID", DBNull.Value); }
                cmd.Parameters.AddWithValue("@def_notes", def.def_notes);
                cmd.Parameters.AddWithValue("@def_deb_or_cred", def.def_deb_or_cred);
                cmd.Parameters.AddWithValue("@def_amount", def.def_amount);
                cmd.Parameters.AddWithValue("@def_all_acc", def.def_all_acc);
                if (def.def_par_1 != null) { cmd.Parameters.AddWithValue("@def_par_1", def.def_par_1); }
                else { cmd.Parameters.AddWithValue("@def_par_1", DBNull.Value); }
                if (def.def_par_2 != null) { cmd.Parameters.AddWithValue("@def_par_2", def.def_par_2); }
                else { cmd.Parameters.AddWithValue("@def_par_2", DBNull.Value); }
                cmd.Parameters.AddWithValue("@def_Rec_or_pay", def.def_Rec_or_pay);
                cmd.Parameters.AddWithValue("@def_cur_id", def.def_cur_id);
                cmd.Parameters.AddWithValue("@def_INDEX", def.def_INDEX);
               

                int res = cmd.ExecuteNonQuery();


                mytrans.Commit();
                saved = true;


                // update logs
                bool res_log = MyLogs.Entry_External_LOG(DAL.DAL_GENERAL.st_log_act_update, DAL.DAL_GENERAL.st_log_tb_Debit_Def, "", def.def_id, DAL.DAL_GENERAL.st_logfiles.Debit, DAL.DAL_GENERAL.MyIP);
            }
            catch (MySqlException sq_ex)
            {
                mytrans.Rollback();

                saved = false;
                if (sq_ex.Number == 1062) { throw sq_ex; }

            }
            finally { con.Close(); }

            return saved;
        }

        /// <summary>
        /// Deletes a definition after detaching everything that refers to it, all in one
        /// transaction. Detail lines whose det_deb_def_id equals def_id are reset to 0, vouchers
        /// whose deb_is_Identical equals def_id are reset to 0, and then the debit_def row is
        /// removed. It returns null under Test_Update, true on success, and false when a
        /// MySqlException is caught, with no rethrow.
        /// </summary>
        public static Nullable<bool> Debit_Def_Delete(int def_id)
        {
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            MODEL.DEBIT_DEF def = Debit_Def_Get(def_id);
            bool deleted = true;

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            MySqlTransaction mytrans;
            mytrans = con.BeginTransaction();
            try
            {

                // Resetting the references before the DELETE leaves no debit_details or debit row
                // holding the id of the removed definition. Those columns are set to 0 rather than
                // NULL.
                string comm_line_det = "UPDATE debit_details SET debit_details.det_deb_def_id =0 WHERE debit_details.det_deb_def_id =" + def_id.ToString();

                MySqlCommand cmd_det = new MySqlCommand(comm_line_det, con, mytrans);
                cmd_det.CommandType = CommandType.Text;
                int res_det = cmd_det.ExecuteNonQuery();


               

                string comm_line_unident = "UPDATE debit SET debit.deb_is_Identical = 0 WHERE debit.deb_is_Identical =" + def_id.ToString();

                MySqlCommand cmd_unident = new MySqlCommand(comm_line_unident, con, mytrans);
                cmd_unident.CommandType = CommandType.Text;
                int res_unident = cmd_unident.ExecuteNonQuery();


                string comm_line = "DELETE  FROM debit_def WHERE  debit_def.def_id =" + def_id.ToString();

                MySqlCommand cmd;

                cmd = new MySqlCommand(comm_line, con, mytrans);
                cmd.CommandType = CommandType.Text;
                int res = cmd.ExecuteNonQuery();


                // The connection is closed right after commit; the log entry, written afterwards,
                // records the deleted def_id.
                mytrans.Commit();
                con.Close();

                // update logs
                bool res_log = MyLogs.Entry_External_LOG(DAL.DAL_GENERAL.st_log_act_delete, DAL.DAL_GENERAL.st_log_tb_Debit_Def, "", def_id, DAL.DAL_GENERAL.st_logfiles.Debit, DAL.DAL_GENERAL.MyIP);

            }
            catch (MySqlException)
            {
                mytrans.Rollback();
                con.Close();
                deleted = false;

            }
            finally { con.Close(); }

            return deleted;
        }

        /// <summary>
        /// Reads one debit_def row into a DEBIT_DEF, or returns one with def_id 0 when no row
        /// matches. Every field except def_notes and def_name is converted without a DBNull check,
        /// so the three date columns, both currency columns, def_deb_or_cred, def_ACC_ID,
        /// def_all_acc, def_Rec_or_pay and def_INDEX must hold values; otherwise the conversion
        /// throws and the catch rethrows. def_amount, def_cost_center_ID, def_par_1 and def_par_2
        /// are not read.
        /// </summary>
        public static MODEL.DEBIT_DEF Debit_Def_Get(int def_id)
        {

            DataTable dt = new DataTable();
            MODEL.DEBIT_DEF def = new MODEL.DEBIT_DEF();
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;




            string comm_line_1 = @"SELECT def_id , def_start_date , def_end_date , def_last_date , def_deb_or_cred , def_cur_id AS cur_id , " +
                                " def_cur_price AS cur_price , def_notes , def_ACC_ID AS acc_id , def_all_acc , def_Rec_or_pay , def_INDEX , def_name " +
                                " FROM debit_def WHERE def_id = " + def_id.ToString();


            try
            {
                MySqlDataAdapter da;

                con.Open();

                da = new MySqlDataAdapter(comm_line_1, con);
                int n = da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    def.def_id = (Convert.ToInt32(dt.Rows[0]["def_id"]));

                    def.def_start_date = (Convert.ToDateTime(dt.Rows[0]["def_start_date"]));
                    def.def_end_date = (Convert.ToDateTime(dt.Rows[0]["def_end_date"]));
                    def.def_last_date = (Convert.ToDateTime(dt.Rows[0]["def_last_date"]));

                    def.def_deb_or_cred = (Convert.ToInt32(dt.Rows[0]["def_deb_or_cred"]));

                    def.def_cur_id = (Convert.ToInt32(dt.Rows[0]["cur_id"]));
                    def.def_cur_price = (Convert.ToDecimal(dt.Rows[0]["cur_price"]));

                    // ToString turns a NULL note or name into an empty string, so neither field is
                    // null for a found row.
                    def.def_notes = dt.Rows[0]["def_notes"].ToString();

                    def.def_ACC_ID = (Convert.ToInt32(dt.Rows[0]["acc_id"]));

                    def.def_all_acc = (Convert.ToInt32(dt.Rows[0]["def_all_acc"]));

                    def.def_Rec_or_pay = (Convert.ToInt32(dt.Rows[0]["def_Rec_or_pay"]));

                    def.def_INDEX = (Convert.ToInt32(dt.Rows[0]["def_INDEX"]));

                    def.def_name = dt.Rows[0]["def_name"].ToString();




                }
                else { def.def_id = 0; }




            }
            catch (Exception ex)
            {

                throw (ex);

            }
            finally { con.Close(); }

            return def;


        }



        // trip

        public static int Trip_New_NO(int ty)
        {

            // Gives the next trip id within one trip type: MAX(trp_id)+1 over the rows whose
            // trp_type equals ty, or 1 when that type has no rows. Because the maximum is taken
            // per type, type 1 with a top id of 8 and type 2 with a top id of 3 give 9 and 4.
            // Trip_Add writes the chosen value into TRP_ID explicitly.
            MySqlCommand cmd = new MySqlCommand();
            int no = 1;



            MySqlConnection con_new_no = new MySqlConnection();
            con_new_no.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con_new_no;

            cmd.CommandType = CommandType.Text;
            string sql_string = @"SELECT IFNULL( max(trp_id),0)+1  from  trip where trp_type=" + ty.ToString();
            cmd.CommandText = sql_string;



            try
            {
                con_new_no.Open();
                no = Convert.ToInt32(cmd.ExecuteScalar());
                return no;
            }
            catch (Exception ex)
            {

                throw (ex);
            }

            finally
            { con_new_no.Close(); }
        }

        /// <summary>
        /// Saves a trip and two journal rows in account_voucher in one transaction: a Credit row
        /// and a Debit row, each for TRP_AMOUNT. The trip row is inserted with the caller's TRP_ID.
        /// The value read back from LastInsertedId is stored as deb_i_no on both journal rows,
        /// returned to the caller, and used for the log. The method returns null under Test_Update
        /// and 0 after a rolled-back MySqlException, and it rethrows duplicate-key error 1062.
        /// </summary>
        public static Nullable<int> Trip_Add(MODEL.TRIP trp)
        {
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            int pak_id = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            MySqlTransaction mytrans;
            mytrans = con.BeginTransaction();
            try
            {


                string comm_line = @" INSERT INTO trip( TRP_NUMBER , TRP_DATE , cur_id ,cur_price , TRP_NOTE ,TRP_AMOUNT ,TRP_AMOUNT_DRIVER ," +
                                              "TRP_AMOUNT_WINER ,ACC_ID_CAR , ACC_ID_CLIENT , ACC_ID_DRIVER , ACC_ID_WINER , TRP_ID , TRP_TYPE ,BIL_NO)" +
                                    " VALUES ( @TRP_NUMBER , @TRP_DATE , @cur_id , @cur_price , @TRP_NOTE ,@TRP_AMOUNT , @TRP_AMOUNT_DRIVER , " +
                                              "@TRP_AMOUNT_WINER , @ACC_ID_CAR , @ACC_ID_CLIENT , @ACC_ID_DRIVER , @ACC_ID_WINER, @TRP_ID , @TRP_TYPE ,@BIL_NO)";


                MySqlCommand cmd;

                cmd = new MySqlCommand(comm_line, con, mytrans);
                cmd.CommandType = CommandType.Text;

 

                cmd.Parameters.AddWithValue("@TRP_NUMBER", trp.TRP_NUMBER);

                cmd.Parameters.AddWithValue("@TRP_DATE", trp.TRP_DATE);
                cmd.Parameters.AddWithValue("@cur_id", trp.CUR_ID);
                cmd.Parameters.AddWithValue("@cur_price", trp.CUR_PRICE);

                cmd.Parameters.AddWithValue("@TRP_NOTE", trp.TRP_NOTE);

                cmd.Parameters.AddWithValue("@TRP_AMOUNT", trp.TRP_AMOUNT);
                cmd.Parameters.AddWithValue("@TRP_AMOUNT_DRIVER", trp.TRP_AMOUNT_DRIVER);
                cmd.Parameters.AddWithValue("@TRP_AMOUNT_WINER", trp.TRP_AMOUNT_WINER);
                cmd.Parameters.AddWithValue("@ACC_ID_CAR", trp.ACC_ID_CAR);
                cmd.Parameters.AddWithValue("@ACC_ID_CLIENT", trp.ACC_ID_CLIENT);
                cmd.Parameters.AddWithValue("@ACC_ID_DRIVER", trp.ACC_ID_DRIVER);
                cmd.Parameters.AddWithValue("@ACC_ID_WINER", trp.ACC_ID_WINER);

                cmd.Parameters.AddWithValue("@TRP_ID", trp.TRP_ID);
                cmd.Parameters.AddWithValue("@TRP_TYPE", trp.TRP_TYPE);
                cmd.Parameters.AddWithValue("@BIL_NO", trp.BIL_NO);

                int res = cmd.ExecuteNonQuery();


                // get the trip id
                int my_deb_id;
                my_deb_id = Convert.ToInt32(cmd.LastInsertedId);



                // The first journal row is on the company account from
                // DAL_GENERAL.Get_Company_Account. Its deb_VOUCHER_NO is the trip id and its
                // deb_AMOUNT_ACC_CUR is TRP_AMOUNT; fund and due date are NULL and deb_at_start is
                // 0.
                string comm_str = @"INSERT INTO account_voucher (deb_type,deb_at_start,fund_id,deb_date,deb_VOUCHER_NO,deb_ACC_ID,deb_cur_id,deb_cur_price,deb_notes,deb_i_no,deb_due_DATE,
                                                                        deb_AMOUNT_ACC_CUR,deb_AMOUNT,deb_AMOUNT_ACC_CUR_CHECK)
                                                                        VALUES (@deb_type,@deb_at_start,@fund_id,@deb_date,@deb_VOUCHER_NO,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_notes,@deb_i_no,@deb_due_DATE
                                                                        ,@deb_AMOUNT_ACC_CUR,@deb_AMOUNT,@deb_AMOUNT_ACC_CUR_CHECK)";

                cmd = new MySqlCommand(comm_str, con, mytrans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                cmd.Parameters.AddWithValue("@deb_at_start", 0);
                cmd.Parameters.AddWithValue("@fund_id", DBNull.Value);
                cmd.Parameters.AddWithValue("@deb_date", trp.TRP_DATE);

                cmd.Parameters.AddWithValue("@deb_VOUCHER_NO", trp.TRP_ID);
                cmd.Parameters.AddWithValue("@deb_ACC_ID", DAL.DAL_GENERAL.Get_Company_Account());


                cmd.Parameters.AddWithValue("@deb_cur_id", trp.CUR_ID);
                cmd.Parameters.AddWithValue("@deb_cur_price", trp.CUR_PRICE);
                cmd.Parameters.AddWithValue("@deb_notes", trp.TRP_NOTE);

                cmd.Parameters.AddWithValue("@deb_i_no", my_deb_id);
                cmd.Parameters.AddWithValue("@deb_due_DATE", DBNull.Value);

                cmd.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR", trp.TRP_AMOUNT);

                // deb_AMOUNT_ACC_CUR_CHECK carries the side of the entry: a trip receipt credits
                // the company account, and any other trip type debits it. The second row below
                // takes the opposite side, so the pair has equal debit and credit amounts.
                if (trp.TRP_TYPE == DAL.DAL_GENERAL.st_trip_receipt)
                { cmd.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Credit); }
                else { cmd.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Debit); }

                int res_vou = cmd.ExecuteNonQuery();
                int vou_deb_id = Convert.ToInt32(cmd.LastInsertedId);
                string comm_str2 = "";

                // Receipt trips debit the car account (ACC_ID_CAR), and all other types credit the
                // client account (ACC_ID_CLIENT). For example, a receipt of 500 gives company
                // Credit 500 and car Debit 500.
                if (trp.TRP_TYPE == DAL.DAL_GENERAL.st_trip_receipt)
                {

                    comm_str2 = @"INSERT INTO account_voucher (deb_type,deb_at_start,fund_id,deb_date,deb_VOUCHER_NO,deb_ACC_ID,deb_cur_id,deb_cur_price,deb_notes,deb_i_no,deb_due_DATE,
                                                                        deb_AMOUNT_ACC_CUR,deb_AMOUNT,deb_AMOUNT_ACC_CUR_CHECK)
                                                                        VALUES (@deb_type,@deb_at_start,@fund_id,@deb_date,@deb_VOUCHER_NO,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_notes,@deb_i_no,@deb_due_DATE
                                                                        ,@deb_AMOUNT_ACC_CUR,@deb_AMOUNT,@deb_AMOUNT_ACC_CUR_CHECK)";

                    MySqlCommand cmd2 = new MySqlCommand(comm_str2, con, mytrans);
                    cmd2.CommandType = CommandType.Text;

                    cmd2.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                    cmd2.Parameters.AddWithValue("@deb_at_start", 0);
                    cmd2.Parameters.AddWithValue("@fund_id", DBNull.Value);
                    cmd2.Parameters.AddWithValue("@deb_date", trp.TRP_DATE);

                    cmd2.Parameters.AddWithValue("@deb_VOUCHER_NO", trp.TRP_ID);
                    cmd2.Parameters.AddWithValue("@deb_ACC_ID", trp.ACC_ID_CAR);


                    cmd2.Parameters.AddWithValue("@deb_cur_id", trp.CUR_ID);
                    cmd2.Parameters.AddWithValue("@deb_cur_price", trp.CUR_PRICE);
                    cmd2.Parameters.AddWithValue("@deb_notes", trp.TRP_NOTE);

                    cmd2.Parameters.AddWithValue("@deb_i_no", my_deb_id);
                    cmd2.Parameters.AddWithValue("@deb_due_DATE", DBNull.Value);

                    cmd2.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR", trp.TRP_AMOUNT);

                    cmd2.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Debit);


                    int res_vou1 = cmd2.ExecuteNonQuery();


                }
                else
                {

                    comm_str2 = @"INSERT INTO account_voucher (deb_type,deb_at_start,fund_id,deb_date,deb_VOUCHER_NO,deb_ACC_ID,deb_cur_id,deb_cur_price,deb_notes,deb_i_no,deb_due_DATE,
                                                                        deb_AMOUNT_ACC_CUR,deb_AMOUNT,deb_AMOUNT_ACC_CUR_CHECK)
                                                                        VALUES (@deb_type,@deb_at_start,@fund_id,@deb_date,@deb_VOUCHER_NO,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_notes,@deb_i_no,@deb_due_DATE
                                                                        ,@deb_AMOUNT_ACC_CUR,@deb_AMOUNT,@deb_AMOUNT_ACC_CUR_CHECK)";

                    MySqlCommand cmd1 = new MySqlCommand(comm_str2, con, mytrans);
                    cmd1.CommandType = CommandType.Text;

                    cmd1.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                    cmd1.Parameters.AddWithValue("@deb_at_start", 0);
                    cmd1.Parameters.AddWithValue("@fund_id", DBNull.Value);
                    cmd1.Parameters.AddWithValue("@deb_date", trp.TRP_DATE);

                    cmd1.Parameters.AddWithValue("@deb_VOUCHER_NO", trp.TRP_ID);

                    cmd1.Parameters.AddWithValue("@deb_ACC_ID", trp.ACC_ID_CLIENT);


                    cmd1.Parameters.AddWithValue("@deb_cur_id", trp.CUR_ID);
                    cmd1.Parameters.AddWithValue("@deb_cur_price", trp.CUR_PRICE);
                    cmd1.Parameters.AddWithValue("@deb_notes", trp.TRP_NOTE);

                    cmd1.Parameters.AddWithValue("@deb_i_no", my_deb_id);
                    cmd1.Parameters.AddWithValue("@deb_due_DATE", DBNull.Value);

                    cmd1.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR", trp.TRP_AMOUNT);

                    cmd1.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Credit);


                    int res_vou1 = cmd1.ExecuteNonQuery();
                }








                // The log entry is filled and written only after commit, outside the transaction,
                // using the trip log file and trip table constants.
                mytrans.Commit();
                pak_id = my_deb_id;

                // update logs
                MODEL.LOGS logs = MyLogs.Fill_LOGS(DAL.DAL_GENERAL.st_log_act_new, DAL.DAL_GENERAL.st_log_tb_Trip, "", my_deb_id, DAL.DAL_GENERAL.st_logfiles.Trip, DAL.DAL_GENERAL.MyIP);
                MyLogs.Entry_External_LOG(logs);

            }
            catch (MySqlException sq_ex)
            {
                mytrans.Rollback();
                pak_id = 0;
                if (sq_ex.Number == 1062) { throw sq_ex; }

            }
            finally { con.Close(); }

            return pak_id;
        }

        /// <summary>
        /// Rewrites the trip row identified by TRP_ID and rebuilds its journal rows. It removes the
        /// account_sequence_no rows with at_type 7 for this trip and deletes the journal rows in
        /// account_voucher whose deb_i_no equals TRP_ID and whose deb_at_start is 0. It then
        /// inserts a new company row plus a car or client row as in Trip_Add, but with deb_i_no set
        /// to TRP_ID. Everything runs in one transaction. It returns null under Test_Update, true
        /// after commit, and false after a rolled-back MySqlException, rethrowing error 1062. No
        /// log entry is written.
        /// </summary>
        public static Nullable<bool> Trip_Update(MODEL.TRIP trp)
        {
            if (DAL.DAL_GENERAL.Test_Update == 1) { return null; }

            bool saved = true;

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();

            MySqlTransaction mytrans;     
                mytrans = con.BeginTransaction();
            try
            {               


                // Every column except TRP_ID is overwritten. TRP_ID only selects the row, so a
                // trip keeps its number here.
                string comm_line = @" UPDATE `trip` SET  `TRP_NUMBER`=@TRP_NUMBER,`TRP_DATE`=@TRP_DATE,`cur_id`=@cur_id  "+
                                                            ", `cur_price`=@cur_price,  `TRP_NOTE`=@TRP_NOTE,  `TRP_AMOUNT`=@TRP_AMOUNT  ,`TRP_AMOUNT_DRIVER`=@TRP_AMOUNT_DRIVER , "+
                                                            "`TRP_AMOUNT_WINER`=@TRP_AMOUNT_WINER  , `ACC_ID_CAR`=@ACC_ID_CAR  , `ACC_ID_CLIENT`=@ACC_ID_CLIENT ,  `ACC_ID_DRIVER`=@ACC_ID_DRIVER  , `ACC_ID_WINER`=@ACC_ID_WINER , `TRP_TYPE`=@TRP_TYPE , `BIL_NO`=@BIL_NO  WHERE `TRP_ID`=@old_trp_id ";


                MySqlCommand cmd;

                cmd = new MySqlCommand(comm_line, con,mytrans);
                cmd.CommandType = CommandType.Text;


                cmd.Parameters.AddWithValue("@TRP_NUMBER", trp.TRP_NUMBER);
                cmd.Parameters.AddWithValue("@TRP_DATE", trp.TRP_DATE);

                cmd.Parameters.AddWithValue("@cur_id", trp.CUR_ID);
                cmd.Parameters.AddWithValue("@cur_price", trp.CUR_PRICE);

          
            cmd.Parameters.AddWithValue("@TRP_TYPE", trp.TRP_TYPE);

                cmd.Parameters.AddWithValue("@TRP_NOTE", trp.TRP_NOTE);
                cmd.Parameters.AddWithValue("@TRP_AMOUNT", trp.TRP_AMOUNT);
                cmd.Parameters.AddWithValue("@TRP_AMOUNT_DRIVER", trp.TRP_AMOUNT_DRIVER);
                cmd.Parameters.AddWithValue("@TRP_AMOUNT_WINER", trp.TRP_AMOUNT_WINER);


                cmd.Parameters.AddWithValue("@ACC_ID_CAR", trp.ACC_ID_CAR);
                cmd.Parameters.AddWithValue("@ACC_ID_CLIENT", trp.ACC_ID_CLIENT);
                cmd.Parameters.AddWithValue("@ACC_ID_DRIVER", trp.ACC_ID_DRIVER);
                cmd.Parameters.AddWithValue("@ACC_ID_WINER", trp.ACC_ID_WINER);
                cmd.Parameters.AddWithValue("@BIL_NO", trp.BIL_NO);


                cmd.Parameters.AddWithValue("@old_TRP_ID", trp.TRP_ID);

                int res = cmd.ExecuteNonQuery();


                // modify voucher

               

                string comm_vou_del = "  DELETE FROM account_sequence_no WHERE at_type=7 AND at_i_no=" + trp.TRP_ID;

                // Clears the account_sequence_no rows with at_type 7 whose at_i_no is this trip
                // id, inside the same transaction.
                cmd = new MySqlCommand(comm_vou_del, con, mytrans);
                cmd.CommandType = CommandType.Text;
                int res_vou_del = cmd.ExecuteNonQuery();


                string comm_vou_del_new = "  DELETE FROM account_sequence_no WHERE at_type=7 AND at_i_no=" + trp.TRP_ID;

                cmd = new MySqlCommand(comm_vou_del_new, con, mytrans);
                cmd.CommandType = CommandType.Text;
                int res_vou_del_new = cmd.ExecuteNonQuery();

                string comm_str = @" DELETE FROM account_voucher WHERE account_voucher.deb_type=@deb_type AND " +
                    "account_voucher.deb_i_no=@deb_i_no AND account_voucher.deb_at_start=@deb_at_start ";


                // Only journal-type rows with deb_at_start 0 that are linked by deb_i_no are
                // deleted, which matches the rows inserted below. Other account_voucher rows for
                // the same number stay.
                cmd = new MySqlCommand(comm_str, con, mytrans);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                cmd.Parameters.AddWithValue("@deb_at_start", 0);
                cmd.Parameters.AddWithValue("@deb_i_no", trp.TRP_ID);

                int res_vou = cmd.ExecuteNonQuery();

              comm_str = @"INSERT INTO account_voucher (deb_type,deb_at_start,fund_id,deb_date,deb_VOUCHER_NO,deb_ACC_ID,deb_cur_id,deb_cur_price,deb_notes,deb_i_no,deb_due_DATE,
                                                                        deb_AMOUNT_ACC_CUR,deb_AMOUNT,deb_AMOUNT_ACC_CUR_CHECK)
                                                                        VALUES (@deb_type,@deb_at_start,@fund_id,@deb_date,@deb_VOUCHER_NO,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_notes,@deb_i_no,@deb_due_DATE
                                                                        ,@deb_AMOUNT_ACC_CUR,@deb_AMOUNT,@deb_AMOUNT_ACC_CUR_CHECK)";

                cmd = new MySqlCommand(comm_str, con,mytrans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                cmd.Parameters.AddWithValue("@deb_at_start", 0);
                cmd.Parameters.AddWithValue("@fund_id", DBNull.Value);
                cmd.Parameters.AddWithValue("@deb_date", trp.TRP_DATE);

                cmd.Parameters.AddWithValue("@deb_VOUCHER_NO", trp.TRP_ID);
                cmd.Parameters.AddWithValue("@deb_ACC_ID", DAL.DAL_GENERAL.Get_Company_Account());


                cmd.Parameters.AddWithValue("@deb_cur_id", trp.CUR_ID);
                cmd.Parameters.AddWithValue("@deb_cur_price", trp.CUR_PRICE);
                cmd.Parameters.AddWithValue("@deb_notes", trp.TRP_NOTE);

                cmd.Parameters.AddWithValue("@deb_i_no", trp.TRP_ID);
                cmd.Parameters.AddWithValue("@deb_due_DATE", DBNull.Value);

                cmd.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR", trp.TRP_AMOUNT);

                // Uses the same side rule as Trip_Add: receipts credit the company account and
                // debit the car account, and other types debit the company account and credit the
                // client account.
                if (trp.TRP_TYPE == DAL.DAL_GENERAL.st_trip_receipt)
                { cmd.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Credit); }
                else { cmd.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Debit); }

                int vou_deb_id;
                int res_vou2 = cmd.ExecuteNonQuery();
                vou_deb_id = (int)cmd.LastInsertedId;

                string comm_str2 = "";

                if (trp.TRP_TYPE == DAL.DAL_GENERAL.st_trip_receipt)
                {
               

                    comm_str2 = @"INSERT INTO account_voucher (deb_type,deb_at_start,fund_id,deb_date,deb_VOUCHER_NO,deb_ACC_ID,deb_cur_id,deb_cur_price,deb_notes,deb_i_no,deb_due_DATE,
                                                                        deb_AMOUNT_ACC_CUR,deb_AMOUNT,deb_AMOUNT_ACC_CUR_CHECK)
                                                                        VALUES (@deb_type,@deb_at_start,@fund_id,@deb_date,@deb_VOUCHER_NO,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_notes,@deb_i_no,@deb_due_DATE
                                                                        ,@deb_AMOUNT_ACC_CUR,@deb_AMOUNT,@deb_AMOUNT_ACC_CUR_CHECK)";

                    MySqlCommand cmd2 = new MySqlCommand(comm_str2, con, mytrans);
                    cmd2.CommandType = CommandType.Text;

                    cmd2.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                    cmd2.Parameters.AddWithValue("@deb_at_start", 0);
                    cmd2.Parameters.AddWithValue("@fund_id", DBNull.Value);
                    cmd2.Parameters.AddWithValue("@deb_date", trp.TRP_DATE);

                    cmd2.Parameters.AddWithValue("@deb_VOUCHER_NO", trp.TRP_ID);
                    cmd2.Parameters.AddWithValue("@deb_ACC_ID", trp.ACC_ID_CAR);


                    cmd2.Parameters.AddWithValue("@deb_cur_id", trp.CUR_ID);
                    cmd2.Parameters.AddWithValue("@deb_cur_price", trp.CUR_PRICE);
                    cmd2.Parameters.AddWithValue("@deb_notes", trp.TRP_NOTE);

                    cmd2.Parameters.AddWithValue("@deb_i_no", trp.TRP_ID);
                    cmd2.Parameters.AddWithValue("@deb_due_DATE", DBNull.Value);

                    cmd2.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR", trp.TRP_AMOUNT);

                    cmd2.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Debit);


                    int res_vou1 = cmd2.ExecuteNonQuery();

                    
                }
                else
                {

                    comm_str2 = @"INSERT INTO account_voucher (deb_type,deb_at_start,fund_id,deb_date,deb_VOUCHER_NO,deb_ACC_ID,deb_cur_id,deb_cur_price,deb_notes,deb_i_no,deb_due_DATE,
                                                                        deb_AMOUNT_ACC_CUR,deb_AMOUNT,deb_AMOUNT_ACC_CUR_CHECK)
                                                                        VALUES (@deb_type,@deb_at_start,@fund_id,@deb_date,@deb_VOUCHER_NO,@deb_ACC_ID,@deb_cur_id,@deb_cur_price,@deb_notes,@deb_i_no,@deb_due_DATE
                                                                        ,@deb_AMOUNT_ACC_CUR,@deb_AMOUNT,@deb_AMOUNT_ACC_CUR_CHECK)";

                    MySqlCommand cmd1 = new MySqlCommand(comm_str2, con, mytrans);
                    cmd1.CommandType = CommandType.Text;

                    cmd1.Parameters.AddWithValue("@deb_type", DAL.DAL_GENERAL.st_Journal_Voucher);
                    cmd1.Parameters.AddWithValue("@deb_at_start", 0);
                    cmd1.Parameters.AddWithValue("@fund_id", DBNull.Value);
                    cmd1.Parameters.AddWithValue("@deb_date", trp.TRP_DATE);

                    cmd1.Parameters.AddWithValue("@deb_VOUCHER_NO", trp.TRP_ID);

                    cmd1.Parameters.AddWithValue("@deb_ACC_ID", trp.ACC_ID_CLIENT);


                    cmd1.Parameters.AddWithValue("@deb_cur_id", trp.CUR_ID);
                    cmd1.Parameters.AddWithValue("@deb_cur_price", trp.CUR_PRICE);
                    cmd1.Parameters.AddWithValue("@deb_notes", trp.TRP_NOTE);

                    cmd1.Parameters.AddWithValue("@deb_i_no", trp.TRP_ID);
                    cmd1.Parameters.AddWithValue("@deb_due_DATE", DBNull.Value);

                    cmd1.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR", trp.TRP_AMOUNT);

                    cmd1.Parameters.AddWithValue("@deb_AMOUNT_ACC_CUR_CHECK", DAL.DAL_GENERAL.st_Credit);


                    int res_vou1 = cmd1.ExecuteNonQuery();
                }
                                
                // One commit covers the trip update, the sequence deletions and the replaced
                // journal rows, so a MySqlException in any of them rolls back all of them.
                mytrans.Commit();
                saved = true;




            }
            catch (MySqlException sq_ex)
            {
                mytrans.Rollback();

                saved = false;
                if (sq_ex.Number == 1062) { throw sq_ex; }

            }
            finally { con.Close(); }

            return saved;
        }

        /// <summary>
        /// Reads one trip by TRP_ID and returns a TRIP with TRP_ID 0 when none matches. TRP_DATE is
        /// cast directly to DateTime, and the number, currency, amounts and type are converted
        /// without DBNull checks, so those columns must hold values. The four account ids keep the
        /// model's defaults when NULL, and BIL_NO is not read.
        /// </summary>
        public static MODEL.TRIP TRIP_Get(int trp_id)
        {

            DataTable dt = new DataTable();
            MODEL.TRIP trp = new MODEL.TRIP();

            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string sq_cur_1 = @"SELECT TRP_ID, TRP_DATE , cur_id ,cur_price ,TRP_NUMBER , TRP_NOTE, ACC_ID_WINER , ACC_ID_CLIENT , ACC_ID_CAR ," +
                                   " ACC_ID_DRIVER , TRP_AMOUNT , TRP_AMOUNT_DRIVER ,TRP_AMOUNT_WINER ,TRP_TYPE "+
                                    " FROM trip WHERE TRP_ID =" + trp_id.ToString();

            try
            {
                MySqlDataAdapter da;

                con.Open();

                da = new MySqlDataAdapter(sq_cur_1, con);
                int n = da.Fill(dt);
                if (dt.Rows.Count > 0)
                {

                    trp.TRP_ID = Convert.ToInt32(dt.Rows[0]["TRP_ID"]);
                    trp.TRP_DATE = ((DateTime)dt.Rows[0]["TRP_DATE"]);
                    trp.CUR_ID = Convert.ToInt32(dt.Rows[0]["cur_id"]);
                    trp.CUR_PRICE = Convert.ToDecimal(dt.Rows[0]["cur_price"]);
                    trp.TRP_NUMBER = Convert.ToInt32(dt.Rows[0]["TRP_NUMBER"]);
                    // ToString turns a NULL note into an empty string, so TRP_NOTE is never null
                    // for a found trip.
                    trp.TRP_NOTE = dt.Rows[0]["TRP_NOTE"].ToString();

                    if (dt.Rows[0]["ACC_ID_WINER"] != DBNull.Value)
                    { trp.ACC_ID_WINER = Convert.ToInt32(dt.Rows[0]["ACC_ID_WINER"]); }
                  
                        if (dt.Rows[0]["ACC_ID_CLIENT"] != DBNull.Value)
                        { trp.ACC_ID_CLIENT = Convert.ToInt32(dt.Rows[0]["ACC_ID_CLIENT"]); }
                 
                        if (dt.Rows[0]["ACC_ID_CAR"] != DBNull.Value)
                        { trp.ACC_ID_CAR = Convert.ToInt32(dt.Rows[0]["ACC_ID_CAR"]); }
                    
                        if (dt.Rows[0]["ACC_ID_DRIVER"] != DBNull.Value)
                        { trp.ACC_ID_DRIVER = Convert.ToInt32(dt.Rows[0]["ACC_ID_DRIVER"]); }


                    trp.TRP_AMOUNT = Convert.ToDecimal(dt.Rows[0]["TRP_AMOUNT"]);
                    trp.TRP_AMOUNT_DRIVER = Convert.ToDecimal(dt.Rows[0]["TRP_AMOUNT_DRIVER"]);
                    trp.TRP_AMOUNT_WINER = Convert.ToDecimal(dt.Rows[0]["TRP_AMOUNT_WINER"]);
                    trp.TRP_TYPE = Convert.ToInt32(dt.Rows[0]["TRP_TYPE"]);





                }
                else { trp.TRP_ID = (0); }


            }
            catch (Exception ex)
            {

                throw (ex);

            }
            finally { con.Close(); }

            return trp;


        }
    }
}
