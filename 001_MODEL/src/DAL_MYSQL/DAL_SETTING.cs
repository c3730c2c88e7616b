/*
 * Reads and writes application settings in MySQL: per-form configuration rows in setting_form, the
 * first row of the settings table, restaurant settings, rsv_setting permission rows, and bulk
 * updates that stamp one number or zero values across many accounting tables. Writes go either
 * through stored procedures fed with AddWithValue parameters or through SQL text handed to the
 * DAL_GENERAL helpers select, one_op and Four_op. Every connection built here uses
 * DAL_GENERAL.str_connection_string. Setting_General_Get replaces DAL_GENERAL.current_settings,
 * which Setting_Update reads, and Setting_Resturant_Update reads DAL_GENERAL.setting_resturant, so
 * those static objects must hold the wanted values before the update methods run. Form reads
 * return a SETTING_FORM whose form_id stays 0 when no row matches, and the writers report failure
 * as 0 or false unless ValidateMysqlDupliceKey asks for the MySqlException to be rethrown.
 */
using System;
using MySql.Data.MySqlClient;
using MODEL;
using DAL;
using System.Data;

namespace DAL_MYSQL
{
    /// <summary>
    /// Static methods with no fields of their own. Methods that build a MySqlConnection close it in
    /// their finally block, and the rest pass SQL text to DAL_GENERAL, so no two calls here share a
    /// connection or a transaction.
    /// </summary>
    public class DAL_SETTING
    {
        #region BackFormSetting 

