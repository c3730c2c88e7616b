/*
 * Builds the report layer over two database backends. Design records and query reports go to the
 * DAL_SQL implementation when DAL_GENERAL.connection_type is 0 and to the DAL_MYSQL one for any
 * other value. The Print_ methods assemble DataSets for printed forms from bills, vouchers,
 * transports, materials and manufacturing orders. Each one loads or receives DataTables, relabels
 * their columns through DAL_GENERAL, adds small header or summary tables, names the tables with
 * the shared master, details and sum names, adds them to a new DataSet and links some of them with
 * relations. Several change the loaded entity's or the caller's tables in place and read shared
 * statics such as the entered user and the selected cost centres, and a few string helpers turn
 * invoice fields into hex and Base64.
 */
using MODEL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using SQL_DAL_REPORT = DAL_SQL.DAL_REPORT;
using MYSQL_DAL_REPORT = DAL_MYSQL.DAL_REPORT;
using DebitMASTER = MODEL.Debit;
namespace DAL
{
    public partial class DAL_REPORT
    {
        /// <summary>
        /// Every member of the class is static and none reads instance state, so constructing an
        /// instance changes nothing for the methods below.
        /// </summary>
        public DAL_REPORT()
        {
        }

        /// <summary>
        /// Stores a new report design through the backend chosen by DAL_GENERAL.connection_type. 0
        /// selects DAL_SQL and every other value falls through to DAL_MYSQL, a split that every
        /// dispatcher in this class repeats. The int returned is whatever the chosen backend gives
        /// back for the insert.
        /// </summary>
        public static int DESGIN_ADD(REPORT_DESGIN DES)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.DESGIN_ADD(DES);

            return MYSQL_DAL_REPORT.DESGIN_ADD(DES);
        }
        /// <summary>
        /// Saves changes to an existing design; the bool result is passed back from the selected
        /// backend unchanged.
        /// </summary>
        public static bool DESGIN_UPDATE(REPORT_DESGIN DES)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.DESGIN_UPDATE(DES);

