/*
 * Turns one stored voucher into the tables its print reads, and gathers several vouchers into one
 * collection. DEBIT_Get_By_ID loads the voucher. When the connection type is not 1,
 * From_SQL_Server first copies its fields into the deb_ names, and every later step reads only
 * those names. That copy must come first, because the voucher number, currency id and detail rows
 * are all read after it. DEBIT_Get_Collection calls DEBIT_Get_By_ID once per id and merges each
 * voucher's line and summary tables into shared ones.
 */
using System;
using System.Data;
using MODEL;

namespace DAL
{
    /// <summary>
    /// A voucher shaped for its print: a header row (its number, date, text and rate), a row per
    /// line, a row of totals and the accounts it touches. A line of the voucher's own account is
    /// the customer or supplier it is for; the others are normal accounts. The value of a line is
    /// its debit less its credit.
    /// </summary>
    public static class DAL_debits
    {
        public static Debit DEBIT_Get_By_ID(int deb_id)
        {
            Debit deb = DAL_Debit.Debit_Get(deb_id);
            // Under connection type 1 the deb_ fields are used as loaded; under any other type
            // they are filled from the voucher's own fields before they are read.
            if (DAL_GENERAL.connection_type != 1) From_SQL_Server(deb);
            deb.deb_number = deb.deb_VOUCHER_NO;
            // Which currency table is read depends on the connection type. On the copied path
            // deb_cur_id is the currency of the first detail line.
            DataTable cur = DAL_GENERAL.select_values(DAL_GENERAL.connection_type == 1 ? "SELECT CUR_NAME FROM CUR_SET WHERE CUR_ID = @p0" : "SELECT curency_desc FROM curency WHERE curency_no = @p0", deb.deb_cur_id);
            // With no currency row the name is empty, and that empty name also heads the summary
            // row.
            deb.CURRENCY_NAME_ARABIC = cur.Rows.Count > 0 ? cur.Rows[0][0].ToString() : "";
            // Formatted once and reused in the header row and in both date columns of every line.
            string date = DAL_GENERAL.Date_Time_To_String(deb.deb_date);

            // The header has exactly one row, with serial fixed at 1. Its Value column holds the
            // voucher's rate (deb_cur_price), not an amount.
            deb.DEBIT_MASTER_DT = new DataTable();
            foreach (string col in new[] { DAL_GENERAL.Col_Id, DAL_GENERAL.Col_Ser, DAL_GENERAL.Col_Number })
                deb.DEBIT_MASTER_DT.Columns.Add(col, typeof(int));
            deb.DEBIT_MASTER_DT.Columns.Add(DAL_GENERAL.Col_Date, typeof(string));
            deb.DEBIT_MASTER_DT.Columns.Add(DAL_GENERAL.Col_Text, typeof(string));
            deb.DEBIT_MASTER_DT.Columns.Add(DAL_GENERAL.Col_Value, typeof(decimal));
            deb.DEBIT_MASTER_DT.Rows.Add(deb.deb_id, 1, deb.deb_VOUCHER_NO, date, deb.deb_notes, deb.deb_cur_price);

            // Columns are typed in three groups: ints, decimals and strings. Any column the loop
            // below does not set (the cost, billed and centre columns) stays DBNull in every row.
            DataTable op = new DataTable();
            foreach (string col in new[] { DAL_GENERAL.Col_Id, DAL_GENERAL.Col_DEBIT_OPERATION_DebitID, DAL_GENERAL.Col_Account_Id,
                DAL_GENERAL.Col_Cost_Center_ID, DAL_GENERAL.Col_DEBIT_OPERATION_Account_All, DAL_GENERAL.Col_DEBIT_OPERATION_Account_All_To,
                "Sub_Type", DAL_GENERAL.Col_Billed_From_Money_Id, DAL_GENERAL.Col_Billed_To_Money_Id, DAL_GENERAL.Col_Billed_BILL_From_ID,
                DAL_GENERAL.Col_Billed_Money_Account_Id, DAL_GENERAL.Col_Billed_Money_Cost_Center_Id, DAL_GENERAL.Col_Billed_Money_Service_ID })
                op.Columns.Add(col, typeof(int));
            foreach (string col in new[] { DAL_GENERAL.Col_Value, DAL_GENERAL.Col_DEBIT_OPERATION_Value, DAL_GENERAL.Col_DEBIT_OPERATION_Account_value,
                DAL_GENERAL.Col_DEBIT_OPERATION_EX_MONEY_Fensial, DAL_GENERAL.col_DEBIT_OPERATION_EX_MONEY, DAL_GENERAL.col_Bill_DET_Service_Far_Rat,
                DAL_GENERAL.Col_Bill_DET_Service_Far_Value, DAL_GENERAL.Col_Bill_DET_Service_Far_Qnt,
                DAL_GENERAL.col_debitOPeration_cost_Acc_To_ID_col, DAL_GENERAL.col_debitOPeration_cost_Acc_From_ID_col })
                op.Columns.Add(col, typeof(decimal));
            foreach (string col in new[] { DAL_GENERAL.Col_Date, DAL_GENERAL.col_debit_Name, DAL_GENERAL.Col_Text,
                DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Date, DAL_GENERAL.Col_DEBIT_OPERATION_Account_Text,
                DAL_GENERAL.Col_EnterdBy, DAL_GENERAL.Col_CURRENT_CENTER_COST_ID, DAL_GENERAL.col_Acc_To_CNTR, DAL_GENERAL.col_Acc_FROM_CNTR })
                op.Columns.Add(col, typeof(string));

            // One row per line, always with Id 1, carrying the line's account name and its rate as
            // EX_MONEY.
            DataTable added = new DataTable();
            added.Columns.Add(DAL_GENERAL.Col_Id, typeof(int));
            added.Columns.Add(DAL_GENERAL.col_debit_Name, typeof(string));
            added.Columns.Add("EX_MONEY", typeof(decimal));

            // Running totals over all lines. The debits become the voucher total, and both totals
            // go to the summary row.
            decimal debits = 0, credits = 0;
            foreach (DataRow line in deb.deb_details.Rows)
            {
                decimal deb_amount = DAL_GENERAL.ConvertToDecimal(line["det_deb"]), cred_amount = DAL_GENERAL.ConvertToDecimal(line["det_cred"]);
                // Signed value of the line; for example, debit 0 and credit 250 give -250. The
                // EX_MONEY and Far_Value columns take its absolute value, 250.
                decimal value = deb_amount - cred_amount;
                int acc_id = DAL_GENERAL.To_Int(line["acc_id"]);
                debits += deb_amount;
                credits += cred_amount;
                DataRow dr = op.NewRow();
                dr[DAL_GENERAL.Col_Id] = deb.deb_id;
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_DebitID] = deb.deb_id;
                dr[DAL_GENERAL.Col_Account_Id] = acc_id;
                dr[DAL_GENERAL.Col_Cost_Center_ID] = DAL_GENERAL.To_Int(line["deb_cost_center_ID"]);
                // Both the from and to account columns hold the line's own account.
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Account_All] = acc_id;
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Account_All_To] = acc_id;
                dr["Sub_Type"] = -1;
                dr[DAL_GENERAL.Col_Value] = value;
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Value] = value;
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Account_value] = value;
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_EX_MONEY_Fensial] = DAL_GENERAL.ConvertToDecimal(line["cur_price"]);
                dr[DAL_GENERAL.col_DEBIT_OPERATION_EX_MONEY] = Math.Abs(value);
                // Rate 0 and quantity 1 make each line read as a single unit of its absolute
                // value.
                dr[DAL_GENERAL.col_Bill_DET_Service_Far_Rat] = 0;
                dr[DAL_GENERAL.Col_Bill_DET_Service_Far_Value] = Math.Abs(value);
                dr[DAL_GENERAL.Col_Bill_DET_Service_Far_Qnt] = 1;
                dr[DAL_GENERAL.Col_Date] = date;
                dr[DAL_GENERAL.col_debit_Name] = line["acc_name"];
                dr[DAL_GENERAL.Col_Text] = line["det_detail_note"];
                // "1" marks a line on the voucher's own account, the customer or supplier it is
                // for; any other account gets "0".
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Account_Type] = acc_id == deb.deb_ACC_ID ? "1" : "0";
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Account_Date] = date;
                dr[DAL_GENERAL.Col_DEBIT_OPERATION_Account_Text] = line["det_detail_note"];
                op.Rows.Add(dr);
                added.Rows.Add(1, line["acc_name"], line["cur_price"]);
            }
            deb.DEBIT_OPERATION = op;
            deb.ADDED_ACC = added;
            deb.deb_total_amount = debits;
            // The count of lines, since op gets one row per detail row.
            deb.total_qut = op.Rows.Count;

            // A single summary row: serial 1, the currency name, total debits and total credits.
            deb.SUMMARY_REPORT = new DataTable();
            deb.SUMMARY_REPORT.Columns.Add(DAL_GENERAL.Col_Ser, typeof(int));
            deb.SUMMARY_REPORT.Columns.Add(DAL_GENERAL.Col_Text, typeof(string));
            deb.SUMMARY_REPORT.Columns.Add(DAL_GENERAL.Col_Num1, typeof(decimal));
            deb.SUMMARY_REPORT.Columns.Add(DAL_GENERAL.Col_Num2, typeof(decimal));
            deb.SUMMARY_REPORT.Rows.Add(1, deb.CURRENCY_NAME_ARABIC, debits, credits);
            return deb;
        }

        /// <summary>
        /// A SQL Server voucher under the names read above: its id, number, text and account, a
        /// line per detail row (a value below 0 is a credit, any other a debit) and the currency
        /// of its first line.
        /// </summary>
        private static void From_SQL_Server(Debit deb)
        {
            // Copies the voucher's id, number, text and own account into the names DEBIT_Get_By_ID
            // reads.
            deb.deb_id = deb.Id;
            deb.deb_VOUCHER_NO = deb.No;
            deb.deb_notes = deb.Statement;
            deb.deb_ACC_ID = deb.FromAccId;
            // A fresh table whose column names match what DEBIT_Get_By_ID reads from each line;
            // all columns are typed object.
            deb.deb_details = new DataTable();
            foreach (string col in new[] { "det_deb", "det_cred", "acc_id", "deb_cost_center_ID", "cur_price", "acc_name", "det_detail_note" })
                deb.deb_details.Columns.Add(col, typeof(object));
            foreach (DataRow line in deb.DetailsTable.Rows)
            {
                decimal value = DAL_GENERAL.ConvertToDecimal(line["deb_value"]);
                // The sign picks the column: 250 gives debit 250 and credit 0, -80 gives 0 and 80,
                // and 0 gives 0 in both. No cost center is carried, so that column gets DBNull.
                deb.deb_details.Rows.Add(Math.Max(value, 0), Math.Max(-value, 0), line["deb_fac_id"], DBNull.Value, line["deb_curr_factor"], line["fac_name"], line["deb_text"]);
            }
            // With no lines, the currency id and rate keep whatever Debit_Get set.
            if (deb.DetailsTable.Rows.Count == 0) return;
            // Only the first line's currency and factor are read. The other lines' currencies do
            // not affect the voucher's currency.
            deb.deb_cur_id = DAL_GENERAL.To_Int(deb.DetailsTable.Rows[0]["deb_curr_id"]);
            deb.deb_cur_price = DAL_GENERAL.ConvertToDecimal(deb.DetailsTable.Rows[0]["deb_curr_factor"]);
        }

        /// <summary>
        /// The vouchers of a list of ids, with all their lines in one table and their totals in
        /// another.
        /// </summary>
        public static DebitCollection DEBIT_Get_Collection(string deb_ids)
        {
            DebitCollection debits = new DebitCollection();
            // Splits on the first character of Arr_Split_Char. Each piece loads its voucher in
            // full, so a repeated id is loaded again and its rows are added twice.
            foreach (string id in deb_ids.Split(DAL_GENERAL.Arr_Split_Char[0]))
            {
                Debit deb = DEBIT_Get_By_ID(DAL_GENERAL.To_Int(id));
                debits.Items.Add(deb);
                // The shared tables start with no columns. The first Merge brings in the schema,
                // and later merges append rows.
                debits.TOTAL_DET_SER_DT.Merge(deb.DEBIT_OPERATION);
                debits.TOTAL_MASTER_SER_DT.Merge(deb.SUMMARY_REPORT);
            }
            return debits;
        }
    }
}
