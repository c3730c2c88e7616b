/*
 * Creates, changes, soft-deletes and reads bill records in SQL Server, together with their detail,
 * serial, consignment, journal, cash, box and cheque rows. BILL_ADD, BILL_UPDATE and BILL_DELETE
 * each open their own connection and transaction, and return null without touching the database
 * when DAL_GENERAL.in_frim is 0. After a SqlException they roll back and report 0 or false;
 * BILL_ADD and BILL_UPDATE rethrow only one error code. BILL_CACH_MERG and BILL_MERG run on a
 * connection and transaction the caller owns, and neither commits. The loaders build a BILL from
 * one BIL row plus its BIL_DETAILS rows, and the date-range queries splice a caller-supplied
 * condition into their WHERE clause; shared state lives only in static values of DAL_GENERAL and
 * Global_Data.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MODEL;
using DAL;

namespace DAL_SQL
{
    public partial class DAL_BILL
    {

        /// <summary>
        /// Every member is static and instances carry no state, so this constructor does nothing.
        /// </summary>
        public DAL_BILL()
        {
        }

        /// <summary>
        /// Returns the current largest BIL_NO, not the next free number: with stored numbers 3, 7
        /// and 12 for this SAL_TYP_ID it returns 12, and with no matching rows it returns 0.
        /// </summary>
        public static int Bill_New_NO(int form_id)
        {
            SqlCommand cmd = new SqlCommand();
            int BIL_NO = 0;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = connection;
            cmd.CommandType = CommandType.Text;
            // form_id is an int, so the concatenated text is always a plain number. Rows with
            // BIL_FOR_SALONS other than 0 are left out of the maximum, such as the 4 written by
            // BILL_CACH_MERG or the 1 that BILL_ADD stores for any non-zero flag.
            string query = "Select Max(BIL_NO) as BIL_NO from BIL where BIL_FOR_SALONS=0 and SAL_TYP_ID=" + form_id;
            cmd.CommandText = query;
            try
            {
                connection.Open();
                // MAX over no rows yields NULL, which ExecuteScalar returns as DBNull.Value;
                // Convert.ToString turns that into an empty string, and the next line maps it to
                // 0.
                string max_no = Convert.ToString(cmd.ExecuteScalar());
                // A stored maximum above Int32.MaxValue makes Convert.ToInt32 throw
                // OverflowException, which the catch below rethrows.
                BIL_NO = string.IsNullOrEmpty(max_no) ? 0 : Convert.ToInt32(max_no);
                return BIL_NO;             
            }
            catch (Exception ex)
            {
                // The exception goes on to the caller, and the finally block still closes the
                // connection on this path as well as on success.
                throw ex;
            }
            finally
            { connection.Close(); }

        }

        /// <summary>
        /// Saves a new bill and everything that hangs off it in one transaction. It returns the new
        /// BIL_ID from SCOPE_IDENTITY, 0 when a SqlException is swallowed after rollback, or null
        /// when DAL_GENERAL.in_frim is 0. The steps run in a fixed order: header, detail and defect
        /// rows, consignment rows for EXP_TYP_ID 1 or 2, serial stock updates, STO_ID_STORED, and
        /// then either DAL_DEPT.INSERT_DEPT or the QYD, cash, box and cheque rows. Every later step
        /// uses the identity from the header insert, so the header insert must stay first.
        /// </summary>
        public static int? BILL_ADD(BILL bill)
        {
            // The check runs before any connection is opened, so a null result means nothing was
            // written.
            if(DAL_GENERAL.in_frim==0)
            {
                return null;
            }
            int add_result = 0;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL_GENERAL.str_connection_string;
            // Open and BeginTransaction sit outside the try, so a failure to connect reaches the
            // caller as an exception rather than as a 0 result.
            connection.Open();
            // Every command below is created with this connection and this transaction, as
            // SqlClient requires once a local transaction is open on the connection.
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {           
              // SELECT SCOPE_IDENTITY() in the same batch returns the identity created by this
              // INSERT in this scope, which ExecuteScalar below reads as the new BIL_ID.
              string strSQL = @"INSERT INTO BIL (COM_ID,SAL_TYP_ID,BIL_NO,BIL_DATE,ACC_ID,BIL_DESC,BIL_DAYS,BIL_MAT_IDS,BIL_PAID,BIL_PAY_DATE,BIL_REMAIN_DATE,BIL_DATE_REMAINING,PAY_TYP_ID,EXP_TYP_ID,DEB_ID,BIL_SHOW,BIL_FOR_SALONS,BIL_PRINT_TYPE_MASTER_DETAILS,GROUPS_ID,EXT_IN) VALUES (@COM_ID,@SAL_TYP_ID,@BIL_NO,@BIL_DATE,@ACC_ID,@BIL_DESC,@BIL_DAYS,@BIL_MAT_IDS,@BIL_PAID,@BIL_PAY_DATE,@BIL_REMAIN_DATE,@BIL_DATE_REMAINING,@PAY_TYP_ID,@EXP_TYP_ID,@DEB_ID,@BIL_SHOW,@BIL_FOR_SALONS,@BIL_PRINT_TYPE_MASTER_DETAILS,@GROUPS_ID,@EXT_IN); SELECT SCOPE_IDENTITY()";
              SqlCommand cmd = new SqlCommand(strSQL, connection,transaction);
               cmd.CommandType = CommandType.Text;
               SqlParameter parm = 
                           cmd.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
              parm = cmd.Parameters.AddWithValue("@SAL_TYP_ID", bill.SAL_TYP_ID);
              parm = cmd.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
              parm = cmd.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
              parm = cmd.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
              parm = cmd.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
              parm = cmd.Parameters.AddWithValue("@BIL_DAYS", bill.BIL_DAYS);
              parm = cmd.Parameters.AddWithValue("@BIL_MAT_IDS", bill.BIL_MAT_IDS);
              parm = cmd.Parameters.AddWithValue("@BIL_PAID", bill.BIL_PAID);
              // bill.GROUP must be non-null here. A null GROUP throws NullReferenceException,
              // which the SqlException catch does not handle, so it propagates to the caller after
              // the finally block closes the connection.
              parm = cmd.Parameters.AddWithValue("@EXT_IN", bill.GROUP.EXT_IN);
              // AddWithValue does not send a C# null as SQL NULL, so a missing pay date is mapped
              // to DBNull.Value to store NULL.
              if (bill.BIL_PAY_DATE != null)
              {
                  parm = cmd.Parameters.AddWithValue("@BIL_PAY_DATE", bill.BIL_PAY_DATE);
              }
              else { parm = cmd.Parameters.AddWithValue("@BIL_PAY_DATE", DBNull.Value); }
              parm = cmd.Parameters.AddWithValue("@BIL_REMAIN_DATE", bill.BIL_REMAIN_DATE);
                // A BIL_DATE_REMAINING of 0 is stored as 1, and in that case
                // BIL_PRINT_TYPE_MASTER_DETAILS is forced to NULL whatever the bill holds; any
                // other value is stored as given, together with the print type. So 0 gives (1,
                // NULL), while 3 gives (3, the bill's print type).
                if (bill.BIL_DATE_REMAINING ==0)
                {
                      parm = cmd.Parameters.AddWithValue("@BIL_DATE_REMAINING", 1);
                      parm = cmd.Parameters.AddWithValue("@BIL_PRINT_TYPE_MASTER_DETAILS", DBNull.Value);
                }
                else {
                    parm = cmd.Parameters.AddWithValue("@BIL_DATE_REMAINING", bill.BIL_DATE_REMAINING);
                    parm = cmd.Parameters.AddWithValue("@BIL_PRINT_TYPE_MASTER_DETAILS", bill.BIL_PRINT_TYPE_MASTER_DETAILS);
                }
                // DEB_NO drives two columns at once: 0 stores BIL_SHOW 0 with a NULL DEB_ID, and
                // any other number stores BIL_SHOW 1 with that number as DEB_ID. BILL_UPDATE
                // repeats the same pairing for both the backup and the update.
                if (bill.DEB_NO == 0)
                {
                    parm = cmd.Parameters.AddWithValue("@BIL_SHOW", 0);
                    parm = cmd.Parameters.AddWithValue("@DEB_ID", DBNull.Value);
                }
                else
                {
                    parm = cmd.Parameters.AddWithValue("@BIL_SHOW", 1);
                    parm = cmd.Parameters.AddWithValue("@DEB_ID", bill.DEB_NO);
                }
                // The flag is reduced to 0 or 1 on insert, so any non-zero value, such as 4, is
                // stored as 1. BILL_UPDATE writes the value unchanged, so a later update can store
                // a value other than 0 or 1.
                if (bill.BIL_FOR_SALONS == 0)
                {
                    parm = cmd.Parameters.AddWithValue("@BIL_FOR_SALONS", 0);
                }
                else
                {
                    parm = cmd.Parameters.AddWithValue("@BIL_FOR_SALONS", 1);
                }
              parm = cmd.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
              // EXP_TYP_ID 0 is stored as NULL and any other value as is. The same value later
              // selects the consignment branch (1 or 2) and the DAL_DEPT branch (8 or 10).
              if (bill.EXP_TYP_ID != 0)
              {
                  parm = cmd.Parameters.AddWithValue("@EXP_TYP_ID", bill.EXP_TYP_ID);
              }
              else
                  { parm = cmd.Parameters.AddWithValue("@EXP_TYP_ID", DBNull.Value); }
              parm = cmd.Parameters.AddWithValue("@GROUPS_ID", bill.GROUPS_ID);


              // SCOPE_IDENTITY() comes back as a decimal, which Convert.ToInt32 narrows.
              // add_result then serves as BIL_ID for every row written below and as the method's
              // return value.
              add_result = Convert.ToInt32(cmd.ExecuteScalar());

                    string strdetails = @"insert into BIL_DETAILS (BIL_ID,MAT_ID,STO_ID,BILS_MAT_COUNT,BILS_MAT_COST,BILS_MAIN_COUNT,BILS_MAT_SAVED,BILS_DEFECTIVE_COUNT)
                     Values (@BIL_ID,@MAT_ID,@STO_ID,@BILS_MAT_COUNT,@BILS_MAT_COST,@BILS_MAIN_COUNT,@BILS_MAT_SAVED,@BILS_DEFECTIVE_COUNT)";
                    DataRow[] foundRows;
                    // Select() with no filter returns the table's rows as an array. An empty
                    // BILL_DETAILS skips the loop and leaves a header with no detail rows, but
                    // BILL_DETAILS itself must not be null.
                    foundRows = bill.BILL_DETAILS.Select();
                    for (int i=0; i < foundRows.Length; i++)
                    {
                        // A new command is built for each row, so each row gets its own parameter
                        // set. Values are read by column name, so BILL_DETAILS must carry all
                        // seven columns used here; a missing one makes the DataRow indexer throw
                        // ArgumentException.
                        SqlCommand cmdDetails = new SqlCommand(strdetails, connection, transaction);
                        cmdDetails.CommandType = CommandType.Text;
                        cmdDetails.Parameters.AddWithValue("@BIL_ID", add_result);
                        cmdDetails.Parameters.AddWithValue("@MAT_ID", foundRows[i]["MAT_ID"]);
                        cmdDetails.Parameters.AddWithValue("@STO_ID", foundRows[i]["STO_ID"]);
                        cmdDetails.Parameters.AddWithValue("@BILS_MAT_COUNT", foundRows[i]["BILS_MAT_COUNT"]);
                        cmdDetails.Parameters.AddWithValue("@BILS_MAT_COST", foundRows[i]["BILS_MAT_COST"]);
                        cmdDetails.Parameters.AddWithValue("@BILS_MAIN_COUNT", foundRows[i]["BILS_MAIN_COUNT"]);
                        cmdDetails.Parameters.AddWithValue("@BILS_MAT_SAVED", foundRows[i]["BILS_MAT_SAVED"]);
                        cmdDetails.Parameters.AddWithValue("@BILS_DEFECTIVE_COUNT", foundRows[i]["BILS_DEFECTIVE_COUNT"]);
                        // ExecuteScalar on a plain INSERT returns null; only the insert itself
                        // matters here.
                        cmdDetails.ExecuteScalar();
                        // BILS_DEFECTIVE_COUNT is treated as a comma-separated list of serial ids,
                        // and each piece becomes one BIL_DEFECT_DETAILS row. For "12,15" two rows
                        // are written, with MAT_IMEI_ID 12 and 15, both carrying the line's
                        // BILS_MAT_COST and using its BILS_MAT_SAVED as the damage type.
                        if (foundRows[i]["BILS_DEFECTIVE_COUNT"] != DBNull.Value)
                        {
                            // Pieces are neither trimmed nor checked. A non-null empty string
                            // still splits into one empty piece, so one row is written for it.
                            string[] Defective_id = Convert.ToString(foundRows[i]["BILS_DEFECTIVE_COUNT"]).Split(',');
                            for (int j = 0; j < Defective_id.Length; j++)
                            {

                                string strUpdateMatDef = @" INSERT INTO BIL_DEFECT_DETAILS (BIL_ID,BILS_MAT_COST,MAT_IMEI_ID,BIL_DEF_DAMAGED_TYPE)
                            VALUES (@BIL_ID,@BILS_MAT_COST,@MAT_IMEI_ID,@BIL_DEF_DAMAGED_TYPE) ";
                                SqlCommand cmdUpdateMatDef = new SqlCommand(strUpdateMatDef, connection, transaction);
                                cmdUpdateMatDef.CommandType = CommandType.Text;
                                cmdUpdateMatDef.Parameters.AddWithValue("@BIL_ID", add_result);
                                cmdUpdateMatDef.Parameters.AddWithValue("@BILS_MAT_COST", foundRows[i]["BILS_MAT_COST"]);
                                cmdUpdateMatDef.Parameters.AddWithValue("@MAT_IMEI_ID", Defective_id[j]);
                                cmdUpdateMatDef.Parameters.AddWithValue("@BIL_DEF_DAMAGED_TYPE", foundRows[i]["BILS_MAT_SAVED"]);
                                cmdUpdateMatDef.ExecuteNonQuery();


                            }
                        }
                    }
                    // Only EXP_TYP_ID 1 or 2 writes consignment rows. The two values differ only
                    // in which BILL method supplies the rows: Get_IMEIE_MAT_IN_COMSIGN_SELL for 1
                    // and Get_IMEIE_MAT_IN_CONT_SELL for 2.
                    if (bill.EXP_TYP_ID == 1 || bill.EXP_TYP_ID == 2)
                    {
                        // dt_imei must provide the MAT_IMEI, MAT_ID, BILS_MAT_COST,
                        // BILS_MAT_COUNT, BIL_DATE, BILS_DEFECTIVE_COUNT and BILS_MAT_SAVED
                        // columns, which the loop below reads by name.
                        DataTable dt_imei = new DataTable();
                        if (bill.EXP_TYP_ID == 1) { dt_imei = bill.Get_IMEIE_MAT_IN_COMSIGN_SELL(); }
                        else if (bill.EXP_TYP_ID == 2) { dt_imei = bill.Get_IMEIE_MAT_IN_CONT_SELL(); }


                        // One COMSIGN_SELL header is written per bill. It takes the current time
                        // from DAL_GENERAL.Get_Date_Time() rather than BIL_DATE, stores ACC_ID as
                        // NULL, and takes COM_ID from Global_Data rather than from the bill.
                        string strInsertcomission_or_discount = @"insert into COMSIGN_SELL (BIL_ID,BIL_NO,BIL_DATE,ACC_ID,BIL_DESC,BIL_BILL_TYPE,PAY_TYP_ID,COM_ID) 
                            Values(@BIL_ID,@BIL_NO,@BIL_DATE,@ACC_ID,@BIL_DESC,@BIL_BILL_TYPE,@PAY_TYP_ID,@COM_ID) ";
                        SqlCommand cmdInsertcomission_or_discount = new SqlCommand(strInsertcomission_or_discount, connection, transaction);
                        cmdInsertcomission_or_discount.CommandType = CommandType.Text;
                        cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_ID", add_result);
                        cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
                        parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_DATE", DAL_GENERAL.Get_Date_Time());
                        cmdInsertcomission_or_discount.Parameters.AddWithValue("@ACC_ID", DBNull.Value);
                        parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
                        parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
                        // BIL_BILL_TYPE is chosen from the IDA text: CustBr, CustBuy and
                        // CustBuyService give 1, SuppBr and SuppBuy give 2, and any other text,
                        // null included, falls back to bill.FORM_ID. The == comparison is exact
                        // and case-sensitive, so "custbuy" takes the fallback.
                        if (bill.IDA == "CustBr" || bill.IDA == "CustBuy" || bill.IDA == "CustBuyService")
                        {
                            parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_BILL_TYPE", 1);

                        }
                        else if (bill.IDA == "SuppBr" || bill.IDA == "SuppBuy")
                        {
                            parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_BILL_TYPE", 2);
                        }
                        else
                        {
                            parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_BILL_TYPE", bill.FORM_ID);
                        }
                        parm = cmdInsertcomission_or_discount.Parameters.AddWithValue("@COM_ID", Global_Data.Branch_Accounts_Tree_Const.COM);

                        cmdInsertcomission_or_discount.ExecuteNonQuery();
                        // The insert above does not return the header's id, so it is looked up by
                        // BIL_ID, and the lookup is repeated for every dt_imei row. ExecuteScalar
                        // takes the first COM_SIGN_ID found; an empty result would make
                        // Convert.ToInt32(null) return 0.
                        string comSignGetLatestID = @"SELECT [COM_SIGN_ID] FROM [COMSIGN_SELL] where [BIL_ID]=@BIL_ID ";
                        string str_comSignInsertMAT_DEFECT_DETAILS = @"INSERT INTO [COM_SIGN_MAT_DEFECT_DETAILS] ([COM_SIGN_ID],[MAT_IMEI_ID],[COM_SIGN_SELL_DEF_DAMAGED_TYPE])
                            VALUES(@COM_SIGN_ID,@MAT_IMEI_ID,@COM_SIGN_SELL_DEF_DAMAGED_TYPE)";
                        for (int i = 0; i < dt_imei.Rows.Count; i++)
                        {
                            SqlCommand cmdcomSignGetLatestID = new SqlCommand(comSignGetLatestID, connection, transaction);
                            cmdcomSignGetLatestID.CommandType = CommandType.Text;
                            cmdcomSignGetLatestID.Parameters.AddWithValue("@BIL_ID", add_result);
                            int comSignGetLatestIDResult = Convert.ToInt32(cmdcomSignGetLatestID.ExecuteScalar());

                            // A row without serials (MAT_IMEI NULL) becomes a single detail row
                            // carrying the line's full BILS_MAT_COUNT. A row with serials is
                            // expanded in the else branch into one detail row per serial, each
                            // with a count of 1.
                            if (dt_imei.Rows[i]["MAT_IMEI"] == DBNull.Value)
                            {
                                string strDetails_comission_or_discount = @"insert into COMSIGN_SELL_DETAILS (COM_SIGN_ID,BIL_ID,COM_SIGN_COST,COM_SIGN_COUNT,COM_SIGN_DATE,MAT_ID,COM_SIGN_INFO,
                                COM_SIGN_SAL_TYPE) Values (@COM_SIGN_ID,@BIL_ID,@COM_SIGN_COST,@COM_SIGN_COUNT,@COM_SIGN_DATE,@MAT_ID,@COM_SIGN_INFO,
                                @COM_SIGN_SAL_TYPE )";

                                SqlCommand cmdDetails_commission_or_discount = new SqlCommand(strDetails_comission_or_discount, connection, transaction);
                                cmdDetails_commission_or_discount.CommandType = CommandType.Text;

                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_ID", comSignGetLatestIDResult);
                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@BIL_ID", add_result);
                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_COST", dt_imei.Rows[i]["BILS_MAT_COST"]);
                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_COUNT", dt_imei.Rows[i]["BILS_MAT_COUNT"]);
                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_DATE", dt_imei.Rows[i]["BIL_DATE"]);
                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@MAT_ID", dt_imei.Rows[i]["MAT_ID"]);
                                // COM_SIGN_INFO takes the text from GetBillTypeLang for the bill's
                                // BIL_BILL_TYPE, while the header's BIL_BILL_TYPE column above was
                                // chosen from IDA.
                                cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_INFO", bill.GetBillTypeLang(bill.BIL_BILL_TYPE));
                                // material_name_type 0 selects the Arabic label and any other
                                // value selects the English one; the serial branch below repeats
                                // the same choice.
                                if (DAL_GENERAL.current_settings.material_name_type == 0)
                                {
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_SAL_TYPE", "عمولة/مسموح به");
                                }
                                else
                                {
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_SAL_TYPE", "Commission/discount");
                                }
                                cmdDetails_commission_or_discount.ExecuteNonQuery();

                                // Defect rows hang off the COMSIGN_SELL header through
                                // COM_SIGN_ID, not off BIL_ID. One row is written per
                                // comma-separated id, each using BILS_MAT_SAVED as its damage
                                // type.
                                if (dt_imei.Rows[i]["BILS_DEFECTIVE_COUNT"] != DBNull.Value)
                                {
                                    string[] dt_imei_id = Convert.ToString(dt_imei.Rows[i]["BILS_DEFECTIVE_COUNT"]).Split(',');
                                    for (int j = 0; j < dt_imei_id.Length; j++)
                                    {

                                        SqlCommand cmdcomSignInsertMAT_DEFECT_DETAILS = new SqlCommand(str_comSignInsertMAT_DEFECT_DETAILS, connection, transaction);
                                        cmdcomSignInsertMAT_DEFECT_DETAILS.CommandType = CommandType.Text;

                                        cmdcomSignInsertMAT_DEFECT_DETAILS.Parameters.AddWithValue("@COM_SIGN_ID", comSignGetLatestIDResult);
                                        cmdcomSignInsertMAT_DEFECT_DETAILS.Parameters.AddWithValue("@MAT_IMEI_ID", dt_imei_id[j]);
                                        cmdcomSignInsertMAT_DEFECT_DETAILS.Parameters.AddWithValue("@COM_SIGN_SELL_DEF_DAMAGED_TYPE", dt_imei.Rows[i]["BILS_MAT_SAVED"]);
                                        cmdcomSignInsertMAT_DEFECT_DETAILS.ExecuteNonQuery();


                                    }
                                }

                            }
                            else
                            {
                                // Each serial piece is parsed with Convert.ToInt32, so a
                                // non-numeric piece throws FormatException. That is not a
                                // SqlException, so it passes the catch below and leaves the
                                // method.
                                string[] dt_imei_id = Convert.ToString(dt_imei.Rows[i]["MAT_IMEI"]).Split(',');
                                for (int j = 0; j < dt_imei_id.Length; j++)
                                {
                                    string strDetails_comission_or_discount = @"insert into COMSIGN_SELL_DETAILS (COM_SIGN_ID,BIL_ID,COM_SIGN_COST,COM_SIGN_COUNT,COM_SIGN_DATE,MAT_ID,COM_SIGN_INFO,
                                    MAT_IMEI_ID,COM_SIGN_SAL_TYPE) Values (@COM_SIGN_ID,@BIL_ID,@COM_SIGN_COST,@COM_SIGN_COUNT,@COM_SIGN_DATE,@MAT_ID,@COM_SIGN_INFO,
                                    @MAT_IMEI_ID,@COM_SIGN_SAL_TYPE )";

                                    SqlCommand cmdDetails_commission_or_discount = new SqlCommand(strDetails_comission_or_discount, connection, transaction);
                                    cmdDetails_commission_or_discount.CommandType = CommandType.Text;
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_ID", comSignGetLatestIDResult);
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@BIL_ID", add_result);
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_COST", dt_imei.Rows[i]["BILS_MAT_COST"]);
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_COUNT", 1);
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_DATE", dt_imei.Rows[i]["BIL_DATE"]);
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@MAT_ID", dt_imei.Rows[i]["MAT_ID"]);
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_INFO", bill.GetBillTypeLang(bill.BIL_BILL_TYPE));
                                    cmdDetails_commission_or_discount.Parameters.AddWithValue("@MAT_IMEI_ID", Convert.ToInt32(dt_imei_id[j]));
                                    if (DAL_GENERAL.current_settings.material_name_type == 0)
                                    {
                                        cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_SAL_TYPE", "عمولة/مسموح به");
                                    }
                                    else
                                    {
                                        cmdDetails_commission_or_discount.Parameters.AddWithValue("@COM_SIGN_SAL_TYPE", "Commission/discount");
                                    }

                                    cmdDetails_commission_or_discount.ExecuteNonQuery();

                                    // The defect list is inside the serial loop, so it is written
                                    // once per serial. A row with serials "3,4" and defective ids
                                    // "9" yields two detail rows and two defect rows, both for id
                                    // 9.
                                    if (dt_imei.Rows[i]["BILS_DEFECTIVE_COUNT"] != DBNull.Value)
                                    {
                                        string[] dt_imei_def_id = Convert.ToString(dt_imei.Rows[i]["BILS_DEFECTIVE_COUNT"]).Split(',');
                                        for (int k = 0; k < dt_imei_def_id.Length; k++)
                                        {

                                            SqlCommand cmdcomSignInsertMAT_DEFECT_DETAILS = new SqlCommand(str_comSignInsertMAT_DEFECT_DETAILS, connection, transaction);
                                            cmdcomSignInsertMAT_DEFECT_DETAILS.CommandType = CommandType.Text;

                                            cmdcomSignInsertMAT_DEFECT_DETAILS.Parameters.AddWithValue("@COM_SIGN_ID", comSignGetLatestIDResult);
                                            cmdcomSignInsertMAT_DEFECT_DETAILS.Parameters.AddWithValue("@MAT_IMEI_ID", dt_imei_def_id[k]);
                                            cmdcomSignInsertMAT_DEFECT_DETAILS.Parameters.AddWithValue("@COM_SIGN_SELL_DEF_DAMAGED_TYPE", dt_imei.Rows[i]["BILS_MAT_SAVED"]);
                                            cmdcomSignInsertMAT_DEFECT_DETAILS.ExecuteNonQuery();


                                        }
                                    }


                                }
                            }

                        }
                    }
             
                    // Get_MAT_IMEI opens its own connection outside this transaction and returns
                    // every serial row of the items named in BIL_MAT_IDS, not only serials tied to
                    // this bill. Each of those serials is then moved to bill.STO_ID, marked
                    // available and given the bill-level outgoing cost.
                    DataTable dt_mat_imei = Get_MAT_IMEI(bill.BIL_MAT_IDS);
                    if (dt_mat_imei.Rows.Count > 0)
                    {
                        string strUpdate_MAT_IMEI = @" UPDATE STR_MAT_IMEI SET STO_ID=@STO_ID,STR_IMEI_AVAILABLE=1,BILS_MAT_COST=@BILS_MAT_COST where MAT_IMEI_ID=@MAT_IMEI_ID ";
                        for (int i = 0; i < dt_mat_imei.Rows.Count; i++)
                        {
                            SqlCommand cmdUpdate_MAT_IMEI = new SqlCommand(strUpdate_MAT_IMEI, connection, transaction);
                            cmdUpdate_MAT_IMEI.CommandType = CommandType.Text;
                            cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@STO_ID", bill.STO_ID);
                            // Get_BILS_MAT_COST_OUT() is called again on every iteration without
                            // any item argument, so nothing here ties the cost to a particular
                            // serial.
                            cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@BILS_MAT_COST", bill.Get_BILS_MAT_COST_OUT());
                            cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@MAT_IMEI_ID", dt_mat_imei.Rows[i]["MAT_IMEI_ID"]);
                            cmdUpdate_MAT_IMEI.ExecuteNonQuery();
                        }
                    }
                    // STO_ID_STORED is written by a separate UPDATE after the header insert, not
                    // in the INSERT column list. It runs for every bill, whatever its EXP_TYP_ID.
                    string strUpdateBill_For_Salon = @" UPDATE BIL SET STO_ID_STORED=@STO_ID_STORED where BIL_ID=@BIL_ID ";
                    SqlCommand cmdUpdateBill_For_Salon = new SqlCommand(strUpdateBill_For_Salon, connection, transaction);
                    cmdUpdateBill_For_Salon.CommandType = CommandType.Text;

                    cmdUpdateBill_For_Salon.Parameters.AddWithValue("@STO_ID_STORED", bill.STO_ID_STORED);
                    cmdUpdateBill_For_Salon.Parameters.AddWithValue("@BIL_ID", add_result);
                    cmdUpdateBill_For_Salon.ExecuteNonQuery();



                    // The branches are exclusive. EXP_TYP_ID 8 or 10 hands the entry to
                    // DAL_DEPT.INSERT_DEPT on this connection and transaction and skips the QYD,
                    // cash, box and cheque rows. Otherwise those rows are written only for
                    // PAY_TYP_ID 2 or 3, and any other combination writes none of them.
                    if (bill.EXP_TYP_ID == 8 || bill.EXP_TYP_ID == 10)
                    {
                        int insert_result_DEPT = DAL.DAL_DEPT.INSERT_DEPT(bill, connection, transaction);
                    }

                    else if (bill.PAY_TYP_ID == 2 || bill.PAY_TYP_ID == 3)
                    {                        

                        // Qyd_New_NO receives form 7 when BIL_IN_OUT is 0 and 6 otherwise, and it
                        // is given no connection or transaction argument. The number it returns
                        // becomes both the Q_ID of the new row and the key that links the cash,
                        // box and cheque rows below.
                        int Qyd_New_NO = DAL_QYD.Qyd_New_NO(bill.BIL_IN_OUT==0?7:6);
                        string strINSERTQYD = @"INSERT INTO QYD (Q_ID,Q_NO,Q_FORM_ID,Q_DATE,COM_ID,ACC_ID_SND,ACC_ID_RSV,Q_TYP_ID,Q_AMOUNT,Q_DESC,ACC_ID_SUBJ,USER_ID,ACC_ID_RESPON,BIL_ID,TREE_BRNCHS_NOD) 
                                                        VALUES (@Q_ID,@Q_NO,@Q_FORM_ID,@Q_DATE,@COM_ID,@ACC_ID_SND,@ACC_ID_RSV,@Q_TYP_ID,@Q_AMOUNT,@Q_DESC,@ACC_ID_SUBJ,@USER_ID,@ACC_ID_RESPON,@BIL_ID,@TREE_BRNCHS_NOD) ";
                        SqlCommand cmdINSERTQYD  =new SqlCommand(strINSERTQYD,connection,transaction);
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_ID", Qyd_New_NO );
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_NO", bill.BIL_NO);
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_FORM_ID", bill.BIL_IN_OUT ==0? 7:6);
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_DATE", bill.BIL_DATE);
                        cmdINSERTQYD.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
                        // The two directions mirror each other. With BIL_IN_OUT 0 the bill account
                        // is the sender, and the receiver is the pay type's account when
                        // PAY_TYP_ID is 2, otherwise the customer statement account found by
                        // DAL_ACC. Any other BIL_IN_OUT swaps the roles, uses the supplier
                        // statement account instead, and names a different responsible account.
                        if (bill.BIL_IN_OUT == 0)
                        {
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_SND", bill.ACC_ID);
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_RSV", bill.PAY_TYP_ID==2?DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID:DAL_ACC.GET_ACC_ID_EntIlAtStaMentsCust(bill.ACC_ID));
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_SUBJ", bill.ACC_ID);
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_RESPON", Global_Data.Branch_Accounts_Tree_Const.ACC_ID_ReceptionMoney);
                        }
                        else
                        {
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_SND", bill.PAY_TYP_ID==2? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID :DAL_ACC.GET_ACC_ID_EntIlAtStaMentsSupp(bill.ACC_ID));
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_RSV",  bill.ACC_ID);
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_SUBJ", bill.ACC_ID);
                            cmdINSERTQYD.Parameters.AddWithValue("@ACC_ID_RESPON", Global_Data.Branch_Accounts_Tree_Const.ACC_ID_DeliverMoney);
                        }
                        // Q_TYP_ID is 1 for PAY_TYP_ID 2 and 2 for any other pay type, which in
                        // this branch can only be PAY_TYP_ID 3.
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_TYP_ID", bill.PAY_TYP_ID==2?1:2);
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_AMOUNT", bill.BIL_PAID);
                        cmdINSERTQYD.Parameters.AddWithValue("@Q_DESC", bill.BIL_DESC);
                        cmdINSERTQYD.Parameters.AddWithValue("@USER_ID", Global_Data.user_id);
                        cmdINSERTQYD.Parameters.AddWithValue("@BIL_ID", add_result);
                        cmdINSERTQYD.Parameters.AddWithValue("@TREE_BRNCHS_NOD", Global_Data.TREE_BRANCHS_NOD);
                        cmdINSERTQYD.ExecuteScalar();
                        // result_QYD equals Qyd_New_NO, the Q_ID just inserted, and links the
                        // ACC_MOV_CASH row and the cheque to this QYD entry.
                        int result_QYD= Qyd_New_NO;


                        string strINSERT_ACC_MOV_TRAN_CASH = @"INSERT INTO [ACC_MOV_CASH] ([ACC_MOV_VALUE],[ACC_MOV_DESC],[ACC_MOV_DATE],[ACCOUNT_ID_DEB],[ACCOUNT_ID_CRED],[account_id_COST],[COM_ID],[Q_ID])
                        VALUES(@ACC_MOV_VALUE,@ACC_MOV_DESC,@ACC_MOV_DATE,@ACCOUNT_ID_DEB,@ACCOUNT_ID_CRED,@account_id_COST,@COM_ID,@Q_ID)";
                        SqlCommand com_strINSERT_ACC_MOV_TRAN_CASH = new SqlCommand(strINSERT_ACC_MOV_TRAN_CASH, connection, transaction);
                        com_strINSERT_ACC_MOV_TRAN_CASH.CommandType = CommandType.Text;

                            // Cash, box and cheque rows need a non-zero amount, while a bill with
                            // BIL_PAID 0 still keeps its QYD row. Negative amounts pass the test
                            // and are written with their sign.
                            if(Convert.ToDecimal(bill.BIL_PAID)>0 || Convert.ToDecimal(bill.BIL_PAID)<0)
                            {
                                // The command is fresh, so clearing it changes nothing. Parameters
                                // are bound by name, so their order does not matter.
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.Clear();
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACC_MOV_VALUE", bill.BIL_PAID);
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACC_MOV_DESC", "سند قبض او صرف من فاتورة مشتريات او مبيعات");
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACC_MOV_DATE", bill.BIL_DATE);
                                // Debit and credit swap with the direction. For BIL_IN_OUT 0 the
                                // debit is the pay type account (PAY_TYP_ID 2) or the customer
                                // statement account, and the credit is the bill account. For any
                                // other value the bill account is debited and the pay type or
                                // supplier statement account is credited.
                                if (bill.BIL_IN_OUT == 0)
                                {
                                    com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_DEB", bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsCust(bill.ACC_ID));
                                }
                                else
                                {
                                    com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_DEB", bill.ACC_ID);
                                }
                                if (bill.BIL_IN_OUT == 0)
                                {
                                    com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_CRED", bill.ACC_ID);
                                }
                                else
                                {
                                    com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_CRED", bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsSupp(bill.ACC_ID));
                                }
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@account_id_COST", Global_Data.Branch_Accounts_Tree_Const.ACC_ID_COST_FORMS);
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@Q_ID", result_QYD);
                                com_strINSERT_ACC_MOV_TRAN_CASH.ExecuteNonQuery();
                                string strINSERT_BOX_piad = @"insert into BOX_PRPFITS (BOX_ID,BOX_MOV_TYP_ID,BOX_MOV_VALUE,BOX_MOV_DESC,BOX_MOV_DATE,
                                                        BIL_ID,BOX_MOV_NO,BOX_MOV_FORM_ID)
                                                        VALUES (@BOX_ID,@BOX_MOV_TYP_ID,@BOX_MOV_VALUE,@BOX_MOV_DESC,@BOX_MOV_DATE,
                                                        @BIL_ID,@BOX_MOV_NO,@BOX_MOV_FORM_ID)";
                                SqlCommand cmdINSERT_BOX_piad = new SqlCommand(strINSERT_BOX_piad, connection, transaction);
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_ID", Global_Data.BOX_ID);
                                // The box movement's sign follows the direction. For BIL_IN_OUT 0
                                // a BIL_PAID of 250 is stored as -250 with type 4 and form 7; for
                                // any other value it is stored as 250 with type 5 and form 6.
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_TYP_ID", bill.BIL_IN_OUT==0? 4:5);
                                if (bill.BIL_IN_OUT == 0)
                                {
                                    cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_VALUE", -bill.BIL_PAID);
                                }
                                else
                                {
                                    cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_VALUE", bill.BIL_PAID);
                                }
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_DESC", "سند صرف او قبض لفاتورة مبيعات او مشتريات");
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_DATE",bill.BIL_DATE);
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BIL_ID", add_result);
                                // BOX_MOV_NO reuses the QYD number, so the box row matches its QYD
                                // entry through that number and the bill through BIL_ID.
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_NO", Qyd_New_NO);
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_FORM_ID", bill.BIL_IN_OUT ==0?7: 6);
                                cmdINSERT_BOX_piad.ExecuteNonQuery();

                                // A cheque is recorded only when Cheque_No is non-empty, and only
                                // inside the non-zero amount branch. A bill with BIL_PAID 0
                                // therefore gets no cheque from this method.
                                if (string.IsNullOrEmpty(bill.Cheque_No) == false)
                                {
                                     
                                    MODEL.Cheque cheque = new Cheque();
                                    cheque.Q_ID = result_QYD;
                                    cheque.COM_ID = Global_Data.Branch_Accounts_Tree_Const.COM;
                                    cheque.PAY_TYP_ID = bill.PAY_TYP_ID;
                                    // The cheque is dated with the current time from
                                    // DAL_GENERAL.Get_Date_Time(), not with BIL_DATE, and its
                                    // amount is BIL_PAID converted to decimal.
                                    cheque.Q_DATE = DAL_GENERAL.Get_Date_Time();
                                    cheque.Q_AMOUNT = Convert.ToDecimal(bill.BIL_PAID);
                                    cheque.Cheque_No =bill.Cheque_No;
                                    // The save account depends on the direction: the pay type's
                                    // account for BIL_IN_OUT 0, otherwise ACC_ID_Safe. The bank
                                    // account is ACC_ID_Safe in both cases, and the cash person is
                                    // always the bill account.
                                    if (bill.BIL_IN_OUT == 0)
                                    {
                                        cheque.Chequ_ACC_ID_Save = DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID;
                                    }
                                    else {cheque.Chequ_ACC_ID_Save =bill.ACC_ID_Safe;}
                                    cheque.Cheque_ACC_ID_Bank = bill.ACC_ID_Safe;
                                    cheque.Cheque_ACC_ID_Cash_Person = bill.ACC_ID;
                                    if (bill.BIL_IN_OUT == 0)
                                    {
                                        cheque.Chequ_ACC_ID_COST = Global_Data.Branch_Accounts_Tree_Const.ACC_ID_CUST;
                                        cheque.Chequ_ACC_ID_COST_DESC = Global_Data.Branch_Accounts_Tree_Const.ACC_ID_COST_CUST_DESC;
                                    }
                                    else
                                    {
                                        cheque.Chequ_ACC_ID_COST = Global_Data.Branch_Accounts_Tree_Const.ACC_ID_SUPPS;
                                        cheque.Chequ_ACC_ID_COST_DESC = Global_Data.Branch_Accounts_Tree_Const.ACC_ID_COST_SUPPS_DESC;
                                    }   
                                
                                    cheque.BIL_IN_OUT = bill.BIL_IN_OUT;
                               
                                cheque.Q_TYP_ID =bill.PAY_TYP_ID==2?1:2;

                                cheque.Q_DESC = @"سند قبض او صرف من فاتورة مشتريات او مبيعات";

                                cheque.USER_ID = Global_Data.user_id;

                                cheque.BIL_ID =add_result;
                                // Insert_Cheque is handed this open connection and transaction, as
                                // DAL_DEPT.INSERT_DEPT is above, rather than a connection string.
                                DAL_CHEQUE.Insert_Cheque(cheque,connection, transaction);
                            }
                        }    
            }
            
                    // Commit is reached only after every step above has succeeded; nothing written
                    // since BeginTransaction is kept before this call.
                    transaction.Commit();
                    
                     
            }    
            catch (SqlException ex)
            {
                // A return of 0 means the whole bill was rolled back. Only a SqlException whose
                // ErrorCode equals the value tested below is rethrown; any other SqlException ends
                // here.
                transaction.Rollback(); add_result = 0;

                if(ex.ErrorCode==-2146232060)
                {
                    throw ex;
                  
                }

                     
            }
            finally { connection.Close(); }
            return add_result;


        }

        /// <summary>
        /// Rewrites an existing bill in one transaction. It returns true on commit, false after a
        /// rolled-back SqlException that is not rethrown, or null when DAL_GENERAL.in_frim is 0.
        /// The order is: an audit row with the notes, a BIL_BACKUP copy, the BIL update, serial
        /// history adjustments, the QYD update done twice (SQL, then DAL_QYD.QYD_UPDATE), and
        /// finally the cash and box rows deleted and re-created from BIL_PAID. The statements here
        /// do not rewrite BIL_DETAILS or consignment rows.
        /// </summary>
        public static bool? BILL_UPDATE(BILL bill,string notes)
        {
            if(DAL_GENERAL.in_frim==0)
            {
                return null;
            }
            bool result = false;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL_GENERAL.str_connection_string;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {

                // The audit row goes to DELETED_BILL even though this is an update. Null notes are
                // stored as an empty string, and DELETED_DATE comes from the server's GETDATE().
                string strINSERT_DELETED_BILL = @"INSERT INTO DELETED_BILL (USER_ID,DELETED_DATE,DELETED_DESC,BIL_ID) VALUES (@USER_ID,GETDATE(),@DELETED_DESC,@BIL_ID)";

                SqlCommand cmdINSERT_DELETED_BILL = new SqlCommand(strINSERT_DELETED_BILL, connection, transaction);
                cmdINSERT_DELETED_BILL.Parameters.AddWithValue("@USER_ID", DAL_GENERAL.Entered_user.usr_id);
                cmdINSERT_DELETED_BILL.Parameters.AddWithValue("@DELETED_DESC", notes ?? string.Empty);
                cmdINSERT_DELETED_BILL.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                cmdINSERT_DELETED_BILL.ExecuteScalar();

                    // The backup is filled from the bill argument, which holds the same values the
                    // UPDATE below writes, not from the row as it stood in BIL. It also stamps the
                    // entering user and the current time.
                    string strSQLBackup = @"insert into BIL_BACKUP (BIL_ID,COM_ID,SAL_TYP_ID,BIL_NO,BIL_DATE,ACC_ID,BIL_DESC,BIL_DAYS,BIL_MAT_IDS,BIL_PAID,
            BIL_PAY_DATE,BIL_REMAIN_DATE,BIL_DATE_REMAINING,PAY_TYP_ID,EXP_TYP_ID,DEB_ID,BIL_SHOW,GROUPS_ID,BIL_FOR_SALONS,STO_ID,BIL_BACKUP_USER_ID,BIL_BACKUP_DATE)                
              VALUES (@BIL_ID,@COM_ID,@SAL_TYP_ID,@BIL_NO,@BIL_DATE,@ACC_ID,@BIL_DESC,@BIL_DAYS,@BIL_MAT_IDS,@BIL_PAID,
            @BIL_PAY_DATE,@BIL_REMAIN_DATE,@BIL_DATE_REMAINING,@PAY_TYP_ID,@EXP_TYP_ID,@DEB_ID,@BIL_SHOW,@GROUPS_ID,@BIL_FOR_SALONS,@STO_ID,@BIL_BACKUP_USER_ID,@BIL_BACKUP_DATE);";

                    SqlCommand cmdBackup = new SqlCommand(strSQLBackup, connection, transaction);
                    cmdBackup.CommandType = CommandType.Text;

                    SqlParameter parm = cmdBackup.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                    parm = cmdBackup.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
                    parm = cmdBackup.Parameters.AddWithValue("@SAL_TYP_ID", bill.SAL_TYP_ID);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
                    parm = cmdBackup.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_DAYS", bill.BIL_DAYS);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_MAT_IDS", bill.BIL_MAT_IDS);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_PAID", bill.BIL_PAID);

                    if (bill.BIL_PAY_DATE != null)
                    {
                        parm = cmdBackup.Parameters.AddWithValue("@BIL_PAY_DATE", bill.BIL_PAY_DATE);
                    }
                    else { parm = cmdBackup.Parameters.AddWithValue("@BIL_PAY_DATE", DBNull.Value); }
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_REMAIN_DATE", bill.BIL_REMAIN_DATE);
                    // The backup uses the same 0-to-1 rule for BIL_DATE_REMAINING as the header
                    // insert, but it has no print-type column, so only the count is mapped here.
                    if (bill.BIL_DATE_REMAINING == 0)
                    {
                        parm = cmdBackup.Parameters.AddWithValue("@BIL_DATE_REMAINING", 1);
                    }
                    else
                    {
                        parm = cmdBackup.Parameters.AddWithValue("@BIL_DATE_REMAINING", bill.BIL_DATE_REMAINING);
                    }
                    parm = cmdBackup.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
                    if (bill.EXP_TYP_ID != 0)
                    {
                        parm = cmdBackup.Parameters.AddWithValue("@EXP_TYP_ID", bill.EXP_TYP_ID);
                    }
                    else
                    { parm = cmdBackup.Parameters.AddWithValue("@EXP_TYP_ID", DBNull.Value); }


                    if (bill.DEB_NO == 0)
                    {
                        parm = cmdBackup.Parameters.AddWithValue("@BIL_SHOW", 0);
                        parm = cmdBackup.Parameters.AddWithValue("@DEB_ID", DBNull.Value);
                    }
                    else
                    {
                        parm = cmdBackup.Parameters.AddWithValue("@BIL_SHOW", 1);
                        parm = cmdBackup.Parameters.AddWithValue("@DEB_ID", bill.DEB_NO);
                    }

                    parm = cmdBackup.Parameters.AddWithValue("@GROUPS_ID", bill.GROUPS_ID);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_FOR_SALONS", bill.BIL_FOR_SALONS);
                    parm = cmdBackup.Parameters.AddWithValue("@STO_ID", bill.STO_ID);

                    parm = cmdBackup.Parameters.AddWithValue("@BIL_BACKUP_USER_ID", DAL_GENERAL.Entered_user.usr_id);
                    parm = cmdBackup.Parameters.AddWithValue("@BIL_BACKUP_DATE", DAL_GENERAL.Get_Date_Time());
                    // ExecuteScalar on an INSERT with no SELECT returns null, which
                    // Convert.ToInt32 turns into 0.
                    int add_resultBackup = Convert.ToInt32(cmdBackup.ExecuteScalar());


                    // Every listed column is overwritten. COM_ID comes from
                    // Global_Data.Branch_Accounts_Tree_Const.COM rather than from bill.COM_ID, and
                    // BIL_FOR_SALONS is written as given instead of being reduced to 0 or 1 as on
                    // insert.
                    string strUpdateSQl = @" UPDATE BIL SET COM_ID=@COM_ID, SAL_TYP_ID=@SAL_TYP_ID, BIL_NO=@BIL_NO, BIL_DATE=@BIL_DATE, ACC_ID=@ACC_ID, BIL_DESC=@BIL_DESC, 
                    BIL_DAYS=@BIL_DAYS, BIL_MAT_IDS=@BIL_MAT_IDS, BIL_PAID=@BIL_PAID, BIL_PAY_DATE=@BIL_PAY_DATE, BIL_REMAIN_DATE=@BIL_REMAIN_DATE, 
                    BIL_DATE_REMAINING=@BIL_DATE_REMAINING, PAY_TYP_ID=@PAY_TYP_ID, EXP_TYP_ID=@EXP_TYP_ID,   DEB_ID=@DEB_ID, BIL_SHOW=@BIL_SHOW, 
                    GROUPS_ID=@GROUPS_ID, BIL_FOR_SALONS = @BIL_FOR_SALONS,STO_ID=@STO_ID,BIL_PRINT_TYPE_MASTER_DETAILS=@BIL_PRINT_TYPE_MASTER_DETAILS
                          where BIL_ID=@BIL_ID ";
                    SqlCommand cmd = new SqlCommand(strUpdateSQl, connection, transaction);
                    cmd.CommandType = CommandType.Text;

                    cmd.Parameters.AddWithValue("@COM_ID", Global_Data.Branch_Accounts_Tree_Const.COM);
                    cmd.Parameters.AddWithValue("@SAL_TYP_ID", bill.SAL_TYP_ID);
                    cmd.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
                    cmd.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
                    cmd.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
                    cmd.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
                    cmd.Parameters.AddWithValue("@BIL_DAYS", bill.BIL_DAYS);
                    cmd.Parameters.AddWithValue("@BIL_MAT_IDS", bill.BIL_MAT_IDS);
                    cmd.Parameters.AddWithValue("@BIL_PAID", bill.BIL_PAID);
                    if (bill.BIL_PAY_DATE != null)
                    {
                        cmd.Parameters.AddWithValue("@BIL_PAY_DATE", bill.BIL_PAY_DATE);
                    }
                    else { cmd.Parameters.AddWithValue("@BIL_PAY_DATE", DBNull.Value); }
                    cmd.Parameters.AddWithValue("@BIL_REMAIN_DATE", bill.BIL_REMAIN_DATE);
                    if (bill.BIL_DATE_REMAINING == 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_DATE_REMAINING", 1);
                        cmd.Parameters.AddWithValue("@BIL_PRINT_TYPE_MASTER_DETAILS", DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_DATE_REMAINING", bill.BIL_DATE_REMAINING);
                        cmd.Parameters.AddWithValue("@BIL_PRINT_TYPE_MASTER_DETAILS", bill.BIL_PRINT_TYPE_MASTER_DETAILS);
                    }
                    cmd.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
                    if (bill.EXP_TYP_ID != 0)
                    {
                        cmd.Parameters.AddWithValue("@EXP_TYP_ID", bill.EXP_TYP_ID);
                    }
                    else
                    { cmd.Parameters.AddWithValue("@EXP_TYP_ID", DBNull.Value); }


                    if (bill.DEB_NO == 0)
                    {
                        cmd.Parameters.AddWithValue("@BIL_SHOW", 0);
                        cmd.Parameters.AddWithValue("@DEB_ID", DBNull.Value);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@BIL_SHOW", 1);
                        cmd.Parameters.AddWithValue("@DEB_ID", bill.DEB_NO);
                    }

                    cmd.Parameters.AddWithValue("@GROUPS_ID", bill.GROUPS_ID);
                    cmd.Parameters.AddWithValue("@BIL_FOR_SALONS", bill.BIL_FOR_SALONS);
                    cmd.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);

                    cmd.Parameters.AddWithValue("@STO_ID", bill.STO_ID);

                    cmd.ExecuteNonQuery();
                    // The batch runs once per serial id. Its first two UPDATEs do not use
                    // @MAT_IMEI_ID, so every run resets STR_IMEI_NEW_TYPE to 0 and stamps the
                    // server time into STR_IMEI_END on all of this bill's out rows. The rest reads
                    // the newest out row of the current serial whose end equals @BIL_DATE. If that
                    // end equals the date part of @BIL_DATE and its type is 1, the bill's row for
                    // that serial is deleted and any later end dates of the serial are pulled back
                    // to @BIL_DATE.
                    string strUpdateSerial = @" UPDATE STR_MAT_IMEI_OUT SET  STR_IMEI_NEW_TYPE=@STR_IMEI_NEW_TYPE  WHERE  BIL_ID=@BIL_ID

                    UPDATE STR_MAT_IMEI_OUT SET STR_IMEI_END=getdate() WHERE  BIL_ID=@BIL_ID
                                        

                     Declare @STR_IMEI_END_NEW_TYPE as Datetime
                     Declare @LAST_IMEI_NEW_TYPE as int

                     SELECT TOP 1 @LAST_IMEI_NEW_TYPE =STR_IMEI_NEW_TYPE,@STR_IMEI_END_NEW_TYPE= STR_IMEI_END From STR_MAT_IMEI_OUT Where STR_MAT_IMEI_OUT.MAT_IMEI_ID=@MAT_IMEI_ID and STR_IMEI_END=@BIL_DATE  ORDER BY STR_IMEI_END Desc
                   
                    if  @STR_IMEI_END_NEW_TYPE = CONVERT(varchar(10), @BIL_DATE, 112) And @LAST_IMEI_NEW_TYPE = 1
                    BEGIN
                    DELETE FROM STR_MAT_IMEI_OUT WHERE  BIL_ID = @BIL_ID And MAT_IMEI_ID = @MAT_IMEI_ID

                        update STR_MAT_IMEI_OUT set STR_IMEI_END = @BIL_DATE where 
                        MAT_IMEI_ID = @MAT_IMEI_ID And (STR_IMEI_END > @BIL_DATE)                        
                    END";
                    SqlCommand cmdUpdateSerial = new SqlCommand(strUpdateSerial, connection, transaction);
                    cmdUpdateSerial.CommandType = CommandType.Text;

                    cmdUpdateSerial.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
                    cmdUpdateSerial.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                    // If both dt and dt2 are empty, the batch never runs and the bill's out rows
                    // keep their type and end dates.
                    cmdUpdateSerial.Parameters.AddWithValue("@MAT_IMEI_ID", DBNull.Value);
                    cmdUpdateSerial.Parameters.AddWithValue("@STR_IMEI_NEW_TYPE", 0);

                    // The type code passed is 1 or 2 for those EXP_TYP_ID values and 3 for any
                    // other value, including 0, 3 and 8.
                    DataTable dt = DAL_BILL_MATS.Get_MatImei_Indata(bill.BIL_ID, bill.EXP_TYP_ID == 1 ? 1 : (bill.EXP_TYP_ID == 2 ? 2 : (bill.EXP_TYP_ID == 3 ? 3 : 3)));

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Only the parameter value changes between runs; the command, its text and
                        // the other parameters are reused.
                        cmdUpdateSerial.Parameters["@MAT_IMEI_ID"].Value = dt.Rows[i]["MAT_IMEI_ID"];
                        cmdUpdateSerial.ExecuteNonQuery();
                    } 

                    // The serials from the out side get the same batch, so a serial id returned by
                    // both queries runs it twice.
                    DataTable dt2 = DAL_BILL_MATS.Get_MatImei_Out(bill.BIL_ID, bill.EXP_TYP_ID == 1 ? 1 : (bill.EXP_TYP_ID == 2 ? 2 : (bill.EXP_TYP_ID == 3 ? 3 : 3)));

                    if (dt2.Rows.Count > 0)
                    {

                        for (int i = 0; i < dt2.Rows.Count; i++)
                        {
                            cmdUpdateSerial.Parameters["@MAT_IMEI_ID"].Value = dt2.Rows[i]["MAT_IMEI_ID"];
                            cmdUpdateSerial.ExecuteNonQuery();
                        }
                    }             


                    // Updates every QYD row carrying this BIL_ID. If no QYD row has this BIL_ID,
                    // the statement changes nothing and the method carries on.
                    string strUPDATEQYD = @"UPDATE QYD SET Q_NO=@Q_NO, Q_FORM_ID=@Q_FORM_ID, Q_DATE=@Q_DATE,COM_ID=@COM_ID, ACC_ID_SND=@ACC_ID_SND,ACC_ID_RSV=@ACC_ID_RSV,Q_TYP_ID=@Q_TYP_ID, Q_AMOUNT=@Q_AMOUNT, Q_DESC=@Q_DESC,ACC_ID_SUBJ=@ACC_ID_SUBJ,USER_ID=@USER_ID,ACC_ID_RESPON=@ACC_ID_RESPON                   
                     WHERE BIL_ID=@BIL_ID";

                    SqlCommand cmdQYD = new SqlCommand(strUPDATEQYD, connection, transaction);
                    cmdQYD.Parameters.AddWithValue("@Q_NO", bill.BIL_NO);
                    cmdQYD.Parameters.AddWithValue("@Q_FORM_ID", bill.BIL_IN_OUT == 0 ? 7 : 6);
                    cmdQYD.Parameters.AddWithValue("@Q_DATE", bill.BIL_DATE);
                    cmdQYD.Parameters.AddWithValue("@COM_ID", Convert.ToInt32(Global_Data.Branch_Accounts_Tree_Const.COM));
                    if (bill.BIL_IN_OUT == 0)
                    {
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_SND", bill.ACC_ID);
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_RSV", bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsCust(bill.ACC_ID));
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_SUBJ", bill.ACC_ID);
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_RESPON", Global_Data.Branch_Accounts_Tree_Const.ACC_ID_ReceptionMoney);
                    }
                    else
                    {
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_SND", bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsSupp(bill.ACC_ID));
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_RSV", bill.ACC_ID);
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_SUBJ", bill.ACC_ID);
                        cmdQYD.Parameters.AddWithValue("@ACC_ID_RESPON", Global_Data.Branch_Accounts_Tree_Const.ACC_ID_DeliverMoney);
                    }
                    cmdQYD.Parameters.AddWithValue("@Q_TYP_ID", bill.PAY_TYP_ID == 2 ? 1 : 2);
                    cmdQYD.Parameters.AddWithValue("@Q_AMOUNT", bill.BIL_PAID);
                    cmdQYD.Parameters.AddWithValue("@Q_DESC", bill.BIL_DESC);
                    cmdQYD.Parameters.AddWithValue("@USER_ID", Convert.ToInt32(Global_Data.user_id));
                    cmdQYD.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                    cmdQYD.ExecuteNonQuery();

                    string strSLECTQYD = @"Select Q_ID FROM QYD WHERE BIL_ID=@BIL_ID";
                    SqlCommand cmdSLECTQYD = new SqlCommand(strSLECTQYD,connection,transaction);
                    cmdSLECTQYD.Parameters.AddWithValue("@BIL_ID",bill.BIL_ID );
                    // ExecuteScalar returns the first Q_ID found, or null when there is none,
                    // which Convert.ToInt32 turns into 0. That value then flows into the QYD
                    // model, the ACC_MOV_CASH delete and BOX_MOV_NO.
                    int result_SLECTQYD = Convert.ToInt32(cmdSLECTQYD.ExecuteScalar());
                    // The model fills the same values as the SQL update above, written as
                    // conditional expressions, and adds Q_ID and TREE_BRNCHS_NOD.
                    MODEL.QYD qyd = new QYD()
                    {
                        Q_ID = result_SLECTQYD,
                        Q_NO = bill.BIL_NO,
                        Q_FORM_ID = bill.BIL_IN_OUT == 0 ? 7 : 6,
                        Q_DATE = bill.BIL_DATE,
                        COM_ID = Global_Data.Branch_Accounts_Tree_Const.COM,
                        ACC_ID_SND = bill.BIL_IN_OUT == 0 ? bill.ACC_ID : (bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsSupp(bill.ACC_ID)),
                        ACC_ID_RSV = bill.BIL_IN_OUT == 0 ? (bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsCust(bill.ACC_ID)) : bill.ACC_ID,
                        Q_TYP_ID = bill.PAY_TYP_ID == 2 ? 1 : 2,
                        ACC_ID_SUBJ = bill.ACC_ID,
                        Q_AMOUNT = bill.BIL_PAID,
                        Q_DESC = bill.BIL_DESC,
                        ACC_ID_RESPON = bill.BIL_IN_OUT == 0 ? Global_Data.Branch_Accounts_Tree_Const.ACC_ID_ReceptionMoney : Global_Data.Branch_Accounts_Tree_Const.ACC_ID_DeliverMoney,
                        BIL_ID =bill.BIL_ID,
                        USER_ID =Global_Data.user_id,
                        TREE_BRNCHS_NOD = Global_Data.TREE_BRANCHS_NOD
                    };
                    int resultQID = DAL_QYD.QYD_UPDATE(qyd,connection, transaction);



                    // Cash and box rows are deleted outright here, not marked DELETED as in
                    // BILL_DELETE, and are rebuilt below only when BIL_PAID is non-zero. A bill
                    // updated to BIL_PAID 0 ends up with neither.
                    string strUPDATECASH = "DELETE FROM ACC_MOV_CASH where Q_ID=@Q_ID";
                    SqlCommand cmd_strUPDATECASH = new SqlCommand(strUPDATECASH, connection, transaction);
                    cmd_strUPDATECASH.Parameters.AddWithValue("@Q_ID", result_SLECTQYD);
                    cmd_strUPDATECASH.ExecuteScalar();

                    string strBOX_PAIDS = "DELETE FROM BOX_PRPFITS where BIL_ID=@BIL_ID";
                    SqlCommand cmd_strBOX_PAIDS = new SqlCommand(strBOX_PAIDS, connection, transaction);
                    cmd_strBOX_PAIDS.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                    cmd_strBOX_PAIDS.ExecuteScalar();


                    if (Convert.ToDecimal(bill.BIL_PAID) > 0 || Convert.ToDecimal(bill.BIL_PAID) < 0)
                    {
                        // The cash row is written through the SP_Dept_for_Q procedure with seven
                        // positional arguments. No Q_ID is passed to it, unlike the direct INSERT
                        // in BILL_ADD.
                        SqlCommand com_strINSERT_ACC_MOV_TRAN_CASH = new SqlCommand("exec [SP_Dept_for_Q] @ACC_MOV_VALUE, @ACC_MOV_DESC, @ACC_MOV_DATE, @ACCOUNT_ID_DEB, @ACCOUNT_ID_CRED, @account_id_COST, @COM_ID", connection, transaction);
                        com_strINSERT_ACC_MOV_TRAN_CASH.CommandType = CommandType.Text;
                        if (Convert.ToDecimal(bill.BIL_PAID) > 0 || Convert.ToDecimal(bill.BIL_PAID) < 0)
                        {
                            com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.Clear();
                            com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACC_MOV_VALUE", bill.BIL_PAID);
                            // The descriptions here come from BIL_DESC, while BILL_ADD writes
                            // fixed Arabic texts into the same columns.
                            com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACC_MOV_DESC", bill.BIL_DESC);
                            com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACC_MOV_DATE", bill.BIL_DATE);

                            if (bill.BIL_IN_OUT == 0)
                            {
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_DEB", bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsCust(bill.ACC_ID));
                            }
                            else
                            {
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_DEB", bill.ACC_ID);
                            }
                            if (bill.BIL_IN_OUT == 0)
                            {
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_CRED", bill.ACC_ID);
                            }
                            else
                            {
                                com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@ACCOUNT_ID_CRED", bill.PAY_TYP_ID == 2 ? DAL_PAY_TYP.GET_PAY_TYP_BY_ID(bill.PAY_TYP_ID).ACC_ID : DAL_ACC.GET_ACC_ID_EntIlAtStaMentsSupp(bill.ACC_ID));
                            }
                            com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@account_id_COST", Global_Data.Branch_Accounts_Tree_Const.ACC_ID_COST_FORMS);
                            com_strINSERT_ACC_MOV_TRAN_CASH.Parameters.AddWithValue("@COM_ID", Global_Data.Branch_Accounts_Tree_Const.COM);
                            com_strINSERT_ACC_MOV_TRAN_CASH.ExecuteNonQuery();
                            string strINSERT_BOX_piad = @"insert into BOX_PRPFITS (BOX_ID,BOX_MOV_TYP_ID,BOX_MOV_VALUE,BOX_MOV_DESC,BOX_MOV_DATE,BIL_ID,BOX_MOV_NO,BOX_MOV_FORM_ID)
                          VALUES (@BOX_ID,@BOX_MOV_TYP_ID,@BOX_MOV_VALUE,@BOX_MOV_DESC,@BOX_MOV_DATE,@BIL_ID,@BOX_MOV_NO,@BOX_MOV_FORM_ID)";
                            SqlCommand cmdINSERT_BOX_piad = new SqlCommand(strINSERT_BOX_piad, connection, transaction);
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_ID", Global_Data.BOX_ID);
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_TYP_ID", bill.BIL_IN_OUT == 0 ? 4 : 5);
                            if (bill.BIL_IN_OUT == 0)
                            {
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_VALUE", -bill.BIL_PAID);
                            }
                            else
                            {
                                cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_VALUE", bill.BIL_PAID);
                            }
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_DESC", bill.BIL_DESC);
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_DATE", bill.BIL_DATE);
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                            // BOX_MOV_NO takes the Q_ID read above. This matches what BILL_ADD
                            // stores, because there Q_ID and BOX_MOV_NO both come from Qyd_New_NO.
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_NO", result_SLECTQYD);
                            cmdINSERT_BOX_piad.Parameters.AddWithValue("@BOX_MOV_FORM_ID", bill.BIL_IN_OUT == 0 ? 7 : 6);
                            cmdINSERT_BOX_piad.ExecuteNonQuery();

                        }
                    }
                   
                    // result becomes true only after the commit has succeeded.
                    transaction.Commit();
                    result = true;
            }
            catch (SqlException ex)
            {
                // As in BILL_ADD, only the SqlException with the tested ErrorCode is rethrown. Any
                // other is swallowed, false is returned, and nothing from this call is kept.
                transaction.Rollback();
                result = false;

                if(ex.ErrorCode==-2146232060)
                {                   
                    throw ex;
                }
            }
            finally { connection.Close(); }
            return result;

        }

        /// <summary>
        /// Soft-deletes a bill in one transaction. It logs the deletion, returns the bill's serials
        /// and stock to store bill.STO_ID, and closes the serials' out history. It then sets
        /// ACTIVE=0 and DELETED=1 on the QYD, box, cash or statement rows and on the BIL row
        /// instead of removing them. It returns true on commit, false after any SqlException (none
        /// is rethrown), and null when DAL_GENERAL.in_frim is 0.
        /// </summary>
        public static bool? BILL_DELETE(BILL bill,string notes)
        {
            if(DAL_GENERAL.in_frim==0)
            {
                return null;
            }
            bool result = false;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL_GENERAL.str_connection_string;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                string strINSERT_DELETED_BILL = @"INSERT INTO DELETED_BILL (USER_ID,DELETED_DATE,DELETED_DESC,BIL_ID) VALUES (@USER_ID,GETDATE(),@DELETED_DESC,@BIL_ID)";

                SqlCommand cmdINSERT_DELETED_BILL = new SqlCommand(strINSERT_DELETED_BILL, connection, transaction);
                cmdINSERT_DELETED_BILL.Parameters.AddWithValue("@USER_ID", DAL_GENERAL.Entered_user.usr_id);
                cmdINSERT_DELETED_BILL.Parameters.AddWithValue("@DELETED_DESC", notes ?? string.Empty);
                cmdINSERT_DELETED_BILL.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                cmdINSERT_DELETED_BILL.ExecuteScalar();

                // The QYD and box commands are built here but run only after the stock updates
                // below; all of them must succeed for the commit.
                string strUPDATEQYD = "UPDATE QYD SET ACTIVE=0,DELETED=1 where BIL_ID=@BIL_ID";

                SqlCommand cmdQYD = new SqlCommand(strUPDATEQYD, connection, transaction);
                cmdQYD.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);

                string strUPDATE_BOX_PAIDS = "UPDATE BOX_PRPFITS SET ACTIVE=0,DELETED=1 where BIL_ID=@BIL_ID";

                SqlCommand cmd_strUPDATE_BOX_PAIDS = new SqlCommand(strUPDATE_BOX_PAIDS, connection, transaction);
                cmd_strUPDATE_BOX_PAIDS.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);

                    // Every serial with an out row for this bill is moved back to bill.STO_ID and
                    // marked available. The join limits the update to out rows that have a
                    // matching STR_MAT_IMEI row.
                    string strUpdate_salons = @" UPDATE STR_MAT_IMEI SET STR_MAT_IMEI.STO_ID=@STO_ID,
                        STR_MAT_IMEI.STR_IMEI_AVAILABLE=1
                        FROM  STR_MAT_IMEI_OUT INNER JOIN
                        STR_MAT_IMEI  ON STR_MAT_IMEI_OUT.MAT_IMEI_ID = STR_MAT_IMEI.MAT_IMEI_ID
                        WHERE  STR_MAT_IMEI_OUT.BIL_ID=@BIL_ID ";

                    SqlCommand cmdUpdate_salons = new SqlCommand(strUpdate_salons, connection, transaction);
                    cmdUpdate_salons.CommandType = CommandType.Text;

                    cmdUpdate_salons.Parameters.AddWithValue("@STO_ID", bill.STO_ID);
                    cmdUpdate_salons.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);

                    cmdUpdate_salons.ExecuteNonQuery();

                    // Closes the bill's serial history by stamping STR_IMEI_END with the server's
                    // current time. Because of the inner join, out rows without a matching
                    // STR_MAT_IMEI row stay open.
                    string strUpdate_devices_in_stores = @" UPDATE STR_MAT_IMEI_OUT  
                      SET STR_MAT_IMEI_OUT.STR_IMEI_END = GETDATE()                       
                      FROM  STR_MAT_IMEI_OUT INNER JOIN
                      STR_MAT_IMEI  ON STR_MAT_IMEI_OUT.MAT_IMEI_ID = STR_MAT_IMEI.MAT_IMEI_ID
                      WHERE  STR_MAT_IMEI_OUT.BIL_ID=@BIL_ID ";
                    SqlCommand cmdUpdate_devices_in_stores = new SqlCommand(strUpdate_devices_in_stores, connection, transaction);
                    cmdUpdate_devices_in_stores.CommandType = CommandType.Text;

                    cmdUpdate_devices_in_stores.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                    cmdUpdate_devices_in_stores.ExecuteNonQuery();
                
                // Each STR_MAT_ENT row whose MAT_ID and STO_ID match a detail line of this bill
                // gets STR_MAT_COUNT_IN 0 and new type 1. All such rows get the same two
                // bill-level costs, because Get_BILS_MAT_COST_IN and Get_BILS_MAT_COST_OUT take no
                // item argument.
                string strUpdateMatinStore = @"UPDATE STR_MAT_ENT 
                SET STR_MAT_COUNT_IN=0,
                STR_MAT_COST=@STR_MAT_COST,
                STR_MAT_COST_OS=@STR_MAT_COST_OS,
                STR_MAT_NEW_TYPE =1 
                from STR_MAT_ENT inner join BIL_DETAILS on BIL_DETAILS.MAT_ID=STR_MAT_ENT.MAT_ID and BIL_DETAILS.STO_ID=STR_MAT_ENT.STO_ID 
                WHERE BIL_DETAILS.BIL_ID =@BIL_ID";
                SqlCommand cmdUpdateMatinStore = new SqlCommand(strUpdateMatinStore, connection, transaction);
                cmdUpdateMatinStore.CommandType = CommandType.Text;

                cmdUpdateMatinStore.Parameters.AddWithValue("@STR_MAT_COST", bill.Get_BILS_MAT_COST_IN());
                cmdUpdateMatinStore.Parameters.AddWithValue("@STR_MAT_COST_OS", bill.Get_BILS_MAT_COST_OUT());
                cmdUpdateMatinStore.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                cmdUpdateMatinStore.ExecuteNonQuery();

                // Repeats the serial restore above over the same join and adds the bill-level
                // outgoing cost. The BIL_ID filter sits in the ON clause, which for an inner join
                // has the same effect as a WHERE.
                string strUpdate_MAT_IMEI = @"UPDATE STR_MAT_IMEI 
                    SET STR_MAT_IMEI.STO_ID=@STO_ID,BILS_MAT_COST=@BILS_MAT_COST,
                    STR_MAT_IMEI.STR_IMEI_AVAILABLE=1
                    from STR_MAT_IMEI inner join STR_MAT_IMEI_OUT ON STR_MAT_IMEI.MAT_IMEI_ID = STR_MAT_IMEI_OUT.MAT_IMEI_ID 
                    AND STR_MAT_IMEI_OUT.BIL_ID =@BIL_ID";

                SqlCommand cmdUpdate_MAT_IMEI = new SqlCommand(strUpdate_MAT_IMEI, connection, transaction);

                cmdUpdate_MAT_IMEI.CommandType = CommandType.Text;
                cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@STO_ID", bill.STO_ID);
                cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@BILS_MAT_COST", bill.Get_BILS_MAT_COST_OUT());
                cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
                cmdUpdate_MAT_IMEI.ExecuteNonQuery();

                // The soft deletes run now, after the stock and serial changes, inside the same
                // transaction.
                cmdQYD.ExecuteNonQuery();
                cmd_strUPDATE_BOX_PAIDS.ExecuteNonQuery();
                string strUpdateSQl = @" UPDATE BIL SET ACTIVE=0,DELETED=1  where BIL_ID=@BIL_ID ";

                SqlCommand cmd = new SqlCommand(strUpdateSQl, connection, transaction);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);


                // PAY_TYP_ID 5 is the only case that marks a STATEMENT row (by bill.STA_ID)
                // instead of the cash rows. The cash rows are found through QYD by BIL_ID, and
                // this still works after the QYD rows were marked above because the subquery does
                // not filter on DELETED.
                if (bill.PAY_TYP_ID != 5)
                {
                    string strUPDATE_CACH_PAIDS = "UPDATE ACC_MOV_CASH SET ACTIVE=0,DELETED=1 where Q_ID IN (SELECT Q_ID FROM QYD WHERE BIL_ID=@BIL_ID)";

                    SqlCommand cmd_strUPDATE_CACH_PAIDS = new SqlCommand(strUPDATE_CACH_PAIDS, connection, transaction);
                    cmd_strUPDATE_CACH_PAIDS.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);

                    cmd_strUPDATE_CACH_PAIDS.ExecuteScalar();
                }
                else
                {
                    string strSTA = @"UPDATE STATEMENT SET ACTIVE=0,DELETED=1 WHERE STA_ID=@STA_ID";
                    SqlCommand cmd_strSTA = new SqlCommand(strSTA, connection, transaction);
                    cmd_strSTA.Parameters.AddWithValue("@STA_ID", bill.STA_ID);
                    cmd_strSTA.ExecuteNonQuery();
                }
                // result is set before the final BIL update and the commit; if either throws a
                // SqlException, the catch sets it back to false.
                result = true;
                cmd.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (SqlException)
            {
                // No SqlException is rethrown here, unlike BILL_ADD and BILL_UPDATE. Other
                // exception types pass to the caller after finally closes the connection.
                transaction.Rollback();
                result = false;
                connection.Close();
            }
            finally { connection.Close(); }
            return result;
        }

        /// <summary>
        /// Loads one bill and its detail lines into a new BILL. When no BIL row has the id, the
        /// bill comes back with BIL_ID 0 and GROUPS_ID 0, its other header fields left as the new
        /// BILL holds them, and the detail query still runs for the requested id. Detail rows gain
        /// a MAT_BAR_CODE column, filled by one MAT query per row.
        /// </summary>
        public static MODEL.BILL BILL_GET_BY_ID(int BIL_ID)
        {

            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection();
            MODEL.BILL bill = new BILL();
            bill.BIL_ID = BIL_ID;
            connection.ConnectionString = DAL_GENERAL.str_connection_string;

            // BIL_ID is an int, so the concatenated text is always a number.
            string strSELECT = "select * from BIL where BIL_ID=" + BIL_ID + "";

            try
            {
                connection.Open();
                SqlDataAdapter da = new SqlDataAdapter(strSELECT, connection);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {

                        // The columns read without a DBNull check must be non-null: COM_ID,
                        // SAL_TYP_ID, BIL_NO, BIL_DATE, ACC_ID, BIL_PAID, BIL_USER_PAID,
                        // BIL_REMAIN_DATE, BIL_DATE_REMAINING, ParentID, PAY_TYP_ID, BILL_VAT_PERC
                        // and BILL_GAIN_PERC. A NULL in any of them makes Convert throw
                        // InvalidCastException, which the SqlException catch does not intercept.
                        bill.COM_ID = Convert.ToInt32(dt.Rows[0]["COM_ID"]);
                        bill.BIL_ID = Convert.ToInt32(dt.Rows[0]["BIL_ID"]);
                        bill.SAL_TYP_ID = Convert.ToInt32(dt.Rows[0]["SAL_TYP_ID"]);
                        bill.BIL_NO = Convert.ToInt64(dt.Rows[0]["BIL_NO"]);
                        bill.BIL_DATE = Convert.ToDateTime(dt.Rows[0]["BIL_DATE"]);
                        bill.ACC_ID = Convert.ToInt32(dt.Rows[0]["ACC_ID"]);
                        bill.BIL_DESC = Convert.ToString(dt.Rows[0]["BIL_DESC"]);
                        bill.BIL_DAYS = Convert.ToString(dt.Rows[0]["BIL_DAYS"]);
                        bill.BIL_MAT_IDS = Convert.ToString(dt.Rows[0]["BIL_MAT_IDS"]);
                        bill.BIL_PAID = Convert.ToDecimal(dt.Rows[0]["BIL_PAID"]);
                        bill.BIL_USER_PAID = Convert.ToDecimal(dt.Rows[0]["BIL_USER_PAID"]);
                        // BIL_PAY_DATE is set only when present, so a NULL leaves the property as
                        // the new BILL had it.
                        if (dt.Rows[0]["BIL_PAY_DATE"] != DBNull.Value)
                            bill.BIL_PAY_DATE = Convert.ToDateTime(dt.Rows[0]["BIL_PAY_DATE"]);
                        bill.BIL_REMAIN_DATE = Convert.ToInt32(dt.Rows[0]["BIL_REMAIN_DATE"]);
                        bill.BIL_DATE_REMAINING = Convert.ToInt32(dt.Rows[0]["BIL_DATE_REMAINING"]);
                        bill.ParentID = Convert.ToInt32(dt.Rows[0]["ParentID"]);
                        bill.PAY_TYP_ID = Convert.ToInt32(dt.Rows[0]["PAY_TYP_ID"]);
                        // A NULL EXP_TYP_ID reads back as 0, the reverse of the insert, which
                        // stores 0 as NULL. DEB_ID, GROUPS_ID and STO_ID below follow the same
                        // NULL-to-0 rule.
                        bill.EXP_TYP_ID = dt.Rows[0]["EXP_TYP_ID"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["EXP_TYP_ID"]);
                        bill.BILL_VAT_PERC = Convert.ToDecimal(dt.Rows[0]["BILL_VAT_PERC"]);
                        bill.BILL_GAIN_PERC = Convert.ToDecimal(dt.Rows[0]["BILL_GAIN_PERC"]);
                        if (dt.Rows[0]["DEB_ID"] == DBNull.Value)
                            bill.DEB_NO = 0;
                        else
                            bill.DEB_NO = Convert.ToInt32(dt.Rows[0]["DEB_ID"]);
                        // BIL_FORM_IN_OUT is called with SAL_TYP_ID, which has been read just
                        // above.
                        bill.BIL_FORM_IN_OUT(bill.SAL_TYP_ID);
                        // Convert.ToString turns a NULL EXT_IN into an empty string. bill.GROUP
                        // must be non-null for the assignment.
                        bill.GROUP.EXT_IN = Convert.ToString(dt.Rows[0]["EXT_IN"]);

                        if (dt.Rows[0]["GROUPS_ID"] == DBNull.Value)
                            bill.GROUPS_ID = 0;
                        else
                            bill.GROUPS_ID = Convert.ToInt32(dt.Rows[0]["GROUPS_ID"]);

                        // Each percentage is paired with its type column. A NULL percentage yields
                        // 0 with type 1, and only a non-null percentage reads its type column,
                        // which must then be non-null. A discount of 5 with type 2 reads back as
                        // (5, 2), and a NULL discount as (0, 1).
                        if (dt.Rows[0]["EXP_TYP_PERC_DISCOUNT"] == DBNull.Value)
                        {
                            bill.EXP_TYP_PERC_DISCOUNT = Convert.ToDecimal(0);
                            bill.BILL_DISCOUNT_COMMISSION_TYPE = Convert.ToInt32(1);
                        }
                        else
                        {
                            bill.EXP_TYP_PERC_DISCOUNT = Convert.ToDecimal(dt.Rows[0]["EXP_TYP_PERC_DISCOUNT"]);
                            bill.BILL_DISCOUNT_COMMISSION_TYPE = Convert.ToInt32(dt.Rows[0]["BILL_DISCOUNT_COMMISSION_TYPE"]);
                        }

                        if (dt.Rows[0]["EXP_TYP_PERC_COMMISSION"] == DBNull.Value)
                        {
                            bill.EXP_TYP_PERC_COMMISSION = Convert.ToDecimal(0);
                            bill.BILL_EXP_TYP_PERC_COMMISSION_TYPE = Convert.ToInt32(1);
                        }
                        else
                        {
                            bill.EXP_TYP_PERC_COMMISSION = Convert.ToDecimal(dt.Rows[0]["EXP_TYP_PERC_COMMISSION"]);
                            bill.BILL_EXP_TYP_PERC_COMMISSION_TYPE = Convert.ToInt32(dt.Rows[0]["BILL_EXP_TYP_PERC_COMMISSION_TYPE"]);
                        }

                        if (dt.Rows[0]["EXP_TYP_PERC_DISCOUNT_PLACE"] == DBNull.Value)
                        {
                            bill.EXP_TYP_PERC_DISCOUNT_PLACE = Convert.ToDecimal(0);
                            bill.BILL_DISCOUNT_PLACE = Convert.ToInt32(1);
                        }
                        else
                        {
                            bill.EXP_TYP_PERC_DISCOUNT_PLACE = Convert.ToDecimal(dt.Rows[0]["EXP_TYP_PERC_DISCOUNT_PLACE"]);
                            bill.BILL_DISCOUNT_PLACE = Convert.ToInt32(dt.Rows[0]["BILL_DISCOUNT_PLACE"]);
                        }
                        if (dt.Rows[0]["STO_ID"] == DBNull.Value)
                            bill.STO_ID = 0;
                        else
                            bill.STO_ID = Convert.ToInt32(dt.Rows[0]["STO_ID"]);
                    }
                else
                {
                    bill.BIL_ID = 0;
                    bill.GROUPS_ID = 0;
                }

                // Every branch assigns BIL_DETAILS to both names, so the detail query reads
                // BIL_DETAILS whatever material_name_type holds.
                string tableBilsDeTails = @"BIL_DETAILS";
                     string tableBilDeTails = @"BIL_DETAILS";
                     if (DAL_GENERAL.current_settings.material_name_type == 0)
                     {
                         tableBilsDeTails = @"BIL_DETAILS";
                     }
                     if (DAL_GENERAL.current_settings.material_name_type == 1)
                     {
                         tableBilsDeTails = @"BIL_DETAILS";
                         tableBilDeTails = @"BIL_DETAILS";
                     }
                    // The inner join against the distinct (MAT_ID, STO_ID) pairs of the whole
                    // table matches each detail row to its own pair exactly once, so no rows are
                    // dropped or duplicated: two lines for the same item and store stay two lines.
                    // The unqualified BIL_ID resolves to BIL_DETAILS, the only joined source with
                    // that column, and it uses the requested id even when no header was found.
                    string strSelectDeTails = @"select BIL_DETAILS.MAT_ID,BIL_DETAILS.STO_ID,BILS_MAT_COUNT,BILS_MAT_COST,BILS_MAIN_COUNT,BILS_MAT_SAVED,BILS_DEFECTIVE_COUNT 
                        from "
                         + tableBilsDeTails + " inner join (select distinct MAT_ID,STO_ID from " + tableBilDeTails +
                         ") D2 on BIL_DETAILS.MAT_ID = D2.MAT_ID and BIL_DETAILS.STO_ID = D2.STO_ID where BIL_ID=" + BIL_ID + "";
            
                    // The details are read through DAL_GENERAL.select, not through the connection
                    // opened above, which serves only the header adapter.
                    bill.BILL_DETAILS = DAL_GENERAL.select(strSelectDeTails);

                    // The added column is filled row by row from MAT. A MAT_ID without a MAT row
                    // leaves dtMat empty, and Rows[0] then throws IndexOutOfRangeException, which
                    // is not caught here.
                    bill.BILL_DETAILS.Columns.Add("MAT_BAR_CODE", typeof(string));
                    foreach (DataRow dr in bill.BILL_DETAILS.Rows)
                    {
                        string  sqlMat = string.Format(@"SELECT  [MAT_BAR_CODE] From [MAT] Where MAT_ID ={0} ",Convert.ToInt32(dr["MAT_ID"]));
                        DataTable dtMat = DAL_GENERAL.select(sqlMat);
                        dr["MAT_BAR_CODE"] = dtMat.Rows[0]["MAT_BAR_CODE"].ToString();
                    }
              
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally { connection.Close(); }
            return bill;

        }

        /// <summary>
        /// Returns BIL columns for rows that match condition and fall between dt1 and dt2,
        /// inclusive at both ends. condition is inserted verbatim before "and BIL_DATE Between", so
        /// it must be a complete SQL boolean expression. An expression with OR should be
        /// parenthesised: AND binds tighter, so "A OR B and BIL_DATE Between ..." applies the date
        /// range only to B. A dt2 at midnight excludes rows later on that day.
        /// </summary>
        public static DataTable BILLS_BETWEEN_DATE_GET(string condition, DateTime dt1, DateTime dt2 )
        {
            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL_GENERAL.str_connection_string;
            try
            {
                

                string strCommand = @"SELECT COM_ID, BIL_ID, SAL_TYP_ID, BIL_NO, BIL_DATE, ACC_ID, BIL_DESC, BIL_DAYS, BIL_MAT_IDS, BIL_PAID, BIL_USER_PAID, BIL_PAY_DATE, 
                                BIL_REMAIN_DATE, BIL_DATE_REMAINING, ParentID, PAY_TYP_ID, EXP_TYP_ID, EXP_TYP_BIL_SALON_STORED, EXP_TYP_PERC_DISCOUNT, EXP_TYP_PERC_DISCOUNT_PLACE, 
                                EXP_TYP_PERC_COMMISSION, EXP_TYP_PERC_COMMISSION_BIL_ID, EXP_TYP_MAT_LOSS_COST, BIL_VAT_VALUE, BILL_VAT_PERC, BILL_DISCOUNT_COMMISSION_TYPE, 
                                BILL_DISCOUNT_PLACE, BILL_EXP_TYP_PERC_COMMISSION_TYPE, DEB_ID, BILL_GAIN_PERC, BIL_SHOW, GROUPS_ID, BIL_IS_FROM_SALES_INVOICES_TO_DELEVERY_NOTE, 
                                BIL_IS_FROM_PURC_INVOICES_TO_DELEVERY_NOTE, BIL_VAT_SELECT, BIL_FOR_SALONS, BIL_REG_PERC_BEGIN_CONTRACT, BIL_REG_PERC_END_CONTRACT, 
                                BIL_REG_PERC_BEGIN_VALID, BIL_REG_PERC_END_VALID, BIL_REG_VALUE, STO_ID
                                FROM  BIL Where " + condition + " and BIL_DATE Between @dt1  and @dt2 ";

                SqlCommand cmd = new SqlCommand(strCommand, connection);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@dt1", dt1);
                cmd.Parameters.AddWithValue("@dt2", dt2);
                connection.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);

                // Fill returns the number of rows read. The table is returned even when it is
                // empty, with its columns taken from the query.
                int ii = da.Fill(dt);
         
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally { connection.Close(); }
            return dt;
        }

        public static DataTable Bills_Get(string cond , DateTime parm1 , DateTime parm2)
        {

            return DAL_BILL.BILLS_BETWEEN_DATE_GET(@"ACTIVE=1 AND BIL_FORM_IN_OUT IN(0,1,4,5,6) AND " + cond,
                        parm1, parm2);

        }


        /// <summary>
        /// A lighter loader than BILL_GET_BY_ID. It reads only the header columns up to
        /// BIL_DATE_REMAINING plus the detail lines, with no MAT_BAR_CODE lookup and no EXP_TYP,
        /// DEB, group, store or percentage fields. A missing header leaves BIL_ID 0, while the
        /// detail query still uses op_id.
        /// </summary>
        public static MODEL.BILL DELETE_BILL_GET_BY_ID(int op_id)
        {

            DataTable dt = new DataTable();
            SqlConnection connection = new SqlConnection();
            MODEL.BILL bill = new BILL();
            bill.BIL_ID = op_id;
            connection.ConnectionString = DAL_GENERAL.str_connection_string;

            string strSELECT = "select * from BIL where BIL_ID=" + op_id + "";

            try
            {
                connection.Open();
                SqlDataAdapter da = new SqlDataAdapter(strSELECT, connection);
                da.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    bill.COM_ID = Convert.ToInt32(dt.Rows[0]["COM_ID"]);
                    bill.BIL_ID = Convert.ToInt32(dt.Rows[0]["BIL_ID"]);
                    bill.SAL_TYP_ID = Convert.ToInt32(dt.Rows[0]["SAL_TYP_ID"]);
                    bill.BIL_NO = Convert.ToInt64(dt.Rows[0]["BIL_NO"]);
                    bill.BIL_DATE = Convert.ToDateTime(dt.Rows[0]["BIL_DATE"]);
                    bill.ACC_ID = Convert.ToInt32(dt.Rows[0]["ACC_ID"]);
                    bill.BIL_DESC = Convert.ToString(dt.Rows[0]["BIL_DESC"]);
                    bill.BIL_DAYS = Convert.ToString(dt.Rows[0]["BIL_DAYS"]);
                    bill.BIL_MAT_IDS = Convert.ToString(dt.Rows[0]["BIL_MAT_IDS"]);
                    bill.BIL_PAID = Convert.ToDecimal(dt.Rows[0]["BIL_PAID"]);
                    bill.BIL_USER_PAID = Convert.ToDecimal(dt.Rows[0]["BIL_USER_PAID"]);
                    if (dt.Rows[0]["BIL_PAY_DATE"] != DBNull.Value)
                        bill.BIL_PAY_DATE = Convert.ToDateTime(dt.Rows[0]["BIL_PAY_DATE"]);
                    bill.BIL_REMAIN_DATE = Convert.ToInt32(dt.Rows[0]["BIL_REMAIN_DATE"]);
                    bill.BIL_DATE_REMAINING = Convert.ToInt32(dt.Rows[0]["BIL_DATE_REMAINING"]);
                }
                else
                    bill.BIL_ID = 0;

                string tableBilsDeTails = @"BIL_DETAILS";
                string tableBilDeTails = @"BIL_DETAILS";
                // Both names are BIL_DETAILS in every case, so the setting does not change the
                // query.
                if (DAL_GENERAL.current_settings.material_name_type == 1)
                {
                    tableBilsDeTails = @"BIL_DETAILS";
                    tableBilDeTails = @"BIL_DETAILS";
                }
                // This is the same self-join as in BILL_GET_BY_ID: each detail row matches only
                // its own (MAT_ID, STO_ID) pair, so the result is exactly this bill's lines.
                string strSelectDeTails = @"select BIL_DETAILS.MAT_ID,BIL_DETAILS.STO_ID,BILS_MAT_COUNT,BILS_MAT_COST,BILS_MAIN_COUNT,BILS_MAT_SAVED,BILS_DEFECTIVE_COUNT 
                        from "
                 + tableBilsDeTails + " inner join (select distinct MAT_ID,STO_ID from " + tableBilDeTails +
                 ") D2 on BIL_DETAILS.MAT_ID = D2.MAT_ID and BIL_DETAILS.STO_ID = D2.STO_ID where BIL_ID=" + op_id + "";

                bill.BILL_DETAILS = DAL_GENERAL.select(strSelectDeTails);

            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally { connection.Close(); }
            return bill;

        }

        /// <summary>
        /// Creates a second BIL row from bill inside the caller's connection and transaction, with
        /// BIL_FOR_SALONS 4, its detail lines, serial out rows and an ACC_MOV_CASH row keyed by
        /// deb_number. It then marks the original bill (bill.BIL_ID) with BIL_FOR_SALONS 4,
        /// BIL_SHOW 0 and DEB_ID deb_number, and points the new row's ParentID at the original. It
        /// never commits, rolls back or catches, so any failure propagates and the caller decides
        /// what happens to the transaction.
        /// </summary>
        public static void BILL_CACH_MERG(BILL bill, SqlConnection con, SqlTransaction transaction, int deb_number)
        {
            int result = 0;
            string strINSERT_BIL = @"INSERT INTO BIL (COM_ID,SAL_TYP_ID,BIL_NO,BIL_DATE,ACC_ID,BIL_DESC,BIL_DAYS,BIL_MAT_IDS,BIL_PAID,BIL_PAY_DATE,BIL_REMAIN_DATE,
                BIL_DATE_REMAINING,PAY_TYP_ID,EXP_TYP_ID,DEB_ID,
                BIL_SHOW,STO_ID,BIL_PRINT_TYPE_MASTER_DETAILS,BIL_FOR_SALONS )
                 VALUES (@COM_ID,@SAL_TYP_ID,@BIL_NO,@BIL_DATE,@ACC_ID,@BIL_DESC,@BIL_DAYS,@BIL_MAT_IDS,@BIL_PAID,@BIL_PAY_DATE,@BIL_REMAIN_DATE,@BIL_DATE_REMAINING,
                @PAY_TYP_ID,@EXP_TYP_ID,@DEB_ID,@BIL_SHOW,@STO_ID,@BIL_PRINT_TYPE_MASTER_DETAILS,@BIL_FOR_SALONS); SELECT SCOPE_IDENTITY()";
            SqlCommand cmdINSERT_BIL = new SqlCommand(strINSERT_BIL, con, transaction);
            cmdINSERT_BIL.CommandType = CommandType.Text;
            cmdINSERT_BIL.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
            cmdINSERT_BIL.Parameters.AddWithValue("@SAL_TYP_ID", bill.SAL_TYP_ID);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
            cmdINSERT_BIL.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_DAYS", bill.BIL_DAYS);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_MAT_IDS", bill.BIL_MAT_IDS);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_PAID", bill.BIL_PAID);
            if (bill.BIL_PAY_DATE != null)
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_PAY_DATE", bill.BIL_PAY_DATE);
            else
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_PAY_DATE", DBNull.Value);
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_REMAIN_DATE", bill.BIL_REMAIN_DATE);
            if (bill.BIL_DATE_REMAINING == 0)
            {
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_DATE_REMAINING", 1);
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_PRINT_TYPE_MASTER_DETAILS", DBNull.Value);
            }
            else
            {
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_DATE_REMAINING", bill.BIL_DATE_REMAINING);
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_PRINT_TYPE_MASTER_DETAILS", bill.BIL_PRINT_TYPE_MASTER_DETAILS);
            }
            cmdINSERT_BIL.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
            // EXP_TYP_ID is stored as given here, so 0 is written as 0 rather than the NULL that
            // BILL_ADD writes.
            cmdINSERT_BIL.Parameters.AddWithValue("@EXP_TYP_ID", bill.EXP_TYP_ID);
            // DEB_NO only decides whether a debt number is stored; the value stored is deb_number,
            // not DEB_NO.
            if (bill.DEB_NO == 0)
            {
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_SHOW", 0);
                cmdINSERT_BIL.Parameters.AddWithValue("@DEB_ID", DBNull.Value);
            }
            else
            {
                cmdINSERT_BIL.Parameters.AddWithValue("@BIL_SHOW", 1);
                cmdINSERT_BIL.Parameters.AddWithValue("@DEB_ID", deb_number);
            }
            cmdINSERT_BIL.Parameters.AddWithValue("@STO_ID", bill.STO_ID);

            // The new row is always flagged 4, so Bill_New_NO, which counts only BIL_FOR_SALONS 0,
            // leaves it out.
            cmdINSERT_BIL.Parameters.AddWithValue("@BIL_FOR_SALONS", 4);

            // result is the new row's identity. It is used as BIL_ID for every row written below
            // and as @BIL_ID2 in the last statement.
            result = Convert.ToInt32(cmdINSERT_BIL.ExecuteScalar());
            // Detail rows carry only count, cost, main count and store. BILS_MAT_SAVED and
            // BILS_DEFECTIVE_COUNT are not copied, and no defect rows are written.
            string strINSERT_BIL_DETAILS = @"insert into BIL_DETAILS (BIL_ID,MAT_ID,BILS_MAT_COUNT,
                            BILS_MAT_COST,BILS_MAIN_COUNT,STO_ID) Values (@BIL_ID,@MAT_ID,@BILS_MAT_COUNT,
                            @BILS_MAT_COST,@BILS_MAIN_COUNT,@STO_ID)";
            DataRow[] FoundRows;
            FoundRows = bill.BILL_DETAILS.Select();
            for (int i = 0; i < FoundRows.Length; i++)
            {
               
                SqlCommand cmdINSERT_BIL_DETAILS = new SqlCommand(strINSERT_BIL_DETAILS, con, transaction);
                cmdINSERT_BIL_DETAILS.CommandType = CommandType.Text;
                cmdINSERT_BIL_DETAILS.Parameters.AddWithValue("@BIL_ID", result);

                cmdINSERT_BIL_DETAILS.Parameters.AddWithValue("@MAT_ID", FoundRows[i]["MAT_ID"]);

                cmdINSERT_BIL_DETAILS.Parameters.AddWithValue("@BILS_MAT_COUNT", FoundRows[i]["BILS_MAT_COUNT"]);

                cmdINSERT_BIL_DETAILS.Parameters.AddWithValue("@BILS_MAT_COST", FoundRows[i]["BILS_MAT_COST"]);

                cmdINSERT_BIL_DETAILS.Parameters.AddWithValue("@BILS_MAIN_COUNT", FoundRows[i]["BILS_MAIN_COUNT"]);

                cmdINSERT_BIL_DETAILS.Parameters.AddWithValue("@STO_ID", FoundRows[i]["STO_ID"]);

                cmdINSERT_BIL_DETAILS.ExecuteScalar();
            }

            DataTable dt_imei = bill.Get_IMEIE_MAT_IN_SELL();
            // This first STR_MAT_IMEI_OUT row holds only bill-level fields, with no MAT_ID or
            // serial, and takes today's date from DAL_GENERAL.Get_Date_Time_YEAR_MONTH_DAY() as
            // STR_IMEI_START. EXP_TYP_ID goes into BIL_BILL_TYPE, and item rows follow in the
            // loop.
            string strInsertcomission_or_discount = @"insert into STR_MAT_IMEI_OUT (BIL_ID,BIL_NO,BIL_DATE,ACC_ID,BIL_DESC,BIL_BILL_TYPE,PAY_TYP_ID,STR_IMEI_START,COM_ID) 
                            Values(@BIL_ID,@BIL_NO,@BIL_DATE,@ACC_ID,@BIL_DESC,@BIL_BILL_TYPE,@PAY_TYP_ID,@STR_IMEI_START,@COM_ID) ";
            SqlCommand cmdInsertcomission_or_discount = new SqlCommand(strInsertcomission_or_discount, con, transaction);
            cmdInsertcomission_or_discount.CommandType = CommandType.Text;
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_ID", result);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_DATE", bill.BIL_DATE);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_DESC", bill.BIL_DESC);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@STR_IMEI_START", DAL_GENERAL.Get_Date_Time_YEAR_MONTH_DAY());
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@BIL_BILL_TYPE", bill.EXP_TYP_ID);
            cmdInsertcomission_or_discount.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
            cmdInsertcomission_or_discount.ExecuteNonQuery();
            for (int i = 0; i < dt_imei.Rows.Count; i++)
            {
                // A line without serials gives one out row with no MAT_IMEI_ID or count. A line
                // with serials gives one row per serial with STR_IMEI_OUT_COUNT 1, so "21,22,23"
                // writes three rows. Serial pieces are parsed with Convert.ToInt32, which throws
                // FormatException on non-numeric text.
                if (dt_imei.Rows[i]["MAT_IMEI"] == DBNull.Value)
                {
                    string strINSERT_STR_MAT_IMEI_OUT = @"insert into STR_MAT_IMEI_OUT (BIL_ID,STR_IMEI_OUT_COST,STR_IMEI_OUT_DATE,MAT_ID) Values (@BIL_ID,@STR_IMEI_OUT_COST,@STR_IMEI_OUT_DATE,@MAT_ID)";

                    SqlCommand cmdINSERT_STR_MAT_IMEI_OUT = new SqlCommand(strINSERT_STR_MAT_IMEI_OUT, con, transaction);
                    cmdINSERT_STR_MAT_IMEI_OUT.CommandType = CommandType.Text;

                    cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@BIL_ID", result);
                    cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@STR_IMEI_OUT_COST", dt_imei.Rows[i]["BILS_MAT_COST"]);
                    cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@STR_IMEI_OUT_DATE", dt_imei.Rows[i]["BIL_DATE"]);
                    cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@MAT_ID", dt_imei.Rows[i]["MAT_ID"]);

                    cmdINSERT_STR_MAT_IMEI_OUT.ExecuteNonQuery();
                }
                else
                {
                    string[] dt_imei_id = Convert.ToString(dt_imei.Rows[i]["MAT_IMEI"]).Split(',');
                    for (int j = 0; j < dt_imei_id.Length; j++)
                    {
                        string strINSERT_STR_MAT_IMEI_OUT = @"insert into STR_MAT_IMEI_OUT (BIL_ID,STR_IMEI_OUT_COST,STR_IMEI_OUT_COUNT,STR_IMEI_OUT_DATE,MAT_ID,
                                    MAT_IMEI_ID) Values (@BIL_ID,@STR_IMEI_OUT_COST,@STR_IMEI_OUT_COUNT,@STR_IMEI_OUT_DATE,@MAT_ID,
                                    @MAT_IMEI_ID )";

                        SqlCommand cmdINSERT_STR_MAT_IMEI_OUT  = new SqlCommand(strINSERT_STR_MAT_IMEI_OUT, con, transaction);
                        cmdINSERT_STR_MAT_IMEI_OUT.CommandType = CommandType.Text;
                        cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@BIL_ID", result);
                        cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@STR_IMEI_OUT_COST", dt_imei.Rows[i]["BILS_MAT_COST"]);
                        cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@STR_IMEI_OUT_COUNT", 1);
                        cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@STR_IMEI_OUT_DATE", dt_imei.Rows[i]["BIL_DATE"]);
                        cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@MAT_ID", dt_imei.Rows[i]["MAT_ID"]);
                        cmdINSERT_STR_MAT_IMEI_OUT.Parameters.AddWithValue("@MAT_IMEI_ID", Convert.ToInt32(dt_imei_id[j]));

                     

                        cmdINSERT_STR_MAT_IMEI_OUT.ExecuteNonQuery();
                    }
                }
            }


            // As in BILL_ADD, every serial of the items in BIL_MAT_IDS is updated, and the list is
            // read over a separate connection. Here the store is left unchanged, and the cost is
            // the incoming Get_BILS_MAT_COST_IN() value instead of the outgoing one.
            DataTable dt_mat_imei = Get_MAT_IMEI(bill.BIL_MAT_IDS);
            if (dt_mat_imei.Rows.Count > 0)
            {
                string strUpdate_MAT_IMEI = @" UPDATE STR_MAT_IMEI SET STR_IMEI_AVAILABLE=1,BILS_MAT_COST=@BILS_MAT_COST where MAT_IMEI_ID=@MAT_IMEI_ID ";
                for (int i = 0; i < dt_mat_imei.Rows.Count; i++)
                {
                    SqlCommand cmdUpdate_MAT_IMEI = new SqlCommand(strUpdate_MAT_IMEI, con, transaction);
                    cmdUpdate_MAT_IMEI.CommandType = CommandType.Text;

                    cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@BILS_MAT_COST", bill.Get_BILS_MAT_COST_IN());
                    cmdUpdate_MAT_IMEI.Parameters.AddWithValue("@MAT_IMEI_ID", dt_mat_imei.Rows[i]["MAT_IMEI_ID"]);
                    cmdUpdate_MAT_IMEI.ExecuteNonQuery();
                }
            }

            // The batch works out the cash row in SQL. @PAY_TYP_ID is bound to 2 below, so the
            // CASE always picks PAY_TYP.ACC_ID as the debit account and never the customer
            // statement account. The value is PAY_TYP_VALUE for that pay type, or 0 when no
            // PAY_TYP row exists. The credit account is 0, the description is '-', and a NULL
            // @SAVE_ACC_ID becomes 0 through ISNULL.
            string insertDepit = @"Declare @ACC_MOV_VALUE as decimal=0,@ACC_MOV_DESC as nvarchar(300),@ACCOUNT_ID_CRED as int=0,
		                        @ACCOUNT_ID_DEB as int=0

		                        SET @ACC_MOV_VALUE=0
		                        Select @ACC_MOV_VALUE=PAY_TYP_VALUE from PAY_TYP where PAY_TYP.PAY_TYP_ID=@PAY_TYP_ID
		                        set @ACC_MOV_VALUE=isnull(@ACC_MOV_VALUE,0)

		                        set @SAVE_ACC_ID=isnull(@SAVE_ACC_ID,0)
		                        set @account_id_COST=isnull(@account_id_COST,0)
            		
		                        set @ACCOUNT_ID_CRED=0
		                        Select @ACC_MOV_VALUE=PAY_TYP_VALUE from PAY_TYP where PAY_TYP.PAY_TYP_ID=@PAY_TYP_ID
            		
		                        set @ACCOUNT_ID_DEB=case when @PAY_TYP_ID=2 then  (Select ACC_ID from PAY_TYP where PAY_TYP.PAY_TYP_ID=@PAY_TYP_ID) else (Select ACC_ID_EntIlAtStaMentsCust from ACC where ACC_ID=@ACC_ID) end

		                        set @ACC_MOV_DESC='-'

		                        INSERT INTO [ACC_MOV_CASH] ([ACC_MOV_VALUE],[ACC_MOV_DESC],[ACC_MOV_DATE],
		                        [PAY_TYP_ID],[SAVE_ACC_ID],[ACCOUNT_ID_CRED],[ACCOUNT_ID_DEB],[account_id_COST],COM_ID,Q_ID) values  (@ACC_MOV_VALUE,@ACC_MOV_DESC,@ACC_MOV_DATE,@PAY_TYP_ID,
		                        @SAVE_ACC_ID,@ACCOUNT_ID_CRED,@ACCOUNT_ID_DEB,@account_id_COST,@COM_ID,@Q_ID)";
            SqlCommand cmdinsertDepit = new SqlCommand(insertDepit, con, transaction);
            cmdinsertDepit.CommandType = CommandType.Text;

            cmdinsertDepit.Parameters.AddWithValue("@PAY_TYP_ID", 2);
            cmdinsertDepit.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
            cmdinsertDepit.Parameters.AddWithValue("@ACC_MOV_DATE", bill.BIL_DATE);
            cmdinsertDepit.Parameters.AddWithValue("@SAVE_ACC_ID", DBNull.Value);
            cmdinsertDepit.Parameters.AddWithValue("@account_id_COST", 0);
            cmdinsertDepit.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
            // deb_number becomes the cash row's Q_ID, the same number that is stored as DEB_ID on
            // the original bill below.
            cmdinsertDepit.Parameters.AddWithValue("@Q_ID", deb_number);
            cmdinsertDepit.ExecuteNonQuery();

            string strUpdateBill_For_Salon = @" UPDATE BIL SET STO_ID_STORED=@STO_ID_STORED where BIL_ID=@BIL_ID ";
            SqlCommand cmdUpdateBill_For_Salon = new SqlCommand(strUpdateBill_For_Salon, con, transaction);
            cmdUpdateBill_For_Salon.CommandType = CommandType.Text;

            cmdUpdateBill_For_Salon.Parameters.AddWithValue("@STO_ID_STORED", bill.STO_ID_STORED);
            cmdUpdateBill_For_Salon.Parameters.AddWithValue("@BIL_ID", result);
            cmdUpdateBill_For_Salon.ExecuteNonQuery();

            // @BIL_ID is the original bill and @BIL_ID2 is the row inserted above. The first
            // statement flags the original, and the second sets the new row's ParentID to the
            // original's id. For original bill 120 and new id 135, bill 120 gets DEB_ID deb_number
            // and row 135 gets ParentID 120.
            string strUpdateBill_deb_number = @" UPDATE BIL SET BIL_FOR_SALONS=4, BIL_SHOW=0, DEB_ID=@DEB_ID where BIL_ID=@BIL_ID;Update BIL SET ParentID=@BIL_ID where BIL_ID=@BIL_ID2 ";
            SqlCommand cmdUpdateBill_deb_number = new SqlCommand(strUpdateBill_deb_number, con, transaction);
            cmdUpdateBill_deb_number.CommandType = CommandType.Text;

            cmdUpdateBill_deb_number.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
            cmdUpdateBill_deb_number.Parameters.AddWithValue("@DEB_ID", deb_number);
            cmdUpdateBill_deb_number.Parameters.AddWithValue("@BIL_ID2", result);
            cmdUpdateBill_deb_number.ExecuteNonQuery();
        }

        /// <summary>
        /// Tags bill with its IDA text as BIL_PAY_TYP_DEFERRED and links it to the highest BIL_ID
        /// that already carries that tag. It then records the bill's items as COMSIGN_SELL and
        /// COMSIGN_SELL_DETAILS rows. All of this runs inside the caller's transaction with no
        /// commit or catch, so exceptions reach the caller.
        /// </summary>
        public static void BILL_MERG(BILL bill, SqlConnection con, SqlTransaction transaction, int deb_number)
        {
            DataTable dt_debit = new DataTable();
            // The maximum is read before this bill is tagged. It is therefore the highest-numbered
            // bill already carrying the tag, which can be this bill itself if it was tagged
            // before. With tagged bills 40 and 57, merging bill 60 sets ParentID 57.
            SqlCommand cmdselect_debit_bill = new SqlCommand("Select MAX(BIL_ID) from BIL where BIL_PAY_TYP_DEFERRED=@BIL_PAY_TYP_DEFERRED", con, transaction);
            cmdselect_debit_bill.CommandType = CommandType.Text;
            cmdselect_debit_bill.Parameters.AddWithValue("@BIL_PAY_TYP_DEFERRED", bill.IDA);
            SqlDataAdapter da = new SqlDataAdapter(cmdselect_debit_bill);
            // MAX with no GROUP BY always returns exactly one row, so Rows[0] exists even when no
            // bill matches; its NULL value is mapped to 0 on the next line.
            int ii= da.Fill(dt_debit);

            int max_dept = dt_debit.Rows[0][0] == DBNull.Value ? 0 : Convert.ToInt32(dt_debit.Rows[0][0]);
            string strUpdateStatements = @"UPDATE BIL SET BIL_PAY_TYP_DEFERRED=@BIL_PAY_TYP_DEFERRED,EXT_IN=@EXT_IN,ParentID=@ParentID,DEB_ID=@DEB_ID where BIL_ID=@BIL_ID";
            SqlCommand cmdUpdateStatements = new SqlCommand(strUpdateStatements, con, transaction);
            cmdUpdateStatements.CommandType = CommandType.Text;
            cmdUpdateStatements.Parameters.AddWithValue("@BIL_PAY_TYP_DEFERRED", bill.IDA);
            cmdUpdateStatements.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
            cmdUpdateStatements.Parameters.AddWithValue("@EXT_IN", bill.GROUP.EXT_IN);
            cmdUpdateStatements.Parameters.AddWithValue("@ParentID", max_dept);
            cmdUpdateStatements.Parameters.AddWithValue("@DEB_ID", bill.DEB_NO);
            cmdUpdateStatements.ExecuteNonQuery();

            DataTable dt_imei = bill.Get_IMEIE_MAT_IN_COMSIGN_SELL();
            // @@IDENTITY returns the last identity value created on this connection in any scope.
            // It is read as the new COM_SIGN_ID and ties every detail row below to this header.
            string strInsertStatements = @"insert into COMSIGN_SELL (BIL_NO,DEB_ID,BIL_DESC,BIL_ID) Values(@BIL_NO,@DEB_ID,@BIL_DESC,@BIL_ID) SELECT @@IDENTITY AS NEW_ID";
            SqlCommand cmdInsertStatements = new SqlCommand(strInsertStatements, con, transaction);
            cmdInsertStatements.CommandType = CommandType.Text;
            cmdInsertStatements.Parameters.AddWithValue("@BIL_NO", bill.BIL_NO);
            cmdInsertStatements.Parameters.AddWithValue("@DEB_ID", deb_number);
            // The description depends on IDA: CustBuyService and SuppBr get fixed English texts
            // with the bill number, such as "Service bill no. 88". Any other value keeps BIL_DESC,
            // and a null description is sent as DBNull so that it is stored as SQL NULL.
            if (bill.IDA == "CustBuyService")
            {
                cmdInsertStatements.Parameters.AddWithValue("@BIL_DESC", "Service bill no. " + bill.BIL_NO);
            }
            else if (bill.IDA == "SuppBr")
            {
                cmdInsertStatements.Parameters.AddWithValue("@BIL_DESC", "Supplier bill no. " + bill.BIL_NO);
            }
            else
            {
                cmdInsertStatements.Parameters.AddWithValue("@BIL_DESC", (object)bill.BIL_DESC ?? DBNull.Value);
            }
            cmdInsertStatements.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
            int result = Convert.ToInt32(cmdInsertStatements.ExecuteScalar());

            string strInsertMovStatements = @"insert into COMSIGN_SELL_DETAILS (COM_SIGN_ID,MAT_ID,COM_SIGN_COST,PAY_TYP_ID,COM_SIGN_COUNT,GROUPS_ID,COM_SIGN_DATE,MAT_IMEI_ID,STO_ID)
            Values (@COM_SIGN_ID,@MAT_ID,@COM_SIGN_COST,@PAY_TYP_ID,@COM_SIGN_COUNT,@GROUPS_ID,@COM_SIGN_DATE,@MAT_IMEI_ID,@STO_ID)";
            foreach (DataRow dr in dt_imei.Rows)
            {
                // A row without serials becomes an array with one null entry, so the inner loop
                // runs once and writes the full BILS_MAT_COUNT with a NULL MAT_IMEI_ID. "7,8"
                // writes two rows with count 1, for serials 7 and 8. dt_imei must also carry
                // GROUPS_ID and STO_ID columns here.
                string[] imei_ids = dr["MAT_IMEI"] == DBNull.Value ? new string[] { null } : Convert.ToString(dr["MAT_IMEI"]).Split(',');
                foreach (string imei_id in imei_ids)
                {
                    SqlCommand cmdInsertMovStatements = new SqlCommand(strInsertMovStatements, con, transaction);
                    cmdInsertMovStatements.CommandType = CommandType.Text;
                    cmdInsertMovStatements.Parameters.AddWithValue("@COM_SIGN_ID", result);
                    cmdInsertMovStatements.Parameters.AddWithValue("@MAT_ID", dr["MAT_ID"]);
                    cmdInsertMovStatements.Parameters.AddWithValue("@COM_SIGN_COST", dr["BILS_MAT_COST"]);
                    cmdInsertMovStatements.Parameters.AddWithValue("@PAY_TYP_ID", bill.PAY_TYP_ID);
                    cmdInsertMovStatements.Parameters.AddWithValue("@COM_SIGN_COUNT", imei_id == null ? dr["BILS_MAT_COUNT"] : 1);
                    cmdInsertMovStatements.Parameters.AddWithValue("@GROUPS_ID", dr["GROUPS_ID"]);
                    cmdInsertMovStatements.Parameters.AddWithValue("@COM_SIGN_DATE", dr["BIL_DATE"]);
                    cmdInsertMovStatements.Parameters.AddWithValue("@MAT_IMEI_ID", imei_id == null ? (object)DBNull.Value : Convert.ToInt32(imei_id));
                    cmdInsertMovStatements.Parameters.AddWithValue("@STO_ID", dr["STO_ID"]);
                    cmdInsertMovStatements.ExecuteNonQuery();
                }
            }
        }

        public static int BILL_SERVICE_ADD(int mat_id,  DateTime srv_date, decimal  srv_single_price,
                        decimal srv_cost, int acc_id, string srv_note )
        {
            int srv_result = 0;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL_GENERAL.str_connection_string;

            string strSQL = @"INSERT INTO MAT_SRV ([MAT_ID],[SRV_DATE],[SRV_SINGLE_PRICE],[SRV_COST],[ACC_ID],[SRV_NOTE]) 
                              VALUES (@MAT_ID,@SRV_DATE,@SRV_SINGLE_PRICE,@SRV_COST,@ACC_ID,@SRV_NOTE) SELECT @@IDENTITY AS NEW_ID" ;

            SqlCommand cmd = new SqlCommand(strSQL, connection);
            cmd.CommandType = CommandType.Text;

            // Parameters are matched by name, so adding them in a different order from the column
            // list has no effect.
            cmd.Parameters.AddWithValue("@SRV_COST", srv_cost);
            cmd.Parameters.AddWithValue("@SRV_DATE", srv_date);
            cmd.Parameters.AddWithValue("@SRV_NOTE", srv_note);
            cmd.Parameters.AddWithValue("@SRV_SINGLE_PRICE", srv_single_price);
            cmd.Parameters.AddWithValue("@MAT_ID", mat_id);
            cmd.Parameters.AddWithValue("@ACC_ID",acc_id );

            try
            {
                connection.Open();
                srv_result = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception)
            {
            }
            finally { connection.Close(); }
            return srv_result;

        }
      

        /// <summary>
        /// A bill whose money is paid out (BIL_IN_OUT 1) is a purchase.
        /// </summary>
        public static DataTable Build_Bill_Debit(MODEL.BILL bill)
        {
            // Any BIL_IN_OUT other than 1, including 0, passes false as the third argument.
            return DAL.DAL_GENERAL.Bill_Journal(bill, false, bill.BIL_IN_OUT == 1);
        }
        /// <summary>
        /// Identical to Build_Bill_Debit except that it passes true as the second argument to
        /// DAL_GENERAL.Bill_Journal.
        /// </summary>
        public static DataTable Build_Bill_Debit2(MODEL.BILL bill)
        {
            return DAL.DAL_GENERAL.Bill_Journal(bill, true, bill.BIL_IN_OUT == 1);
        }

        /// <summary>
        /// The serials (IMEI) of the items whose ids mat_ids lists, comma-separated.
        /// </summary>
        public static DataTable Get_MAT_IMEI(string mat_ids)
        {
            DataTable dt = new DataTable();
            // A null list is treated as empty, and RemoveEmptyEntries drops the blanks left by
            // doubled or trailing commas, so "4,,9," gives the two ids 4 and 9.
            string[] ids = (mat_ids ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // With no ids the method returns a DataTable with no columns and no rows and never
            // opens a connection. The callers in this class test Rows.Count first, which is 0
            // here.
            if (ids.Length == 0) return dt;
            using (SqlConnection connection = new SqlConnection(DAL_GENERAL.str_connection_string))
            {
                // One named parameter is generated per id, so "4, 9" becomes IN
                // (@MAT_ID0,@MAT_ID1) bound to 4 and 9, and the id text itself never enters the
                // SQL. SQL Server's limit of 2100 parameters per command caps how many ids can be
                // passed.
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT MAT_IMEI_ID FROM STR_MAT_IMEI WHERE MAT_ID IN (" +
                    string.Join(",", ids.Select((id, i) => "@MAT_ID" + i)) + ")", connection);
                for (int i = 0; i < ids.Length; i++)
                    adapter.SelectCommand.Parameters.AddWithValue("@MAT_ID" + i, Convert.ToInt32(ids[i].Trim()));
                // Fill opens and closes the connection itself, and the using block disposes of it
                // afterwards.
                adapter.Fill(dt);
            }
            return dt;
        }
    }
}