            return MYSQL_DAL_REPORT.DESGIN_UPDATE(DES);
        }
        /// <summary>
        /// Renames the design with key des_id_pk, routed by connection_type like the other design
        /// calls.
        /// </summary>
        public static bool DESGIN_RENAME(int des_id_pk, string des_name)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.DESGIN_RENAME(des_id_pk, des_name);

            return MYSQL_DAL_REPORT.DESGIN_RENAME(des_id_pk, des_name);
        }

        /// <summary>
        /// Sets design des_id_pk as the default for report_name, passing both values to the backend
        /// picked by connection_type and returning its bool.
        /// </summary>
        public static bool DESGIN_SET_DEFUALT(int des_id_pk, string report_name)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.DESGIN_SET_DEFUALT(des_id_pk, report_name);

            return MYSQL_DAL_REPORT.DESGIN_SET_DEFUALT(des_id_pk, report_name);

        }
        /// <summary>
        /// Deletes a design by key through the selected backend and returns that backend's bool.
        /// </summary>
        public static bool DESGIN_DELETE(int des_id_pk)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.DESGIN_DELETE(des_id_pk);

            return MYSQL_DAL_REPORT.DESGIN_DELETE(des_id_pk);
        }

        /// <summary>
        /// Loads one design by key; what comes back for a key with no row is decided by the backend
        /// that runs the query.
        /// </summary>
        public static REPORT_DESGIN DESGIN_GET_BY_ID(int DES_ID)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.DESGIN_GET_BY_ID(DES_ID);

            return MYSQL_DAL_REPORT.DESGIN_GET_BY_ID(DES_ID);



        }



        /// <summary>
        /// Builds an uppercase hex string from a 16-digit hex length prefix followed by the UTF-8
        /// bytes of s. For "AB" the prefix is 0000000000000002 and the bytes give 4142, so the
        /// result is 00000000000000024142. The prefix comes from s.Length, which counts UTF-16
        /// characters rather than encoded bytes, so the two figures part for text outside ASCII: an
        /// Arabic letter counts as 1 but encodes to 2 bytes. A null s throws in GetBytes.
        /// </summary>
        public static string GenerateHexString(string s)
        {
            byte[] msg = UnicodeEncoding.UTF8.GetBytes(s);
            string HashinHex = GenerateLengthinHex(s.Length);

            // BitConverter.ToString writes each byte as two uppercase hex digits joined by
            // hyphens, such as 41-42. The hyphens are stripped next to leave plain hex that
            // StringToBytes can read back.
            HashinHex += BitConverter.ToString(msg);
            HashinHex = HashinHex.Replace("-", "");
            return HashinHex;
        }
        /// <summary>
        /// Formats a number as exactly 16 uppercase hex digits with leading zeros, so 255 becomes
        /// 00000000000000FF. A negative int is shown as its 32-bit two's complement padded to 16
        /// digits, so -1 becomes 00000000FFFFFFFF.
        /// </summary>
        public static string GenerateLengthinHex(int s1)
        {
            string HashinHex = s1.ToString("X16");
            if (HashinHex.Length == 0)
                HashinHex = "0" + HashinHex;
            return HashinHex;
        }

        /// <summary>
        /// Turns a hex string into bytes, two characters per byte, so "0A1F" gives {0x0A, 0x1F} and
        /// an empty string gives an empty array. With an odd length, the last pass asks Substring
        /// for two characters where only one is left and throws ArgumentOutOfRangeException. A
        /// character outside 0-9, A-F and a-f makes Convert.ToByte throw a FormatException.
        /// </summary>
        public static byte[] StringToBytes(string hex)
        {
            byte[] result = new byte[hex.Length / 2];

            for (int c = 0; c < hex.Length; c += 2)
            {
                // c steps by 2 through the text while c / 2 counts bytes, so the pair starting at
                // character 6 fills result[3].
                result[c / 2] = Convert.ToByte(hex.Substring(c, 2), 16);
            }

            return result;
        }



        /// <summary>
        /// Encodes five invoice fields into one Base64 string. Each field is preceded by a
        /// two-digit tag from 01 to 05 in a fixed order: company, VAT number, date, total with VAT,
        /// VAT value. The field itself becomes whatever Convert_String_To_Util8_Length_Hex_String
        /// returns for it. The joined hex is turned into bytes and then into Base64, so reordering
        /// the fields or tags changes the encoded result.
        /// </summary>
        public static string ConvertStringToBase64(string Company, string VATNumber, string Date, string TotalWithVAT, string VATValue)
        {
            string ProcessString = "";
            // Each tag is one hex pair and so becomes one byte after conversion. The whole joined
            // string must stay even in length and hex-only, or StringToBytes throws before the
            // Base64 step is reached.
            ProcessString = "01" + Convert_String_To_Util8_Length_Hex_String(Company) + "02" + Convert_String_To_Util8_Length_Hex_String(VATNumber) + "03" + Convert_String_To_Util8_Length_Hex_String(Date) + "04" + Convert_String_To_Util8_Length_Hex_String(TotalWithVAT) + "05" + Convert_String_To_Util8_Length_Hex_String(VATValue);

            byte[] Raw = StringToBytes(ProcessString);

            // Base64 yields 4 characters for every 3 bytes, padding the last group with '=', so 3
            // bytes give 4 characters and 4 bytes give 8.
            return Convert.ToBase64String(Raw);
        }



        /// <summary>
        /// Prepares a receipt DataSet for one bill in three tables: a one-row header, the bill's
        /// basket lines and a summary of VAT, discount, optional added value and balance. The
        /// basket is the table held by the loaded BILL, so the sign change and the column work
        /// below alter that object's data rather than a copy made here. A bill with no basket rows
        /// still gets the summary table, with its columns and no rows.
        /// </summary>
        public static DataSet Print_POS_Bill(int bil_id)
        {
            BILL PUR = DAL_BILL.BILL_GET_BY_ID(bil_id);

            //تغيير الاشارة
            foreach (DataRow dr in PUR.BASKET_TABLE.Rows)
            {
                // Only non-null, non-zero quantities are negated. Zero and DBNull rows are left as
                // they are, so ConvertToDecimal is never applied to a null cell. The negation
                // changes PUR.BASKET_TABLE in place, and that same table is then added to the
                // report.
                if (dr[DAL_GENERAL.col_BIL_DET_Qnt] != DBNull.Value && DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_BIL_DET_Qnt].ToString()) != 0)
                {
                    dr[DAL_GENERAL.col_BIL_DET_Qnt] = ((decimal.MinusOne) * DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_BIL_DET_Qnt]));
                }
            }




            // The header table dt declares the id as Int32, the date as DateTime and the rest as
            // strings. A value that can't be converted to its column's type makes the matching
            // assignment below throw.
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DataTable dt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn Bill_id_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Id, typeof(Int32));

            DataColumn Bill_date_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Date, typeof(DateTime));

            DataColumn Bill_Number_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Number, typeof(string));

            DataColumn Account_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Account, typeof(string));
            DataColumn Account_VAT_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Account_VAT, typeof(string));

            DataColumn User_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_EnterdBy, typeof(string));
            DataColumn Table_Name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Table_Name, typeof(string));
            DataColumn Table_Number_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Table_Number, typeof(string));
            DataRow drow = dt.NewRow();
            drow[Bill_id_col] = PUR.BIL_ID;

            drow[Bill_date_col] = PUR.BIL_DATE;
            drow[Bill_Number_col] = PUR.BIL_NUMBER;
            // ACC_ID 0 marks a bill with no linked account. The header then shows the generic
            // customer label from DAL_GENERAL and an empty VAT number, without looking anything
            // up.
            if (PUR.ACC_ID != 0)
            {
                // Only this branch reads the account store; the name and tax number are copied as
                // the ACCOUNT holds them.
                ACCOUNT acc = DAL_ACCOUNT.GET(PUR.ACC_ID);
                drow[Account_col] = acc.ACC_NAME;
                drow[Account_VAT_col] = acc.ACC_TAX_NO;
            }
            else
            {
                drow[Account_col] = DAL_GENERAL.bill_type_customer;

                drow[Account_VAT_col] = "";

            }
            // The user column is filled from DAL_GENERAL.Entered_user, a shared static, so it
            // shows whoever is set there at print time rather than a user stored on the bill.
            drow[User_name_col] = DAL_TABLES.USER_BRANCH_Get_User_By_USER_BRANCH_CODE(DAL_GENERAL.Entered_user);
            // The restaurant table name is written only when the bill has a table id and the
            // lookup returns at least one row; in every other case the column is left unset.
            if (PUR.BIL_Restuarant_Table_ID != null)
            {
                DataTable tb = DAL_TABLES.Table_Get_By_Id(PUR.BIL_Restuarant_Table_ID.ToInt());
                if (tb.Rows.Count > 0)
                    drow[Table_Name_col] = tb.Rows[0][DAL_GENERAL.col_REST_TABLES_Name];

            }


            // Both null and 0 count as no table number, and in either case the column is left
            // unset.
            if (PUR.BIL_Restuarant_Table_Number != null && PUR.BIL_Restuarant_Table_Number != 0)
                drow[Table_Number_col] = DAL_GENERAL.To_String(PUR.BIL_Restuarant_Table_Number);


            // NewRow only creates a detached row; it joins dt here, after every column has been
            // filled.
            dt.Rows.Add(drow);

            // Each REPORT_ADD_COLUMN call takes the basket, a source column and a report column
            // name, and the seven calls cover name, quantity, price, discount value, discount
            // ratio, unit and line total.
            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_Name, DAL_GENERAL.col_BIL_DET_Material_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_BIL_DET_Qnt, DAL_GENERAL.col_BIL_DET_Material_Quantity);
            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_BIL_DET_Price, DAL_GENERAL.col_BIL_DET_Material_Price);

            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_BIL_DET_Material_Discount_Value, DAL_GENERAL.col_BIL_DET_Material_Discount_Value);
            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat);
            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_BIL_DET_Unit_Name, DAL_GENERAL.col_BIL_DET_Unit_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(PUR.BASKET_TABLE, DAL_GENERAL.col_BIL_DET_Material_Total, DAL_GENERAL.col_BIL_DET_Material_Total);


            // SUMDT holds label and amount pairs as strings, and every amount passes through
            // DAL_GENERAL.To_String before it is stored, so text labels and numbers share the same
            // two columns.
            DataTable SUMDT = DAL_GENERAL.Create_DataTable_Report();

            DataColumn SUM_Col_VAT_Title = DAL_GENERAL.DataTable_ADD_COLUMN(SUMDT, DAL_GENERAL.Col_VAT_Title, typeof(string));
            DataColumn SUM_Col_VAT_Total = DAL_GENERAL.DataTable_ADD_COLUMN(SUMDT, DAL_GENERAL.Col_VAT_Total, typeof(string));


            decimal TOT = 0;
            // Summary rows are added only when the bill has at least one basket line. They come in
            // a fixed order: VAT, discount, the account's added value when there is one, then the
            // balance.
            if (PUR.BASKET_TABLE.Rows.Count > 0)
            {
                DataRow drtot = DAL_GENERAL.CreateDataRow(SUMDT);
                // The VAT label is the configured ratio text with " %" appended, and the amount is
                // the bill's stored BIL_TAX_VALUE rather than a figure recomputed from the lines.
                DAL_GENERAL.DataRow_SET_DR_VALUE(drtot, DAL_GENERAL.Col_VAT_Title, DAL_GENERAL.bill_VAT_RATIO_STRING + " %");
                DAL_GENERAL.DataRow_SET_DR_VALUE(drtot, DAL_GENERAL.Col_VAT_Total, DAL_GENERAL.To_String(PUR.BIL_TAX_VALUE));
                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(SUMDT), drtot);


                DataRow drdnt = DAL_GENERAL.CreateDataRow(SUMDT);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drdnt, DAL_GENERAL.Col_VAT_Title, DAL_GENERAL.Discount_STRING);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drdnt, DAL_GENERAL.Col_VAT_Total, DAL_GENERAL.To_String(PUR.BIL_DISCOUNT));
                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(SUMDT), drdnt);



                if (PUR.ACC_ID != 0)
                {
                    ACCOUNT acc = DAL_ACCOUNT.GET(PUR.ACC_ID.ToInt());
                    // A null or zero ACC_ADDED_VALUE skips the added-value row entirely, so only
                    // accounts with a real added value get the extra summary line.
                    if (acc.ACC_ADDED_VALUE != 0 && acc.ACC_ADDED_VALUE != null)
                    {
                        DataRow draddval = DAL_GENERAL.CreateDataRow(SUMDT);
                        decimal value = 0;
                        decimal total_wihout_vat_dis = 0;
                        // A positive ratio turns the added value into a percentage of the bill
                        // discount: a discount of 50 with a ratio of 10 gives 50 × 10 / 100 = 5. A
                        // ratio of zero, below zero or null falls back to the fixed
                        // ACC_ADDED_VALUE amount.
                        if (0 < acc.ACC_ADDED_VALUE_RATIO && acc.ACC_ADDED_VALUE_RATIO != null)
                        {
                            value = (decimal)(PUR.BIL_DISCOUNT.ToDecimal() * ((acc.ACC_ADDED_VALUE_RATIO / 100.0m)));
                        }
                        else
                        {
                            value = (decimal)acc.ACC_ADDED_VALUE;
                        }
                        // The figure shown in the label adds the discount back onto the bill
                        // total, so a total of 450 with a discount of 50 shows 500.
                        total_wihout_vat_dis = (decimal)(DAL_GENERAL.ConvertToDecimal(PUR.BIL_TOTAL) + DAL_GENERAL.ConvertToDecimal(PUR.BIL_DISCOUNT));


                        // The label joins the Arabic wording with that figure and the raw ratio. A
                        // null ratio leaves the text after the colon empty, because string
                        // concatenation treats null as an empty string.
                        DAL_GENERAL.DataRow_SET_DR_VALUE(draddval, DAL_GENERAL.Col_VAT_Title, "قيمة مضافة رقم " + total_wihout_vat_dis + " بنسبة : " + acc.ACC_ADDED_VALUE_RATIO);
                        DAL_GENERAL.DataRow_SET_DR_VALUE(draddval, DAL_GENERAL.Col_VAT_Total, DAL_GENERAL.To_String(value));
                        DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(SUMDT), draddval);

                        TOT += Math.Round(DAL_GENERAL.ConvertToDecimal(value), 2);

                    }
                }



                TOT += Math.Round(DAL_GENERAL.ConvertToDecimal(PUR.BIL_TAX_VALUE), 2);

                DataRow drrnd = DAL_GENERAL.CreateDataRow(SUMDT);
                // The last summary row carries the Arabic word for remainder and shows the bill's
                // stored BIL_BALANCE.
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrnd, DAL_GENERAL.Col_VAT_Title, "الباقي");
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrnd, DAL_GENERAL.Col_VAT_Total, DAL_GENERAL.To_String(PUR.BIL_BALANCE));
                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(SUMDT), drrnd);

            }



            // The header table gets the details name and the basket gets the master name.
            // Print_POS_Items, Print_Man_Bill and Print_Man_Patern pair the names the same way,
            // while the voucher and balance prints give the master name to their own record table.
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(PUR.BASKET_TABLE, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(SUMDT, DAL_GENERAL.Report_SUM_TableName);
            // Tables are added after naming, in header, lines, summary order. No relation is
            // created here, so the three tables stay unlinked inside the DataSet.
            DAL_GENERAL.AddDataTable(ds, dt);
            DAL_GENERAL.AddDataTable(ds, PUR.BASKET_TABLE);
            DAL_GENERAL.AddDataTable(ds, SUMDT);

            return ds;
        }



        /// <summary>
        /// Builds the same three-table layout as Print_POS_Bill, but for lines the caller passes in
        /// dt_details in place of the bill's basket. The caller's table is changed in place, with
        /// its sign, report columns and name, and is then added to the returned DataSet. The
        /// summary table gets its two columns and no rows.
        /// </summary>
        public static DataSet Print_POS_Items(int bil_id, DataTable dt_details, string table_number)
        {
            // The bill is read only for the header fields; its own basket plays no part in this
            // print.
            BILL PUR = DAL_BILL.BILL_GET_BY_ID(bil_id);
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DataTable dt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn Bill_id_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Id, typeof(Int32));

            DataColumn Bill_date_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Date, typeof(DateTime));

            DataColumn Bill_Number_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Number, typeof(string));

            DataColumn Account_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Account, typeof(string));
            DataColumn Account_VAT_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Account_VAT, typeof(string));

            DataColumn User_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_EnterdBy, typeof(string));
            DataColumn Table_Name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Table_Name, typeof(string));
            DataColumn Table_Number_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Table_Number, typeof(string));
            DataRow drow = dt.NewRow();
            drow[Bill_id_col] = PUR.BIL_ID;

            drow[Bill_date_col] = PUR.BIL_DATE;
            drow[Bill_Number_col] = PUR.BIL_NUMBER;
            if (PUR.ACC_ID != 0)
            {
                ACCOUNT acc = DAL_ACCOUNT.GET(PUR.ACC_ID);
                drow[Account_col] = acc.ACC_NAME;
                drow[Account_VAT_col] = acc.ACC_TAX_NO;
            }
            else
            {
                drow[Account_col] = DAL_GENERAL.bill_type_customer;

                drow[Account_VAT_col] = "";

            }
            drow[User_name_col] = DAL_TABLES.USER_BRANCH_Get_User_By_USER_BRANCH_CODE(DAL_GENERAL.Entered_user);
            if (PUR.BIL_Restuarant_Table_ID != null)
            {
                DataTable tb = DAL_TABLES.Table_Get_By_Id(PUR.BIL_Restuarant_Table_ID.ToInt());
                if (tb.Rows.Count > 0)
                    drow[Table_Name_col] = tb.Rows[0][DAL_GENERAL.col_REST_TABLES_Name];

            }


            if (PUR.BIL_Restuarant_Table_Number != null && PUR.BIL_Restuarant_Table_Number != 0)
                drow[Table_Number_col] = DAL_GENERAL.To_String(PUR.BIL_Restuarant_Table_Number);


            dt.Rows.Add(drow);
            //تغيير الاشارة
            foreach (DataRow dr in dt_details.Rows)
            {
                // Same sign rule as the receipt: only non-null, non-zero quantities are negated,
                // here in the caller's rows. Passing the same table in twice therefore flips the
                // quantities back.
                if (dr[DAL_GENERAL.col_BIL_DET_Qnt] != DBNull.Value && DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_BIL_DET_Qnt].ToString()) != 0)
                {
                    dr[DAL_GENERAL.col_BIL_DET_Qnt] = ((decimal.MinusOne) * DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_BIL_DET_Qnt]));
                }
            }

            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_Name, DAL_GENERAL.col_BIL_DET_Material_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_BIL_DET_Qnt, DAL_GENERAL.col_BIL_DET_Material_Quantity);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_BIL_DET_Price, DAL_GENERAL.col_BIL_DET_Material_Price);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_BIL_DET_Material_Discount_Value, DAL_GENERAL.col_BIL_DET_Material_Discount_Value);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_BIL_DET_Unit_Name, DAL_GENERAL.col_BIL_DET_Unit_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt_details, DAL_GENERAL.col_BIL_DET_Material_Total, DAL_GENERAL.col_BIL_DET_Material_Total);


            // SUMDT keeps the summary table's two string columns but is left without rows.
            DataTable SUMDT = DAL_GENERAL.Create_DataTable_Report();
            DataColumn SUM_Col_VAT_Title = DAL_GENERAL.DataTable_ADD_COLUMN(SUMDT, DAL_GENERAL.Col_VAT_Title, typeof(string));
            DataColumn SUM_Col_VAT_Total = DAL_GENERAL.DataTable_ADD_COLUMN(SUMDT, DAL_GENERAL.Col_VAT_Total, typeof(string));

            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt_details, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(SUMDT, DAL_GENERAL.Report_SUM_TableName);
            DAL_GENERAL.AddDataTable(ds, dt);
            DAL_GENERAL.AddDataTable(ds, dt_details);
            DAL_GENERAL.AddDataTable(ds, SUMDT);

            return ds;
        }

        /// <summary>
        /// Prepares a teacher statement from rows the caller already loaded. dt is relabelled for
        /// the report, and a one-row master table carries the period, the teacher name, the total
        /// and the teacher's remainder, then the two tables are related. The remainder rule depends
        /// on dt.TableName: a table named ExaminAndAdmin subtracts the exam register total, and any
        /// other name subtracts a share found from the teacher's ratio.
        /// </summary>
        public static DataSet Print_Teacher(DataTable dt, Parm p)
        {
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_TEACH_REPORT_Final_Month, DAL_GENERAL.Col_Total_Title);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_REPORT_Student_Name, DAL_GENERAL.Col_Teacher_Name);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_OPERATIN_Value, DAL_GENERAL.col_DEB_REPORT_VALUE);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_OPERATIN_Date, DAL_GENERAL.col_DEB_REPORT_DATE);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_OPERATIN_Text, DAL_GENERAL.col_DEB_REPORT_TEXT);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_OPERATIN_Number, DAL_GENERAL.col_DEB_REPORT_NUMBER);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_OPERATIN_Debit_ID, DAL_GENERAL.col_DEB_REPORT_ID);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.col_DEB_TEACH_REPORT_Final_Month, DAL_GENERAL.col_DEB_REPORT_MOH);

            // The filter keeps only rows whose code column holds a value. The DataRow array is a
            // snapshot, so later changes to dt don't alter drs.
            DataRow[] drs = dt.Select(DAL_GENERAL.col_Code + " IS NOT NULL");
            // The list starts from DAL_GENERAL.student_group_Code, and each selected code is
            // appended after a comma. With codes 7 and 9 the list reads as that start value
            // followed by ,7,9.
            string student_group = DAL_GENERAL.student_group_Code;

            for (int i = 0; i < drs.Length; i++)
            {
                student_group += "," + drs[i][DAL_GENERAL.col_Code];

            }
            // The list is placed inside an IN (...) clause as raw text, so each code has to be
            // something the backend accepts as a literal in that position, such as a number.
            DataTable dtgr = DAL_ACCOUNT.ACCOUNT_GET_TEACHER_AND_GROUPS("student_LIST_Group_Code IN (" + student_group + ")");
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.col_STUDENT_Name, DAL_GENERAL.Col_Teacher_Name);

            DataTable dtMaster = DAL_GENERAL.Create_DataTable_Report();

            // The master table holds one row, with the date as DateTime and the total, ratio and
            // remainder as decimal.
            DataColumn Col_SUM_Month_OR_TOtal = DAL_GENERAL.DataTable_ADD_COLUMN(dtMaster, DAL_GENERAL.Col_Date, typeof(DateTime));
            DataColumn Col_Teacher_Name = DAL_GENERAL.DataTable_ADD_COLUMN(dtMaster, DAL_GENERAL.Col_Teacher_Name, typeof(string));
            DataColumn col_total = DAL_GENERAL.DataTable_ADD_COLUMN(dtMaster, DAL_GENERAL.Col_Total_Title, typeof(decimal));
            DataColumn col_ratio = DAL_GENERAL.DataTable_ADD_COLUMN(dtMaster, DAL_GENERAL.Col_Ratio_Title, typeof(decimal));
            DataColumn col_the_remain_per_month = DAL_GENERAL.DataTable_ADD_COLUMN(dtMaster, DAL_GENERAL.Col_Remainder_Title, typeof(decimal));

            DataRow dtr = DAL_GENERAL.CreateDataRow(dtMaster);
            DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Date, DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.Col_Date_From));
            DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Date, DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.Col_Date_To));
            // The teacher name comes from the first row that teacher_ALL_Get returns for the
            // account id in p. That lookup must return at least one row, or indexing Rows[0]
            // throws.
            DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Teacher_Name, (DAL_GENERAL.To_String(DAL_ACCOUNT.teacher_ALL_Get(DAL_GENERAL.To_Int(DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.col_ACC_REPORTS_Account_id))).Rows[0][DAL_GENERAL.col_account_Name_Arabic])));

            decimal total = DAL_GENERAL.ConvertToDecimal(0.00), ratio_TOT = DAL_GENERAL.ConvertToDecimal(0.00), remainder_TOT = DAL_GENERAL.ConvertToDecimal(0.00), remainder_per_month = DAL_GENERAL.ConvertToDecimal(0.00);
            // total starts at zero. On each pass DataRow_COLUMNS_SUM takes the running total and
            // one row's report value, so every row of dt is included.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                total = DAL_GENERAL.DataRow_COLUMNS_SUM(total, DAL_GENERAL.ConvertToDecimal(DAL_GENERAL.Dr_Get_Value(dt.Rows[i], DAL_GENERAL.col_DEB_REPORT_VALUE)));

            }
            DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Total_Title, total);

            // A zero total skips both lookups and writes a remainder of 0, and the ratio column is
            // left unset.
            if (DAL_GENERAL.notZero(total))
            {

                // The comparison is exact and case-sensitive, so only a table named exactly
                // ExaminAndAdmin takes the exam branch.
                if ("ExaminAndAdmin" == dt.TableName)

                {

                    // The exam figure is the exm_exam_value of the first row
                    // EXAM_REGISTER_Get_Total returns for the same date range. It is combined with
                    // total through Subtraction_COLUMNS_SUM to give the remainder.
                    DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Remainder_Title, DAL_GENERAL.Subtraction_COLUMNS_SUM(total, DAL_GENERAL.ConvertToDecimal(DAL_EXAMINATION.EXAM_REGISTER_Get_Total(DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.Col_Date_From), DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.Col_Date_To), "0").Rows[0]["exm_exam_value"])));
                }
                else
                {

                    // The share ratio is looked up by the account id in p and the group code in
                    // the first row of dtgr. Only the first group's ratio is used even when the
                    // list held several codes, and dtgr needs at least one row.
                    decimal ratio = DAL_GENERAL.ConvertToDecimal(DAL_ACCOUNT.ACCOUNT_GET_SHAR_RATIO_BY_ID(DAL_GENERAL.To_Int(DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.col_ACC_REPORTS_Account_id)), dtgr.Rows[0][DAL_GENERAL.col_student_LIST_Group_Code].ToInt()));

                    DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Ratio_Title, ratio);

                    // The share is total times the ratio combined with 100 by
                    // Division_COLUMNS_SUM, rounded to whole units by decimal.Round. That rounding
                    // sends halves to the even neighbour, so 150.5 becomes 150 and 151.5 becomes
                    // 152. The rounded share then goes with total into Subtraction_COLUMNS_SUM.
                    decimal remaindTotal = DAL_GENERAL.Subtraction_COLUMNS_SUM(total, decimal.Round((total * DAL_GENERAL.Division_COLUMNS_SUM(ratio, DAL_GENERAL.ConvertToDecimal(100))), 0));
                    DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Remainder_Title, remaindTotal);
                }

            }
            else
            {
                DAL_GENERAL.DataRow_SET_DR_VALUE(dtr, DAL_GENERAL.Col_Remainder_Title, 0);

            }


            DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.ROW_COLLECTION(dtMaster), dtr);


            // Here the master name goes to the one-row dtMaster and the details name to the
            // caller's rows, the opposite pairing from the POS prints.
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dtMaster, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.AddDataTable(ds, dtMaster);
            DAL_GENERAL.AddDataTable(ds, dt);

            //relations

            DataColumn dtCol = DAL_GENERAL.GET_COLUMN(dtMaster.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);


            DataColumn dtCol2 = DAL_GENERAL.GET_COLUMN(dt.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);


            // The relation pairs the Col_Id columns found through the first row of each table, so
            // both dtMaster and dt must hold a row. It is added only after both tables are in ds.
            DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Detail_to_Master_REL, dtCol, dtCol2);
            return ds;
        }

        /// <summary>
        /// Prepares an account balance listing. dt keeps its rows and is relabelled column by
        /// column, and a one-row master table carries the date. The two tables are named and added
        /// without a relation between them.
        /// </summary>
        public static DataSet Print_Balance(DataTable dt, Parm p)
        {
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Account_Title, DAL_GENERAL.Col_Account_title);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Type_Title, DAL_GENERAL.Col_Account_Type);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Level_Title, DAL_GENERAL.Col_Acc_level);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_VAT_number_Title, DAL_GENERAL.Col_Account_VAT);

            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Address_Title, DAL_GENERAL.Col_Account_Address);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Phone_Title, DAL_GENERAL.col_Account_Tel);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Balance_Title, DAL_GENERAL.Col_Account_Balance);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Mobile_Title, DAL_GENERAL.Col_Account_Mobile);
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Maturity_Title, DAL_GENERAL.Col_Account_Maturity);
            DataTable MasterDT = DAL_GENERAL.Create_DataTable_Report();

            DataColumn Col_Date = DAL_GENERAL.DataTable_ADD_COLUMN(MasterDT, DAL_GENERAL.Col_Date, typeof(DateTime));

            DataRow drow = DAL_GENERAL.CreateDataRow(MasterDT);
            DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_Date, DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.Col_Date_From));
            DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_Date, DAL_GENERAL.DataRow_Get_DR_Value(p, DAL_GENERAL.Col_Date_To));
            DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(MasterDT), drow);

            DAL_GENERAL.REPORT_ADD_TABEL_NAME(MasterDT, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.AddDataTable(ds, MasterDT);
            DAL_GENERAL.AddDataTable(ds, dt);

            return ds;
        }

        /// <summary>
        /// Prepares printable vouchers from an id string. A string without
        /// DAL_GENERAL.Arr_Split_Char is read as one id and printed from that voucher's own tables.
        /// Any string containing the separator goes whole to DEBIT_Get_Collection and is printed
        /// from the collection's combined tables, linked by a per-voucher counter. Both branches
        /// mark each detail row's date text by the sign of its value and join master, details and
        /// summary through two relations.
        /// </summary>
        public static DataSet Print_Debits(string deb_ids)
        {
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DAL_GENERAL.DataSet_ADD_Relation_COLLECTION(ds);

            int Counter = DAL_GENERAL.ZERO;


            // dt is the master table for either branch. It holds one row per voucher with the
            // number, the date as text, the notes, the amount, the amount text and the FID link
            // value.
            DataTable dt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn Number_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Number, typeof(string));

            DataColumn Date_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Date, typeof(string));
            DataColumn text_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Text, typeof(string));
            DataColumn value_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Num1, typeof(decimal));
            DataColumn value_in_word_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Num2, typeof(decimal));
            DataColumn value_in_word = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_WORD, typeof(string));
            DataColumn Master_FID_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_FID, typeof(int));





            // Contains tests for the separator as text. A lone id such as 15 takes the single
            // branch, and two ids with the separator between them take the collection branch.
            if (!deb_ids.Contains(DAL_GENERAL.Arr_Split_Char))
            {

                // To_Int turns the whole string into one id, so this branch expects deb_ids to
                // hold a single number.
                Debit VOUCH = DAL_debits.DEBIT_Get_By_ID(DAL_GENERAL.To_Int(deb_ids));

                DataTable dt_Details = VOUCH.DEBIT_OPERATION;

                foreach (DataRow dr in dt_Details.Rows)
                {
                    // The row value and zero go through DataRow_COLUMNS_SUM. A result below zero
                    // appends rec_STRING to the date text, and anything else, zero included,
                    // appends pay_STRING.
                    if (DAL_GENERAL.DataRow_COLUMNS_SUM(dr[DAL_GENERAL.Col_Value], DAL_GENERAL.ConvertToDecimal(0)) < 0)
                    {
                        dr[DAL_GENERAL.Col_Date] = DAL_GENERAL.To_String(dr[DAL_GENERAL.Col_Date]) + DAL_GENERAL.rec_STRING;
                    }
                    else
                    {
                        dr[DAL_GENERAL.Col_Date] = DAL_GENERAL.To_String(dr[DAL_GENERAL.Col_Date]) + DAL_GENERAL.pay_STRING;

                    }


                }
                DataRow drow = DAL_GENERAL.CreateDataRow(dt);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_Number, VOUCH.deb_number);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_Date, DAL_GENERAL.To_String(VOUCH.deb_date));
                DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_Text, VOUCH.deb_notes);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_Num1, VOUCH.deb_total_amount);
                // The words column is not spelled out here. It joins the numeric amount, the
                // Arabic currency name and the closing Arabic phrase for "only, nothing more".
                DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_WORD, VOUCH.deb_total_amount + " " + VOUCH.CURRENCY_NAME_ARABIC + " فقط لا غير ");

                // In this branch Col_FID takes the voucher's own id; the collection branch stores
                // a running counter there instead.
                DAL_GENERAL.DataRow_SET_DR_VALUE(drow, DAL_GENERAL.Col_FID, VOUCH.deb_id);





                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(dt), drow);

                DAL_GENERAL.SET_COLUMN_VALUE(dt_Details, DAL_GENERAL.col_debit_Name, DAL_GENERAL.Col_Text);


                DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_MAster_TableName);
                DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt_Details, DAL_GENERAL.Report_Details_TableName);
                // The summary table is named here, but it joins ds only after
                // DataTable_ADD_REPORT_SER_COLUMN has given it the Col_Ser column.
                DAL_GENERAL.REPORT_ADD_TABEL_NAME(VOUCH.SUMMARY_REPORT, DAL_GENERAL.Report_SUM_TableName);
                DAL_GENERAL.AddDataTable(ds, dt);
                DAL_GENERAL.AddDataTable(ds, dt_Details);


                // The master-to-details relation uses Col_Id on both sides, and dt and dt_Details
                // each need a first row for the Select-based lookups.
                DataColumn dtCol = DAL_GENERAL.GET_COLUMN(dt.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);


                DataColumn dtCol2 = DAL_GENERAL.GET_COLUMN(dt_Details.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);



                DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Detail_to_Master_REL, dtCol, dtCol2);

                DAL_GENERAL.DataTable_ADD_REPORT_SER_COLUMN(VOUCH.SUMMARY_REPORT);
                DAL_GENERAL.AddDataTable(ds, VOUCH.SUMMARY_REPORT);

                // The first table of ds is looked up again after more tables were added, and its
                // Col_Ser column is paired with the summary's Col_Ser for the second relation.
                dtCol = DAL_GENERAL.GET_COLUMN(ds.Tables[DAL_GENERAL.ZERO].Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);



                dtCol2 = DAL_GENERAL.GET_COLUMN(VOUCH.SUMMARY_REPORT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);



                DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Master_to_SUM_Master_REL, dtCol, dtCol2);

                return ds;


            }
            else
            {
                // The collection branch works from one combined detail table for all vouchers.
                // MoveTAble's result gets a new Col_FID column, which the loop fills voucher by
                // voucher.
                DebitCollection Vouchs = DAL_debits.DEBIT_Get_Collection(deb_ids);
                DataTable dtt1 = DAL_GENERAL.MoveTAble(Vouchs.TOTAL_DET_SER_DT);

                DataColumn Master_FID_Col_Det = DAL_GENERAL.DataTable_ADD_COLUMN(dtt1, DAL_GENERAL.Col_FID, typeof(int));

                foreach (DebitMASTER VOUCH in Vouchs.Items)
                {


                    // Counter numbers the vouchers from 1 in collection order, and each voucher's
                    // master and detail rows are stamped with its number in the FID column.
                    Counter++;

                    // dt_Details is only another name for dtt1, so every pass writes into the same
                    // shared table.
                    DataTable dt_Details = dtt1;

                    DataColumn dtc = DAL_GENERAL.GET_COLUMN(dt_Details, DAL_GENERAL.Col_Date);

                    DataColumn Value_Dtc_Det = DAL_GENERAL.GET_COLUMN(dt_Details, DAL_GENERAL.Col_Value);
                    // The filter compares the debit id column with the voucher's numeric id,
                    // picking this voucher's lines out of the combined table.
                    foreach (DataRow Det in dt_Details.Select(DAL_GENERAL.Col_DEBIT_OPERATION_DebitID + " = " + VOUCH.deb_id))
                    {
                        // With three vouchers, the first voucher's lines and master row get FID 1,
                        // the second's get 2 and the third's get 3. The FID relation below relies
                        // on these numbers matching.
                        Det[Master_FID_Col_Det] = Convert.ToDecimal(Counter);
                        // Same sign rule as the single branch, but the value is read straight from
                        // the Col_Value cell through ConvertToDecimal.
                        if (DAL_GENERAL.ConvertToDecimal(Det[Value_Dtc_Det]) < 0)
                        {
                            Det[dtc] = DAL_GENERAL.To_String(Det[dtc]) + DAL_GENERAL.rec_STRING;
                        }
                        else
                        {
                            Det[dtc] = DAL_GENERAL.To_String(Det[dtc]) + DAL_GENERAL.pay_STRING;
                        }


                    }

                    DataRow drow = DAL_GENERAL.CreateDataRow(dt);
                    drow[Number_Col] = VOUCH.deb_number;

                    drow[Date_Col] = VOUCH.deb_date;
                    drow[text_Col] = VOUCH.deb_notes;
                    drow[value_Col] = VOUCH.deb_total_amount;
                    drow[value_in_word] = VOUCH.deb_total_amount + " " + VOUCH.CURRENCY_NAME_ARABIC + " فقط لا غير ";

                    drow[Master_FID_Col] = Counter;


                    DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(dt), drow);


                }

                DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_MAster_TableName);
                DAL_GENERAL.REPORT_ADD_TABEL_NAME(dtt1, DAL_GENERAL.Report_Details_TableName);
                DAL_GENERAL.REPORT_ADD_TABEL_NAME(Vouchs.TOTAL_MASTER_SER_DT, DAL_GENERAL.Report_SUM_TableName);
                DAL_GENERAL.AddDataTable(ds, dt);
                DAL_GENERAL.AddDataTable(ds, dtt1);
                // The relation here runs on the two FID columns, the master counter and the detail
                // counter, not on Col_Id as in the single branch.
                DataColumn dtCol = DAL_GENERAL.GET_COLUMN(dt.Select("", "")[DAL_GENERAL.START_RECORD], Master_FID_Col);


                DataColumn dtCol2 = DAL_GENERAL.GET_COLUMN(dtt1.Select("", "")[DAL_GENERAL.START_RECORD], Master_FID_Col_Det);
                DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Detail_to_Master_REL, dtCol, dtCol2);


                // Unlike the single branch, the table returned by DataTable_ADD_REPORT_SER_COLUMN
                // is stored back on the collection before it is added and related through Col_Ser.
                Vouchs.TOTAL_MASTER_SER_DT = DAL_GENERAL.DataTable_ADD_REPORT_SER_COLUMN(Vouchs.TOTAL_MASTER_SER_DT);


                DAL_GENERAL.AddDataTable(ds, Vouchs.TOTAL_MASTER_SER_DT);

                dtCol = DAL_GENERAL.GET_COLUMN(ds.Tables[DAL_GENERAL.ZERO].Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);



                dtCol2 = DAL_GENERAL.GET_COLUMN(Vouchs.TOTAL_MASTER_SER_DT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);



                DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Master_to_SUM_Master_REL, dtCol, dtCol2);

                return ds;

            }
        }

        /// <summary>
        /// Prepares one voucher with its lines, master totals, summary and added accounts. The
        /// steps run in order: drop the lines matched by the cashier-type filter, convert each
        /// line's value, work out totals and account and cost-centre links per line, and add master
        /// totals with extra rows for current and foreign bill amounts. It then fixes the added
        /// accounts' rates and names, adds and relates the tables. VOUCH's tables are changed in
        /// place and handed to the DataSet.
        /// </summary>
        public static DataSet Print_Voucher(int deb_id)
        {
            Debit VOUCH = DAL_debits.DEBIT_Get_By_ID(deb_id);
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DAL_GENERAL.DataSet_ADD_Relation_COLLECTION(ds);


            // The Phison sub-type is treated as the disc sub-type. The change is made on the
            // in-memory voucher, and it is what the filter and the receipt test below see.
            if (VOUCH.DEB_CASHIER_ID == DAL_GENERAL.deb_Sub_Type_Phison)
                VOUCH.DEB_CASHIER_ID = DAL_GENERAL.deb_Sub_Type_disc;

            // The filter is col_fount_cond followed by the cashier id as text. Matching rows are
            // collected first and removed afterwards, because removing from Rows while enumerating
            // it would throw.
            DataRow[] drr = VOUCH.DEBIT_OPERATION.Select(DAL_GENERAL.col_fount_cond + VOUCH.DEB_CASHIER_ID);
            foreach (DataRow dr in drr)
                VOUCH.DEBIT_OPERATION.Rows.Remove(dr);

            //Bill_Details_add_Column REportDesign-----------------------
            DataTable dtt = VOUCH.DEBIT_OPERATION;


            foreach (DataRow dr in dtt.Rows)
            {
                // Each line's service value is replaced by a converted figure rounded to 4 places,
                // and the totals in the next loop sum these replaced values.
                decimal value = 0;
                // IsNegliablity is true when the line's service ratio is zero, and it is passed to
                // Set_Value_to_USD as the third argument.
                bool IsNegliablity = (DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_Bill_DET_Service_Far_Rat]) == 0);
                // Non-receipt vouchers convert the service value with the line's rate. Posted
                // receipts convert the service value with false, and unposted receipts convert the
                // EX_MONEY value with IsNegliablity.
                if (VOUCH.DEB_CASHIER_ID != DAL_GENERAL.deb_Sub_Type_RECEIPT)
                    value = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.Set_Value_to_USD(DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_Bill_DET_Service_Far_Value]), DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_DEBIT_OPERATION_EX_MONEY_Fensial]), IsNegliablity), 4);
                else
                {
                    if (VOUCH.MASTER_STATUS == DAL_GENERAL.STATUS_POSTED)
                        value = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.Set_Value_to_USD(DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_Bill_DET_Service_Far_Value]), DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_DEBIT_OPERATION_EX_MONEY_Fensial]), false), 4);
                    else
                        value = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.Set_Value_to_USD(DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_DEBIT_OPERATION_EX_MONEY]), DAL_GENERAL.ConvertToDecimal(dr[DAL_GENERAL.col_DEBIT_OPERATION_EX_MONEY_Fensial]), IsNegliablity), 4);

                }

                dr[DAL_GENERAL.col_Bill_DET_Service_Far_Value] = value;


            }


            // Four columns are added to the lines: total quantity, total value, and the to and
            // from account ids.
            DataColumn Total_Qun_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dtt, DAL_GENERAL.Col_Total_Bill_Service_For_Qnt, typeof(decimal));
            DataColumn Total_Value_Col = DAL_GENERAL.DataTable_ADD_COLUMN(dtt, DAL_GENERAL.Col_Total_Bill_Service_For_Value, typeof(decimal));
            DataColumn BillDet_Accoun_To_Id = DAL_GENERAL.DataTable_ADD_COLUMN(dtt, DAL_GENERAL.col_BillDet_Acc_To_id, typeof(int));
            DataColumn BillDet_Accoun_From_Id = DAL_GENERAL.DataTable_ADD_COLUMN(dtt, DAL_GENERAL.col_BillDet_Acc_From_id, typeof(int));


            foreach (DataRow dr in dtt.Rows)
            {
                decimal total_qun = 0;
                decimal total_value = 0;


                // Each step feeds the previous result to GET_TOTAL_BILL_SOURCE with the next
                // column: debit id, date, account type, rate, account, cost centre, service id,
                // then rate again. The chain starts from dtt.Select(), all lines, and its inputs
                // don't include dr. Quantity and value are then summed over the result and rounded
                // to 4 places.
                DataRow[] drr_BOND_Account_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(dtt.Select(), DAL_GENERAL.Col_DEBIT_OPERATION_DebitID);


                DataRow[] drr_BOND_Account_debit_DATE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_BOND_Account_debit, DAL_GENERAL.Col_Date);

                DataRow[] drr_BOND_Account_Type_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_BOND_Account_debit_DATE, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type);


                DataRow[] drr_FIN_EX_RATE_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_BOND_Account_Type_debit, DAL_GENERAL.Col_DEBIT_OPERATION_EX_MONEY_Fensial);
                DataRow[] drr_BOND_Account_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_FIN_EX_RATE_STORE, DAL_GENERAL.Col_Billed_Money_Account_Id);
                DataRow[] drr_BOND_Cost_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_BOND_Account_STORE, DAL_GENERAL.Col_Billed_Money_Cost_Center_Id);
                DataRow[] drr_S_id_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_BOND_Cost_STORE, DAL_GENERAL.Col_Billed_Money_Service_ID);
                DataRow[] drr_FIN_EX_RATE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_S_id_STORE, DAL_GENERAL.Col_DEBIT_OPERATION_EX_MONEY_Fensial);
                total_qun = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.aggregate_BILL_TOTAL(drr_FIN_EX_RATE, DAL_GENERAL.Col_Bill_DET_Service_Far_Qnt, DAL_GENERAL.Ag_Sum), 4);

                total_value = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.aggregate_BILL_TOTAL(drr_FIN_EX_RATE, DAL_GENERAL.Col_Bill_DET_Service_Far_Value, DAL_GENERAL.Ag_Sum), 4);

                dr[Total_Value_Col] = total_value;

                // The account links come from lines whose account type matches
                // Account_UNDER_THE_CONTROL_AT_COST through the Col_Like operator text, narrowed
                // further by the all-account and all-to columns.
                DataRow[] DEB_type_debit_DATE = dtt.Select(DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type + DAL_GENERAL.Col_Like + DAL_GENERAL.Account_UNDER_THE_CONTROL_AT_COST);
                DataRow[] drr_S_id_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(DEB_type_debit_DATE, DAL_GENERAL.Col_DEBIT_OPERATION_Account_All);
                decimal Acc_OUT_ID = 0;
                decimal Acc_IN_ID = 0;
                decimal Cost_OUT_ID = 0;
                decimal Cost_IN_ID = 0;
                DataRow[] Acc_to_drr = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_S_id_debit, DAL_GENERAL.Col_DEBIT_OPERATION_Account_All_To);
                // Within those lines, a value of zero or more sets the out account and cost
                // centre, and a negative value sets the in pair. A later line overwrites an
                // earlier one of the same sign, so the last match wins. With no lines, all four
                // stay 0.
                foreach (DataRow dr_to in Acc_to_drr)
                {
                    if (dr_to[DAL_GENERAL.Col_DEBIT_OPERATION_Value].ToDecimal() >= 0)
                    {
                        Acc_OUT_ID = dr_to[DAL_GENERAL.Col_Account_Id].ToDecimal();
                        Cost_OUT_ID = dr_to[DAL_GENERAL.Col_Cost_Center_ID].ToDecimal();

                    }
                    else
                    {

                        Acc_IN_ID = dr_to[DAL_GENERAL.Col_Account_Id].ToDecimal();
                        Cost_IN_ID = dr_to[DAL_GENERAL.Col_Cost_Center_ID].ToDecimal();
                    }
                }
                // The out account goes into the to-id column and the in account into the from-id
                // column. The cost-centre pair lands in the debit-operation cost columns named by
                // DAL_GENERAL.
                dr[BillDet_Accoun_To_Id] = Acc_OUT_ID;
                dr[BillDet_Accoun_From_Id] = Acc_IN_ID;
                dr[DAL_GENERAL.col_debitOPeration_cost_Acc_To_ID_col] = Cost_OUT_ID;
                dr[DAL_GENERAL.col_debitOPeration_cost_Acc_From_ID_col] = Cost_IN_ID;
                dr[Total_Qun_Col] = total_qun;
                // Each line's date is replaced by the voucher date as text from
                // Date_Time_To_String, so every line shows the same date.
                dr[DAL_GENERAL.Col_Date] = DAL_GENERAL.Date_Time_To_String(VOUCH.deb_date);

            }


            //Bill_master_add_Column REportDesign----------------------- ;
            DataColumn Total_Qun_Master_Col = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Col_Total_Bill_Service_For_Qnt, typeof(decimal));

            // Three columns are added to the master table. Row 0 gets the voucher quantity and
            // amount, its own date turned into text, and the Arabic currency name.
            DataColumn Current_Type = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Col_Current_Title, typeof(string));

            DataColumn Total_Value_Master_Col = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Col_Total_Bill_Service_For_Value, typeof(decimal));
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_Qun_Master_Col] = VOUCH.total_qut;
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_Value_Master_Col] = VOUCH.deb_total_amount;

            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.Col_Date] = DAL_GENERAL.Date_Time_To_String(DAL_GENERAL.ConvertToDate(VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.Col_Date]));


            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Current_Type] = VOUCH.CURRENCY_NAME_ARABIC;

            //bills--
            DataRow[] drr_Current_BILL_Account_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(dtt.Select(), DAL_GENERAL.Col_Billed_From_Money_Id);
            // Lines with a Col_Billed_From_Money_Id value are narrowed by account type, source
            // bill id and rate to give the current bill totals. IS_NULL turns a null sum into
            // zero.
            DataRow[] drr_Current_BILL_Account_Type_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_Current_BILL_Account_debit, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type);
            DataRow[] drr_Current_BILL_BILL_ID_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_Current_BILL_Account_Type_debit, DAL_GENERAL.Col_Billed_BILL_From_ID);
            DataRow[] drr_Current_BILL_FIN_EX_RATE_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_Current_BILL_BILL_ID_STORE, DAL_GENERAL.Col_DEBIT_OPERATION_EX_MONEY_Fensial);
            decimal total_qun_Current = DAL_GENERAL.ConvertToDecimal(DAL_GENERAL.IS_NULL(DAL_GENERAL.aggregate_BILL_TOTAL(drr_Current_BILL_FIN_EX_RATE_STORE, DAL_GENERAL.Col_Bill_DET_Service_Far_Qnt, DAL_GENERAL.Ag_Sum), decimal.Zero));

            // The current value is converted using the master row's Col_Value as the rate, with
            // false as the third argument, and rounded to 4 places.
            decimal total_Value_Current = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.Set_Value_to_USD(DAL_GENERAL.IS_NULL(DAL_GENERAL.aggregate_BILL_TOTAL(drr_Current_BILL_FIN_EX_RATE_STORE, DAL_GENERAL.Col_Bill_DET_Service_Far_Value, DAL_GENERAL.Ag_Sum), decimal.Zero), DAL_GENERAL.ConvertToDecimal(VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.Col_Value]), false), 4);
            // An extra master row is added only when the current value is non-zero. It carries
            // just the quantity and value, and its other columns are left unset.
            if (total_Value_Current != decimal.Zero)
            {
                DataRow drow = DAL_GENERAL.CreateDataRow(VOUCH.DEBIT_MASTER_DT);
                drow[Total_Qun_Master_Col] = total_qun_Current;

                drow[Total_Value_Master_Col] = total_Value_Current;
                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(VOUCH.DEBIT_MASTER_DT), drow);
            }

            // The foreign totals repeat the same chain but start from lines that hold a
            // Col_Billed_To_Money_Id value.
            DataRow[] drr_Foreign_BILL_Account_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(dtt.Select(), DAL_GENERAL.Col_Billed_To_Money_Id);

            DataRow[] drr_FOIGN_BILL_Account_Type_debit = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_Foreign_BILL_Account_debit, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type);


            DataRow[] drr_FOIGN_BILL_BILL_ID_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_FOIGN_BILL_Account_Type_debit, DAL_GENERAL.Col_Billed_BILL_From_ID);
            DataRow[] drr_FOIGN_BILL_FIN_EX_RATE_STORE = DAL_GENERAL.GET_TOTAL_BILL_SOURCE(drr_FOIGN_BILL_BILL_ID_STORE, DAL_GENERAL.Col_DEBIT_OPERATION_EX_MONEY_Fensial);

            decimal total_qun_Foreign = DAL_GENERAL.ConvertToDecimal(DAL_GENERAL.IS_NULL(DAL_GENERAL.aggregate_BILL_TOTAL(drr_FOIGN_BILL_FIN_EX_RATE_STORE, DAL_GENERAL.Col_Bill_DET_Service_Far_Qnt, DAL_GENERAL.Ag_Sum), decimal.Zero));

            decimal total_Value_Foreign = DAL_GENERAL.ConvertNumber_Round(DAL_GENERAL.Set_Value_to_USD(DAL_GENERAL.IS_NULL(DAL_GENERAL.aggregate_BILL_TOTAL(drr_FOIGN_BILL_FIN_EX_RATE_STORE, DAL_GENERAL.Col_Bill_DET_Service_Far_Value, DAL_GENERAL.Ag_Sum), decimal.Zero), DAL_GENERAL.ConvertToDecimal(VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.Col_Value]), false), 4);





            // When a foreign value exists, row 0 is reduced by the current amounts: a voucher
            // quantity of 10 with 4 current gives 6, and an amount of 1000 with 400 current gives
            // 600. This reduction happens only in this branch, so without a foreign amount row 0
            // keeps the full totals.
            if (total_Value_Foreign != decimal.Zero)
            {
                DataRow drow_F = DAL_GENERAL.CreateDataRow(VOUCH.DEBIT_MASTER_DT);

                drow_F[Total_Qun_Master_Col] = total_qun_Foreign;

                drow_F[Total_Value_Master_Col] = total_Value_Foreign;


                VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_Qun_Master_Col] = VOUCH.total_qut - total_qun_Current;
                VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_Value_Master_Col] = VOUCH.deb_total_amount - total_Value_Current;
                VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Current_Type] = VOUCH.CURRENCY_NAME_ARABIC;

                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(VOUCH.DEBIT_MASTER_DT), drow_F);

            }



            // Each added account gets a rate column. An EX_MONEY of 0 is stored as 1 and any other
            // value is kept, so 0 becomes 1 and 3.75 stays 3.75.
            DataColumn ExMoney = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.ADDED_ACC, DAL_GENERAL.deb_bill_ex_Money_col, typeof(decimal));
            foreach (DataRow dr in VOUCH.ADDED_ACC.Rows)
            {
                decimal money = DAL_GENERAL.ConvertToDecimal(DAL_GENERAL.Dr_Get_Value(dr, "EX_MONEY"));
                if (money == 0)
                    dr[ExMoney] = 1;
                else
                    dr[ExMoney] = money;



            }

            // end data preparetion---------------
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dtt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(VOUCH.SUMMARY_REPORT, DAL_GENERAL.Report_SUM_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(VOUCH.ADDED_ACC, DAL_REPORT_DESIGN.DEB_REPORT_ADD_ACC_TABLE_NAME);
            DAL_GENERAL.AddDataTable(ds, VOUCH.DEBIT_MASTER_DT);
            DAL_GENERAL.AddDataTable(ds, dtt);
            // GET_SETTING_DATA_REPORT receives ds with the restaurant setting report id after
            // master and lines are added and before the summary joins.
            DAL_REPORT_DESIGN.GET_SETTING_DATA_REPORT(ds, DAL_REPORT_DESIGN.COL_RESTURANT_SETTING_REPORT_ID);



            DataColumn dtCol_Ser = DAL_GENERAL.GET_COLUMN(ds.Tables[DAL_GENERAL.ZERO].Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);


            // Row START_RECORD of the master gets DAL_GENERAL.ZERO as its Col_Id before the
            // master-to-lines relation is built on that column.
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.START_RECORD][DAL_GENERAL.Col_Id] = DAL_GENERAL.ZERO;
            DAL_GENERAL.AddDataTable(ds, VOUCH.SUMMARY_REPORT);

            DataColumn dtCol_Master_Current_Info = DAL_GENERAL.GET_COLUMN(VOUCH.DEBIT_MASTER_DT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);

            DataColumn dtCol2 = DAL_GENERAL.GET_COLUMN(dtt.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);



            // The master's Col_Id is paired with the lines' Col_Id, and both tables need a first
            // row for the Select-based lookups.
            DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Detail_to_Master_REL, dtCol_Master_Current_Info, dtCol2);




            dtCol_Ser = DAL_GENERAL.GET_COLUMN(ds.Tables[DAL_GENERAL.ZERO].Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);


            DataColumn dtCol = DAL_GENERAL.GET_COLUMN(VOUCH.SUMMARY_REPORT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);




            // The first table's Col_Ser is linked to the summary's Col_Ser, and the same master
            // column serves as parent for the added-accounts relation below.
            DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Master_to_SUM_Master_REL, dtCol_Ser, dtCol);


            DataColumn dtCol_ACC_ADD = DAL_GENERAL.GET_COLUMN(VOUCH.ADDED_ACC.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);





            // The added-accounts relation uses the master's Col_Ser as parent and ADDED_ACC's
            // Col_Id as child, so ADDED_ACC needs at least one row for the lookup above.
            DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_MAster_to_ADD_ACC_REL, dtCol_Ser, dtCol_ACC_ADD);

            // End  DataSet--------------------

            return ds;
        }

        /// <summary>
        /// Prepares a transfer command between cost centres. Lines of the NORMAL_ACC account type
        /// are copied into dt_details, and each gains a companion row built from the voucher's
        /// UNDER_THE_CONTROL_CUST_SUPP line with the same debit id. The summary rows are then
        /// appended. The last row receives the user and the cost-centre names chosen in
        /// DAL_GENERAL's static fields, so those must be set before the call.
        /// </summary>
        public static DataSet Print_Command(int deb_id)
        {

            Debit VOUCH = DAL_debits.DEBIT_Get_By_ID(deb_id);
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DAL_GENERAL.DataSet_ADD_Relation_COLLECTION(ds);

            //Bill_Details_add_Column REportDesign-----------------------

            decimal total_d = 0;


            // MoveTAble takes the rows whose account type equals NORMAL_ACC and gives dt_details,
            // which receives the extra columns and rows below.
            DataTable dt_details = DAL_GENERAL.MoveTAble(VOUCH.DEBIT_OPERATION.Select(DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type + DAL_GENERAL.Col_Equal + "" + DAL_GENERAL.NORMAL_ACC + ""));

            // total_d runs the Ag_Sum aggregate of DataTable.Compute over Col_Value, with a filter
            // keeping values greater than DAL_GENERAL.ZERO. When no row passes, Compute returns
            // DBNull and IS_NULL turns it into 0.
            total_d = DAL_GENERAL.ConvertToDecimal(DAL_GENERAL.IS_NULL(dt_details.Compute(DAL_GENERAL.Ag_Sum + DAL_GENERAL.Br + DAL_GENERAL.Col_Value + ")", DAL_GENERAL.Col_Value + DAL_GENERAL.Greater_Than + DAL_GENERAL.ZERO + ""), 0));

            DataColumn Account_All_col_Name = DAL_GENERAL.DataTable_ADD_COLUMN(dt_details, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Name_All, typeof(string));
            DataColumn Account_All_col_Date = DAL_GENERAL.DataTable_ADD_COLUMN(dt_details, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Date, typeof(string));
            DataColumn Account_All_col_Text = DAL_GENERAL.DataTable_ADD_COLUMN(dt_details, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Text, typeof(string));
            DataColumn Account_All_col_values = DAL_GENERAL.DataTable_ADD_COLUMN(dt_details, DAL_GENERAL.Col_DEBIT_OPERATION_Account_value, typeof(decimal));
            DataColumn Account_All_values = DAL_GENERAL.DataTable_ADD_COLUMN(dt_details, DAL_GENERAL.Col_DEBIT_OPERATION_Account_test_value, typeof(decimal));
            // Select() returns a snapshot array, so rows appended to dt_details inside the loop
            // are not visited, and the loop covers only the original lines.
            foreach (DataRow dr in dt_details.Select())
            {


                // The companion lookup needs at least one line with the same debit id and the
                // UNDER_THE_CONTROL_CUST_SUPP type, or indexing dre throws. Date, text and value
                // come from the first match, and the name from REPORT_ACC_Name over all matches.
                DataRow[] dre = VOUCH.DEBIT_OPERATION.Select(DAL_GENERAL.Col_DEBIT_OPERATION_DebitID + DAL_GENERAL.Col_Equal + "" + DAL_GENERAL.To_String(DAL_GENERAL.Dr_Get_Value(dr, DAL_GENERAL.Col_DEBIT_OPERATION_DebitID)) + "" + " AND " + DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type + DAL_GENERAL.Col_Equal + "" + DAL_GENERAL.UNDER_THE_CONTROL_CUST_SUPP + "" + "");

                DataRow drow = DAL_GENERAL.CreateDataRow(dt_details);

                drow[Account_All_col_Name] = DAL_GENERAL.REPORT_ACC_Name(dre);
                drow[Account_All_col_Date] = dre[DAL_GENERAL.ZERO][DAL_GENERAL.Col_DEBIT_OPERATION_Account_Date];
                drow[Account_All_col_Text] = dre[DAL_GENERAL.ZERO][DAL_GENERAL.Col_DEBIT_OPERATION_Account_Text];
                drow[Account_All_col_values] = dre[DAL_GENERAL.ZERO][DAL_GENERAL.Col_DEBIT_OPERATION_Account_value];


                // Every companion row carries the same total_d in the test-value column.
                drow[Account_All_values] = total_d;
                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.Row_COLLECTIN(dt_details), drow);



            }


            //Bill_master_add_Column REportDesign-----------------------
            DataColumn Total_Value_Master_Col = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Col_Total_Bill_Service_For_Value, typeof(decimal));
            // The master row gets total_d, the voucher price, and a words text built from
            // ConvertNumber_ToWord_Total, Golden_String and the closing Arabic phrase. Its date is
            // then turned into text.
            DataColumn Total_value_in_Word_Col = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Col_Total_value_in_World, typeof(string));
            DataColumn Exmoney_Col = DAL_GENERAL.DataTable_ADD_COLUMN(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Col_Deb_EX_MONEY, typeof(decimal));
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_Value_Master_Col] = DAL_GENERAL.ConvertToDecimal(total_d);
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Exmoney_Col] = VOUCH.deb_cur_price;
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_value_in_Word_Col] = DAL_GENERAL.ConvertNumber_ToWord_Total(VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][Total_Value_Master_Col]) + " " + DAL_GENERAL.Golden_String + " فقط لا غير ";
            VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.Col_Date] = DAL_GENERAL.Date_Time_To_String(DAL_GENERAL.ConvertToDate(VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.Col_Date]));
            // end data preparetion---------------




            foreach (DataRow drr in VOUCH.SUMMARY_REPORT.Select())

            {

                // Summary rows go in after the companion rows, so when the summary has rows the
                // last row of dt_details is a summary row.
                DAL_GENERAL.ADD_DATAROW(DAL_GENERAL.ROW_COLLECTION(dt_details), drr);

            }
            // end data preparetion---------------

            DataColumn dtCol_user = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_EnterdBy);

            // drrrow is whatever sits last in dt_details after that append, and it receives the
            // user and cost-centre values below. dt_details must hold rows for this index to
            // exist.
            DataRow drrrow = dt_details.Rows[dt_details.Rows.Count - DAL_GENERAL.ONE];
            dtCol_user = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_EnterdBy);
            DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, dtCol_user, DAL_GENERAL.user_hidden_STATIC);

            DataColumn dtCol_CNTR = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_CURRENT_CENTER_COST_ID);
            DataColumn dtCol_To_CNTR = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.col_Acc_To_CNTR);
            DataColumn dtCol_From_CNTR = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.col_Acc_FROM_CNTR);


            // The master text is overwritten with a fixed Arabic phrase meaning transfer of
            // amounts between cost centres.
            DataColumn dtCol_text = DAL_GENERAL.GET_COLUMN(VOUCH.DEBIT_MASTER_DT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Text);
            DataRow drrr = VOUCH.DEBIT_MASTER_DT.Rows[DAL_GENERAL.START_RECORD];

            DAL_GENERAL.DataRow_SET_DR_VALUE(drrr, dtCol_text, " تحويل مبالغ بين مراكز التكلفة.");
            DataTable dtt = new DataTable();
            // A non-zero current centre writes its name into both the current-centre column and
            // the account-name column of the last row; zero leaves both untouched.
            if (DAL_GENERAL.user_cost_center_selected_STATIC != 0)
            {
                dtt = DAL_MASTER.CNTR_Get_By_ID(DAL_GENERAL.user_cost_center_selected_STATIC);
                dtCol_CNTR = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_CURRENT_CENTER_COST_ID);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, dtCol_CNTR, DAL_GENERAL.REPORT_CNTR_Name(dtt.Select()));
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, Account_All_col_Name, DAL_GENERAL.REPORT_CNTR_Name(dtt.Select()));

            }

            // The to and from centres follow the same rule, but write an empty string when their
            // static id is 0.
            if (DAL_GENERAL.user_to_cost_center_selected_STATIC != 0)
            {

                dtt = DAL_MASTER.CNTR_Get_By_ID(DAL_GENERAL.user_to_cost_center_selected_STATIC);
                dtCol_To_CNTR = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.col_Acc_To_CNTR);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, dtCol_To_CNTR, DAL_GENERAL.REPORT_CNTR_Name(dtt.Select()));
            }
            else
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, dtCol_To_CNTR, "");
            if (DAL_GENERAL.user_from_cost_center_selected_STATIC != 0)
            {
                dtt = DAL_MASTER.CNTR_Get_By_ID(DAL_GENERAL.user_from_cost_center_selected_STATIC);
                dtCol_From_CNTR = DAL_GENERAL.GET_COLUMN(dt_details.Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.col_Acc_FROM_CNTR);
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, dtCol_From_CNTR, DAL_GENERAL.REPORT_CNTR_Name(dtt.Select()));
            }
            else
                DAL_GENERAL.DataRow_SET_DR_VALUE(drrrow, dtCol_From_CNTR, "");

            DAL_GENERAL.REPORT_ADD_TABEL_NAME(VOUCH.DEBIT_MASTER_DT, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt_details, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(VOUCH.SUMMARY_REPORT, DAL_GENERAL.Report_SUM_TableName);

            // Master and lines are added first, then the settings call, then the first relation.
            // The summary table joins only after the master-to-lines relation exists.
            DAL_GENERAL.AddDataTable(ds, VOUCH.DEBIT_MASTER_DT);
            DAL_GENERAL.AddDataTable(ds, dt_details);
            DAL_REPORT_DESIGN.GET_SETTING_DATA_REPORT(ds, DAL_REPORT_DESIGN.COL_RESTURANT_SETTING_REPORT_ID);

            DataColumn dtCol_Master_Info = DAL_GENERAL.GET_COLUMN(VOUCH.DEBIT_MASTER_DT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);

            DataColumn dtCol2 = DAL_GENERAL.GET_COLUMN(dt_details.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Id);

            // Col_Ser is taken from the first table in ds before the summary joins, and is then
            // paired with the summary's Col_Ser.
            DataColumn dtCol_Ser = DAL_GENERAL.GET_COLUMN(ds.Tables[DAL_GENERAL.ZERO].Select()[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);

            DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Detail_to_Master_REL, dtCol_Master_Info, dtCol2);

            DAL_GENERAL.AddDataTable(ds, VOUCH.SUMMARY_REPORT);



            DataColumn dtCol = DAL_GENERAL.GET_COLUMN(VOUCH.SUMMARY_REPORT.Select("", "")[DAL_GENERAL.START_RECORD], DAL_GENERAL.Col_Ser);


            DAL_GENERAL.DataSet_ADD_RELATION(ds, DAL_GENERAL.REPORT_Master_to_SUM_Master_REL, dtCol_Ser, dtCol);

            return ds;
        }

        /// <summary>
        /// Prepares a stock transport print in three tables: a one-row header copied from the first
        /// row of the transport master, the master table itself under the details name, and the
        /// transport lines under the summary name. The transport tables are relabelled in place,
        /// and the master is replaced by the result of GET_REPORT_SERIAL_COLUMN before it is added.
        /// </summary>
        public static DataSet Print_Transport(int trs_id)
        {


            TRANSPORT Trans = DAL_TRANSPORT.TRANSPORT_GET_BY_ID(trs_id);

            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            // Start DataSet Creation --------------------

            DataTable dt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn Current_Id_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Id, typeof(string));
            DataColumn Current_Date_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Date, typeof(DateTime));
            DataColumn Current_Text_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Text, typeof(string));
            DataColumn User_Name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_EnterdBy, typeof(string));
            DataColumn Generate_Text_Product_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Generate_Text_Product, typeof(string));

            DataColumn Current_Title_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Title, typeof(string));




            DataRow drow = dt.NewRow();
            // TRS_MASTER_DT must hold a row. Id, date, text and title are copied from its first
            // row, the id into a string column.
            drow[Current_Id_col] = Trans.TRS_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.col_TRS_Id];
            drow[Current_Date_col] = Trans.TRS_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.col_TRS_DATE];
            drow[Current_Text_col] = Trans.TRS_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.col_TRS_TEXT];


            drow[User_Name_col] = DAL_TABLES.USER_BRANCH_Get_User_By_USER_BRANCH_CODE(DAL_GENERAL.Entered_user);
            drow[Current_Title_col] = Trans.TRS_MASTER_DT.Rows[DAL_GENERAL.ZERO][DAL_GENERAL.col_TRS_TITLE];
            // The product text column is set to an empty string rather than left unset.
            drow[Generate_Text_Product_col] = "";
            dt.Rows.Add(drow);
            // end data preparetion---------------

            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.TRS_MASTER_DT, DAL_GENERAL.col_TRS_TOTAL, DAL_GENERAL.col_LAST_TOTAL);
            // The returned table replaces TRS_MASTER_DT on the transport object, and that
            // replacement is what gets named and added below.
            Trans.TRS_MASTER_DT = DAL_GENERAL.GET_REPORT_SERIAL_COLUMN(Trans.TRS_MASTER_DT);
            DAL_GENERAL.SET_COLUMN_VALUE(Trans.TRS_MASTER_DT, DAL_GENERAL.col_trs_Current_name, DAL_GENERAL.Col_Current);


            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_Name, DAL_GENERAL.col_Material_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_TRS_DETAILS_Qnt, DAL_GENERAL.col_Material_Quantity);
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_Unit_Name, DAL_GENERAL.col_Material_Unit_Name);
            DAL_GENERAL.SET_COLUMN_VALUE(Trans.DT_DETAILS, DAL_GENERAL.col_bill_Discount_AVG, DAL_GENERAL.Col_Current);
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_TRS_DETAILS_Price, DAL_GENERAL.col_Material_Price);
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_TRS_DETAILS_REMAIN, DAL_GENERAL.col_Material_REMAIN);
            DAL_GENERAL.SET_COLUMN_VALUE(Trans.DT_DETAILS, DAL_GENERAL.col_BIL_DET_Material_Total, DAL_GENERAL.Col_Current);
            // Start DataSet--------------------

            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_TRS_DETAILS_DES_ID, DAL_GENERAL.col_Acc_To_ID);
            // The to and from account columns are filled from col_TRS_DETAILS_DES_ID and
            // col_TRS_DETAILS_SRR_ID, and their names from the Arabic and English name columns.
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_TRS_DETAILS_SRR_ID, DAL_GENERAL.col_Acc_FROM_ID);
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_name_in_arabic, DAL_GENERAL.col_Acc_To_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(Trans.DT_DETAILS, DAL_GENERAL.col_name_in_english, DAL_GENERAL.col_Acc_FROM_Name);

            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(Trans.TRS_MASTER_DT, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(Trans.DT_DETAILS, DAL_GENERAL.Report_SUM_TableName);
            DAL_GENERAL.AddDataTable(ds, dt);
            DAL_GENERAL.AddDataTable(ds, Trans.TRS_MASTER_DT);
            DAL_GENERAL.AddDataTable(ds, Trans.DT_DETAILS);

            // The currency columns are added to DT_DETAILS after it is already in ds. The DataSet
            // holds the same table object, so the new columns appear in the returned set too.
            DAL_GENERAL.DataTable_ADD_REPORT_CURRENT_FOREIGN_COLUMNS(Trans.DT_DETAILS);

            return ds;
        }


        /// <summary>
        /// Prepares a material listing from a one-row table holding the header text and the
        /// caller's rows, relabelled through a long run of column mappings. The header table goes
        /// into ds before it is named, and dt is added last.
        /// </summary>
        public static DataSet Print_Material(DataTable dt, string header)
        {
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();


            DataTable dtt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn head_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dtt, DAL_GENERAL.Col_Title, typeof(string));

            DataRow drow = dtt.NewRow();

            drow[head_name_col] = header;

            dtt.Rows.Add(drow);

            DAL_GENERAL.AddDataTable(ds, dtt);
            // From here each call passes dt, a report column name and the column it is taken from,
            // covering ids, totals, VAT, averages, limits, stock and cost.
            DAL_GENERAL.REPORT_ADD_COLUMN(dt, DAL_GENERAL.Col_Material_GRP_Title, DAL_GENERAL.Col_Current);

            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_Title_ID, DAL_GENERAL.Col_Id);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_TOTAL_, DAL_GENERAL.COL_OP_void); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_TOTAL_WITHOUT_VAT, DAL_GENERAL.col_Divition_Number_FORWARD); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_TOTAL_VAT, DAL_GENERAL.COL_ORDER_OUTPUT_VOID_Forward); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_NOT_INVENTORY, DAL_GENERAL.Col_NOT_INVENTORY_Title); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_CER_REASON, DAL_GENERAL.col_cern_Reason);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_NOT_APPROVED, DAL_GENERAL.Col_NOT_APPROVED_Title); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_TOTAL_AMOUNT, DAL_GENERAL.Col_TOTAL_AMOUNT); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_REMAIN_TOTAL, DAL_GENERAL.col_Material_REMAIN);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_MAT_AVG_QNT, DAL_GENERAL.col_Divition_Number_Back); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_AVG_PRICE, DAL_GENERAL.col_Sub_Number_Back); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_AVG_TOTAL, DAL_GENERAL.col_Sub_FORWARD); DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_ID, DAL_GENERAL.Col_Id);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_NAME, DAL_GENERAL.col_Material_Name);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_REF, DAL_GENERAL.col_Material_Reference);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_BAR_CODE, DAL_GENERAL.Col_BAR_CODE);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_MIN, DAL_GENERAL.col_Material_Min);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_MAX, DAL_GENERAL.col_Material_Max);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_INVENTORY, DAL_GENERAL.Col_QNT);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_REQUEST, DAL_GENERAL.Col_REQ_QNT);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_AVG_COST, DAL_GENERAL.col_principle_cost);
            DAL_GENERAL.SET_COLUMN_VALUE(dt, DAL_GENERAL.Col_COST, DAL_GENERAL.col_Material_BOND_COST);

            // The header and the list take the material report names defined in DAL_REPORT_DESIGN
            // rather than the shared master and details names.
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dtt, DAL_REPORT_DESIGN.report_head_Material_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_REPORT_DESIGN.REPORT_Material_TABLENAME);

            DAL_GENERAL.AddDataTable(ds, dt);

            return ds;
        }


        /// <summary>
        /// Prepares a manufacturing bill print: a one-row header with the bill id, date, number,
        /// the factory list's name, the field label and the user, plus the order lines relabelled
        /// in place.
        /// </summary>
        public static DataSet Print_Man_Bill(int bil_id)
        {
            MANFACT man = DAL_MANFACT.BILL_GET_BY_ID(bil_id);

            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DataTable dt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn Bill_id_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Id, typeof(Int32));
            DataColumn Bill_ID_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_ID, typeof(Int32));

            DataColumn Bill_date_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Date, typeof(DateTime));

            DataColumn Bill_Number_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Number, typeof(string));

            DataColumn Account_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Account, typeof(string));


            DataColumn User_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_EnterdBy, typeof(string));
            DataColumn Field_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Name_Field, typeof(string));

            DataRow drow = dt.NewRow();
            drow[Bill_id_col] = man.ID_MAN;

            drow[Bill_date_col] = man.DATE_MAN;
            drow[Bill_Number_col] = man.MAN_NO;

            // The account column shows COL_REP_NAME from the first item of the factory code list,
            // so that list must return a row.
            DataTable dtt_acc = DAL_LISTS_MAIN.LIST_ITEMS_Get_By_REL_CODE_t_And_D(DAL_GENERAL.To_String(DAL_GENERAL.LIST_NAME_LIST_NAME_FACTORY_CODE));

            drow[Account_col] = DAL_GENERAL.To_String(dtt_acc.Rows[DAL_GENERAL.START_RECORD][DAL_GENERAL.COL_REP_NAME]);
            // MAN_NAME_FIELD picks an Arabic field label: 0 embroidery, 1 translation, 2 shape, 4
            // sound. 3 or any other value leaves the column unset.
            if (man.MAN_NAME_FIELD == 0)
                drow[Field_name_col] = "التطريز";
            else if (man.MAN_NAME_FIELD == 1)
                drow[Field_name_col] = "الترجمة";
            else if (man.MAN_NAME_FIELD == 2)
                drow[Field_name_col] = "الشكل";
            else if (man.MAN_NAME_FIELD == 4)
                drow[Field_name_col] = "الصوت";


            drow[User_name_col] = DAL_TABLES.USER_BRANCH_Get_User_By_USER_BRANCH_CODE(DAL_GENERAL.Entered_user);


            dt.Rows.Add(drow);
            // The order lines take the same source columns as the POS prints, but name, quantity
            // and price are mapped to the material report names.
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_Name, DAL_GENERAL.col_Material_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Qnt, DAL_GENERAL.col_Material_Quantity);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Price, DAL_GENERAL.col_Material_Price);

            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Discount_Value, DAL_GENERAL.col_BIL_DET_Material_Discount_Value);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Unit_Name, DAL_GENERAL.col_BIL_DET_Unit_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Total, DAL_GENERAL.col_BIL_DET_Material_Total);


            // As in the POS prints, the header takes the details name and the lines the master
            // name, and no relation is added.
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(man.DT_ORDER, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.AddDataTable(ds, dt);
            DAL_GENERAL.AddDataTable(ds, man.DT_ORDER);


            return ds;
        }
        /// <summary>
        /// Prepares a manufacturing pattern print in the same shape as Print_Man_Bill, with no date
        /// column. The pattern quantity, cost and service quantity and cost columns are added to
        /// the order lines.
        /// </summary>
        public static DataSet Print_Man_Patern(int pat_id)
        {

            MANFACT man = DAL_MANFACT.PATERN_GET_BY_ID(pat_id);
            DataSet ds = DAL_GENERAL.Create_DataSet_Report();

            DataTable dt = DAL_GENERAL.Create_DataTable_Report();
            DataColumn Bill_id_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Id, typeof(Int32));
            DataColumn Bill_ID_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_ID, typeof(Int32));


            DataColumn Bill_Number_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Number, typeof(string));

            DataColumn Account_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Account, typeof(string));


            DataColumn User_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_EnterdBy, typeof(string));
            DataColumn Field_name_col = DAL_GENERAL.DataTable_ADD_COLUMN(dt, DAL_GENERAL.Col_Name_Field, typeof(string));

            DataRow drow = dt.NewRow();
            drow[Bill_id_col] = man.ID_MAN;


            drow[Bill_Number_col] = man.MAN_NO;

            DataTable dtt_acc = DAL_LISTS_MAIN.LIST_ITEMS_Get_By_REL_CODE_t_And_D(DAL_GENERAL.To_String(DAL_GENERAL.LIST_NAME_LIST_NAME_FACTORY_CODE));

            drow[Account_col] = DAL_GENERAL.To_String(dtt_acc.Rows[DAL_GENERAL.START_RECORD][DAL_GENERAL.COL_REP_NAME]);
            if (man.MAN_NAME_FIELD == 0)
                drow[Field_name_col] = "التطريز";
            else if (man.MAN_NAME_FIELD == 1)
                drow[Field_name_col] = "الترجمة";
            else if (man.MAN_NAME_FIELD == 2)
                drow[Field_name_col] = "الشكل";
            else if (man.MAN_NAME_FIELD == 4)
                drow[Field_name_col] = "الصوت";

            drow[User_name_col] = DAL_TABLES.USER_BRANCH_Get_User_By_USER_BRANCH_CODE(DAL_GENERAL.Entered_user);


            dt.Rows.Add(drow);

            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_Name, DAL_GENERAL.col_Material_Name);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_MAN_PAT_BIL_DET_pat_Qnt, DAL_GENERAL.col_Material_Quantity);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_MAN_PAT_BIL_DET_pat_Cost, DAL_GENERAL.col_Material_COST);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Price, DAL_GENERAL.col_Material_Price);

            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_MAN_PAT_BIL_DET_pat_Qnt_serv, DAL_GENERAL.col_TO_SHOW_QUANTITY);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_MAN_PAT_BIL_DET_pat_Cost_serv, DAL_GENERAL.col_TO_SHOW_PRICE);

            DAL_GENERAL.SET_COLUMN_VALUE(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Quantity, DAL_GENERAL.col_Material_Quantity);

            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Total, DAL_GENERAL.col_BIL_DET_Material_Total);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Discount_Value, DAL_GENERAL.col_BIL_DET_Material_Discount_Value);
            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat, DAL_GENERAL.col_BIL_DET_Material_Discount_Rat);

            DAL_GENERAL.REPORT_ADD_COLUMN(man.DT_ORDER, DAL_GENERAL.col_BIL_DET_Unit_Name, DAL_GENERAL.col_BIL_DET_Unit_Name);

            DAL_GENERAL.REPORT_ADD_TABEL_NAME(dt, DAL_GENERAL.Report_Details_TableName);
            DAL_GENERAL.REPORT_ADD_TABEL_NAME(man.DT_ORDER, DAL_GENERAL.Report_MAster_TableName);
            DAL_GENERAL.AddDataTable(ds, dt);
            DAL_GENERAL.AddDataTable(ds, man.DT_ORDER);


            return ds;
        }




        /// <summary>
        /// Material movement rows from the backend picked by connection_type; is_link is passed
        /// through untouched.
        /// </summary>
        public static DataTable Material_Movment(Parm p, bool is_link)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Material_Movment(p, is_link);

            return MYSQL_DAL_REPORT.Material_Movment(p, is_link);


        }

        /// <summary>
        /// Serial rows for the filters in p, routed like the other report queries.
        /// </summary>
        public static DataTable Material_SERIAL(Parm p)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Material_SERIAL(p);

            return MYSQL_DAL_REPORT.Material_SERIAL(p);



        }
        /// <summary>
        /// FIFO material report built by the selected backend from the filters in parm.
        /// </summary>
        public static DataTable Material_Report_FIFO(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Material_Report_FIFO(parm);

            return MYSQL_DAL_REPORT.Material_Report_FIFO(parm);

        }
        /// <summary>
        /// Average-cost material report, routed by connection_type.
        /// </summary>
        public static DataTable Material_Report_AVG(Parm parm)
        {



            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Material_Report_AVG(parm);

            return MYSQL_DAL_REPORT.Material_Report_AVG(parm);
        }

        /// <summary>
        /// The out value is assigned by the chosen backend and handed straight back with its table;
        /// this method adds nothing to either.
        /// </summary>
        public static DataTable Goods_Price_AVG(Parm parm, out decimal value)
        {


            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Goods_Price_AVG(parm, out value);

            return MYSQL_DAL_REPORT.Goods_Price_AVG(parm, out value);

        }

        /// <summary>
        /// Last-price goods report; like the other Goods_Price_ calls, the out value comes from the
        /// backend unchanged.
        /// </summary>
        public static DataTable Goods_Price_Last(Parm parm, out decimal value)
        {


            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Goods_Price_Last(parm, out value);

            return MYSQL_DAL_REPORT.Goods_Price_Last(parm, out value);


        }
        /// <summary>
        /// FIFO goods pricing; Value is filled by the backend that runs the query.
        /// </summary>
        public static DataTable Goods_Price_FIFO(Parm parm, out decimal Value)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Goods_Price_FIFO(parm, out Value);

            return MYSQL_DAL_REPORT.Goods_Price_FIFO(parm, out Value);
        }

        /// <summary>
        /// Card-based goods pricing, with the out value set by the selected backend.
        /// </summary>
        public static DataTable Goods_Price_Card(Parm parm, out decimal value)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Goods_Price_Card(parm, out value);

            return MYSQL_DAL_REPORT.Goods_Price_Card(parm, out value);
        }
        /// <summary>
        /// Balance of one account in one currency as of d at the price cur_price. The dateless
        /// overload below passes the current moment as d.
        /// </summary>
        public static decimal Account_Balance(int acc_id, int cur_id, DateTime d, decimal cur_price)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Balance(acc_id, cur_id, d, cur_price);

            return MYSQL_DAL_REPORT.Account_Balance(acc_id, cur_id, d, cur_price);



        }


        /// <summary>
        /// This overload, which has no date, gives the balance up to now.
        /// </summary>
        public static decimal Account_Balance(int acc_id, int cur_id, decimal cur_price)
        {
            return Account_Balance(acc_id, cur_id, DateTime.Now, cur_price);
        }
        /// <summary>
        /// Balance table for the filters in p; the Parm overload that takes a date and returns a
        /// single decimal comes later.
        /// </summary>
        public static DataTable Account_Balance(Parm p)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Balance(p);

            return MYSQL_DAL_REPORT.Account_Balance(p);

        }

        /// <summary>
        /// End-date report for the filters in parm, routed by connection_type.
        /// </summary>
        public static DataTable EndDate_Report(Parm parm)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.EndDate_Report(parm);

            return MYSQL_DAL_REPORT.EndDate_Report(parm);

        }
        /// <summary>
        /// Minimum-quantity report; it takes no filters and leaves the query entirely to the
        /// backend.
        /// </summary>
        public static DataTable Min_Quntity_Report()
        {


            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Min_Quntity_Report();

            return MYSQL_DAL_REPORT.Min_Quntity_Report();



        }

        /// <summary>
        /// cond1 and cond2 are passed to the backend as given, together with p.
        /// </summary>
        public static DataTable Recycle_Report(Parm p, string cond1, string cond2)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Recycle_Report(p, cond1, cond2);

            return MYSQL_DAL_REPORT.Recycle_Report(p, cond1, cond2);
        }



        /// <summary>
        /// The inventory DataSet is built by the backend, with security_degree passed on alongside
        /// the filters.
        /// </summary>
        public static DataSet Bill_Inventory(Parm parm, int security_degree)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Bill_Inventory(parm, security_degree);

            return MYSQL_DAL_REPORT.Bill_Inventory(parm, security_degree);
        }



        /// <summary>
        /// Debit age report for the filters in parm.
        /// </summary>
        public static DataTable Debit_Age(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Debit_Age(parm);

            return MYSQL_DAL_REPORT.Debit_Age(parm);

        }

        /// <summary>
        /// Debit top report, routed like the rest.
        /// </summary>
        public static DataTable Debit_Top(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Debit_Top(parm);

            return MYSQL_DAL_REPORT.Debit_Top(parm);

        }
        /// <summary>
        /// Monthly material report from the selected backend.
        /// </summary>
        public static DataTable Material_Monthly(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Material_Monthly(parm);

            return MYSQL_DAL_REPORT.Material_Monthly(parm);
        }
        /// <summary>
        /// Material stasis report from the selected backend.
        /// </summary>
        public static DataTable Material_Stasis(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Material_Stasis(parm);

            return MYSQL_DAL_REPORT.Material_Stasis(parm);

        }

        /// <summary>
        /// Voucher listing for the filters in parm.
        /// </summary>
        public static DataTable Debit_Voucher(Parm parm)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Debit_Voucher(parm);

            return MYSQL_DAL_REPORT.Debit_Voucher(parm);
        }
        /// <summary>
        /// Command listing for the filters in parm.
        /// </summary>
        public static DataTable Debit_Command(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Debit_Command(parm);

            return MYSQL_DAL_REPORT.Debit_Command(parm);


        }
        /// <summary>
        /// Teacher details come back as a DataSet from the backend, unlike the DataTable-returning
        /// teacher queries below.
        /// </summary>
        public static DataSet Account_Teacher_Details(Parm p)
        {


            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Teacher_Details(p);

            return MYSQL_DAL_REPORT.Account_Teacher_Details(p);


        }
        /// <summary>
        /// Teacher totals for the filters in p.
        /// </summary>
        public static DataTable Account_Teacher_Total(Parm p)
        {


            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Teacher_Total(p);

            return MYSQL_DAL_REPORT.Account_Teacher_Total(p);
        }
        /// <summary>
        /// Parent detail rows for the teacher filters in p.
        /// </summary>
        public static DataTable Account_Teacher_Parent_Details(Parm p)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Teacher_Parent_Details(p);

            return MYSQL_DAL_REPORT.Account_Teacher_Parent_Details(p);

        }
        /// <summary>
        /// Parent totals for the teacher filters in p.
        /// </summary>
        public static DataTable Account_Teacher_Parent_Total(Parm p)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Teacher_Parent_Total(p);

            return MYSQL_DAL_REPORT.Account_Teacher_Parent_Total(p);
        }
        /// <summary>
        /// Monthly parent totals for the teacher filters in p.
        /// </summary>
        public static DataTable Account_Teacher_Parent_Total_Monthly(Parm p)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Teacher_Parent_Total_Monthly(p);

            return MYSQL_DAL_REPORT.Account_Teacher_Parent_Total_Monthly(p);


        }


        /// <summary>
        /// Tax report, with security_degree passed to the backend.
        /// </summary>
        public static DataTable Tax_Report(Parm parm, int security_degree)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Tax_Report(parm, security_degree);

            return MYSQL_DAL_REPORT.Tax_Report(parm, security_degree);

        }

        /// <summary>
        /// Tax report returned as a DataSet, with security_degree passed on.
        /// </summary>
        public static DataSet Tax_Report_Syr(Parm parm, int security_degree)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Tax_Report_Syr(parm, security_degree);

            return MYSQL_DAL_REPORT.Tax_Report_Syr(parm, security_degree);
        }




        /// <summary>
        /// Single balance figure up to to_date for the filters in p.
        /// </summary>
        public static decimal Account_Balance(Parm p, DateTime to_date)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Account_Balance(p, to_date);

            return MYSQL_DAL_REPORT.Account_Balance(p, to_date);



        }

        /// <summary>
        /// All debit definitions, with no filter applied here.
        /// </summary>
        public static DataTable Debit_Def_All_Get()
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Debit_Def_All_Get();

            return MYSQL_DAL_REPORT.Debit_Def_All_Get();



        }

        /// <summary>
        /// Salmane_Teacher rows for the filters in parm.
        /// </summary>
        public static DataTable Salmane_Teacher(Parm parm)
        {

            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Salmane_Teacher(parm);

            return MYSQL_DAL_REPORT.Salmane_Teacher(parm);
        }

        /// <summary>
        /// Salmane_Teacher_Details returns a DataSet from the backend chosen by connection_type.
        /// </summary>
        public static DataSet Salmane_Teacher_Details(Parm parm)
        {
            if (DAL_GENERAL.connection_type == 0)
                return SQL_DAL_REPORT.Salmane_Teacher_Details(parm);

            return MYSQL_DAL_REPORT.Salmane_Teacher_Details(parm);
        }
    }
}