        /// <summary>
        /// Inserts one form configuration through the Setting_Form_Add procedure inside a
        /// transaction and returns the id the procedure hands back. It returns 0 when a
        /// MySqlException is swallowed, and it throws only when ValidateMysqlDupliceKey returns
        /// true for that exception.
        /// </summary>
        public static int Setting_Form_Add(SETTING_FORM set)
        {
            // With CommandType.StoredProcedure set below, this text is taken as the routine name
            // rather than as SQL, so it must match the procedure name in the database exactly.
            string qry = "Setting_Form_Add";
            // Stays 0 on every path that does not complete ExecuteScalar and the cast, which is
            // the value callers get when the insert fails.
            int form_id = 0;

            MySqlConnection mysql_conn = new MySqlConnection();
            mysql_conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // Open runs before the try, so a failed connection throws straight to the caller; no
            // transaction exists yet, so nothing needs rolling back in that case.
            mysql_conn.Open();

            // The transaction wraps only the single procedure call below; it is passed to the
            // command so the call runs inside it.
            MySqlTransaction mysql_trans = mysql_conn.BeginTransaction();

            try
            {
                // create prameter to send to stored procedure
                MySqlCommand mysql_cmd = new MySqlCommand(qry, mysql_conn, mysql_trans);

                mysql_cmd.CommandType = CommandType.StoredProcedure;
                //add parameters to the database
                MySqlParameter paramFormName = mysql_cmd.Parameters.AddWithValue("@_FORM_NAME", set.form_name);
                MySqlParameter paramFormNameEn = mysql_cmd.Parameters.AddWithValue("@_FORM_NAME_EN", set.FORM_NAME_EN);
                MySqlParameter paramFormDescription = mysql_cmd.Parameters.AddWithValue("@_FORM_DESCRIPTION", set.FORM_DESCRIPTION);
                MySqlParameter paramFormCode = mysql_cmd.Parameters.AddWithValue("@_FORM_CODE", set.FORM_CODE);
                MySqlParameter paramSynType = mysql_cmd.Parameters.AddWithValue("@_SYN_TYPE", set.SYN_TYPE);
                MySqlParameter paramUploadFileExtension = mysql_cmd.Parameters.AddWithValue("@_UPLOAD_FILE_EXTENSION", set.UPLOAD_FILE_EXTENSION);
                // Whether the returned MySqlParameter is kept in a local changes nothing here;
                // AddWithValue has already put it into mysql_cmd.Parameters, and the command sends
                // every entry.
                mysql_cmd.Parameters.AddWithValue("@_UPLOAD_MAX_SIZE", set.UPLOAD_MAX_SIZE);
                mysql_cmd.Parameters.AddWithValue("@_UPLOAD_NAME", set.UPLOAD_NAME);
                mysql_cmd.Parameters.AddWithValue("@_UPLOAD_REQUIRED", set.UPLOAD_REQUIRED);
                MySqlParameter paramFormCategories = mysql_cmd.Parameters.AddWithValue("@_FORM_CATEGORIES", set.FORM_CATEGORIES);
                MySqlParameter paramFormCountry = mysql_cmd.Parameters.AddWithValue("@_FORM_COUNTRY", set.FORM_COUNTRY);
                MySqlParameter paramFormLocation = mysql_cmd.Parameters.AddWithValue("@_FORM_LOCATION", set.FORM_LOCATION);
                MySqlParameter paramFormWarehouse = mysql_cmd.Parameters.AddWithValue("@_FORM_WAREHOUSE", set.FORM_WAREHOUSE);
                // The split setting and the hour, date, day, month and year values go over as
                // whatever the model holds. Setting_Form_Get fills them from ToString on the
                // column, so they travel as text on both paths.
                mysql_cmd.Parameters.AddWithValue("@_FORM_SPLIT_DATETIME", set.FORM_SPLIT_DATETIME);
                mysql_cmd.Parameters.AddWithValue("@_FORM_HOUR_VALUE", set.FORM_HOUR_VALUE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_DATE_VALUE", set.FORM_DATE_VALUE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_DAY_VALUE", set.FORM_DAY_VALUE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_MONTH_VALUE", set.FORM_MONTH_VALUE);
                MySqlParameter paramFormYear = mysql_cmd.Parameters.AddWithValue("@_FORM_YEAR_VALUE", set.FORM_YEAR_VALUE);
                // The number, point, rate and currency digit settings are also strings on the
                // model, since Setting_Form_Get assigns them straight from ToString without
                // converting.
                MySqlParameter paramFormNumberDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_NUMBER_DIGIT", set.FORM_NUMBER_DIGIT);
                MySqlParameter paramFormPointDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_POINT_DIGIT", set.FORM_POINT_DIGIT);
                MySqlParameter paramFormRateDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_RATE_DIGIT", set.FORM_RATE_DIGIT);
                MySqlParameter paramFormCurrencyDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_CURRENCY_DIGIT", set.FORM_CURRENCY_DIGIT);
                MySqlParameter paramOpenField = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS", set.OPEN_FIELDS);
                MySqlParameter paramOpenFieldDispaly = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS_DISPLAY", set.OPEN_FIELDS_DISPLAY);
                MySqlParameter paramOpenFieldDetailData = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS_DETAIL_DATA", set.OPEN_FIELDS_DETAIL_DATA);
                MySqlParameter paramOpenFieldDetailName = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS_DETAIL_NAME", set.OPEN_FIELDS_DETAIL_NAME);
                MySqlParameter paramListPreviousDocument = mysql_cmd.Parameters.AddWithValue("@_LIST_PREVIOUS_DOCUMENT", set.LIST_PREVIOUS_DOCUMENT);
                MySqlParameter paramListPreviousDocumentYear = mysql_cmd.Parameters.AddWithValue("@_LIST_PREVIOUS_DOCUMENT_YEAR", set.LIST_PREVIOUS_DOCUMENT_YEAR);
                MySqlParameter paramFormVisaColumn = mysql_cmd.Parameters.AddWithValue("@_FORM_VISA_COLUMN", set.FORM_VISA_COLUMN);
                MySqlParameter paramFormVisaShow = mysql_cmd.Parameters.AddWithValue("@_FORM_VISA_SHOW", set.FORM_VISA_SHOW);
                // CURRENCY_ID on the form is a string; Setting_Form_Get reads it with ToString,
                // unlike the int CURRENCY_ID that Setting_General_Get reads for the general
                // settings.
                MySqlParameter paramFormCurrency = mysql_cmd.Parameters.AddWithValue("@_CURRENCY_ID", set.CURRENCY_ID);
                MySqlParameter paramItemPricetype = mysql_cmd.Parameters.AddWithValue("@_ITEM_PRICETYPE", set.ITEM_PRICETYPE);
                MySqlParameter paramPurchasingType = mysql_cmd.Parameters.AddWithValue("@_FORM_PURCHASING_TYPE", set.FORM_PURCHASING_TYPE);
                // The totals columns (net, gross, taxable, discount, other cost, grand) are also
                // text on the model, read back with ToString in both Setting_Form_Get overloads.
                MySqlParameter paramNetTotal = mysql_cmd.Parameters.AddWithValue("@_NET_TOTAL", set.NET_TOTAL);
                MySqlParameter paramGross = mysql_cmd.Parameters.AddWithValue("@_GROSSTOTAL", set.GROSSTOTAL);
                MySqlParameter paramTaxValue = mysql_cmd.Parameters.AddWithValue("@_TAXSABLE", set.TAXSABLE);
                MySqlParameter paramDiscount = mysql_cmd.Parameters.AddWithValue("@_DISCOUNT", set.DISCOUNT);
                MySqlParameter paramOtherCost = mysql_cmd.Parameters.AddWithValue("@_OTHERCOST", set.OTHERCOST);
                MySqlParameter paramGrandTotal = mysql_cmd.Parameters.AddWithValue("@_GRANDTOTAL", set.GRANDTOTAL);
                MySqlParameter paramNetCostColumn = mysql_cmd.Parameters.AddWithValue("@_NET_COST_COLUMN", set.NET_COST_COLUMN);
                MySqlParameter paramNetCostShow = mysql_cmd.Parameters.AddWithValue("@_NET_COST_SHOW", set.NET_COST_SHOW);
                MySqlParameter paramFormMjsUpdate = mysql_cmd.Parameters.AddWithValue("@_IS_MJS_UPDATE_OPERATION", set.IS_MJS_UPDATE_OPERATION);
                MySqlParameter paramFormPrint = mysql_cmd.Parameters.AddWithValue("@_FORM_PRINT", set.FORM_PRINT);
                // FORM_KIND is the column that Setting_Form_Get(string) and Setting_Forms_All_Get
                // filter on, so this value decides which lookups will find the new row.
                MySqlParameter paramFormKind = mysql_cmd.Parameters.AddWithValue("@_FORM_KIND", set.form_kind);
                // Setting_Form_Get(string) matches only rows whose FORM_IS_ACTIVE is 1, so a form
                // saved with any other value can be loaded only by id.
                MySqlParameter paramFormIsActive = mysql_cmd.Parameters.AddWithValue("@_FORM_IS_ACTIVE", set.FORM_IS_ACTIVE);
                MySqlParameter paramFormIsUsed = mysql_cmd.Parameters.AddWithValue("@_FORM_IS_USED", set.FORM_IS_USED);
                MySqlParameter paramPegination = mysql_cmd.Parameters.AddWithValue("@_ROW_PER_PAGE", set.ROW_PER_PAGE);
                MySqlParameter paramStockReportSource = mysql_cmd.Parameters.AddWithValue("@_STOCK_SOURCE", set.STOCK_SOURCE);
                MySqlParameter paramUser = mysql_cmd.Parameters.AddWithValue("@_USER_ID", set.USER_ID);
                mysql_cmd.Parameters.AddWithValue("@_PREPARATION", set.PREPARATION);
                // The model properties and procedure parameters are named differently here:
                // PAYMENT_CASH feeds @_PAYMENT and RECEIPT_CASH feeds @_RECEIPT.
                MySqlParameter paramPayment = mysql_cmd.Parameters.AddWithValue("@_PAYMENT", set.PAYMENT_CASH);
                MySqlParameter paramReceipt = mysql_cmd.Parameters.AddWithValue("@_RECEIPT", set.RECEIPT_CASH);
                MySqlParameter paramItemActiveOnly = mysql_cmd.Parameters.AddWithValue("@_ITEM_ACTIVE_ONLY", set.ITEM_ACTIVE_ONLY);
                MySqlParameter paramFormIsPrint = mysql_cmd.Parameters.AddWithValue("@_IS_PRINT", set.IS_PRINT);
                MySqlParameter paramFormIsSms = mysql_cmd.Parameters.AddWithValue("@_IS_SMS", set.IS_SMS);
                MySqlParameter paramFormShowTotalQty = mysql_cmd.Parameters.AddWithValue("@_SHOW_TOTAL_QTY", set.SHOW_TOTAL_QTY);
                // The two serial field settings can also be changed alone, by form name, through
                // the three-string overload of Setting_Form_Update.
                mysql_cmd.Parameters.AddWithValue("@_FORM_SERIAL_FLD_VISIBLE", set.FORM_SERIAL_FLD_VISIBLE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_SERIAL_FLD_DISPLAY", set.FORM_SERIAL_FLD_DISPLAY);
                MySqlParameter paramDocType = mysql_cmd.Parameters.AddWithValue("@_DOC_TYPE", set.DOC_TYPE);
                MySqlParameter paramDocTypeDisplay = mysql_cmd.Parameters.AddWithValue("@_DOC_TYPE_DISPLAY", set.DOC_TYPE_DISPLAY);
                MySqlParameter paramReport = mysql_cmd.Parameters.AddWithValue("@_REPORT", set.REPORT);
                MySqlParameter paramReportDisplay = mysql_cmd.Parameters.AddWithValue("@_REPORT_DISPLAY", set.REPORT_DISPLAY);
                MySqlParameter paramExcel = mysql_cmd.Parameters.AddWithValue("@_EXCEL", set.EXCEL);
                MySqlParameter paramExcelDisplay = mysql_cmd.Parameters.AddWithValue("@_EXCEL_DISPLAY", set.EXCEL_DISPLAY);
                MySqlParameter paramType = mysql_cmd.Parameters.AddWithValue("@_TYPE", set.TYPE);
                MySqlParameter paramTypeDisplay = mysql_cmd.Parameters.AddWithValue("@_TYPE_DISPLAY", set.TYPE_DISPLAY);
                // PRINT_COPY is read back with Convert.ToInt32, so the stored value must hold
                // digit text only.
                MySqlParameter paramPrintCopy = mysql_cmd.Parameters.AddWithValue("@_PRINT_COPY", set.PRINT_COPY);

                // The new form id is read from the first column of the first row the procedure
                // returns, and the cast requires that value to be a boxed Int32.
                form_id = (int)mysql_cmd.ExecuteScalar();
                // Commit runs only after ExecuteScalar and the cast succeed, so an exception from
                // either leaves the insert uncommitted.
                mysql_trans.Commit();
            }
            catch (MySqlException ex)
            {
                // Rolls back the insert so a failed call leaves no partial form row behind.
                mysql_trans.Rollback();
                // Needed because Commit itself can throw after form_id is set: if the procedure
                // returned 17 and Commit then raised a MySqlException, the method would otherwise
                // return 17 for a row that was rolled back.
                form_id = 0;

                // Only an exception for which ValidateMysqlDupliceKey returns true reaches the
                // caller; every other MySqlException is swallowed and shows up only as a return
                // value of 0. throw ex restarts the exception's stack trace at this line.
                if (DAL_GENERAL.ValidateMysqlDupliceKey(ex) == true)
                {
                    throw ex;
                }
            }
            finally
            {
                // Runs after commit, after rollback and before a rethrow alike, so the connection
                // opened above is closed on each of those paths.
                mysql_conn.Close();
            }
            // Holds whatever the procedure's first column returned on success, or 0 after a
            // swallowed MySqlException.
            return form_id;
        }

        /// <summary>
        /// Saves a full form configuration through the Setting_Form_Update procedure inside a
        /// transaction. No FORM_ID parameter is sent, so the procedure itself decides which row the
        /// values land on. Returns true after commit, false after a swallowed MySqlException, and
        /// throws when ValidateMysqlDupliceKey returns true.
        /// </summary>
        public static bool Setting_Form_Update(SETTING_FORM set)
        {
            string qry = "Setting_Form_Update";
            bool r = false;
            MySqlConnection mysql_conn = new MySqlConnection();
            mysql_conn.ConnectionString = DAL_GENERAL.str_connection_string;
            mysql_conn.Open();

            MySqlTransaction mysql_trans = mysql_conn.BeginTransaction();

            try
            {
                // create prameter to send to stored procedure
                MySqlCommand mysql_cmd = new MySqlCommand(qry, mysql_conn, mysql_trans);

                mysql_cmd.CommandType = CommandType.StoredProcedure;
                //add parameters to the database
                MySqlParameter paramFormName = mysql_cmd.Parameters.AddWithValue("@_FORM_NAME", set.form_name);
                // The parameter list follows Setting_Form_Add in the same order, apart from
                // @_GROSSAMOUNT and @_CUR_AMOUNT, which only the update procedure takes; adding a
                // field means changing both lists and both procedures.
                mysql_cmd.Parameters.AddWithValue("@_FORM_NAME_EN", set.FORM_NAME_EN);
                MySqlParameter paramFormDescription = mysql_cmd.Parameters.AddWithValue("@_FORM_DESCRIPTION", set.FORM_DESCRIPTION);
                MySqlParameter paramFormCode = mysql_cmd.Parameters.AddWithValue("@_FORM_CODE", set.FORM_CODE);
                MySqlParameter paramSynType = mysql_cmd.Parameters.AddWithValue("@_SYN_TYPE", set.SYN_TYPE);
                MySqlParameter paramUploadFileExtension = mysql_cmd.Parameters.AddWithValue("@_UPLOAD_FILE_EXTENSION", set.UPLOAD_FILE_EXTENSION);
                mysql_cmd.Parameters.AddWithValue("@_UPLOAD_MAX_SIZE", set.UPLOAD_MAX_SIZE);
                mysql_cmd.Parameters.AddWithValue("@_UPLOAD_NAME", set.UPLOAD_NAME);
                mysql_cmd.Parameters.AddWithValue("@_UPLOAD_REQUIRED", set.UPLOAD_REQUIRED);
                MySqlParameter paramFormCategories = mysql_cmd.Parameters.AddWithValue("@_FORM_CATEGORIES", set.FORM_CATEGORIES);
                MySqlParameter paramFormCountry = mysql_cmd.Parameters.AddWithValue("@_FORM_COUNTRY", set.FORM_COUNTRY);
                MySqlParameter paramFormLocation = mysql_cmd.Parameters.AddWithValue("@_FORM_LOCATION", set.FORM_LOCATION);
                MySqlParameter paramFormWarehouse = mysql_cmd.Parameters.AddWithValue("@_FORM_WAREHOUSE", set.FORM_WAREHOUSE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_SPLIT_DATETIME", set.FORM_SPLIT_DATETIME);
                mysql_cmd.Parameters.AddWithValue("@_FORM_HOUR_VALUE", set.FORM_HOUR_VALUE);
                MySqlParameter paramFormDay = mysql_cmd.Parameters.AddWithValue("@_FORM_DATE_VALUE", set.FORM_DATE_VALUE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_DAY_VALUE", set.FORM_DAY_VALUE);
                mysql_cmd.Parameters.AddWithValue("@_FORM_MONTH_VALUE", set.FORM_MONTH_VALUE);
                MySqlParameter paramFormYear = mysql_cmd.Parameters.AddWithValue("@_FORM_YEAR_VALUE", set.FORM_YEAR_VALUE);
                MySqlParameter paramFormNumberDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_NUMBER_DIGIT", set.FORM_NUMBER_DIGIT);
                MySqlParameter paramFormPointDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_POINT_DIGIT", set.FORM_POINT_DIGIT);
                MySqlParameter paramFormRateDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_RATE_DIGIT", set.FORM_RATE_DIGIT);
                MySqlParameter paramFormCurrencyDigit = mysql_cmd.Parameters.AddWithValue("@_FORM_CURRENCY_DIGIT", set.FORM_CURRENCY_DIGIT);
                MySqlParameter paramOpenField = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS", set.OPEN_FIELDS);
                MySqlParameter paramOpenFieldDispaly = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS_DISPLAY", set.OPEN_FIELDS_DISPLAY);
                MySqlParameter paramOpenFieldDetailData = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS_DETAIL_DATA", set.OPEN_FIELDS_DETAIL_DATA);
                MySqlParameter paramOpenFieldDetailName = mysql_cmd.Parameters.AddWithValue("@_OPEN_FIELDS_DETAIL_NAME", set.OPEN_FIELDS_DETAIL_NAME);
                MySqlParameter paramListPreviousDocument = mysql_cmd.Parameters.AddWithValue("@_LIST_PREVIOUS_DOCUMENT", set.LIST_PREVIOUS_DOCUMENT);
                mysql_cmd.Parameters.AddWithValue("@_LIST_PREVIOUS_DOCUMENT_YEAR", set.LIST_PREVIOUS_DOCUMENT_YEAR);
                MySqlParameter paramFormVisaColumn = mysql_cmd.Parameters.AddWithValue("@_FORM_VISA_COLUMN", set.FORM_VISA_COLUMN);
                MySqlParameter paramFormVisaShow = mysql_cmd.Parameters.AddWithValue("@_FORM_VISA_SHOW", set.FORM_VISA_SHOW);
                MySqlParameter paramFormCurrency = mysql_cmd.Parameters.AddWithValue("@_CURRENCY_ID", set.CURRENCY_ID);
                MySqlParameter paramItemPricetype = mysql_cmd.Parameters.AddWithValue("@_ITEM_PRICETYPE", set.ITEM_PRICETYPE);
                MySqlParameter paramPurchasingType = mysql_cmd.Parameters.AddWithValue("@_FORM_PURCHASING_TYPE", set.FORM_PURCHASING_TYPE);
                // @_GROSSAMOUNT is sent only by this method; Setting_Form_Add has no matching
                // parameter.
                mysql_cmd.Parameters.AddWithValue("@_GROSSAMOUNT", set.NET_TOTAL);
                MySqlParameter paramNetTotal = mysql_cmd.Parameters.AddWithValue("@_NET_TOTAL", set.NET_TOTAL);
                MySqlParameter paramGross = mysql_cmd.Parameters.AddWithValue("@_GROSSTOTAL", set.GROSSTOTAL);
                MySqlParameter paramTaxValue = mysql_cmd.Parameters.AddWithValue("@_TAXSABLE", set.TAXSABLE);
                MySqlParameter paramDiscount = mysql_cmd.Parameters.AddWithValue("@_DISCOUNT", set.DISCOUNT);
                MySqlParameter paramOtherCost = mysql_cmd.Parameters.AddWithValue("@_OTHERCOST", set.OTHERCOST);
                MySqlParameter paramGrandTotal = mysql_cmd.Parameters.AddWithValue("@_GRANDTOTAL", set.GRANDTOTAL);
                // CUR_AMOUNT is written here and read back by Setting_Form_Get(string);
                // Setting_Form_Add does not send it.
                mysql_cmd.Parameters.AddWithValue("@_CUR_AMOUNT", set.CUR_AMOUNT);
                MySqlParameter paramNetCostColumn = mysql_cmd.Parameters.AddWithValue("@_NET_COST_COLUMN", set.NET_COST_COLUMN);
                MySqlParameter paramNetCostShow = mysql_cmd.Parameters.AddWithValue("@_NET_COST_SHOW", set.NET_COST_SHOW);
                // The blank lines below separate groups only; the parameter collection continues
                // in one block and all entries go to the procedure together.
                MySqlParameter paramIsMjsUpdateOperation = mysql_cmd.Parameters.AddWithValue("@_IS_MJS_UPDATE_OPERATION", set.IS_MJS_UPDATE_OPERATION);


                MySqlParameter paramFormPrint = mysql_cmd.Parameters.AddWithValue("@_FORM_PRINT", set.FORM_PRINT);
                MySqlParameter paramFormKind = mysql_cmd.Parameters.AddWithValue("@_FORM_KIND", set.form_kind);
                MySqlParameter paramFormIsActive = mysql_cmd.Parameters.AddWithValue("@_FORM_IS_ACTIVE", set.FORM_IS_ACTIVE);
                MySqlParameter paramFormIsUsed = mysql_cmd.Parameters.AddWithValue("@_FORM_IS_USED", set.FORM_IS_USED);
                MySqlParameter paramPegination = mysql_cmd.Parameters.AddWithValue("@_ROW_PER_PAGE", set.ROW_PER_PAGE);
                MySqlParameter paramStockReportSource = mysql_cmd.Parameters.AddWithValue("@_STOCK_SOURCE", set.STOCK_SOURCE);
                MySqlParameter paramUser = mysql_cmd.Parameters.AddWithValue("@_USER_ID", set.USER_ID);
                MySqlParameter paramPreparation = mysql_cmd.Parameters.AddWithValue("@_PREPARATION", set.PREPARATION);

                MySqlParameter paramPayment = mysql_cmd.Parameters.AddWithValue("@_PAYMENT", set.PAYMENT_CASH);
                MySqlParameter paramReceipt = mysql_cmd.Parameters.AddWithValue("@_RECEIPT", set.RECEIPT_CASH);
                MySqlParameter paramItemActiveOnly = mysql_cmd.Parameters.AddWithValue("@_ITEM_ACTIVE_ONLY", set.ITEM_ACTIVE_ONLY);
                MySqlParameter paramFormIsPrint = mysql_cmd.Parameters.AddWithValue("@_IS_PRINT", set.IS_PRINT);
                MySqlParameter paramFormIsSms = mysql_cmd.Parameters.AddWithValue("@_IS_SMS", set.IS_SMS);
                MySqlParameter paramFormShowTotalQty = mysql_cmd.Parameters.AddWithValue("@_SHOW_TOTAL_QTY", set.SHOW_TOTAL_QTY);
                MySqlParameter paramFormSerialVisible = mysql_cmd.Parameters.AddWithValue("@_FORM_SERIAL_FLD_VISIBLE", set.FORM_SERIAL_FLD_VISIBLE);
                MySqlParameter paramFormSerialDisplay = mysql_cmd.Parameters.AddWithValue("@_FORM_SERIAL_FLD_DISPLAY", set.FORM_SERIAL_FLD_DISPLAY);

                MySqlParameter paramDocType = mysql_cmd.Parameters.AddWithValue("@_DOC_TYPE", set.DOC_TYPE);
                MySqlParameter paramDocTypeDisplay = mysql_cmd.Parameters.AddWithValue("@_DOC_TYPE_DISPLAY", set.DOC_TYPE_DISPLAY);
                MySqlParameter paramReport = mysql_cmd.Parameters.AddWithValue("@_REPORT", set.REPORT);
                MySqlParameter paramReportDisplay = mysql_cmd.Parameters.AddWithValue("@_REPORT_DISPLAY", set.REPORT_DISPLAY);
                MySqlParameter paramExcel = mysql_cmd.Parameters.AddWithValue("@_EXCEL", set.EXCEL);
                MySqlParameter paramExcelDisplay = mysql_cmd.Parameters.AddWithValue("@_EXCEL_DISPLAY", set.EXCEL_DISPLAY);
                MySqlParameter paramType = mysql_cmd.Parameters.AddWithValue("@_TYPE", set.TYPE);
                MySqlParameter paramTypeDisplay = mysql_cmd.Parameters.AddWithValue("@_TYPE_DISPLAY", set.TYPE_DISPLAY);
                mysql_cmd.Parameters.AddWithValue("@_PRINT_COPY", set.PRINT_COPY);



                // The affected-row count goes into n and is not checked, so r becomes true once
                // the procedure returns without error, even if it changed no rows.
                int n = mysql_cmd.ExecuteNonQuery();
                // Commit comes before r is set, so r is true only when the change has been
                // committed.
                mysql_trans.Commit();
                r = true;
            }
            catch (MySqlException mysql_ex)
            {
                mysql_trans.Rollback();
                // r was still false at this point; the assignment keeps the failure result
                // explicit after the rollback.
                r = false;

                // Same rule as in Setting_Form_Add: only exceptions for which
                // ValidateMysqlDupliceKey returns true are rethrown, and the rest end as a false
                // return.
                if (DAL_GENERAL.ValidateMysqlDupliceKey(mysql_ex) == true)
                {
                    throw mysql_ex;
                }
            }
            finally
            {
                // Closes the connection after commit, rollback or rethrow.
                mysql_conn.Close();
            }
            return r;
        }

        /// <summary>
        /// Changes only the serial field visibility and display values of the form named form_name,
        /// through the Setting_Form_Update_Serial_Visibale procedure. It uses no transaction, and
        /// any exception, including one from opening the connection, ends as false rather than
        /// propagating.
        /// </summary>
        public static bool Setting_Form_Update(string fld_visible, string fld_display, string form_name)
        {
            string qry = "Setting_Form_Update_Serial_Visibale";
            bool r = false;
            MySqlConnection mysql_conn = new MySqlConnection();
            mysql_conn.ConnectionString = DAL_GENERAL.str_connection_string;

            // The command is built without a transaction, so this single procedure call is not
            // grouped with anything else.
            MySqlCommand mysql_cmd = new MySqlCommand(qry, mysql_conn);
            mysql_cmd.CommandType = CommandType.StoredProcedure;

            try
            {
                // form_name is matched against the procedure's @_FORM_NAME parameter, not a form
                // id or kind.
                MySqlParameter parameterFormName = mysql_cmd.Parameters.AddWithValue("@_FORM_NAME", form_name);
                MySqlParameter paramFormSerialVisible = mysql_cmd.Parameters.AddWithValue("@_FORM_SERIAL_FLD_VISIBLE", fld_visible);
                MySqlParameter paramFormSerialDisplay = mysql_cmd.Parameters.AddWithValue("@_FORM_SERIAL_FLD_DISPLAY", fld_display);


                // Unlike the transactional writers, Open sits inside the try, so a connection
                // failure is caught below and reported as false.
                mysql_conn.Open();
                int n = mysql_cmd.ExecuteNonQuery();
                r = true;
            }
            catch (Exception ex)
            {
                // The catch takes every Exception type, so this method never throws to its caller;
                // false is the only sign of failure.
                r = false;
            }
            finally
            {
                // Close runs whether or not Open succeeded.
                mysql_conn.Close();
            }
            return r;
        }

        /// <summary>
        /// Loads the active form configuration for one form kind. When no active row exists, the
        /// returned object is new and its form_id is 0, which is how callers tell that nothing was
        /// found.
        /// </summary>
        public static SETTING_FORM Setting_Form_Get(string form_kind)
        {
            SETTING_FORM set = new SETTING_FORM();
            // Sets the not-found marker explicitly; the block below overwrites it only when a row
            // exists and FORM_ID is not NULL.
            set.form_id = 0;
            // The kind is escaped with MySqlHelper.EscapeString and wrapped in single quotes; for
            // form_kind "sales" the text ends in FORM_KIND ='sales' AND FORM_IS_ACTIVE = 1.
            string qry = "SELECT * FROM setting_form WHERE FORM_KIND ='" + MySqlHelper.EscapeString(form_kind) + "' AND FORM_IS_ACTIVE = 1 ";

            DataTable dt = DAL_GENERAL.select(qry);

            if (dt.Rows.Count > 0)
            {
                // Only the first row is used. The query has no ORDER BY, so if several active
                // forms share a kind, which one comes first is left to the server.
                DataRow dr = dt.Rows[0];

                // FORM_ID is the only column checked for DBNull. For the Convert.ToInt32 columns
                // below, a NULL gives an empty string from ToString and Convert.ToInt32 throws a
                // FormatException.
                if (dr["FORM_ID"] != System.DBNull.Value) set.form_id = Convert.ToInt32(dr["FORM_ID"].ToString());
                set.form_name = dr["FORM_NAME"].ToString();
                set.FORM_NAME_EN = dr["FORM_NAME_EN"].ToString();
                set.FORM_DESCRIPTION = dr["FORM_DESCRIPTION"].ToString();
                set.FORM_CODE = dr["FORM_CODE"].ToString();
                // The int columns go through text: a stored 12 becomes "12" and parses back to 12;
                // text with a decimal point such as "12.5" throws a FormatException.
                set.SYN_TYPE = Convert.ToInt32(dr["SYN_TYPE"].ToString());
                set.UPLOAD_FILE_EXTENSION = dr["UPLOAD_FILE_EXTENSION"].ToString();
                set.UPLOAD_MAX_SIZE = Convert.ToInt32(dr["UPLOAD_MAX_SIZE"].ToString());
                set.UPLOAD_NAME = Convert.ToInt32(dr["UPLOAD_NAME"].ToString());
                set.UPLOAD_REQUIRED = Convert.ToInt32(dr["UPLOAD_REQUIRED"].ToString());
                set.FORM_CATEGORIES = dr["FORM_CATEGORIES"].ToString();
                set.FORM_COUNTRY = dr["FORM_COUNTRY"].ToString();
                set.FORM_LOCATION = dr["FORM_LOCATION"].ToString();
                set.FORM_WAREHOUSE = dr["FORM_WAREHOUSE"].ToString();
                set.FORM_SPLIT_DATETIME = dr["FORM_SPLIT_DATETIME"].ToString();
                set.FORM_HOUR_VALUE = dr["FORM_HOUR_VALUE"].ToString();
                set.FORM_DATE_VALUE = dr["FORM_DATE_VALUE"].ToString();
                set.FORM_DAY_VALUE = dr["FORM_DAY_VALUE"].ToString();
                set.FORM_MONTH_VALUE = dr["FORM_MONTH_VALUE"].ToString();
                set.FORM_YEAR_VALUE = dr["FORM_YEAR_VALUE"].ToString();
                set.OPEN_FIELDS_DISPLAY = Convert.ToInt32(dr["OPEN_FIELDS_DISPLAY"].ToString());
                set.FORM_NUMBER_DIGIT = dr["FORM_NUMBER_DIGIT"].ToString();
                set.FORM_POINT_DIGIT = dr["FORM_POINT_DIGIT"].ToString();
                set.FORM_RATE_DIGIT = dr["FORM_RATE_DIGIT"].ToString();
                set.FORM_CURRENCY_DIGIT = dr["FORM_CURRENCY_DIGIT"].ToString();
                set.OPEN_FIELDS = dr["OPEN_FIELDS"].ToString();
                set.OPEN_FIELDS_DETAIL_DATA = dr["OPEN_FIELDS_DETAIL_DATA"].ToString();
                set.OPEN_FIELDS_DETAIL_NAME = dr["OPEN_FIELDS_DETAIL_NAME"].ToString();
                set.LIST_PREVIOUS_DOCUMENT_YEAR = dr["LIST_PREVIOUS_DOCUMENT_YEAR"].ToString();
                set.LIST_PREVIOUS_DOCUMENT = Convert.ToInt32(dr["LIST_PREVIOUS_DOCUMENT"].ToString());
                set.FORM_VISA_COLUMN = dr["FORM_VISA_COLUMN"].ToString();
                // Convert.ToBoolean on a string accepts only "True" or "False" in any case; digit
                // text such as "1" throws a FormatException.
                set.FORM_VISA_SHOW = Convert.ToBoolean(dr["FORM_VISA_SHOW"].ToString());
                set.CURRENCY_ID = dr["CURRENCY_ID"].ToString();
                set.ITEM_PRICETYPE = dr["ITEM_PRICETYPE"].ToString();
                set.FORM_PURCHASING_TYPE = dr["FORM_PURCHASING_TYPE"].ToString();
                set.NET_TOTAL = dr["NET_TOTAL"].ToString();
                set.IS_MJS_UPDATE_OPERATION = dr["IS_MJS_UPDATE_OPERATION"].ToString();
                set.GROSSTOTAL = dr["GROSSTOTAL"].ToString();
                set.TAXSABLE = dr["TAXSABLE"].ToString();
                set.DISCOUNT = dr["DISCOUNT"].ToString();
                set.OTHERCOST = dr["OTHERCOST"].ToString();
                set.GRANDTOTAL = dr["GRANDTOTAL"].ToString();
                // This overload sets CUR_AMOUNT; the id overload below does not read it and leaves
                // the model's default.
                set.CUR_AMOUNT = dr["CUR_AMOUNT"].ToString();
                set.NET_COST_COLUMN = dr["NET_COST_COLUMN"].ToString();
                set.NET_COST_SHOW = dr["NET_COST_SHOW"].ToString();
                set.FORM_PRINT = dr["FORM_PRINT"].ToString();
                set.PRINT_COPY = Convert.ToInt32(dr["PRINT_COPY"].ToString());
                // form_kind is reloaded from the row; when the row is found it equals the value
                // that was searched for.
                set.form_kind = dr["FORM_KIND"].ToString();
                set.FORM_IS_ACTIVE = Convert.ToInt32(dr["FORM_IS_ACTIVE"].ToString());
                set.FORM_IS_USED = Convert.ToInt32(dr["FORM_IS_USED"].ToString());
                set.ROW_PER_PAGE = Convert.ToInt32(dr["ROW_PER_PAGE"].ToString());
                set.USER_ID = Convert.ToInt32(dr["USER_ID"].ToString());
                set.ITEM_ACTIVE_ONLY = Convert.ToInt32(dr["ITEM_ACTIVE_ONLY"].ToString());
                set.IS_PRINT = Convert.ToInt32(dr["IS_PRINT"].ToString());
                set.IS_SMS = Convert.ToInt32(dr["IS_SMS"].ToString());
                set.SHOW_TOTAL_QTY = Convert.ToInt32(dr["SHOW_TOTAL_QTY"].ToString());
                // The serial field values come back as text, matching what the three-string
                // Setting_Form_Update overload writes.
                set.FORM_SERIAL_FLD_VISIBLE = dr["FORM_SERIAL_FLD_VISIBLE"].ToString();
                set.FORM_SERIAL_FLD_DISPLAY = dr["FORM_SERIAL_FLD_DISPLAY"].ToString();

                set.DOC_TYPE = dr["DOC_TYPE"].ToString();
                set.DOC_TYPE_DISPLAY = dr["DOC_TYPE_DISPLAY"].ToString();
                set.REPORT = dr["REPORT"].ToString();
                set.REPORT_DISPLAY = dr["REPORT_DISPLAY"].ToString();
                set.EXCEL = dr["EXCEL"].ToString();
                set.EXCEL_DISPLAY = dr["EXCEL_DISPLAY"].ToString();
                set.TYPE = dr["TYPE"].ToString();
                set.TYPE_DISPLAY = dr["TYPE_DISPLAY"].ToString();
            }
            // Returned whether or not a row was found; callers must check form_id before trusting
            // the other fields.
            return set;

        }

        /// <summary>
        /// Loads one form configuration by id with no FORM_IS_ACTIVE filter, so inactive forms are
        /// found too. It reads the same columns as the kind overload except CUR_AMOUNT, which keeps
        /// the model's default.
        /// </summary>
        public static SETTING_FORM Setting_Form_Get(int form_id)
        {
            SETTING_FORM set = new SETTING_FORM();
            set.form_id = 0;
            // The id is an int, so ToString yields only digits and an optional minus sign; form_id
            // 5 gives WHERE FORM_ID=5.
            string qry = "SELECT * FROM setting_form WHERE FORM_ID=" + form_id.ToString();

            DataTable dt = DAL_GENERAL.select(qry);

            // No row means the object comes back with form_id 0 and all other fields at their
            // defaults.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];


                // A row with a NULL FORM_ID keeps the 0 set above, so it looks like a miss to
                // callers.
                if (dr["FORM_ID"] != System.DBNull.Value) set.form_id = Convert.ToInt32(dr["FORM_ID"].ToString());
                set.form_name = dr["FORM_NAME"].ToString();
                set.FORM_NAME_EN = dr["FORM_NAME_EN"].ToString();
                set.FORM_DESCRIPTION = dr["FORM_DESCRIPTION"].ToString();
                set.FORM_CODE = dr["FORM_CODE"].ToString();
                set.SYN_TYPE = Convert.ToInt32(dr["SYN_TYPE"].ToString());
                set.UPLOAD_FILE_EXTENSION = dr["UPLOAD_FILE_EXTENSION"].ToString();
                set.UPLOAD_MAX_SIZE = Convert.ToInt32(dr["UPLOAD_MAX_SIZE"].ToString());
                set.UPLOAD_NAME = Convert.ToInt32(dr["UPLOAD_NAME"].ToString());
                set.UPLOAD_REQUIRED = Convert.ToInt32(dr["UPLOAD_REQUIRED"].ToString());
                set.FORM_CATEGORIES = dr["FORM_CATEGORIES"].ToString();
                set.FORM_COUNTRY = dr["FORM_COUNTRY"].ToString();
                set.FORM_LOCATION = dr["FORM_LOCATION"].ToString();
                set.FORM_WAREHOUSE = dr["FORM_WAREHOUSE"].ToString();
                set.FORM_SPLIT_DATETIME = dr["FORM_SPLIT_DATETIME"].ToString();
                set.FORM_HOUR_VALUE = dr["FORM_HOUR_VALUE"].ToString();
                set.FORM_DATE_VALUE = dr["FORM_DATE_VALUE"].ToString();
                set.FORM_DAY_VALUE = dr["FORM_DAY_VALUE"].ToString();
                set.FORM_MONTH_VALUE = dr["FORM_MONTH_VALUE"].ToString();
                set.FORM_YEAR_VALUE = dr["FORM_YEAR_VALUE"].ToString();
                set.OPEN_FIELDS_DISPLAY = Convert.ToInt32(dr["OPEN_FIELDS_DISPLAY"].ToString());
                set.FORM_NUMBER_DIGIT = dr["FORM_NUMBER_DIGIT"].ToString();
                set.FORM_POINT_DIGIT = dr["FORM_POINT_DIGIT"].ToString();
                set.FORM_RATE_DIGIT = dr["FORM_RATE_DIGIT"].ToString();
                set.FORM_CURRENCY_DIGIT = dr["FORM_CURRENCY_DIGIT"].ToString();
                set.OPEN_FIELDS = dr["OPEN_FIELDS"].ToString();
                set.OPEN_FIELDS_DETAIL_DATA = dr["OPEN_FIELDS_DETAIL_DATA"].ToString();
                set.OPEN_FIELDS_DETAIL_NAME = dr["OPEN_FIELDS_DETAIL_NAME"].ToString();
                set.LIST_PREVIOUS_DOCUMENT_YEAR = dr["LIST_PREVIOUS_DOCUMENT_YEAR"].ToString();
                set.LIST_PREVIOUS_DOCUMENT = Convert.ToInt32(dr["LIST_PREVIOUS_DOCUMENT"].ToString());
                set.FORM_VISA_COLUMN = dr["FORM_VISA_COLUMN"].ToString();
                // Same parse rule as the kind overload: FORM_VISA_SHOW must hold "True" or "False"
                // as text.
                set.FORM_VISA_SHOW = Convert.ToBoolean(dr["FORM_VISA_SHOW"].ToString());
                set.CURRENCY_ID = dr["CURRENCY_ID"].ToString();
                set.ITEM_PRICETYPE = dr["ITEM_PRICETYPE"].ToString();
                set.FORM_PURCHASING_TYPE = dr["FORM_PURCHASING_TYPE"].ToString();
                set.NET_TOTAL = dr["NET_TOTAL"].ToString();
                set.IS_MJS_UPDATE_OPERATION = dr["IS_MJS_UPDATE_OPERATION"].ToString();
                set.GROSSTOTAL = dr["GROSSTOTAL"].ToString();
                set.TAXSABLE = dr["TAXSABLE"].ToString();
                set.DISCOUNT = dr["DISCOUNT"].ToString();
                set.OTHERCOST = dr["OTHERCOST"].ToString();
                set.GRANDTOTAL = dr["GRANDTOTAL"].ToString();
                set.NET_COST_COLUMN = dr["NET_COST_COLUMN"].ToString();
                set.NET_COST_SHOW = dr["NET_COST_SHOW"].ToString();
                set.FORM_PRINT = dr["FORM_PRINT"].ToString();
                set.PRINT_COPY = Convert.ToInt32(dr["PRINT_COPY"].ToString());
                set.form_kind = dr["FORM_KIND"].ToString();
                set.FORM_IS_ACTIVE = Convert.ToInt32(dr["FORM_IS_ACTIVE"].ToString());
                set.FORM_IS_USED = Convert.ToInt32(dr["FORM_IS_USED"].ToString());
                set.ROW_PER_PAGE = Convert.ToInt32(dr["ROW_PER_PAGE"].ToString());
                set.USER_ID = Convert.ToInt32(dr["USER_ID"].ToString());
                set.ITEM_ACTIVE_ONLY = Convert.ToInt32(dr["ITEM_ACTIVE_ONLY"].ToString());
                set.IS_PRINT = Convert.ToInt32(dr["IS_PRINT"].ToString());
                set.IS_SMS = Convert.ToInt32(dr["IS_SMS"].ToString());
                set.SHOW_TOTAL_QTY = Convert.ToInt32(dr["SHOW_TOTAL_QTY"].ToString());
                set.FORM_SERIAL_FLD_VISIBLE = dr["FORM_SERIAL_FLD_VISIBLE"].ToString();
                set.FORM_SERIAL_FLD_DISPLAY = dr["FORM_SERIAL_FLD_DISPLAY"].ToString();

                set.DOC_TYPE = dr["DOC_TYPE"].ToString();
                set.DOC_TYPE_DISPLAY = dr["DOC_TYPE_DISPLAY"].ToString();
                set.REPORT = dr["REPORT"].ToString();
                set.REPORT_DISPLAY = dr["REPORT_DISPLAY"].ToString();
                set.EXCEL = dr["EXCEL"].ToString();
                set.EXCEL_DISPLAY = dr["EXCEL_DISPLAY"].ToString();
                set.TYPE = dr["TYPE"].ToString();
                set.TYPE_DISPLAY = dr["TYPE_DISPLAY"].ToString();
            }
            // Same contract as the kind overload: form_id 0 means nothing was loaded.
            return set;

        }

        /// <summary>
        /// Returns every form row of one kind, active or not, ordered by FORM_CODE, as the raw
        /// DataTable from DAL_GENERAL.select without mapping to SETTING_FORM.
        /// </summary>
        public static DataTable Setting_Forms_All_Get(string kind)
        {
            string qry = "SELECT * FROM setting_form WHERE FORM_KIND ='" + MySqlHelper.EscapeString(kind) + "' order by FORM_CODE";
            DataTable dt = DAL_GENERAL.select(qry);
            return dt;
        }

        /// <summary>
        /// Reports whether a form is referenced by open documents: it returns "form_used" when any
        /// of three queries finds a row and an empty string otherwise.
        /// </summary>
        public static string Setting_Forms_Is_Used(int form_id)
        {
            // The empty string is the not-used answer; callers compare against "form_used" or an
            // empty string.
            string is_used = string.Empty;
            // orders and exports count only when not cancelled, not on hold and with their
            // form-active flag set to 1; UNION ALL joins both id lists into one column, so a
            // single row from either table is enough.
            DataTable dt = DAL_GENERAL.select("SELECT ORDER_ID FROM orders WHERE IS_CANCEL =0 AND IS_HOLD=0 AND ORDER_FORM_IS_ACTIVE =1 AND FORM_ID=" + form_id.ToString() +
                                                      " UNION ALL SELECT EXP_ID FROM exports WHERE IS_CANCEL =0 AND IS_HOLD=0 AND EXP_FORM_IS_ACTIVE =1 AND FORM_ID=" + form_id.ToString());
            if (dt.Rows.Count > 0)
            {
                is_used = "form_used";
            }
            // Replaces dt with the imports and container_yard check, which uses the same cancel,
            // hold and form-active filters.
            dt = DAL_GENERAL.select("SELECT IMP_ID FROM imports WHERE IS_CANCEL =0 AND IS_HOLD=0 AND IMP_FORM_IS_ACTIVE =1 AND FORM_ID=" + form_id.ToString() +
                                            " UNION ALL SELECT CTYD_ID FROM container_yard WHERE IS_CANCEL =0 AND IS_HOLD=0 AND CTYD_FORM_IS_ACTIVE =1 AND FORM_ID=" + form_id.ToString());
            if (dt.Rows.Count > 0)
            {
                is_used = "form_used";
            }
            // daily_log rows count with only an active flag check, since this query has no cancel
            // or hold filters.
            dt = DAL_GENERAL.select("SELECT DL_ID FROM daily_log WHERE DL_IS_ACTIVE =1 AND FORM_ID=" + form_id.ToString());
            if (dt.Rows.Count > 0)
            {
                // All three queries always run, even after a match; a match just sets the same
                // value again.
                is_used = "form_used";
            }
            // For example, a form id used only by one active daily_log row returns "form_used",
            // while an id used only by a cancelled order returns "".
            return is_used;
        }

        #endregion
        /// <summary>
        /// Saves the general settings held in DAL_GENERAL.current_settings through the
        /// Setting_Update procedure inside a transaction. Returns true after commit, and also true
        /// without touching the database in demo mode.
        /// </summary>
        public static bool Setting_Update()
        {
            string qry = "Setting_Update";
            bool r = false;

            // In demo mode the method reports success and skips the write, so callers cannot tell
            // a demo skip from a real save.
            if (DAL_GENERAL.IsDemoVersion(true))
            {
                return true;
            }
            MySqlConnection mysql_conn = new MySqlConnection();
            mysql_conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // Open happens before the try, so a connection failure propagates to the caller; the
            // demo check above runs first, so demo mode never opens a connection.
            mysql_conn.Open();

            MySqlTransaction mysql_trans = mysql_conn.BeginTransaction();

            try
            {
                // create prameter to send to stored procedure
                MySqlCommand mysql_cmd = new MySqlCommand(qry, mysql_conn, mysql_trans);

                mysql_cmd.CommandType = CommandType.StoredProcedure;
                //add parameters to the database
                MySqlParameter paramComName = mysql_cmd.Parameters.AddWithValue("@_COM_NAME", DAL_GENERAL.current_settings.COM_NAME);
                MySqlParameter paramPhone = mysql_cmd.Parameters.AddWithValue("@_PHONE", DAL_GENERAL.current_settings.PHONE);
                MySqlParameter paramTax = mysql_cmd.Parameters.AddWithValue("@_TAX", DAL_GENERAL.current_settings.TAX);
                MySqlParameter paramCommercial = mysql_cmd.Parameters.AddWithValue("@_COMMERCIAL", DAL_GENERAL.current_settings.COMERCIALNO);
                MySqlParameter paramOwner = mysql_cmd.Parameters.AddWithValue("@_OWNER", DAL_GENERAL.current_settings.OWNER);
                MySqlParameter paramEmail = mysql_cmd.Parameters.AddWithValue("@_EMAIL", DAL_GENERAL.current_settings.EMAIL);
                MySqlParameter paramSite = mysql_cmd.Parameters.AddWithValue("@_SITE", DAL_GENERAL.current_settings.SITE);
                MySqlParameter paramFax = mysql_cmd.Parameters.AddWithValue("@_FAX", DAL_GENERAL.current_settings.FAX);
                MySqlParameter paramAddress = mysql_cmd.Parameters.AddWithValue("@_ADDRESS", DAL_GENERAL.current_settings.ADDRESS);
                MySqlParameter paramEmployeeID = mysql_cmd.Parameters.AddWithValue("@_EMP_ID", DAL_GENERAL.current_settings.EMP_ID);
                MySqlParameter paramDate = mysql_cmd.Parameters.AddWithValue("@_DATE", DAL_GENERAL.current_settings.DATE);
                MySqlParameter paramComCurrencySymbol = mysql_cmd.Parameters.AddWithValue("@_COM_CURRENCY_SYMBOL", DAL_GENERAL.current_settings.COM_CURRENCY_SYMBOL);
                MySqlParameter paramActiveMonths = mysql_cmd.Parameters.AddWithValue("@_ACTIVE_MONTHS", DAL_GENERAL.current_settings.ACTIVE_MONTHS);
                MySqlParameter paramPaymentDateReports = mysql_cmd.Parameters.AddWithValue("@_PAYMENT_DATE_REPORTS", DAL_GENERAL.current_settings.PAYMENT_DATE_REPORTS);
                MySqlParameter paramReceiverDateReports = mysql_cmd.Parameters.AddWithValue("@_RECEIVER_DATE_REPORTS", DAL_GENERAL.current_settings.RECEIVER_DATE_REPORTS);
                MySqlParameter paramMaintainAmount = mysql_cmd.Parameters.AddWithValue("@_MAINTAIN_AMOUNT_REPORTS", DAL_GENERAL.current_settings.MAINTAIN_AMOUNT_REPORTS);
                MySqlParameter paramMaintainUnit = mysql_cmd.Parameters.AddWithValue("@_MAINTAIN_UNIT_REPORTS", DAL_GENERAL.current_settings.MAINTAIN_UNIT_REPORTS);
                // The model property is Document while the procedure parameter is @_DOCUMENT; only
                // the parameter name must match the database.
                MySqlParameter paramDocumentType = mysql_cmd.Parameters.AddWithValue("@_DOCUMENT", DAL_GENERAL.current_settings.Document);
                MySqlParameter paramPreparation = mysql_cmd.Parameters.AddWithValue("@_PREPARATION", DAL_GENERAL.current_settings.PREPARATION);
                MySqlParameter paramPurchasingType = mysql_cmd.Parameters.AddWithValue("@_PURCHASING_TYPE", DAL_GENERAL.current_settings.PURCHASING_TYPE);
                MySqlParameter paramBillReport = mysql_cmd.Parameters.AddWithValue("@_BILL_REPORT", DAL_GENERAL.current_settings.BILL_REPORT);
                MySqlParameter paramPaymentCash = mysql_cmd.Parameters.AddWithValue("@_PAYMENT", DAL_GENERAL.current_settings.PAYMENT_CASH);
                // The parameter name is spelled @_RECIEPT here, unlike @_RECEIPT in the form
                // procedures, and the model property is RECIEPT_CASH; each must match its own
                // procedure exactly.
                MySqlParameter paramReceiverCash = mysql_cmd.Parameters.AddWithValue("@_RECIEPT", DAL_GENERAL.current_settings.RECIEPT_CASH);
                MySqlParameter paramRowPerPage = mysql_cmd.Parameters.AddWithValue("@_ROW_PER_PAGE", DAL_GENERAL.current_settings.ROW_PER_PAGE);
                MySqlParameter paramPrint = mysql_cmd.Parameters.AddWithValue("@_PRINT", DAL_GENERAL.current_settings.PRINT);
                MySqlParameter paramSms = mysql_cmd.Parameters.AddWithValue("@_SMS", DAL_GENERAL.current_settings.SMS);
                MySqlParameter paramStockSource = mysql_cmd.Parameters.AddWithValue("@_STOCK_SOURCE", DAL_GENERAL.current_settings.STOCK_SOURCE);
                MySqlParameter paramDayMean = mysql_cmd.Parameters.AddWithValue("@_DAY_MEAN", DAL_GENERAL.current_settings.DAY_MEAN);
                MySqlParameter paramIsPaymentInvoice = mysql_cmd.Parameters.AddWithValue("@_IS_PAYMENT_INVOICE", DAL_GENERAL.current_settings.IS_PAYMENT_INVOICE);
                MySqlParameter paramActiveItemOnly = mysql_cmd.Parameters.AddWithValue("@_ACTIVE_ITEM_ONLY", DAL_GENERAL.current_settings.ACTIVE_ITEM_ONLY);
                MySqlParameter paramActiveCustomerOnly = mysql_cmd.Parameters.AddWithValue("@_ACTIVE_CUSTOMER_ONLY", DAL_GENERAL.current_settings.ACTIVE_CUSTOMER_ONLY);
                MySqlParameter paramDismissalPayment = mysql_cmd.Parameters.AddWithValue("@_DISMISSAL_PAYMENT", DAL_GENERAL.current_settings.DISMISSAL_PAYMENT);
                MySqlParameter paramPrintCopy = mysql_cmd.Parameters.AddWithValue("@_PRINT_COPY", DAL_GENERAL.current_settings.PRINT_COPY);
                // IS_SERIAL on the model feeds @_IS_SERIAL, the first of the production settings
                // that follow.
                MySqlParameter paramProductionItemSerial = mysql_cmd.Parameters.AddWithValue("@_IS_SERIAL", DAL_GENERAL.current_settings.IS_SERIAL);
                MySqlParameter paramProductionPrintReportInvoice = mysql_cmd.Parameters.AddWithValue("@_PRODUCTION_PRINT_REPORT_INVOICE", DAL_GENERAL.current_settings.PRODUCTION_PRINT_REPORT_INVOICE);
                MySqlParameter paramProductionPrintReportShortage = mysql_cmd.Parameters.AddWithValue("@_PRODUCTION_PRINT_REPORT_SHORTAGE", DAL_GENERAL.current_settings.PRODUCTION_PRINT_REPORT_SHORTAGE);
                MySqlParameter paramProductionPrintReportStockTransfer = mysql_cmd.Parameters.AddWithValue("@_PRODUCTION_PRINT_REPORT_STOCK_TRANSFER", DAL_GENERAL.current_settings.PRODUCTION_PRINT_REPORT_STOCK_TRANSFER);
                MySqlParameter paramProductionShowTotalQty = mysql_cmd.Parameters.AddWithValue("@_PRODUCTION_SHOW_TOTAL_QTY", DAL_GENERAL.current_settings.PRODUCTION_SHOW_TOTAL_QTY);

                // The affected-row count in n is not checked; success means the procedure ran
                // without a MySqlException and the commit below succeeded.
                int n = mysql_cmd.ExecuteNonQuery();

                mysql_trans.Commit();
                r = true;
            }
            catch (MySqlException mysql_ex)
            {
                // Rolls back, then rethrows only when ValidateMysqlDupliceKey returns true;
                // otherwise the method returns false.
                mysql_trans.Rollback();
                r = false;
                if (DAL_GENERAL.ValidateMysqlDupliceKey(mysql_ex) == true)
                {
                    throw mysql_ex;
                }

            }
            finally
            {
                // Closes the connection opened before the try on every path that reached the try.
                mysql_conn.Close();
            }
            return r;
        }

        /// <summary>
        /// Sets CUR_NUMBER to accourt across the accounting tables and ACC_CU_NUM on
        /// account_rec_pay_lines. Each one_op call sends several statements separated by
        /// semicolons as one batch.
        /// </summary>
        public static bool Setting_Accourt_Currency_Update(int accourt)
        {
            // Each table gets the same value with no WHERE clause, so every row changes; for
            // accourt 3 the first statement reads UPDATE sales_accourt SET CUR_NUMBER=3. The
            // tables are split into separate one_op calls, so a false from one batch does not stop
            // the later ones from running.
            bool r1 = DAL_GENERAL.one_op("UPDATE sales_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE cusomer_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE item_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE purchasing_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE pricetype_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE vendor_accourt SET CUR_NUMBER=" + accourt.ToString() + "");
            // Second batch: units, delegate, production and processing line tables, same value on
            // every row.
            bool r2 = DAL_GENERAL.one_op("UPDATE units_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE delegate_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  production_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  processing_line_accourt SET CUR_NUMBER=" + accourt.ToString() + "");
            // Third batch: processing type, processing and restaurant branch tables.
            bool r3 = DAL_GENERAL.one_op("UPDATE  processing_type_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  processing_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  res_branches_accourt SET CUR_NUMBER=" + accourt.ToString() + "");
            // Fourth batch: restaurant menus and tables, tax, location, warehouse, country,
            // vehicles and company drivers.
            bool r4 = DAL_GENERAL.one_op("UPDATE  res_menus_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  res_tables_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  tax_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  location_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  warehouse_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  country_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  vehicles_accourt SET CUR_NUMBER=" + accourt.ToString() +
                                                  "; UPDATE  company_drivers_accourt SET CUR_NUMBER=" + accourt.ToString() + "");
            bool r5 = DAL_GENERAL.one_op("update  account_rec_pay_lines set ACC_CU_NUM =" + accourt.ToString() + "");

            // Non-short-circuit & on bools; all four results were computed above anyway, and the
            // answer is true only when all four are true, so r1 true, r2 true, r3 false, r4 true
            // gives false.
            return r1 & r2 & r3 & r4;
        }

        /// <summary>
        /// Zeroes quantity, amount and cost columns on rows whose IS_PRIM is 0 and NUM equals
        /// accourt, across stock, sales, purchasing and processing line tables. Rows with any other
        /// IS_PRIM or NUM are left alone.
        /// </summary>
        public static bool Setting_Accourt_Quntity_Update(int accourt)
        {

            // Multiplying by 0 sets a numeric column to 0 while a NULL stays NULL under SQL
            // arithmetic. For stocks only QTY2 is set to 0; for accourt 4 the filter reads where
            // IS_PRIM=0 AND NUM =4.
            string q1 = "update stocks set QTY2=0 where IS_PRIM=0 AND NUM =" + accourt.ToString() +
                        "; update sales_trans set QTY=QTY*0,QTY2=QTY2*0,TOTAL=TOTAL*0,INVOICE_DISCOUNT=INVOICE_DISCOUNT*0,EXTRA_DISCOUNT=EXTRA_DISCOUNT*0,DISCOUNT_RATIO=DISCOUNT_RATIO*0,DISCOUNT=DISCOUNT*0,GROSSAMOUNT=GROSSAMOUNT*0,COST_PRICE=COST_PRICE*0,NET_COST=NET_COST*0 where IS_PRIM=0 AND NUM =" + accourt.ToString() +
                        "; update particular_sales_trans set ORD_QTY=ORD_QTY*0,ORD_QTY2=ORD_QTY2*0,QTY=QTY*0,QTY2=QTY2*0,TOTAL=TOTAL*0,INVOICE_DISCOUNT=INVOICE_DISCOUNT*0,EXTRA_DISCOUNT=EXTRA_DISCOUNT*0,DISCOUNT_RATIO=DISCOUNT_RATIO*0,DISCOUNT=DISCOUNT*0,GROSSAMOUNT=GROSSAMOUNT*0,COST_PRICE=COST_PRICE*0,NET_COST=NET_COST*0 where IS_PRIM=0 AND NUM =" + accourt.ToString() + "";
            // Purchasing lines and particular purchasing lines get the same column set as their
            // sales counterparts, including ORD_QTY and ORD_QTY2 for the particular table.
            string q2 = "update purchasing_trans set QTY=QTY*0,QTY2=QTY2*0,TOTAL=TOTAL*0,INVOICE_DISCOUNT=INVOICE_DISCOUNT*0,EXTRA_DISCOUNT=EXTRA_DISCOUNT*0,DISCOUNT_RATIO=DISCOUNT_RATIO*0,DISCOUNT=DISCOUNT*0,GROSSAMOUNT=GROSSAMOUNT*0,COST_PRICE=COST_PRICE*0,NET_COST=NET_COST*0 where IS_PRIM=0 AND NUM =" + accourt.ToString() +
                        "; update particular_purchasing_trans set ORD_QTY=ORD_QTY*0,ORD_QTY2=ORD_QTY2*0,QTY=QTY*0,QTY2=QTY2*0,TOTAL=TOTAL*0,INVOICE_DISCOUNT=INVOICE_DISCOUNT*0,EXTRA_DISCOUNT=EXTRA_DISCOUNT*0,DISCOUNT_RATIO=DISCOUNT_RATIO*0,DISCOUNT=DISCOUNT*0,GROSSAMOUNT=GROSSAMOUNT*0,COST_PRICE=COST_PRICE*0,NET_COST=NET_COST*0 where IS_PRIM=0 AND NUM =" + accourt.ToString() + "";
            // processing_lines has no QTY2 in this list, so only QTY and the money and cost
            // columns are zeroed.
            string q3 = "update processing_lines set QTY=QTY*0,INVOICE_DISCOUNT=INVOICE_DISCOUNT*0,EXTRA_DISCOUNT=EXTRA_DISCOUNT*0,DISCOUNT_RATIO=DISCOUNT_RATIO*0,DISCOUNT=DISCOUNT*0,GROSSAMOUNT=GROSSAMOUNT*0,COST_PRICE=COST_PRICE*0,NET_COST=NET_COST*0 where IS_PRIM=0 AND NUM =" + accourt.ToString() + "";
            // Same columns as processing_lines, applied to the particular processing lines.
            string q4 = "update particular_processing_lines set QTY=QTY*0,INVOICE_DISCOUNT=INVOICE_DISCOUNT*0,EXTRA_DISCOUNT=EXTRA_DISCOUNT*0,DISCOUNT_RATIO=DISCOUNT_RATIO*0,DISCOUNT=DISCOUNT*0,GROSSAMOUNT=GROSSAMOUNT*0,COST_PRICE=COST_PRICE*0,NET_COST=NET_COST*0 where IS_PRIM=0 AND NUM =" + accourt.ToString() + "";

            // The four batches are passed together in a single call, and DAL_GENERAL.Four_op runs
            // them in one transaction.
            return DAL_GENERAL.Four_op(q1, q2, q3, q4);
        }

        /// <summary>
        /// Writes accourt into EMP_NUM on every delegate_employee row and into ACC_CU_NUM on every
        /// account_rec_pay_lines row; neither statement has a WHERE clause.
        /// </summary>
        public static bool Setting_Accourt_Equal_Update(int accourt)
        {
            // The two updates are separate calls, so the first stays applied even if the second
            // reports false.
            bool r1 = DAL_GENERAL.one_op("update delegate_employee set EMP_NUM =" + accourt.ToString() + "");
            bool r2 = DAL_GENERAL.one_op("update  account_rec_pay_lines set ACC_CU_NUM =" + accourt.ToString() + "");
            
            // True only when both updates report true; & evaluates both operands.
            return r1 & r2;
        }

        /// <summary>
        /// Loads the first row of the settings table into a new SETTING_GENERAL and stores it in
        /// DAL_GENERAL.current_settings, which Setting_Update later reads.
        /// </summary>
        public static void Setting_General_Get()
        {
            // Rows[0] needs at least one row; an empty settings table makes this line throw. Only
            // the first row is used.
            DataRow dr = DAL_GENERAL.select("SELECT * FROM `settings`").Rows[0];

            // A fresh object is built, so only the fields assigned below come from the row;
            // anything else set earlier on current_settings is lost once the assignment at the end
            // runs.
            SETTING_GENERAL set = new SETTING_GENERAL();

            set.COM_ID = Convert.ToInt32(dr["COM_ID"].ToString());
            set.COM_NAME_EN = dr["COM_NAME_EN"].ToString();
            set.COM_PHONE = dr["COM_PHONE"].ToString();
            set.com_address = dr["COM_ADDRESS"].ToString();
            set.COM_LOGO = Convert.ToInt32(dr["COM_LOGO"].ToString());
            set.CURRENCY_ID = Convert.ToInt32(dr["CURRENCY_ID"].ToString());
            set.ACTIVE_MONTHS = Convert.ToInt32(dr["ACTIVE_MONTHS"].ToString());
            // The value is turned into text and parsed back with Convert.ToDateTime, both under
            // the current culture; a NULL becomes an empty string and throws a FormatException.
            set.DATE_BACKUP = Convert.ToDateTime(dr["DATE_BACKUP"].ToString());
            // The logo is the one nullable column handled here: a NULL gives a null array, and any
            // other value must be a byte[] for the cast to succeed.
            if (dr["LOGO_IMAGE_ARR"] != System.DBNull.Value)
            {
                set.LOGO_IMAGE_ARR = (byte[])(dr["LOGO_IMAGE_ARR"]);
            }
            else
            {
                set.LOGO_IMAGE_ARR = null;
            }
            set.STOCK_SOURCE = Convert.ToInt32(dr["STOCK_SOURCE"].ToString());
            set.AUTHENTICODE = Convert.ToInt32(dr["AUTHENTICODE"].ToString());
            set.ITEM_NAME = Convert.ToInt32(dr["ITEM_NAME"].ToString());
            set.MAINTAIN_AMOUNT_REPORTS = Convert.ToInt32(dr["MAINTAIN_AMOUNT_REPORTS"].ToString());
            set.MAINTAIN_UNIT_REPORTS = Convert.ToInt32(dr["MAINTAIN_UNIT_REPORTS"].ToString());
            set.RECEIVER_DATE_REPORTS = Convert.ToInt32(dr["RECEIVER_DATE_REPORTS"].ToString());
            set.PAYMENT_DATE_REPORTS = Convert.ToInt32(dr["PAYMENT_DATE_REPORTS"].ToString());
            set.EXPORTS_INCLUDE_FORMS = Convert.ToInt32(dr["EXPORTS_INCLUDE_FORMS"].ToString());
            set.EXPORTS_LOCATION_ID = Convert.ToInt32(dr["EXPORTS_LOCATION_ID"].ToString());
            set.BACKUP_WAY = Convert.ToInt32(dr["BACKUP_WAY"].ToString());
            // Assigned last, so if any conversion above throws, current_settings keeps its
            // previous object rather than a half-filled one.
            DAL_GENERAL.current_settings = set;
        }

        /// <summary>
        /// Saves the restaurant settings held in DAL_GENERAL.setting_resturant through the
        /// Settings_Resturant_Update procedure, without a transaction. Any exception, including a
        /// failed Open, ends as false.
        /// </summary>
        public static bool Setting_Resturant_Update()
        {
            string qry = "Settings_Resturant_Update";
            bool r = false;
            MySqlConnection mysql_conn = new MySqlConnection();
            mysql_conn.ConnectionString = DAL_GENERAL.str_connection_string;

            MySqlCommand mysql_cmd = new MySqlCommand(qry, mysql_conn);
            mysql_cmd.CommandType = CommandType.StoredProcedure;

            try
            {
                // All values come from the static DAL_GENERAL.setting_resturant object, which must
                // be filled before this call.
                MySqlParameter parameterIsMjsUpdateOperation = mysql_cmd.Parameters.AddWithValue("@_IS_MJS_UPDATE_OPERATION", DAL_GENERAL.setting_resturant.IS_MJS_UPDATE_OPERATION);
                MySqlParameter parameterEmpID2 = mysql_cmd.Parameters.AddWithValue("@_EMP_ID", DAL_GENERAL.setting_resturant.EMP_ID);
                MySqlParameter parameterPricetypeID = mysql_cmd.Parameters.AddWithValue("@_PRICETYPE_ID", DAL_GENERAL.setting_resturant.PRICETYPE_ID);
                MySqlParameter parameterTableID = mysql_cmd.Parameters.AddWithValue("@_TABLE_ID", DAL_GENERAL.setting_resturant.TABLE_ID);
                MySqlParameter parameterDelegateID = mysql_cmd.Parameters.AddWithValue("@_DELEGATE_ID", DAL_GENERAL.setting_resturant.DELEGATE_ID);
                mysql_cmd.Parameters.AddWithValue("@_COK_EMP_ID", DAL_GENERAL.setting_resturant.COK_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_PNT_EMP_ID", DAL_GENERAL.setting_resturant.PNT_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_HEA_EMP_ID", DAL_GENERAL.setting_resturant.HEA_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_POS_EMP_ID", DAL_GENERAL.setting_resturant.POS_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_IS_RSV", DAL_GENERAL.setting_resturant.IS_RSV);
                mysql_cmd.Parameters.AddWithValue("@_IS_BILL_PRINT", DAL_GENERAL.setting_resturant.IS_BILL_PRINT);
                mysql_cmd.Parameters.AddWithValue("@_IS_KITCHEN_PRINT", DAL_GENERAL.setting_resturant.IS_KITCHEN_PRINT);
                mysql_cmd.Parameters.AddWithValue("@_IS_MIX_BILL", DAL_GENERAL.setting_resturant.IS_MIX_BILL);
                mysql_cmd.Parameters.AddWithValue("@_IS_UPDATE_PRINT", DAL_GENERAL.setting_resturant.IS_UPDATE_PRINT);

                // The account, cost center and credit settings follow the employee and print
                // flags; each name must match a parameter of the procedure.
                mysql_cmd.Parameters.AddWithValue("@_CASH_ACC", DAL_GENERAL.setting_resturant.CASH_ACC);
                mysql_cmd.Parameters.AddWithValue("@_TABLE_ACC", DAL_GENERAL.setting_resturant.TABLE_ACC);
                mysql_cmd.Parameters.AddWithValue("@_BOX_ACC", DAL_GENERAL.setting_resturant.BOX_ACC);
                mysql_cmd.Parameters.AddWithValue("@_DISCOUNT_ACC", DAL_GENERAL.setting_resturant.DISCOUNT_ACC);
                mysql_cmd.Parameters.AddWithValue("@_DQ_COST_CENTER_ID", DAL_GENERAL.setting_resturant.DQ_COST_CENTER_ID);
                mysql_cmd.Parameters.AddWithValue("@_IS_CASH", DAL_GENERAL.setting_resturant.IS_CASH);
                mysql_cmd.Parameters.AddWithValue("@_IS_CREDIT", DAL_GENERAL.setting_resturant.IS_CREDIT);
                mysql_cmd.Parameters.AddWithValue("@_CREDIT_ACC", DAL_GENERAL.setting_resturant.CREDIT_ACC);
                mysql_cmd.Parameters.AddWithValue("@_CREDIT_PNT_EMP_ID", DAL_GENERAL.setting_resturant.CREDIT_PNT_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_CREDIT_HEA_EMP_ID", DAL_GENERAL.setting_resturant.CREDIT_HEA_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_CREDIT_POS_EMP_ID", DAL_GENERAL.setting_resturant.CREDIT_POS_EMP_ID);
                mysql_cmd.Parameters.AddWithValue("@_IS_CAPTAIN_ORDER", DAL_GENERAL.setting_resturant.IS_CAPTAIN_ORDER);
                mysql_cmd.Parameters.AddWithValue("@_USED_MACHINE", DAL_GENERAL.setting_resturant.USED_MACHINE);


                MySqlParameter parameterSpatialPrice = mysql_cmd.Parameters.AddWithValue("@_SPECIAL_PRICE", DAL_GENERAL.setting_resturant.SPECIAL_PRICE);
                MySqlParameter parameterDateId = mysql_cmd.Parameters.AddWithValue("@_DATE_ID", DAL_GENERAL.setting_resturant.DATE_ID);

                // Open sits inside the try, after the parameters are added, so a connection
                // failure is caught and reported as false.
                mysql_conn.Open();
                int n = mysql_cmd.ExecuteNonQuery();
                r = true;
            }
            catch (Exception ex)
            {
                // Every exception type is caught here, so the method never throws; false is the
                // only failure signal.
                r = false;
            }
            finally
            {
                mysql_conn.Close();
            }
            return r;
        }

        /// <summary>
        /// Replaces all rsv_setting rows with the rows of dt_permission inside one transaction:
        /// first delete everything, then insert one row per DataRow, then commit. An empty table
        /// commits with rsv_setting left empty and returns true.
        /// </summary>
        public static bool Setting_Resturant_Update(DataTable dt_permission)
        {
            bool r = false;

            MySqlConnection mysql_conn = new MySqlConnection();
            mysql_conn.ConnectionString = DAL_GENERAL.str_connection_string;
            mysql_conn.Open();

            MySqlTransaction mysql_trans = mysql_conn.BeginTransaction();


            try
            {
                //Delete Old Permission
                string qry_delete = "DELETE FROM  rsv_setting  ";
                // The delete runs inside the transaction, so the old rows come back on rollback if
                // a later insert fails with a MySqlException.
                MySqlCommand mysql_cmd_delete = new MySqlCommand(qry_delete, mysql_conn, mysql_trans);
                mysql_cmd_delete.CommandType = CommandType.Text;
                mysql_cmd_delete.ExecuteNonQuery();

                // create prameter to send to stored procedure
                foreach (DataRow drow in dt_permission.Rows)
                {
                    // Built once per DataRow with named parameters, so values go as parameters
                    // rather than being pasted into the text.
                    string qry = "INSERT INTO rsv_setting(USER_ID, RSV_ACC, RSV_NUM, RSV_PRIM, RSV_ADD) VALUES ( @_USER_ID ,@_RSV_ACC ,@_RSV_NUM ,@_RSV_PRIM ,@_RSV_ADD) ";

                    MySqlCommand mysql_cmd = new MySqlCommand(qry, mysql_conn, mysql_trans);

                    mysql_cmd.CommandType = CommandType.Text;

                    // dt_permission must have USER_ID, RSV_ACC, RSV_NUM, RSV_PRIM and COP_UPDATE
                    // columns; the DataRow indexer throws for a missing name.
                    MySqlParameter paramUserId = mysql_cmd.Parameters.AddWithValue("@_USER_ID", drow["USER_ID"]);
                    MySqlParameter paramAcc = mysql_cmd.Parameters.AddWithValue("@_RSV_ACC", drow["RSV_ACC"]);
                    MySqlParameter paramNum = mysql_cmd.Parameters.AddWithValue("@_RSV_NUM", drow["RSV_NUM"]);
                    MySqlParameter paramPrim = mysql_cmd.Parameters.AddWithValue("@_RSV_PRIM", drow["RSV_PRIM"]);
                    // The RSV_ADD column is filled from the COP_UPDATE column of the source row,
                    // not from a column named RSV_ADD.
                    MySqlParameter paramAdd = mysql_cmd.Parameters.AddWithValue("@_RSV_ADD", drow["COP_UPDATE"]);

                    mysql_cmd.ExecuteNonQuery();
                }
                // Commit runs only after every insert succeeded, so rsv_setting never keeps a
                // partial set of new rows from a MySqlException path.
                mysql_trans.Commit();
                r = true;

            }
            catch (MySqlException)
            {
                // After rollback, r stays false.
                mysql_trans.Rollback();
                mysql_conn.Close();
            }
            finally
            {
                mysql_conn.Close();
            }
            // True only when the delete and all inserts were committed.
            return r;
        }

    }
}
