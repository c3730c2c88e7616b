/*
 * Provides the shared pieces that report builders assemble DataSets from. These are the names of
 * columns, tables and relations, the printed texts, and the quoted account-type and sub-type codes
 * that get concatenated into SQL conditions. A builder typically creates a DataSet and tables,
 * adds and fills columns through the helpers here, names the tables Master, Details or Summary,
 * and then joins them with relations whose constraints are off. The valuation methods write
 * txt_total_value into the materials table they are given and return the sum. select_values binds
 * positional parameters and runs the query on MySQL or SQL Server, depending on the class's
 * connection_type. The four static selections are process-wide state that every caller shares.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MySql.Data.MySqlClient;

namespace DAL
{
    /// <summary>
    /// What the report builders shape their DataSets with: the column, table and relation names
    /// the layouts bind to, the texts they print, and small DataTable helpers. Account types of a
    /// voucher's lines are kept as text: '0' a normal account, '1' the customer or supplier the
    /// voucher is for, '2' an account held at cost.
    /// </summary>
    public partial class DAL_GENERAL
    {
        /// <summary>
        /// The value includes its single quotes so it can be appended straight into a SQL condition
        /// as a text literal.
        /// </summary>
        public const string Account_UNDER_THE_CONTROL_AT_COST = "'2'";
        public const string Ag_Sum = "SUM";
        /// <summary>
        /// The separator for splitting or joining lists of ids held in one string.
        /// </summary>
        public const string Arr_Split_Char = ",";
        public const string Br = "(";
        public const string COL_OP_void = "OP_void";
        public const string COL_ORDER_OUTPUT_VOID_Forward = "ORDER_OUTPUT_VOID_Forward";
        public const string COL_REP_NAME = "rep_name";
        public const string Col_AVG_COST = "AVG_COST";
        public const string Col_AVG_PRICE = "AVG_PRICE";
        public const string Col_AVG_TOTAL = "AVG_TOTAL";
        public const string Col_Acc_level = "Acc_level";
        public const string Col_Account = "Account";
        public const string Col_Account_Address = "Account_Address";
        public const string Col_Account_Balance = "Account_Balance";
        public const string Col_Account_Id = "Account_Id";
        public const string Col_Account_Maturity = "Account_Maturity";
        public const string Col_Account_Mobile = "Account_Mobile";
        public const string Col_Account_Title = "Account_Title";
        public const string Col_Account_Type = "Account_Type";
        public const string Col_Account_VAT = "Account_VAT";
        public const string Col_Account_title = "Account_title";
        public const string Col_Address_Title = "Address_Title";
        public const string Col_BAR_CODE = "BAR_CODE";
        public const string Col_Balance_Title = "Balance_Title";
        public const string Col_Bill_DET_Service_Far_Qnt = "Bill_DET_Service_Far_Qnt";
        public const string Col_Bill_DET_Service_Far_Value = "Bill_DET_Service_Far_Value";
        public const string Col_Billed_BILL_From_ID = "Billed_BILL_From_ID";
        public const string Col_Billed_From_Money_Id = "Billed_From_Money_Id";
        public const string Col_Billed_Money_Account_Id = "Billed_Money_Account_Id";
        public const string Col_Billed_Money_Cost_Center_Id = "Billed_Money_Cost_Center_Id";
        public const string Col_Billed_Money_Service_ID = "Billed_Money_Service_ID";
        public const string Col_Billed_To_Money_Id = "Billed_To_Money_Id";
        public const string Col_CER_REASON = "CER_REASON";
        public const string Col_COST = "COST";
        public const string Col_CURRENT_CENTER_COST_ID = "CURRENT_CENTER_COST_ID";
        public const string Col_Cost_Center_ID = "Cost_Center_ID";
        public const string Col_Current = "Current";
        public const string Col_Current_Title = "Current_Title";
        public const string Col_DEBIT_OPERATION_Account_All = "DEBIT_OPERATION_Account_All";
        public const string Col_DEBIT_OPERATION_Account_All_To = "DEBIT_OPERATION_Account_All_To";
        public const string Col_DEBIT_OPERATION_Account_Date = "DEBIT_OPERATION_Account_Date";
        public const string Col_DEBIT_OPERATION_Account_Name_All = "DEBIT_OPERATION_Account_Name_All";
        public const string Col_DEBIT_OPERATION_Account_Text = "DEBIT_OPERATION_Account_Text";
        public const string Col_DEBIT_OPERATION_Account_Type = "DEBIT_OPERATION_Account_Type";
        public const string Col_DEBIT_OPERATION_Account_test_value = "DEBIT_OPERATION_Account_test_value";
        public const string Col_DEBIT_OPERATION_Account_value = "DEBIT_OPERATION_Account_value";
        public const string Col_DEBIT_OPERATION_DebitID = "DEBIT_OPERATION_DebitID";
        public const string Col_DEBIT_OPERATION_EX_MONEY_Fensial = "DEBIT_OPERATION_EX_MONEY_Fensial";
        public const string Col_DEBIT_OPERATION_Value = "DEBIT_OPERATION_Value";
        public const string Col_Date = "Date";
        public const string Col_Date_From = "FROM_DATE";
        public const string Col_Date_To = "TO_DATE";
        public const string Col_Deb_EX_MONEY = "Deb_EX_MONEY";
        public const string Col_EnterdBy = "EnterdBy";
        /// <summary>
        /// Like Col_Like and Greater_Than, this carries its own surrounding spaces, so a condition
        /// is built by plain concatenation, e.g. column + Col_Equal + value.
        /// </summary>
        public const string Col_Equal = " = ";
        public const string Col_FID = "FID";
        public const string Col_Generate_Text_Product = "Generate_Text_Product";
        /// <summary>
        /// This differs from Col_Id below, which is the column name "Id".
        /// </summary>
        public const string Col_ID = "ID_PK";
        public const string Col_INVENTORY = "INVENTORY";
        public const string Col_Id = "Id";
        public const string Col_Level_Title = "Level_Title";
        public const string Col_Like = " LIKE ";
        public const string Col_MAT_AVG_QNT = "MAT_AVG_QNT";
        public const string Col_MAX = "MAX";
        public const string Col_MIN = "MIN";
        public const string Col_Material_GRP_Title = "Material_GRP_Title";
        public const string Col_Maturity_Title = "Maturity_Title";
        public const string Col_Mobile_Title = "Mobile_Title";
        public const string Col_NAME = "NAME";
        public const string Col_NOT_APPROVED = "NOT_APPROVED";
        public const string Col_NOT_APPROVED_Title = "NOT_APPROVED_Title";
        public const string Col_NOT_INVENTORY = "NOT_INVENTORY";
        public const string Col_NOT_INVENTORY_Title = "NOT_INVENTORY_Title";
        public const string Col_Name_Field = "Name_Field";
        public const string Col_Num1 = "Num1";
        public const string Col_Num2 = "Num2";
        public const string Col_Number = "Number";
        public const string Col_Phone_Title = "Phone_Title";
        public const string Col_QNT = "QNT";
        public const string Col_REF = "REF";
        public const string Col_REMAIN_TOTAL = "REMAIN_TOTAL";
        public const string Col_REQUEST = "REQUEST";
        public const string Col_REQ_QNT = "REQ_QNT";
        public const string Col_Ratio_Title = "Ratio_Title";
        public const string Col_Remainder_Title = "Remainder_Title";
        public const string Col_Ser = "Ser";
        public const string Col_TOTAL_ = "TOTAL_";
        public const string Col_TOTAL_AMOUNT = "TOTAL_AMOUNT";
        public const string Col_TOTAL_VAT = "TOTAL_VAT";
        public const string Col_TOTAL_WITHOUT_VAT = "TOTAL_WITHOUT_VAT";
        public const string Col_Table_Name = "Table_Name";
        public const string Col_Table_Number = "Table_Number";
        public const string Col_Teacher_Name = "Teacher_Name";
        public const string Col_Text = "Text";
        public const string Col_Title = "Title";
        public const string Col_Title_ID = "Title_ID";
        public const string Col_Total_Bill_Service_For_Qnt = "Total_Bill_Service_For_Qnt";
        public const string Col_Total_Bill_Service_For_Value = "Total_Bill_Service_For_Value";
        public const string Col_Total_Title = "Total_Title";
        public const string Col_Total_value_in_World = "Total_value_in_World";
        public const string Col_Type_Title = "Type_Title";
        public const string Col_VAT_Title = "VAT_Title";
        public const string Col_VAT_Total = "VAT_Total";
        public const string Col_VAT_number_Title = "VAT_number_Title";
        public const string Col_Value = "Value";
        public const string Col_WORD = "WORD";
        /// <summary>
        /// The printed texts are kept in Arabic exactly as the layouts show them.
        /// </summary>
        public const string Discount_STRING = "الحسم";
        public const string Golden_String = "ليرة ذهبية";
        public const string Greater_Than = " > ";
        public const int LIST_NAME_LIST_NAME_FACTORY_CODE = 1;
        /// <summary>
        /// Like UNDER_THE_CONTROL_CUST_SUPP and Account_UNDER_THE_CONTROL_AT_COST, this is quoted
        /// because the account type is stored as text.
        /// </summary>
        public const string NORMAL_ACC = "'0'";
        public const int ONE = 1;
        public const string REPORT_Detail_to_Master_REL = "Detail_to_Master";
        public const string REPORT_MAster_to_ADD_ACC_REL = "Master_to_ADD_ACC";
        public const string REPORT_Master_to_SUM_Master_REL = "Master_to_SUM";
        public const string Report_Details_TableName = "Details";
        public const string Report_MAster_TableName = "Master";
        public const string Report_SUM_TableName = "Summary";
        public const int START_RECORD = 0;
        public const int STATUS_POSTED = 1;
        public const string UNDER_THE_CONTROL_CUST_SUPP = "'1'";
        public const int ZERO = 0;
        public const string bill_VAT_RATIO_STRING = "ضريبة القيمة المضافة";
        public const string bill_type_customer = "زبون نقدي";
        public const string col_ACC_REPORTS_Account_id = "ACC_ID";
        public const string col_Acc_FROM_CNTR = "Acc_FROM_CNTR";
        public const string col_Acc_FROM_ID = "Acc_FROM_ID";
        public const string col_Acc_FROM_Name = "Acc_FROM_Name";
        public const string col_Acc_To_CNTR = "Acc_To_CNTR";
        public const string col_Acc_To_ID = "Acc_To_ID";
        public const string col_Acc_To_Name = "Acc_To_Name";
        public const string col_Account_Tel = "Account_Tel";
        public const string col_BIL_DET_Material_Discount_Rat = "DIS_PRICE_UNIT";
        public const string col_BIL_DET_Material_Discount_Value = "DIS_PRICE";
        public const string col_BIL_DET_Material_Name = "BIL_DET_Material_Name";
        public const string col_BIL_DET_Material_Price = "BIL_DET_Material_Price";
        public const string col_BIL_DET_Material_Quantity = "BIL_DET_Material_Quantity";
        public const string col_BIL_DET_Material_Total = "MAT_TOTAL";
        public const string col_BIL_DET_Price = "MAT_PRICE_SOLD";
        public const string col_BIL_DET_Qnt = "Mat_quantity";
        public const string col_BIL_DET_Unit_Name = "MAT_UNIT_NAME";
        public const string col_BillDet_Acc_From_id = "BillDet_Acc_From_id";
        public const string col_BillDet_Acc_To_id = "BillDet_Acc_To_id";
        public const string col_Bill_DET_Service_Far_Rat = "Bill_DET_Service_Far_Rat";
        public const string col_Bill_DET_Service_Far_Value = "Bill_DET_Service_Far_Value";
        public const string col_Code = "student_LIST_Group_Code";
        public const string col_DEBIT_OPERATION_EX_MONEY = "DEBIT_OPERATION_EX_MONEY";
        public const string col_DEBIT_OPERATION_EX_MONEY_Fensial = "DEBIT_OPERATION_EX_MONEY_Fensial";
        public const string col_DEB_OPERATIN_Date = "DEB_OPERATIN_Date";
        public const string col_DEB_OPERATIN_Debit_ID = "DEB_OPERATIN_Debit_ID";
        public const string col_DEB_OPERATIN_Number = "DEB_OPERATIN_Number";
        public const string col_DEB_OPERATIN_Text = "DEB_OPERATIN_Text";
        public const string col_DEB_OPERATIN_Value = "DEB_OPERATIN_Value";
        public const string col_DEB_REPORT_DATE = "DEB_REPORT_DATE";
        public const string col_DEB_REPORT_ID = "DEB_REPORT_ID";
        public const string col_DEB_REPORT_MOH = "DEB_REPORT_MOH";
        public const string col_DEB_REPORT_NUMBER = "DEB_REPORT_NUMBER";
        public const string col_DEB_REPORT_Student_Name = "DEB_REPORT_Student_Name";
        public const string col_DEB_REPORT_TEXT = "DEB_REPORT_TEXT";
        public const string col_DEB_REPORT_VALUE = "DEB_REPORT_VALUE";
        public const string col_DEB_TEACH_REPORT_Final_Month = "DEB_TEACH_REPORT_Final_Month";
        public const string col_Divition_Number_Back = "Divition_Number_Back";
        public const string col_Divition_Number_FORWARD = "Divition_Number_FORWARD";
        public const string col_LAST_TOTAL = "LAST_TOTAL";
        public const string col_MAN_PAT_BIL_DET_pat_Cost = "MAN_PAT_BIL_DET_pat_Cost";
        public const string col_MAN_PAT_BIL_DET_pat_Cost_serv = "MAN_PAT_BIL_DET_pat_Cost_serv";
        public const string col_MAN_PAT_BIL_DET_pat_Qnt = "MAN_PAT_BIL_DET_pat_Qnt";
        public const string col_MAN_PAT_BIL_DET_pat_Qnt_serv = "MAN_PAT_BIL_DET_pat_Qnt_serv";
        public const string col_Material_BOND_COST = "Material_BOND_COST";
        public const string col_Material_COST = "Material_COST";
        public const string col_Material_Max = "Material_Max";
        public const string col_Material_Min = "Material_Min";
        public const string col_Material_Name = "Material_Name";
        public const string col_Material_Price = "Material_Price";
        public const string col_Material_Quantity = "Material_Quantity";
        public const string col_Material_REMAIN = "Material_REMAIN";
        public const string col_Material_Reference = "Material_Reference";
        public const string col_Material_Unit_Name = "Material_Unit_Name";
        public const string col_Name = "MAT_NAME";
        public const string col_REST_TABLES_Name = "tbl_name";
        public const string col_STUDENT_Name = "STUDENT_Name";
        public const string col_Sub_FORWARD = "Sub_FORWARD";
        public const string col_Sub_Number_Back = "Sub_Number_Back";
        public const string col_TO_SHOW_PRICE = "TO_SHOW_PRICE";
        public const string col_TO_SHOW_QUANTITY = "TO_SHOW_QUANTITY";
        public const string col_TRS_DATE = "TRS_DATE";
        public const string col_TRS_DETAILS_DES_ID = "TRS_DETAILS_DES_ID";
        public const string col_TRS_DETAILS_Price = "TRS_DETAILS_Price";
        public const string col_TRS_DETAILS_Qnt = "TRS_DETAILS_Qnt";
        public const string col_TRS_DETAILS_REMAIN = "TRS_DETAILS_REMAIN";
        public const string col_TRS_DETAILS_SRR_ID = "TRS_DETAILS_SRR_ID";
        public const string col_TRS_Id = "TRS_ID";
        public const string col_TRS_TEXT = "TRS_NOTE";
        public const string col_TRS_TITLE = "TRS_NUMBER";
        public const string col_TRS_TOTAL = "TRS_TOTAL";
        public const string col_Unit_Name = "Unit_Name";
        public const string col_account_Name_Arabic = "ACC_NAME";
        public const string col_bill_Discount_AVG = "bill_Discount_AVG";
        public const string col_cern_Reason = "cern_Reason";
        public const string col_debitOPeration_cost_Acc_From_ID_col = "debitOPeration_cost_Acc_From_ID_col";
        public const string col_debitOPeration_cost_Acc_To_ID_col = "debitOPeration_cost_Acc_To_ID_col";
        public const string col_debit_Name = "acc_name";
        /// <summary>
        /// This is combined with one of the deb_Sub_Type values below. For example, col_fount_cond
        /// + deb_Sub_Type_RECEIPT gives "Sub_Type = 1".
        /// </summary>
        public const string col_fount_cond = "Sub_Type = ";
        public const string col_name_in_arabic = "name_in_arabic";
        public const string col_name_in_english = "name_in_english";
        public const string col_principle_cost = "principle_cost";
        public const string col_student_LIST_Group_Code = "student_LIST_Group_Code";
        public const string col_trs_Current_name = "trs_Current_name";
        public const int deb_Sub_Type_Phison = 3;
        public const int deb_Sub_Type_RECEIPT = 1;
        public const int deb_Sub_Type_disc = 2;
        public const string deb_bill_ex_Money_col = "deb_bill_ex_Money_col";
        /// <summary>
        /// The leading space lets this follow another word directly, as does rec_STRING.
        /// </summary>
        public const string pay_STRING = " دفع";
        public const string rec_STRING = " قبض";
        public const string student_group_Code = "0";
        /// <summary>
        /// These are static, so every caller in the process reads and writes the same selections.
        /// They start at 0 and empty until some caller sets them.
        /// </summary>
        public static int user_cost_center_selected_STATIC = 0;
        public static int user_from_cost_center_selected_STATIC = 0;
        public static string user_hidden_STATIC = "";
        public static int user_to_cost_center_selected_STATIC = 0;
        public static DataSet Create_DataSet_Report()
        {
            return new DataSet();
        }
        public static DataTable Create_DataTable_Report()
        {
            return new DataTable();
        }
        public static DataRow CreateDataRow(DataTable dt)
        {
            // The new row has the table's columns but is detached. It joins the table only through
            // ADD_DATAROW or Rows.Add.
            return dt.NewRow();
        }
        public static DataTable Row_COLLECTIN(DataTable dt)
        {
            return dt;
        }
        public static DataTable ROW_COLLECTION(DataTable dt)
        {
            return dt;
        }
        /// <summary>
        /// A row of another table is copied in.
        /// </summary>
        public static void ADD_DATAROW(DataTable dt, DataRow dr)
        {
            // The same-table branch expects a row made by CreateDataRow that has not been added
            // yet. ImportRow copies values by column name, keeps the row state, and leaves out any
            // column that dt lacks.
            if (dr.Table == dt) dt.Rows.Add(dr); else dt.ImportRow(dr);
        }
        public static void AddDataTable(DataSet ds, DataTable dt)
        {
            // The table must not already belong to another DataSet. Its name must also not clash
            // with a table already in ds, or Tables.Add throws.
            ds.Tables.Add(dt);
        }
        public static void REPORT_ADD_TABEL_NAME(DataTable dt, string name)
        {
            dt.TableName = name;
        }
        public static DataColumn DataTable_ADD_COLUMN(DataTable dt, string name, Type type)
        {
            // Calling this again is harmless: an existing column is returned as it is, even if its
            // type differs from the one asked for.
            return dt.Columns.Contains(name) ? dt.Columns[name] : dt.Columns.Add(name, type);
        }
        /// <summary>
        /// The row's column of that name; a missing one is added as a whole number, the type the
        /// relations join on.
        /// </summary>
        public static DataColumn GET_COLUMN(DataRow dr, string name)
        {
            // The column is added to the whole table, so every row of it gains the column, holding
            // DBNull until it is set.
            return DataTable_ADD_COLUMN(dr.Table, name, typeof(int));
        }
        public static DataColumn GET_COLUMN(DataRow dr, DataColumn col)
        {
            // The lookup is by name, so a column of some other table maps to the column of the
            // same name in this row's table.
            return GET_COLUMN(dr, col.ColumnName);
        }
        public static DataColumn GET_COLUMN(DataTable dt, string name)
        {
            // Unlike the DataRow overloads, this adds nothing. The collection's name indexer
            // returns null for a missing column.
            return dt.Columns[name];
        }
        /// <summary>
        /// Copies column source into column target, which is added when missing.
        /// </summary>
        public static void REPORT_ADD_COLUMN(DataTable dt, string source, string target)
        {
            // For example, ("MAT_NAME", "Material_Name") adds Material_Name with MAT_NAME's type
            // and copies each row's value across. With no source, the target is added as an empty
            // text column.
            bool has_source = dt.Columns.Contains(source);
            DataColumn col = DataTable_ADD_COLUMN(dt, target, has_source ? dt.Columns[source].DataType : typeof(string));
            // The comparison is case-insensitive because DataTable column lookups ignore case, so
            // a column would otherwise be copied onto itself.
            if (!has_source || string.Equals(source, target, StringComparison.OrdinalIgnoreCase)) return;
            foreach (DataRow dr in dt.Rows) dr[col] = dr[source];
        }
        public static void SET_COLUMN_VALUE(DataTable dt, string source, string target)
        {
            REPORT_ADD_COLUMN(dt, source, target);
        }
        public static void DataRow_SET_DR_VALUE(DataRow dr, string col, object value)
        {
            // A C# null is stored as DBNull.Value, so the cell reads as empty to IS_NULL,
            // Dr_Get_Value and GET_TOTAL_BILL_SOURCE.
            dr[col] = value ?? DBNull.Value;
        }
        public static void DataRow_SET_DR_VALUE(DataRow dr, DataColumn col, object value)
        {
            dr[col] = value ?? DBNull.Value;
        }
        /// <summary>
        /// A value of an object by its property's name, as the report parameters are read.
        /// </summary>
        public static object DataRow_Get_DR_Value(object source, string name)
        {
            // GetProperty finds only a public property with exactly this name. Fields and
            // differently cased names give null.
            System.Reflection.PropertyInfo prop = source.GetType().GetProperty(name);
            return prop == null ? null : prop.GetValue(source, null);
        }
        public static object Dr_Get_Value(DataRow dr, string col)
        {
            // A missing column is treated like an empty cell, so callers need one check instead of
            // two.
            return dr.Table.Columns.Contains(col) ? dr[col] : DBNull.Value;
        }
        public static object IS_NULL(object value, object default_value)
        {
            // Both null and DBNull.Value are replaced, which covers plain objects as well as
            // DataRow cells.
            return value == null || value == DBNull.Value ? default_value : value;
        }
        public static decimal ConvertToDecimal(object value)
        {
            // The value goes through its string form, so cells, strings and numbers all take the
            // same path. Null and DBNull reach it as an empty string.
            return MODEL.GLOBAL_CONSTS.str_to_decimal(Convert.ToString(value));
        }
        public static DateTime ConvertToDate(object value)
        {
            // A DateTime is used as it is. Only other values are converted through their text.
            return value is DateTime ? (DateTime)value : CDATE(Convert.ToString(value));
        }
        public static string Date_Time_To_String(object value)
        {
            // In a custom format the "/" is the current culture's date separator, not necessarily
            // a literal slash.
            return ConvertToDate(value).ToString("yyyy/MM/dd");
        }
        public static decimal DataRow_COLUMNS_SUM(object a, object b)
        {
            // Both sides go through ConvertToDecimal, so cells holding text or numbers can be
            // added together.
            return ConvertToDecimal(a) + ConvertToDecimal(b);
        }
        public static decimal Subtraction_COLUMNS_SUM(decimal a, decimal b)
        {
            return a - b;
        }
        public static decimal Division_COLUMNS_SUM(decimal a, decimal b)
        {
            // A zero divisor gives 0 instead of throwing. For example, 10 / 4 is 2.5 and 10 / 0 is
            // 0.
            return b == 0 ? 0 : a / b;
        }
        public static bool notZero(decimal value)
        {
            return value != 0;
        }
        public static decimal ConvertNumber_Round(decimal value, int digits)
        {
            // Math.Round defaults to rounding half to even, so at 2 digits 2.345 becomes 2.34 and
            // 2.355 becomes 2.36. The digits argument must lie between 0 and 28.
            return Math.Round(value, digits);
        }
        public static string ConvertNumber_ToWord_Total(object value)
        {
            // The value is first converted through ConvertToDecimal, so a cell or a string can be
            // passed.
            return ToWord.ConvertNumberToArabic(ConvertToDecimal(value), "").Word;
        }
        /// <summary>
        /// An amount at its exchange rate in dollars; a negligible amount, or one with no rate,
        /// stays as it is.
        /// </summary>
        public static decimal Set_Value_to_USD(object value, decimal rate, bool negligible)
        {
            decimal amount = ConvertToDecimal(value);
            // For example, 1500 at a rate of 15 gives 100. A rate of 0 returns 1500 unchanged
            // instead of dividing by zero.
            return negligible || rate == 0 ? amount : amount / rate;
        }
        /// <summary>
        /// The rows that carry a value in the column.
        /// </summary>
        public static DataRow[] GET_TOTAL_BILL_SOURCE(DataRow[] rows, string col)
        {
            // A row is dropped when its table lacks the column or its cell is DBNull. The
            // surviving rows keep their order.
            return rows.Where(r => r.Table.Columns.Contains(col) && r[col] != DBNull.Value).ToArray();
        }
        /// <summary>
        /// The rows' total of the column (Ag_Sum, the one aggregate the reports take).
        /// </summary>
        public static decimal aggregate_BILL_TOTAL(DataRow[] rows, string col, string aggregate)
        {
            // Each cell goes through ConvertToDecimal, and an empty array totals 0.
            return rows.Sum(r => ConvertToDecimal(r[col]));
        }
        public static DataTable MoveTAble(DataRow[] rows)
        {
            // CopyToDataTable throws on an empty source, so an empty array instead gives a new
            // table with no columns.
            return rows.Length > 0 ? rows.CopyToDataTable() : new DataTable();
        }
        public static DataTable MoveTAble(DataTable dt)
        {
            // Copy duplicates both schema and rows, so changes to the result leave dt untouched.
            return dt.Copy();
        }
        /// <summary>
        /// The account of the first of the rows, and the name of the first cost center.
        /// </summary>
        public static string REPORT_ACC_Name(DataRow[] rows)
        {
            // The rows' table must hold the acc_name column, or the indexer throws. An empty array
            // gives an empty name.
            return rows.Length > 0 ? To_String(rows[0][col_debit_Name]) : "";
        }
        public static string REPORT_CNTR_Name(DataRow[] rows)
        {
            // Likewise, the rows' table must hold cntr_name.
            return rows.Length > 0 ? To_String(rows[0]["cntr_name"]) : "";
        }
        /// <summary>
        /// Numbers the rows from 1 in column Col_Ser.
        /// </summary>
        public static DataTable DataTable_ADD_REPORT_SER_COLUMN(DataTable dt)
        {
            DataColumn col = DataTable_ADD_COLUMN(dt, Col_Ser, typeof(int));
            // Numbering follows the order of dt.Rows, not of any sorted view. For example, three
            // rows get 1, 2 and 3. Calling again overwrites the earlier numbers.
            for (int i = 0; i < dt.Rows.Count; i++) dt.Rows[i][col] = i + 1;
            return dt;
        }
        public static DataTable GET_REPORT_SERIAL_COLUMN(DataTable dt)
        {
            return DataTable_ADD_REPORT_SER_COLUMN(dt);
        }
        /// <summary>
        /// The columns a layout fills with an amount in the current and in a foreign currency.
        /// </summary>
        public static void DataTable_ADD_REPORT_CURRENT_FOREIGN_COLUMNS(DataTable dt)
        {
            // This adds the text columns "Current" and "Current_Foreign" if they are absent and
            // leaves their cells empty.
            DataTable_ADD_COLUMN(dt, Col_Current, typeof(string));
            DataTable_ADD_COLUMN(dt, Col_Current + "_Foreign", typeof(string));
        }
        /// <summary>
        /// A table the relation joins that is in no DataSet yet joins this one.
        /// </summary>
        public static void DataSet_ADD_RELATION(DataSet ds, string name, DataColumn parent, DataColumn child)
        {
            foreach (DataTable dt in new[] { parent.Table, child.Table })
                if (dt.DataSet == null) ds.Tables.Add(dt);
            // Passing false creates no unique key on the parent column and no foreign key on the
            // child, so duplicate or unmatched values are accepted.
            ds.Relations.Add(name, parent, child, false);
        }
        /// <summary>
        /// The report relations join on values that need not all match.
        /// </summary>
        public static void DataSet_ADD_Relation_COLLECTION(DataSet ds)
        {
            // With checking off, child rows without a parent and repeated keys do not throw while
            // the report is filled.
            ds.EnforceConstraints = false;
        }
        /// <summary>
        /// Values each material at its txt_p_price, when it has one, times its txt_quantity, in
        /// txt_total_value; returns their total.
        /// </summary>
        public static decimal Value_At_Price(DataTable materials)
        {
            decimal value = 0;
            foreach (DataRow dr in materials.Rows)
            {
                // A row without a price keeps whatever txt_total_value it held and adds nothing to
                // the total.
                if (dr["txt_p_price"] == DBNull.Value) continue;
                // For example, a price of 2.5 and a quantity of 4 store 10. A DBNull quantity
                // makes Convert.ToDecimal throw.
                dr["txt_total_value"] = Convert.ToDecimal(dr["txt_p_price"]) * Convert.ToDecimal(dr["txt_quantity"]);
                value = value + Convert.ToDecimal(dr["txt_total_value"]);
            }
            return value;
        }
        /// <summary>
        /// First in, first out: what is left of a material is what came in last, so its quantity
        /// is valued at the incoming lines (txt_mat_id, txt_in, txt_p_price), newest first.
        /// </summary>
        public static decimal Value_First_In_First_Out(DataTable materials, DataTable incoming)
        {
            decimal value = 0;
            foreach (DataRow dr in materials.Rows)
            {
                // left is how much of the material's quantity still has to be priced, and total is
                // its value so far.
                decimal left = Convert.ToDecimal(dr["txt_quantity"]), total = 0;
                foreach (DataRow r in incoming.Select("txt_mat_id=" + dr["id_pk"].ToString()))
                {
                    // Each incoming line covers at most what is left. For example, a quantity of
                    // 10 against lines of 6 at 2 and 8 at 3 takes 6 × 2 = 12, then 4 × 3 = 12, for
                    // a total of 24.
                    decimal qty = Math.Min(left, Convert.ToDecimal(r["txt_in"]));
                    total = total + qty * Convert.ToDecimal(r["txt_p_price"]);
                    left = left - qty;
                    // Once the quantity is covered, the remaining lines are skipped. A quantity of
                    // 0 stops after the first line with a total of 0.
                    if (left <= 0) break;
                }
                // Any quantity beyond all the incoming lines adds nothing, so the value then
                // covers only the units those lines hold.
                dr["txt_total_value"] = total;
                value = value + total;
            }
            return value;
        }
        /// <summary>
        /// One row of the bills' totals: price, discount and tax.
        /// </summary>
        public static DataTable Tax_Totals(DataTable bills)
        {
            DataTable totals = new DataTable("Totals");
            foreach (string col in new string[] { "txt_price", "txt_discount", "txt_tax" })
                totals.Columns.Add(col, typeof(decimal));
            DataRow total = totals.NewRow();
            foreach (DataColumn col in totals.Columns)
                total[col] = bills.Rows.Cast<DataRow>().Sum(r => r[col.ColumnName] == DBNull.Value ? 0 : Convert.ToDecimal(r[col.ColumnName]));
            totals.Rows.Add(total);
            return totals;
        }
        /// <summary>
        /// A select whose values are bound in order as @p0, @p1, ...
        /// </summary>
        public static DataTable select_values(string strQuery, params object[] values)
        {
            string[] names = new string[values.Length];
            // For example, EXAM_REGISTER_Get_Total passes from, to and the type, which become @p0,
            // @p1 and @p2. The SQL may use a name more than once, as it does with @p2.
            for (int i = 0; i < values.Length; i++) names[i] = "@p" + i;
            return select_named(strQuery, names, values);
        }
        /// <summary>
        /// A select on the back end connection_type picks, each value bound under the name beside it.
        /// </summary>
        private static DataTable select_named(string strQuery, string[] names, params object[] values)
        {
            DataTable dt = new DataTable();
            // A connection_type of 1 means MySQL, and any other value means SQL Server. The query
            // text must use parameter syntax that the chosen back end accepts.
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection(str_connection_string))
                {
                    MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                    for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue(names[i], values[i]);
                    // Fill opens the closed connection itself and closes it again afterwards, so
                    // no explicit Open is needed.
                    new MySqlDataAdapter(cmd).Fill(dt);
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection(str_connection_string))
                {
                    SqlCommand cmd = new SqlCommand(strQuery, conn);
                    for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue(names[i], values[i]);
                    new SqlDataAdapter(cmd).Fill(dt);
                }
            }
            return dt;
        }
    }

    /// <summary>
    /// These extend every object within reach of this namespace, so cells and parameters convert
    /// with the same rules as To_Int and ConvertToDecimal.
    /// </summary>
    public static class REPORT_EXTENSIONS
    {
        public static int ToInt(this object value)
        {
            return DAL_GENERAL.To_Int(value);
        }
        public static decimal ToDecimal(this object value)
        {
            return DAL_GENERAL.ConvertToDecimal(value);
        }
    }
}
