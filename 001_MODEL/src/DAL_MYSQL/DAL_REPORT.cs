/*
 * Builds the MySQL report data. Most methods compose SQL text from a Parm (dates, id lists,
 * currency, cost center, flags) and run it through DAL_GENERAL.SQUERY_SELECT or a MySqlCommand.
 * Many then work on the rows in memory: they spread balances or stock over bills and serials, add
 * running balances, or merge grouped totals onto account lists. Report designs are written through
 * the REPORT_DESGIN stored procedures and read back by id. Shared helpers build the currency
 * expressions (Balance_Fields_Get), the opening balance (Account_Balance with a Parm) and the
 * common price and statement queries, so several public reports only wrap them. The statement
 * reports save a log entry before they query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;
using DAL;
using MODEL;
using MySql.Data.MySqlClient;

namespace DAL_MYSQL
{
    /// <summary>
    /// The reports on MySQL: each runs the query its SQL Server twin runs, on the report views of
    /// the MySQL schema (report_material, report_account and report_bill stand for Material,
    /// Account and Bill), and returns the same columns.
    /// </summary>
    public class DAL_REPORT
    {
        public DAL_REPORT() { }

        /// <summary>
        /// Inserts a design through the REPORT_DESGIN_ADD procedure and returns the procedure's
        /// scalar result cast to int, so the procedure must return an integer and not null. The
        /// connection is opened only for the call and closed in finally, whether the call succeeds
        /// or fails.
        /// </summary>
        public static int DESGIN_ADD(REPORT_DESGIN DES)
        {
            int result = 0;
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection con = new MySqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_ADD";

            // All five design fields are passed by name, including the layout bytes (DES_CONTENT)
            // as @txt_logo. The names must match the procedure's parameters.
            MySqlParameter txt_id_pk = cmd.Parameters.AddWithValue("@txt_id_pk", DES.DES_ID_PK);
            MySqlParameter txt_name = cmd.Parameters.AddWithValue("@txt_name", DES.DES_NAME);
            MySqlParameter txt_system = cmd.Parameters.AddWithValue("@txt_system", DES.REPORT_NAME);
            MySqlParameter txt_flag_default = cmd.Parameters.AddWithValue("@txt_flag_default", DES.DES_DEFAULT);
            MySqlParameter txt_logo = cmd.Parameters.AddWithValue("@txt_logo", DES.DES_CONTENT);

            try
            {
                cmd.Connection.Open();

                result = (int)cmd.ExecuteScalar();

                return result;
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
        /// Updates a design's report name and default flag by id through REPORT_DESGIN_UPDATE. It
        /// returns true once the call completes; an error reaches the caller after the connection
        /// is closed.
        /// </summary>
        public static bool DESGIN_UPDATE(REPORT_DESGIN DES)
        {
            bool result = false;
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection con = new MySqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_UPDATE";

            MySqlParameter txt_system = cmd.Parameters.AddWithValue("@txt_system", DES.REPORT_NAME);
            MySqlParameter txt_flag_default = cmd.Parameters.AddWithValue("@txt_flag_default", DES.DES_DEFAULT);
            cmd.Parameters.AddWithValue("@txt_id_pk", DES.DES_ID_PK);
            try
            {
                cmd.Connection.Open();

                int x = cmd.ExecuteNonQuery();

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return result;
        }

        public static bool DESGIN_RENAME(int des_id_pk, string des_name)
        {
            bool result = false;
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection con = new MySqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_RENAME";

            cmd.Parameters.AddWithValue("@txt_system", des_name);
            cmd.Parameters.AddWithValue("@txt_id_pk", des_id_pk);

            try
            {
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return result;
        }

        /// <summary>
        /// Sets txt_system of one design with a plain UPDATE instead of a procedure. Doubling each
        /// single quote keeps the name a single SQL string literal: a'b becomes a''b. A null name
        /// adds nothing to the text, so the column is set to an empty string. The result is
        /// whatever DAL_GENERAL.one_op reports.
        /// </summary>
        public static bool DESGIN_SET_DEFUALT(int des_id_pk, string report_name)
        {
            string safe_name = report_name == null ? null : report_name.Replace("'", "''");
            return DAL_GENERAL.one_op("UPDATE REPORT_DESGIN SET txt_system='" + safe_name + "'" +
                " WHERE txt_id_pk=" + des_id_pk.ToString());
        }

        /// <summary>
        /// Deletes a design by id through REPORT_DESGIN_DELETE and returns true after the call; an
        /// error is rethrown once the connection is closed.
        /// </summary>
        public static bool DESGIN_DELETE(int des_id_pk)
        {
            bool result = false;
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection con = new MySqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_DELETE";

            MySqlParameter txt_id_pk = cmd.Parameters.AddWithValue("@txt_id_pk", des_id_pk);

            try
            {
                cmd.Connection.Open();

                int x = cmd.ExecuteNonQuery();

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                throw ex;
            }
            finally
            {
                con.Close();
            }
            return result;
        }

        /// <summary>
        /// Reads one design row by id into a new REPORT_DESGIN. When no row matches, the object
        /// keeps its default field values. DES_CONTENT is set only when txt_logo is not NULL.
        /// </summary>
        public static REPORT_DESGIN DESGIN_GET_BY_ID(int DES_ID)
        {
            MySqlConnection Con = new MySqlConnection();
            Con.ConnectionString = DAL_GENERAL.str_connection_string;
            MySqlDataReader Reader;
            REPORT_DESGIN DES = new REPORT_DESGIN();

            // The id is an int, so building it into the query text can only add digits.
            string Query = "SELECT * FROM REPORT_DESGIN WHERE txt_id_pk=" + DES_ID.ToString();
            MySqlCommand SQLCommand = new MySqlCommand(Query);
            SQLCommand.Connection = Con;
            try
            {
                Con.Open();
                Reader = SQLCommand.ExecuteReader();
                if (Reader.Read())
                {
                    // The (int) cast requires txt_id_pk to come back as a 32-bit integer.
                    DES.DES_ID_PK = (int)Reader["txt_id_pk"];
                    DES.DES_NAME = Reader["txt_name"].ToString();
                    DES.REPORT_NAME = Reader["txt_system"].ToString();

                    MemoryStream ms = new MemoryStream();
                    if (Reader["txt_logo"] != DBNull.Value)
                    {
                        byte[] m1 = (byte[])Reader["txt_logo"];

                        foreach (byte b1 in m1)
                        {
                            ms.WriteByte(b1);
                        }

                        DES.DES_CONTENT = m1;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Con.Close();
            }

            return DES;
        }

        /// <summary>
        /// Lists those serials of a material that also appear in Material_Serial_Sold, under one
        /// heading row per material, with an optional count row at the end. p.ACC_ID is looked up
        /// as a material. If its txt_mat_sadika is 0, it is the main material and its children
        /// (txt_parent_id) are included. Otherwise txt_mat_sadika is the main material and ACC_ID
        /// selects serials by txt_sub_id.
        /// </summary>
        public static DataTable Material_SERIAL(Parm p)
        {
            bool all = DAL_GENERAL.CHECK_PERIOD("Material_Serial", p.FROM_DATE, p.TO_DATE, p.TO_DATE);
            string Query = "";
            Query = "SELECT Material.id_pk, Material.txt_name, Material.txt_full_name, Material_Serial.*";
            Query = Query + " FROM Material_Serial INNER JOIN report_material AS Material ON Material.id_pk=Material_Serial.txt_mat_id";
            string Condition = " WHERE 1=1";
            int mat_id = 0;
            int sub_id = 0;
            int p4;
            MATERIAL mat = DAL_MATERIAL.Material_Get(null, null, new int?(p.ACC_ID), out p4);
            // Example: ACC_ID 12 with txt_mat_sadika 0 gives the condition id_pk=12 OR
            // txt_parent_id=12. With txt_mat_sadika 5 it gives id_pk=5 AND txt_sub_id=12.
            if (mat.txt_mat_sadika == 0) mat_id = p.ACC_ID;
            else
            {
                mat_id = mat.txt_mat_sadika;
                sub_id = p.ACC_ID;
            }
            // When both ids are 0, no material condition is added and every material passes.
            if (mat_id != 0 || sub_id != 0)
            {
                if (sub_id == 0)
                {
                    Condition = Condition + " AND (Material.id_pk=" + mat_id.ToString() + " OR Material.txt_parent_id=" + mat_id.ToString() + ")";
                }
                else if (sub_id != 0)
                {
                    Condition = Condition + " AND (Material.id_pk=" + mat_id.ToString() + " AND Material_Serial.txt_sub_id=" + sub_id.ToString() + ")";
                }
            }
            DataTable dt, dt_result, dt_sold, dt_final;
            DataView view;
            DataTable dt_ids;
            // A non-zero MANUFACT_TYPE further keeps only materials of that txt_type.
            if (p.MANUFACT_TYPE != 0)
            {
                int man_type = p.MANUFACT_TYPE;
                Condition = Condition + " AND Material.txt_type=" + man_type.ToString();
            }
            // Ordering by material and then serial date means rows are taken in that order when
            // they are imported below.
            Query = Query + Condition + " ORDER BY Material.id_pk, Material_Serial.txt_date ASC";
            dt = DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
            dt_result = dt.Clone();
            dt_sold = DAL_GENERAL.SQUERY_SELECT("SELECT txt_mat_id AS txt_acc_no, txt_serial FROM Material_Serial_Sold");
            // A row is kept only when both its material id and its serial text are found among the
            // sold serials. The serial is quote-escaped so that a quote inside it does not break
            // the filter expression.
            foreach (DataRow dr in dt.Rows)
            {
                object id = dr["id_pk"];
                string filter = "txt_acc_no=" + (id == null ? null : id.ToString()) + " AND txt_serial='" + dr["txt_serial"].ToString().Replace("'", "''") + "'";
                if (dt_sold.Select(filter).Length > 0)
                {
                    dt_result.ImportRow(dr);
                }
            }
            dt_final = dt_result.Clone();
            view = new DataView(dt_result);
            // The distinct material ids of the kept rows; each id becomes one group.
            dt_ids = view.ToTable(true, new string[] { "id_pk" });
            foreach (DataRow dr in dt_ids.Rows)
            {
                DataRow[] rows = dt_result.Select("txt_acc_no=" + dr["id_pk"].ToString());
                // Heading row for the group: level 1, the material's full name in txt_acc_name and
                // its short name in txt_serial. The material's serial rows follow it.
                DataRow dr_head = dt_final.NewRow();
                dr_head["txt_acc_name"] = rows[0]["txt_full_name"];
                dr_head["txt_serial"] = rows[0]["txt_name"];
                dr_head["id_pk"] = rows[0]["id_pk"];
                dr_head["txt_level"] = 1;
                dt_final.Rows.Add(dr_head);
                DataRow[] rows2 = rows;
                for (int i = 0; i < rows2.Length; i++)
                {
                    DataRow dr2 = rows2[i];
                    dt_final.ImportRow(dr2);
                }
            }
            // With CAL_WAST, one row is appended holding the count of all serials that match the
            // same condition and dates, sold or not. The row is marked by the text txt_total in
            // txt_date.
            if (p.CAL_WAST)
            {
                string Query_total = "SELECT COUNT(*) AS `txt_acc_name` FROM Material_Serial INNER JOIN report_material AS Material ON Material.id_pk=Material_Serial.txt_mat_id" + Condition;
                DataTable dt_total = DAL_GENERAL.SQUERY_SELECT(Query_total, p.FROM_DATE, p.TO_DATE);
                foreach (DataRow dr in dt_total.Rows)
                {
                    DataRow dr_total = dt_final.NewRow();
                    dr_total["txt_date"] = "txt_total";
                    dr_total["txt_acc_name"] = dr["txt_acc_name"];
                    dt_final.Rows.Add(dr_total);
                }
            }
            // The two name columns were needed only to fill the heading rows, so they are removed
            // before the table is returned.
            dt_final.Columns.Remove("txt_name");
            dt_final.Columns.Remove("txt_full_name");
            return dt_final;
        }

        /// <summary>
        /// Goods_Price_Card
        /// </summary>
        /// <param name="parm"></param>
        /// <param name="value">goods values</param>
        /// <returns>price parm</returns>
        public static DataTable Goods_Price_Card(Parm parm, out decimal value)
        {
            bool all = DAL_GENERAL.CHECK_PERIOD("Material_Serial", parm.TO_DATE, parm.TO_DATE, parm.TO_DATE);
            string Condition = "";
            string Query, Query_Lmit;
            DataTable dt;
            decimal final_value, price;
            string Case_Query;
            int cur_id;
            // Builds the txt_p_price column from one of four price columns, chosen by price_type.
            // With cur_id 1 the price is multiplied by cur_price. price_type must be 1 to 4, or
            // the column is not created and the loop below has no txt_p_price to read.
            if (parm.cur_id == 1)
            {
                if (parm.price_type == 1)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price1 * " + price.ToString() + ") AS `txt_p_price`";
                }
                else if (parm.price_type == 2)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price2 * " + price.ToString() + ") AS `txt_p_price`";
                }
                else if (parm.price_type == 3)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price3 * " + price.ToString() + ") AS `txt_p_price`";
                }
                else if (parm.price_type == 4)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price4 * " + price.ToString() + ") AS `txt_p_price`";
                }
            }
            else
            {
                // For another currency, a CASE maps each material's currency id to its rate from
                // the currency table. The table's last row becomes the ELSE branch instead of a
                // WHEN, so its rate applies to any id not listed before it.
                Case_Query = "CASE Material.txt_cur_id";
                DataTable currencies = DAL_GENERAL.CURRENCY_TABLE();
                for (int l2 = 0; l2 < DAL_GENERAL.CURRENCY_TABLE().Rows.Count; l2++)
                {
                    if (l2 != DAL_GENERAL.CURRENCY_TABLE().Rows.Count - 1)
                    {
                        Case_Query = Case_Query + " WHEN " + DAL_GENERAL.CURRENCY_TABLE().Rows[l2]["txt_cur_id"].ToString() + " THEN " + DAL_GENERAL.CURRENCY_TABLE().Rows[l2]["txt_cur_price"].ToString();
                    }
                    else Case_Query = Case_Query + " ELSE " + DAL_GENERAL.CURRENCY_TABLE().Rows[l2]["txt_cur_price"].ToString() + " END)";
                }
                // A material already in the chosen currency is priced as its price times
                // cur_price. Any other material is priced as its price times its own currency's
                // rate, divided by cur_price. Example: price 10 at rate 3.5 with a report rate of
                // 2 gives 10 * 3.5 / 2 = 17.5.
                if (parm.price_type == 1)
                {
                    cur_id = parm.cur_id;
                    price = parm.cur_price;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price1 * " + parm.cur_price.ToString() + " ELSE Material.txt_price1 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS `txt_p_price`";
                }
                else if (parm.price_type == 2)
                {
                    cur_id = parm.cur_id;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price2 * " + parm.cur_price.ToString() + " ELSE Material.txt_price2 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS `txt_p_price`";
                }
                else if (parm.price_type == 3)
                {
                    cur_id = parm.cur_id;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price3 * " + parm.cur_price.ToString() + " ELSE Material.txt_price3 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS `txt_p_price`";
                }
                else if (parm.price_type == 4)
                {
                    cur_id = parm.cur_id;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price4 * " + parm.cur_price.ToString() + " ELSE Material.txt_price4 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS `txt_p_price`";
                }
            }
            Query = "SELECT Material.*" + Condition + ", 0.0 AS `txt_total_value` FROM report_material AS Material";
            // mat_ids is a ready comma-separated id list inserted into IN as it is. It must hold
            // at least one id for the SQL to be valid.
            Query_Lmit = " WHERE Material.id_pk IN (" + parm.mat_ids + ")";
            // Unless SHOW_ZERO is set, materials with zero quantity are left out. Unless SHOW_STOP
            // is set, stopped materials (txt_stop not 0) are left out too.
            if (!parm.SHOW_ZERO) Query_Lmit = Query_Lmit + " AND Material.txt_quantity<>0";
            if (!parm.SHOW_STOP) Query_Lmit = Query_Lmit + " AND Material.txt_stop=0";
            Query = Query + Query_Lmit + " ORDER BY Material.txt_code ASC";
            dt = DAL_GENERAL.SQUERY_SELECT(Query);

            final_value = 0;
            // Each row's value is price times quantity divided by 100, and the values are summed
            // into value. Rows with a NULL price or quantity keep 0.0 and add nothing. Example:
            // price 5 and quantity 300 give 15.
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["txt_p_price"] != DBNull.Value && dr["txt_quantity"] != DBNull.Value)
                {
                    dr["txt_total_value"] = Convert.ToDecimal(dr["txt_p_price"]) * Convert.ToDecimal(dr["txt_quantity"]) / 100;
                    final_value = final_value + Convert.ToDecimal(dr["txt_total_value"]);
                }
            }
            value = final_value;
            return dt;
        }

        /// <summary>
        /// Balance of one account up to date d: the sum of debits minus the sum of credits in
        /// V_Account_Balance_From_Query. The debit and credit expressions come from
        /// Balance_Fields_Get for the currency and rate.
        /// </summary>
        public static decimal Account_Balance(int acc_id, int cur_id, DateTime d, decimal cur_price)
        {
            MySqlCommand SQLCommand = new MySqlCommand();
            MySqlConnection Con = new MySqlConnection();
            Con.ConnectionString = DAL_GENERAL.str_connection_string;
            SQLCommand.Connection = Con;
            SQLCommand.CommandType = System.Data.CommandType.Text;
            string[] fields = Balance_Fields_Get(cur_id, cur_price);
            string cmd = "SELECT (SUM(" + fields[0] + ") - SUM(" + fields[1] + ")) AS `account_balance`, (SUM(" + fields[0] + ") - SUM(" + fields[1] + ")) AS `account_balance2`" +
                " FROM V_Account_Balance_From_Query WHERE txt_date<=@txt_todate AND (txt_acc_no=" + acc_id.ToString() + ")";
            // cur_id 0 adds no currency filter.
            if (cur_id != 0)
            {
                cmd = cmd + " AND txt_cur_id=" + cur_id.ToString();
            }
            SQLCommand.CommandText = cmd;
            SQLCommand.Parameters.AddWithValue("@txt_todate", d);
            DataTable dt = new DataTable();
            try
            {
                Con.Open();
                MySqlDataAdapter Adapter = new MySqlDataAdapter(SQLCommand);
                int Result = Adapter.Fill(dt);
                Con.Close();
                // Only the first cell is read. A NULL sum, when there are no lines, reaches
                // ConvertToDecimal as empty text.
                return DAL_GENERAL.ConvertToDecimal(dt.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Con.Close();
            }
        }

        /// <summary>
        /// Lists the serials with an expiry date that make up each material's current stock, then
        /// filters them by days left to expiry. The result table is built by hand so that its
        /// columns and types are fixed even when no row is added.
        /// </summary>
        public static DataTable EndDate_Report(Parm parm)
        {
            DataTable select1 = new DataTable();
            select1.Columns.Add("txt_row_id", typeof(int));
            DataColumn c2 = select1.Columns.Add("id_pk", typeof(int));
            DataColumn c3 = select1.Columns.Add("txt_unit_short_len", typeof(string));
            DataColumn c4 = select1.Columns.Add("txt_unit_short_len2", typeof(string));
            DataColumn c5 = select1.Columns.Add("txt_code", typeof(int));
            DataColumn c6 = select1.Columns.Add("txt_name", typeof(string));
            DataColumn c7 = select1.Columns.Add("txt_full_name", typeof(string));
            DataColumn c8 = select1.Columns.Add("txt_end_date", typeof(DateTime));
            DataColumn c9 = select1.Columns.Add("txt_p_price", typeof(decimal));
            select1.Columns.Add("txt_count", typeof(decimal));
            select1.Columns.Add("txt_del_count", typeof(int));
            DataColumn c12 = select1.Columns.Add("txt_date", typeof(DateTime));
            select1.Columns.Add("txt_acc_name", typeof(string));
            DataColumn c14 = select1.Columns.Add("txt_symbol", typeof(string));
            DataColumn c15 = select1.Columns.Add("txt_type1", typeof(int));
            string Query = "SELECT Material_Serial.*, Material.txt_code, Material.txt_name, Material.txt_full_name, Material.txt_type1, Material.txt_unit_short_len, Material.txt_unit_short_len2, Material.txt_symbol FROM Material_Serial INNER JOIN report_material AS Material ON Material.id_pk=Material_Serial.txt_mat_id WHERE Material_Serial.txt_end_date IS NOT NULL";
            DataTable dt_serial, dt_mat;
            DataRow[] dr9_0;
            int acc_id;
            if (parm.ACC_ID != 0)
            {
                acc_id = parm.ACC_ID;
                Query = Query + " AND Material.id_pk=" + acc_id.ToString();
            }
            // Only serials dated up to TO_DATE are read, earliest expiry first. That order decides
            // how stock is allocated below.
            Query = Query + " AND Material_Serial.txt_date<=@txt_todate ORDER BY Material_Serial.txt_end_date ASC";
            dt_serial = DAL_GENERAL.SQUERY_SELECT(Query, parm.TO_DATE);
            dt_mat = DAL_GENERAL.SQUERY_SELECT("SELECT * FROM V_Material_Quantity");
            select1.Rows.Clear();
            // For each material, the current quantity (txt_quantity_now) is spread over its
            // serials in expiry order. A serial smaller than what remains is listed with its full
            // serial quantity, which is then subtracted. The first serial that covers the rest is
            // listed with just the rest, and the material ends there. Example: quantity 10 and
            // serials of 4, 3 and 8 give rows of 4, 3 and 3. The listed quantity is stored in
            // txt_p_price.
            foreach (DataRow dr in dt_mat.Rows)
            {
                decimal mat_qty = DAL_GENERAL.ConvertToDecimal(dr["txt_quantity_now"].ToString());
                object mat_id = dr["id_pk"];
                DataRow[] dr3 = dt_serial.Select("txt_acc_no=" + (mat_id == null ? null : mat_id.ToString()));
                for (int z = 0; z < dr3.Length; z++)
                {
                    DataRow dr3_1;
                    DateTime t1;
                    TimeSpan span;
                    // A remainder of zero is covered by any serial of non-negative quantity, so
                    // such a material gets a single row of 0.
                    if ((decimal)dr3[z]["txt_serial_qty"] >= mat_qty)
                    {
                        dr3_1 = select1.NewRow();
                        dr3_1["txt_row_id"] = dr3[z]["txt_row_id"];
                        dr3_1["id_pk"] = dr3[z]["id_pk"];
                        dr3_1["txt_unit_short_len"] = dr3[z]["txt_unit_short_len"];
                        dr3_1["txt_name"] = dr3[z]["txt_name"];
                        dr3_1["txt_unit_short_len2"] = dr3[z]["txt_unit_short_len2"];
                        dr3_1["txt_type1"] = dr3[z]["txt_type1"];
                        dr3_1["txt_full_name"] = dr3[z]["txt_full_name"];
                        dr3_1["txt_code"] = dr3[z]["txt_code"];
                        dr3_1["txt_end_date"] = dr3[z]["txt_end_date"];
                        dr3_1["txt_count"] = dr3[z]["txt_count"];
                        t1 = DAL_GENERAL.CDATE(dr3[z]["txt_end_date"].ToString());
                        // txt_del_count is the whole number of days from TO_DATE to the expiry,
                        // negative once expired: an expiry three days before TO_DATE gives -3.
                        span = t1.Subtract(parm.TO_DATE);
                        dr3_1["txt_del_count"] = span.Days;
                        dr3_1["txt_acc_name"] = dr3[z]["txt_acc_name"];
                        dr3_1["txt_date"] = dr3[z]["txt_date"];
                        dr3_1["txt_p_price"] = mat_qty;
                        dr3_1["txt_symbol"] = dr3[z]["txt_symbol"];
                        select1.Rows.Add(dr3_1);
                        break;
                    }
                    DataRow dr3_2 = select1.NewRow();
                    dr3_2["txt_row_id"] = dr3[z]["txt_row_id"];
                    dr3_2["id_pk"] = dr3[z]["id_pk"];
                    dr3_2["txt_unit_short_len"] = dr3[z]["txt_unit_short_len"];
                    dr3_2["txt_name"] = dr3[z]["txt_name"];
                    dr3_2["txt_unit_short_len2"] = dr3[z]["txt_unit_short_len2"];
                    dr3_2["txt_full_name"] = dr3[z]["txt_full_name"];
                    dr3_2["txt_type1"] = dr3[z]["txt_type1"];
                    dr3_2["txt_code"] = dr3[z]["txt_code"];
                    dr3_2["txt_end_date"] = dr3[z]["txt_end_date"];
                    dr3_2["txt_count"] = dr3[z]["txt_count"];
                    t1 = DAL_GENERAL.CDATE(dr3[z]["txt_end_date"].ToString());
                    span = t1.Subtract(parm.TO_DATE);
                    dr3_2["txt_del_count"] = span.Days;
                    dr3_2["txt_acc_name"] = dr3[z]["txt_acc_name"];
                    dr3_2["txt_date"] = dr3[z]["txt_date"];
                    dr3_2["txt_p_price"] = dr3[z]["txt_serial_qty"];
                    dr3_2["txt_symbol"] = dr3[z]["txt_symbol"];
                    select1.Rows.Add(dr3_2);
                    mat_qty = mat_qty - (decimal)dr3[z]["txt_serial_qty"];
                }
            }
            // type picks the rows: 1 expired (below 0), 2 and 3 not yet expired, 4 at most INDEX
            // days, 5 at least INDEX days; any other type selects nothing. An empty selection
            // returns an empty clone with the same columns, because CopyToDataTable cannot work
            // from zero rows.
            dr9_0 = new DataRow[0];
            if (parm.type == 1) dr9_0 = select1.Select("txt_del_count<0");
            else if (parm.type == 2) dr9_0 = select1.Select("txt_del_count>=0");
            else if (parm.type == 3) dr9_0 = select1.Select("txt_del_count>=0");
            else if (parm.type == 4) dr9_0 = select1.Select("txt_del_count<=" + parm.INDEX.ToString());
            else if (parm.type == 5) dr9_0 = select1.Select("txt_del_count>=" + parm.INDEX.ToString());
            if (dr9_0.Length > 0)
                return dr9_0.CopyToDataTable();
            else
                return select1.Clone();
        }

        /// <summary>
        /// Min_Quntity_Report
        /// </summary>
        /// <returns></returns>
        public static DataTable Min_Quntity_Report()
        {
            // Materials whose quantity is below their minimum. txt_last_date and txt_acc_name are
            // placeholder columns filled in below.
            string Query = "SELECT Material.*, NULL AS `txt_last_date`, '' AS `txt_acc_name` FROM report_material AS Material WHERE Material.txt_quantity < Material.txt_min";

            DataTable dt = DAL_GENERAL.SQUERY_SELECT(Query);
            // Every outgoing serial movement, latest first, so the first match for a material is
            // its most recent one.
            DataTable dt_debit = DAL_GENERAL.SQUERY_SELECT("SELECT txt_mat_id AS txt_acc_no, txt_out AS txt_quantity_out, txt_date, txt_acc_name FROM Material_Serial WHERE txt_out > 0 ORDER BY txt_date DESC");

            foreach (DataRow dr in dt.Rows)
            {
                object id = dr["id_pk"];
                DataRow[] debs = dt_debit.Select("txt_acc_no=" + (id == null ? null : id.ToString()));
                // For a material that has gone out, txt_quantity is replaced by the quantity of
                // that last outgoing movement, and its date and account name are added. Materials
                // never issued keep their stock quantity and empty fields.
                if (debs.Length > 0)
                {
                    dr["txt_quantity"] = debs[0]["txt_quantity_out"];
                    dr["txt_last_date"] = debs[0]["txt_date"];
                    dr["txt_acc_name"] = debs[0]["txt_acc_name"];
                }
            }

            return dt;
        }

        /// <summary>
        /// Returns the serial rows, joined to their material, of every material that has any serial
        /// matching cond1 (and cond2 when given), highest price first. cond1 must be a non-empty
        /// SQL condition because it follows WHERE directly; cond2 may be empty.
        /// </summary>
        public static DataTable Recycle_Report(Parm p, string cond1, string cond2)
        {
            string Query = "SELECT Material.*, Material_Serial.* FROM Material_Serial" +
                " INNER JOIN report_material AS Material ON Material.id_pk=Material_Serial.txt_mat_id " +
                " WHERE Material_Serial.txt_mat_id IN (SELECT txt_mat_id FROM Material_Serial WHERE " + cond1;
            if (cond2.Length > 0)
            {
                Query = Query + " AND " + cond2;
            }
            Query = Query + ") ORDER BY Material_Serial.txt_p_price DESC";

            DataTable dt;
            // The date parameters are passed only when SEC_DEG is not empty, so conditions that
            // use them work only in that case.
            if (p.SEC_DEG != "")
                dt = DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
            else
                dt = DAL_GENERAL.SQUERY_SELECT(Query);
            return dt;
        }

        /// <summary>
        /// Returns three tables over the bills that pass the filters: the grand totals of debits
        /// and credits in both value kinds, the distinct accounts involved, and the same totals per
        /// account. SEC_DEG and ACC_IDS are ready SQL lists. FROM_DATE_S and TO_DATE_S are SQL date
        /// texts, each added only when not empty.
        /// </summary>
        public static DataSet Bill_Inventory(Parm parm, int security_degree)
        {
            // security_degree keeps only bills of that store degree.
            string Condition = " WHERE Bill.txt_store_degree=" + security_degree.ToString();
            Condition = Condition + " AND Bill.txt_deg IN (" + parm.SEC_DEG + ")";
            string debit_field, credit_field, debit_field2, credit_field2, Query_adm;
            DataSet ds;
            string acc_name, Query_tec;
            DataTable dt_total;
            int value_id;
            if (parm.STORE_ID != 0)
            {
                value_id = parm.STORE_ID;
                Condition = Condition + " AND Bill.txt_store_id=" + value_id.ToString();
            }
            if (parm.SEC_STUDY != 0)
            {
                value_id = parm.SEC_STUDY;
                Condition = Condition + " AND Bill.txt_sec_study=" + value_id.ToString();
            }
            if (parm.DEB_TYPE != 0)
            {
                value_id = parm.DEB_TYPE;
                Condition = Condition + " AND Bill.txt_type IN (" + value_id.ToString() + ")";
            }
            if (parm.FROM_DATE_S != "") Condition = Condition + " AND (Bill.txt_date>=" + parm.FROM_DATE_S + ")";
            if (parm.TO_DATE_S != "") Condition = Condition + " AND (Bill.txt_date<=" + parm.TO_DATE_S + ")";
            Condition = Condition + " AND Bill.txt_acc_no IN (" + parm.ACC_IDS + ")";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Condition = Condition + " AND Bill.txt_cost_id=" + value_id.ToString();
            }
            // parm.type, when set, selects one goods type.
            if (parm.type != 0)
            {
                value_id = parm.type;
                Condition = Condition + " AND Bill.txt_goods_type=" + value_id.ToString();
            }
            debit_field = "";
            credit_field = "";
            debit_field2 = "";
            credit_field2 = "";
            // With cur_id 1 the stored base values are summed as they are. For another currency, a
            // line already in that currency uses its second-currency field times cur_price, and
            // every other line uses its base value divided by cur_price. Example: with cur_price
            // 4, a base value of 100 counts as 25.
            if (parm.cur_id == 1)
            {
                debit_field = "VAL.txt_deb_b_data";
                credit_field = "VAL.txt_cred_b_data";
                debit_field2 = "VAL.txt_deb_b_info";
                credit_field2 = "VAL.txt_cred_b_info";
            }
            else
            {
                decimal cur_price;
                value_id = parm.cur_id;
                cur_price = parm.cur_price;
                debit_field = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_deb_b_data2 * " + cur_price.ToString() + " ELSE VAL.txt_deb_b_data / " + parm.cur_price.ToString() + " END)";
                value_id = parm.cur_id;
                cur_price = parm.cur_price;
                credit_field = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_cred_b_data2 * " + cur_price.ToString() + " ELSE VAL.txt_cred_b_data / " + parm.cur_price.ToString() + " END)";
                value_id = parm.cur_id;
                cur_price = parm.cur_price;
                debit_field2 = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_deb_b_info2 * " + cur_price.ToString() + " ELSE VAL.txt_deb_b_info / " + parm.cur_price.ToString() + " END)";
                value_id = parm.cur_id;
                cur_price = parm.cur_price;
                credit_field2 = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_cred_b_info2 * " + cur_price.ToString() + " ELSE VAL.txt_cred_b_info / " + parm.cur_price.ToString() + " END)";
            }
            // Each line is rounded to the configured number of digits (GE of the current settings)
            // before summing, so the totals match the rounded lines.
            Query_adm = "SELECT SUM(ROUND(" + debit_field + "," + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_debits`, SUM(ROUND(" + credit_field + "," + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_credits`, SUM(ROUND(" + debit_field2 + "," + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_debits2`, SUM(ROUND(" + credit_field2 + "," + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_credits2` FROM V_BILLS_VALUES AS VAL INNER JOIN report_bill AS Bill ON VAL.txt_bill_id=Bill.id_pk" + Condition + " ORDER BY 1";
            ds = new DataSet();
            ds.Tables.Add(DAL_GENERAL.SQUERY_SELECT(Query_adm, parm.FROM_DATE, parm.TO_DATE));
            acc_name = "txt_name";
            // Language setting 1 selects the English account-name column.
            if (DAL_SQL.GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
            Query_tec = "SELECT DISTINCT Account.id_pk, Account.txt_acc_no, Account." + acc_name + " AS `txt_acc_name` FROM report_bill AS Bill INNER JOIN report_account AS Account ON Bill.txt_acc_no=Account.id_pk" + Condition;
            ds.Tables.Add(DAL_GENERAL.SQUERY_SELECT(Query_tec, parm.FROM_DATE, parm.TO_DATE));
            dt_total = new DataTable();
            dt_total = DAL_GENERAL.SQUERY_SELECT("SELECT Bill.txt_acc_no, SUM(ROUND(" + debit_field + ", " + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_debits`, SUM(ROUND(" + credit_field + ", " + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_credits`, SUM(ROUND(" + debit_field2 + ", " + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_debits2`, SUM(ROUND(" + credit_field2 + ", " + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS `txt_credits2` FROM V_BILLS_VALUES AS VAL INNER JOIN report_bill AS Bill ON VAL.txt_bill_id=Bill.id_pk" + Condition + " GROUP BY Bill.txt_acc_no", parm.FROM_DATE, parm.TO_DATE);
            ds.Tables.Add(dt_total);
            return ds;
        }

        /// <summary>
        /// Ages open balances. Each account's balance up to TO_DATE is matched against its bills,
        /// newest first, to find which bills are still open and for how many days. type 1 takes
        /// balances below zero, bill types 70 and 40 and the REMAIN_BALANCE_ALL field. Any other
        /// type takes balances above zero, types 60 and 20 and DEBIT_BALANCE.
        /// </summary>
        public static DataTable Debit_Age(Parm parm)
        {
            DataTable Select = new DataTable();
            DataColumn c1_Select = Select.Columns.Add("txt_acc_no", typeof(int));
            Select.Columns.Add("txt_type", typeof(int));
            DataColumn c3_Select = Select.Columns.Add("txt_acc_name", typeof(string));
            Select.Columns.Add("txt_bill_total", typeof(decimal));
            Select.Columns.Add("txt_date", typeof(DateTime));
            DataColumn c6_Select = Select.Columns.Add("txt_remain", typeof(decimal));
            Select.Columns.Add("txt_age_days", typeof(int));
            DataColumn c8_Select = Select.Columns.Add("txt_notes", typeof(string));
            DataColumn c9_Select = Select.Columns.Add("txt_cur_price", typeof(decimal));
            Select.Columns.Add("bill_cnt", typeof(int));
            DataColumn c11_Select = Select.Columns.Add("txt_row_id", typeof(int));

            string Query = "";
            string Condition_Date = "";
            if (parm.type == 1) Condition_Date = "REMAIN_BALANCE_ALL"; else Condition_Date = "DEBIT_BALANCE";
            DataTable dt_bills;
            string Query2;
            DataTable dt_accs;
            DataRow[] drs;
            int value_id = parm.cur_id;
            // Bills carry their open value as txt_value. The UNION adds rows of the same types
            // from the supply view with txt_value 0. UNION without ALL drops duplicate rows.
            Query = "SELECT VAL.*, " + Condition_Date + " AS `txt_value` FROM V_BILLS_VALUES AS VAL WHERE " + Condition_Date +
                "<>0 AND VAL.txt_cur_id=" + value_id.ToString() + " AND (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            if (parm.type == 1) Query = Query + " AND VAL.txt_type IN (70,40)"; else Query = Query + " AND VAL.txt_type IN (60,20)";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Query = Query + " AND VAL.txt_cost_id=" + value_id.ToString();
            }
            value_id = parm.cur_id;
            Query = Query + " UNION SELECT VAL.*, 0 AS `txt_value` FROM V_BILLS_VALUES_SUPPLY AS VAL WHERE VAL.txt_cur_id=" + value_id.ToString() + " AND (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            if (parm.type == 1) Query = Query + " AND VAL.txt_type IN (70,40)"; else Query = Query + " AND VAL.txt_type IN (60,20)";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Query = Query + " AND VAL.txt_cost_id=" + value_id.ToString();
            }
            Query = Query + " ORDER BY txt_acc_no, txt_date DESC";
            dt_bills = DAL_GENERAL.SQUERY_SELECT(Query, parm.TO_DATE);
            Query2 = " WHERE (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Query2 = Query2 + " AND VAL.txt_cost_id=" + value_id.ToString();
            }
            // Balance per account (debits minus credits) up to TO_DATE, with the cost-center
            // filter when it is set.
            dt_accs = DAL_GENERAL.SQUERY_SELECT("SELECT VAL.txt_acc_no, SUM(VAL.txt_debits-VAL.txt_credits) AS `txt_balance_total` FROM V_Account_Balance_From_Query AS VAL" + Query2 + " GROUP BY VAL.txt_acc_no", parm.TO_DATE);
            if (parm.type == 1) drs = dt_accs.Select("txt_balance_total<0"); else drs = dt_accs.Select("txt_balance_total>0");
            if (drs.Length > 0)
            {
                dt_accs = drs.CopyToDataTable();
                Select.Rows.Clear();
                foreach (DataRow dr in dt_accs.Rows)
                {
                    // The absolute balance is spread over the account's bills from newest to
                    // oldest. A bill smaller than what remains is listed with its full open value,
                    // which is then subtracted. The first bill that covers the rest is listed with
                    // that rest, and the account ends there. Example: a balance of 500 and bills
                    // of 200, 150 and 400 give open amounts of 200, 150 and 150.
                    decimal Acc_Balance = Math.Abs(DAL_GENERAL.ConvertToDecimal(dr["txt_balance_total"].ToString()));
                    object acc_no = dr["txt_acc_no"];
                    DataRow[] bills = dt_bills.Select("txt_acc_no=" + (acc_no == null ? null : acc_no.ToString()), "txt_date DESC");
                    for (int i = 0; i < bills.Length; i++)
                    {
                        if ((decimal)bills[i]["txt_value"] >= Acc_Balance)
                        {
                            DataRow temp = Select.NewRow();
                            temp["txt_acc_no"] = bills[i]["txt_acc_no"];
                            temp["txt_acc_name"] = bills[i]["txt_acc_name"];
                            temp["txt_type"] = bills[i]["txt_type"];
                            temp["txt_bill_total"] = bills[i]["txt_bill_total"];
                            temp["txt_remain"] = Acc_Balance;
                            temp["txt_date"] = bills[i]["txt_date"];
                            temp["txt_cur_price"] = bills[i]["txt_cur_price"];
                            temp["txt_notes"] = bills[i]["txt_notes"];
                            temp["bill_cnt"] = bills[i]["bill_cnt"];
                            temp["txt_row_id"] = bills[i]["txt_row_id"];
                            Select.Rows.Add(temp);
                            break;
                        }
                        DataRow temp2 = Select.NewRow();
                        temp2["txt_acc_no"] = bills[i]["txt_acc_no"];
                        temp2["txt_acc_name"] = bills[i]["txt_acc_name"];
                        temp2["txt_type"] = bills[i]["txt_type"];
                        temp2["txt_bill_total"] = bills[i]["txt_bill_total"];
                        temp2["txt_remain"] = bills[i]["txt_value"];
                        temp2["txt_date"] = bills[i]["txt_date"];
                        temp2["txt_cur_price"] = bills[i]["txt_cur_price"];
                        temp2["txt_notes"] = bills[i]["txt_notes"];
                        temp2["bill_cnt"] = bills[i]["bill_cnt"];
                        temp2["txt_row_id"] = bills[i]["txt_row_id"];
                        Select.Rows.Add(temp2);
                        Acc_Balance = Acc_Balance - (decimal)bills[i]["txt_value"];
                    }
                }
                // Age is the whole number of days from each bill's date to the current clock time,
                // so the same data gives greater ages on later runs.
                foreach (DataRow dr3 in Select.Rows)
                {
                    DateTime t1 = DateTime.Now;
                    TimeSpan span = t1.Subtract(DAL_GENERAL.CDATE(dr3["txt_date"].ToString()));
                    dr3["txt_age_days"] = span.Days;
                }
            }
            // When no account is on the chosen side of zero, the table is returned with its
            // columns and no rows.
            return Select;
        }

        /// <summary>
        /// The 100 accounts with the largest remaining bill balance in the currency, with their
        /// paid amount filled in. cur_id 1 sums txt_remaining_balance; other currencies sum
        /// txt_remaining_balance2. The same condition text, with store, currency and goods type,
        /// also filters V_BILLS_PAYMENTS, so those columns must exist there too.
        /// </summary>
        public static DataTable Debit_Top(Parm parm)
        {
            string Condition = " WHERE VAL.txt_acc_no<>0";
            Condition = Condition + " AND VAL.txt_deg IN (" + parm.SEC_DEG + ")";
            if (parm.TO_DATE_S != "") Condition = Condition + " AND (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            string Query;
            DataTable dt_credit, Select;
            int value_id;
            if (parm.STORE_ID != 0)
            {
                value_id = parm.STORE_ID;
                Condition = Condition + " AND VAL.txt_store_id=" + value_id.ToString();
            }
            value_id = parm.cur_id;
            Condition = Condition + " AND VAL.txt_cur_id=" + value_id.ToString();
            if (parm.type != 0)
            {
                value_id = parm.type;
                Condition = Condition + " AND VAL.txt_goods_type=" + value_id.ToString();
            }
            Query = "";
            if (parm.cur_id == 1) Query = "SELECT VAL.txt_acc_no, VAL.txt_acc_name, SUM(VAL.txt_remaining_balance) AS `txt_account_total`, 0.0 AS `txt_paid` FROM V_BILLS_VALUES AS VAL" + Condition + " GROUP BY VAL.txt_acc_no, VAL.txt_acc_name ORDER BY txt_account_total DESC LIMIT 100";
            else Query = "SELECT VAL.txt_acc_no, VAL.txt_acc_name, SUM(VAL.txt_remaining_balance2) AS `txt_account_total`, 0.0 AS `txt_paid` FROM V_BILLS_VALUES AS VAL" + Condition + " GROUP BY VAL.txt_acc_no, VAL.txt_acc_name ORDER BY txt_account_total DESC LIMIT 100";
            dt_credit = DAL_GENERAL.SQUERY_SELECT("SELECT VAL.txt_acc_no, SUM(VAL.txt_paid) AS `txt_paid` FROM V_BILLS_PAYMENTS AS VAL" + Condition + " GROUP BY VAL.txt_acc_no", parm.FROM_DATE, parm.TO_DATE);
            Select = DAL_GENERAL.SQUERY_SELECT(Query, parm.FROM_DATE, parm.TO_DATE);
            // Each account's paid total (the second column) is copied onto its row in the top
            // list. Accounts that paid but fall outside the top 100 find no row, and top accounts
            // with no payments keep 0.0.
            foreach (DataRow dr in dt_credit.Rows)
            {
                object acc_no = dr["txt_acc_no"];
                foreach (DataRow top in Select.Select("txt_acc_no=" + (acc_no == null ? null : acc_no.ToString()))) top["txt_paid"] = dr[1];
            }
            return Select;
        }

        /// <summary>
        /// Builds a cross-tab of the chosen materials with period columns per month (SHOW_WAY 1) or
        /// per seven-day week (SHOW_WAY 2). Each period is a LEFT JOIN to its own grouped subquery
        /// aliased T0, T1 and so on, and IFNULL gives 0 to materials with no movement. type 1 adds
        /// txt_in_N and txt_out_N, type 2 only txt_out_N, type 3 only txt_in_N. QUERY_TYPE 1 sums
        /// quantities; other values sum quantity times txt_p_price.
        /// </summary>
        public static DataTable Material_Monthly(Parm parm)
        {
            string Query = "SELECT Material.id_pk, Material.txt_code, Material.txt_name";
            string Query2 = " FROM report_material AS Material";
            string Query3;
            DataTable dt;
            string str1;
            DataRow[] dr2;
            int Year, Month, count;
            DateTime To;
            int value_id;
            if (parm.QUERY_TYPE == 1)
            {
                if (parm.SHOW_WAY == 1)
                {
                    To = parm.FROM_DATE;
                    Year = To.Year;
                    To = parm.FROM_DATE;
                    Month = To.Month;
                    count = 0;
                    // The loop ends once the first day of the next month is after TO_DATE, so the
                    // month that holds TO_DATE is included.
                    while (true)
                    {
                        To = parm.TO_DATE;
                        if (new DateTime(Year, Month, 1) > To) break;
                        if (parm.type == 1)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`, IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`";
                        }
                        if (parm.cur_id == 1)
                        {
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in) AS txt_in, SUM(txt_out) AS txt_out FROM Material_Serial WHERE YEAR(txt_date)=" + Year.ToString() + " AND MONTH(txt_date)=" + Month.ToString() + " GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            // For another currency, the month keeps only lines in that currency
                            // and in the SEC_DEG list.
                            value_id = parm.cur_id;
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in) AS txt_in, SUM(txt_out) AS txt_out FROM Material_Serial WHERE txt_cur_id=" + value_id.ToString() + " AND txt_deg IN (" + parm.SEC_DEG + ") AND YEAR(txt_date)=" + Year.ToString() + " AND MONTH(txt_date)=" + Month.ToString() + " GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        // Month wraps with Month % 12 + 1, so 12 becomes 1. The year is taken from
                        // FROM_DATE moved on by count months, so it rolls over at the same step.
                        // Example: starting from month 11, the periods are month 11, month 12,
                        // then month 1 of the next year.
                        Month = Month % 12 + 1;
                        count = count + 1;
                        To = parm.FROM_DATE;
                        To = To.AddMonths(count);
                        Year = To.Year;
                    }
                }
                else if (parm.SHOW_WAY == 2)
                {
                    To = parm.FROM_DATE;
                    count = 0;
                    // Weeks start at FROM_DATE and step by seven days. A week is added as long as
                    // its first day is not after TO_DATE, so the last week may reach past TO_DATE.
                    while (To <= parm.TO_DATE)
                    {
                        if (parm.type == 1)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`, IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`";
                        }
                        if (parm.cur_id == 1)
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            // The week's first day is rebuilt in SQL as MAKEDATE(year, 1) plus
                            // month - 1 months plus day - 1 days. DATEDIFF from 0 to 6 keeps the
                            // seven days starting on that date.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in) AS txt_in, SUM(txt_out) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(txt_date, MAKEDATE(" + value_id.ToString() + ", 1) + INTERVAL " + month + " - 1 MONTH + INTERVAL " + day + " - 1 DAY) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            // For another currency, both weekly sums are scaled by each line's
                            // txt_cur_price instead of filtering by currency.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_cur_price) AS txt_in, SUM(txt_out*txt_cur_price) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(txt_date, MAKEDATE(" + value_id.ToString() + ", 1) + INTERVAL " + month + " - 1 MONTH + INTERVAL " + day + " - 1 DAY) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        To = To.AddDays(7);
                        count = count + 1;
                    }
                }
            }
            else
            {
                if (parm.SHOW_WAY == 1)
                {
                    To = parm.FROM_DATE;
                    Year = To.Year;
                    To = parm.FROM_DATE;
                    Month = To.Month;
                    count = 0;
                    while (true)
                    {
                        To = parm.TO_DATE;
                        if (new DateTime(Year, Month, 1) > To) break;
                        if (parm.type == 1)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`, IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`";
                        }
                        if (parm.cur_id == 1)
                        {
                            // Value variant: sums quantity times the line's price instead of the
                            // quantity alone.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_p_price) AS txt_in, SUM(txt_out*txt_p_price) AS txt_out FROM Material_Serial WHERE YEAR(txt_date)=" + Year.ToString() + " AND MONTH(txt_date)=" + Month.ToString() + " GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            value_id = parm.cur_id;
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_p_price) AS txt_in, SUM(txt_out*txt_p_price) AS txt_out FROM Material_Serial WHERE txt_cur_id=" + value_id.ToString() + " AND txt_deg IN (" + parm.SEC_DEG + ") AND YEAR(txt_date)=" + Year.ToString() + " AND MONTH(txt_date)=" + Month.ToString() + " GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        Month = Month % 12 + 1;
                        count = count + 1;
                        To = parm.FROM_DATE;
                        To = To.AddMonths(count);
                        Year = To.Year;
                    }
                }
                else if (parm.SHOW_WAY == 2)
                {
                    To = parm.FROM_DATE;
                    count = 0;
                    while (To <= parm.TO_DATE)
                    {
                        if (parm.type == 1)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`, IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_out,0) AS `txt_out_" + count.ToString() + "`";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", IFNULL(T" + count.ToString() + ".txt_in,0) AS `txt_in_" + count.ToString() + "`";
                        }
                        if (parm.cur_id == 1)
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_p_price) AS txt_in, SUM(txt_out*txt_p_price) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(txt_date, MAKEDATE(" + value_id.ToString() + ", 1) + INTERVAL " + month + " - 1 MONTH + INTERVAL " + day + " - 1 DAY) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            // A weekly value in another currency multiplies by both the line's
                            // price and its rate.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_p_price*txt_cur_price) AS txt_in, SUM(txt_out*txt_p_price*txt_cur_price) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(txt_date, MAKEDATE(" + value_id.ToString() + ", 1) + INTERVAL " + month + " - 1 MONTH + INTERVAL " + day + " - 1 DAY) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        To = To.AddDays(7);
                        count = count + 1;
                    }
                }
            }
            Query3 = " WHERE Material.id_pk IN (" + parm.mat_ids + ")";
            dt = DAL_GENERAL.SQUERY_SELECT(Query + Query2 + Query3);
            str1 = "";
            // Columns from index 3 onward are the period columns, after id_pk, txt_code and
            // txt_name. The filter keeps materials with any non-zero period. With no period
            // columns the filter text is empty and Select returns every row.
            for (int l1 = 3; l1 < dt.Columns.Count; l1 = l1 + 1)
            {
                if (str1.Length > 0) str1 = str1 + " OR ";
                str1 += dt.Columns[l1].ColumnName + "<>0";
            }
            dr2 = dt.Select(str1, "");
            // When no material moved in any period, the whole unfiltered table is returned instead
            // of an empty one.
            if (dr2.Length > 0) return dr2.CopyToDataTable();
            else return dt;
        }

        public static DataTable Material_Stasis(Parm parm)
        {
            string Query_base = "SELECT Material.id_pk, Material.txt_code, Material.txt_name, ROUND(SUM(T1.txt_in-T1.txt_out),";
            string Query, Query2;
            DataTable dt;
            string sort;
            DataRow[] dr9_copy;
            int value_id = DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings);
            Query = Query_base + value_id.ToString() + ") AS `txt_quantity`";
            if (parm.QUERY_TYPE == 1)
            {
                if (parm.cur_id == 1) Query = Query + " FROM report_material AS Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ")) AS T1 ON T1.txt_mat_id=Material.id_pk";
                else
                {
                    value_id = parm.cur_id;
                    Query = Query + " FROM report_material AS Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND txt_cur_id=" + value_id.ToString() + ") AS T1 ON T1.txt_mat_id=Material.id_pk";
                }
            }
            else
            {
                if (parm.cur_id == 1) Query = Query + " FROM report_material AS Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND txt_date<=@txt_todate) AS T1 ON T1.txt_mat_id=Material.id_pk";
                else
                {
                    value_id = parm.cur_id;
                    Query = Query + " FROM report_material AS Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND txt_date<=@txt_todate AND txt_cur_id=" + value_id.ToString() + ") AS T1 ON T1.txt_mat_id=Material.id_pk";
                }
            }
            Query2 = " ";
            decimal qty;
            // type 1 keeps materials whose stored txt_quantity is at most MAT_QTY; other types
            // keep those at least MAT_QTY. The test reads the material's stored quantity, not the
            // net computed here.
            if (parm.type == 1)
            {
                qty = parm.MAT_QTY;
                Query2 = Query2 + " AND Material.txt_quantity<=" + qty.ToString();
            }
            else
            {
                qty = parm.MAT_QTY;
                Query2 = Query2 + " AND Material.txt_quantity>=" + qty.ToString();
            }
            // The threshold text is built first, and the WHERE with the id list is then put in
            // front of it.
            Query2 = " WHERE Material.id_pk IN (" + parm.mat_ids + ")" + Query2;
            dt = DAL_GENERAL.SQUERY_SELECT(Query + Query2 + " GROUP BY Material.id_pk, Material.txt_code, Material.txt_name", parm.FROM_DATE, parm.TO_DATE);
            // Materials with a net of zero are dropped, unless every net is zero; then the whole
            // table is returned.
            sort = "txt_quantity<>0";
            dr9_copy = dt.Select(sort, "");
            if (dr9_copy.Length > 0) return dr9_copy.CopyToDataTable();
            else return dt;
        }

        /// <summary>
        /// Account statement for the chosen accounts, currency and cost center over the period. It
        /// saves a log entry, reads the lines, optionally puts an opening-balance row first, and
        /// adds a running balance. The returned DataSet holds the lines first and the accounts
        /// involved second.
        /// </summary>
        public static DataSet Account_Teacher_Details(Parm p)
        {
            MODEL.LOGS OL = new MODEL.LOGS();
            OL.LOG_SCREEN_NAME = "REPORT";
            OL.LOG_OPERATION_NAME = "STATEMENT_DETAILS";
            DateTime before;
            decimal balance;
            DataTable dt;
            DataSet ds;
            MySqlConnection cn;
            DateTime date = p.FROM_DATE;
            string from_s = date.ToString("yyyy/MM/dd");
            date = p.TO_DATE;
            // The log key records the period as two yyyy/MM/dd dates after the ^L: prefix.
            OL.KEY_DESC = "^L:" + from_s + "-" + date.ToString("yyyy/MM/dd");
            OL.LOG_NOTES = "";
            OL.LOG_Save();
            date = p.FROM_DATE;
            // The opening balance covers everything up to the day before FROM_DATE. It comes from
            // Account_Balance(Parm, DateTime) with the same accounts, currency, cost center and
            // study filter.
            before = date.AddDays(-1);
            balance = Account_Balance(p, before);
            dt = new DataTable();
            ds = new DataSet();
            cn = new MySqlConnection();
            cn.ConnectionString = DAL_GENERAL.str_connection_string;
            try
            {
                cn.Open();
                //*************GENERATE COMMAND
                string Query = "SELECT VAL.txt_date, VAL.txt_acc_no, VAL.txt_desc, VAL.txt_notes, VAL.txt_serial, VAL.txt_cur_id, VAL.txt_level, " + p.CREDIT_FIELD + " AS `txt_credits`, " + p.DEBIT_FIELD + " AS `txt_debits`, 0.0 AS `txt_balance` FROM V_Account_Balance_From_Query AS VAL";
                Query = Query + " WHERE VAL.txt_acc_no IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=";
                MySqlCommand cmd;
                MySqlDataAdapter adapter;
                string acc_name, Query_acc;
                DataTable dt_acc;
                decimal balance_activity;
                int value_id = p.cur_id;
                Query = Query + value_id.ToString();
                if (p.SEC_STUDY != 0)
                {
                    value_id = p.SEC_STUDY;
                    Query = Query + " AND VAL.txt_sec_study=" + value_id.ToString();
                }
                if (p.ACC_TYPE != 0)
                {
                    value_id = p.ACC_TYPE;
                    Query = Query + " AND VAL.txt_acc_type=" + value_id.ToString();
                }
                if (!p.SHOW_CLOSED) Query = Query + " AND VAL.txt_closed=0";
                // Dates and cost center are passed as parameters. Despite its name, @txt_todate
                // holds FROM_DATE, and @txt_enddate holds TO_DATE.
                Query = Query + " AND VAL.txt_cost_id=@txt_cost_id AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate ORDER BY VAL.txt_date ASC";
                cmd = new MySqlCommand(Query, cn);
                cmd.CommandType = System.Data.CommandType.Text;
                MySqlParameter prm1 = cmd.Parameters.AddWithValue("@txt_cost_id", p.COST_CENTER_ID);
                MySqlParameter prm2 = cmd.Parameters.AddWithValue("@txt_todate", p.FROM_DATE);
                MySqlParameter prm3 = cmd.Parameters.AddWithValue("@txt_enddate", p.TO_DATE);
                adapter = new MySqlDataAdapter(cmd);
                int ret1 = adapter.Fill(dt);
                DataRow dr4;
                // The header row is added only when HEADER is set and no account-type filter is
                // used. A positive opening balance is shown as a debit; zero or a negative balance
                // is shown as a credit of its absolute value, so -80 becomes a credit of 80.
                if (p.HEADER && p.ACC_TYPE == 0)
                {
                    dr4 = dt.NewRow();
                    if (balance > 0)
                    {
                        dr4["txt_debits"] = balance;
                        dr4["txt_credits"] = 0;
                    }
                    else
                    {
                        dr4["txt_debits"] = 0;
                        dr4["txt_credits"] = -1 * balance;
                    }
                    dr4["txt_desc"] = "رصيد سابق";
                    dr4["txt_cur_id"] = 0;
                    dr4["txt_level"] = 0;
                    date = p.FROM_DATE;
                    date = date.AddDays(-1);
                    dr4["txt_date"] = date.ToString("yyyy/MM/dd");
                    // Inserted at position 0 so that it starts the running balance below.
                    dt.Rows.InsertAt(dr4, 0);
                }
                acc_name = "txt_name";
                if (DAL_SQL.GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
                Query_acc = "SELECT DISTINCT Account.id_pk, Account.txt_acc_no, Account." + acc_name + " AS `txt_acc_name` FROM V_Account_Balance_From_Query AS VAL INNER JOIN report_account AS Account ON VAL.txt_acc_no=Account.id_pk";
                Query_acc = Query_acc + " WHERE VAL.txt_acc_no IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=" + p.cur_id.ToString();
                value_id = p.COST_CENTER_ID;
                // The accounts listed are those with lines in the currency and cost center,
                // filtered like the lines. Closed accounts are left out unless SHOW_CLOSED is set.
                Query_acc = Query_acc + " AND VAL.txt_cost_id=" + value_id.ToString() + " AND VAL.txt_date<=@txt_todate2";
                if (p.ACC_TYPE != 0)
                {
                    value_id = p.ACC_TYPE;
                    Query_acc = Query_acc + " AND VAL.txt_acc_type=" + value_id.ToString();
                }
                if (p.SEC_STUDY != 0)
                {
                    value_id = p.SEC_STUDY;
                    Query_acc = Query_acc + " AND VAL.txt_sec_study=" + value_id.ToString();
                }
                if (!p.SHOW_CLOSED) Query_acc = Query_acc + " AND Account.txt_closed=0";
                dt_acc = DAL_GENERAL.SQUERY_SELECT(Query_acc, p.FROM_DATE, p.TO_DATE);
                balance_activity = 0;
                // The running balance adds debits and subtracts credits down the rows in date
                // order, starting from the header row when there is one. Example: header debit
                // 100, then debit 50, then credit 30 give 100, 150 and 120.
                foreach (DataRow dr in dt.Rows)
                {
                    balance_activity = balance_activity + DAL_GENERAL.ConvertToDecimal(dr["txt_debits"].ToString()) - DAL_GENERAL.ConvertToDecimal(dr["txt_credits"].ToString());
                    dr["txt_balance"] = balance_activity;
                }

                ds.Tables.Add(dt);
                ds.Tables.Add(dt_acc);
            }
            catch (Exception)
            {
            }
            finally
            {
                cn.Close();
            }
            return ds;
        }

        /// <summary>
        /// Statement totals per account and description with a running balance. QUERY_TYPE 1 groups
        /// by month for the ACC_IDS accounts; QUERY_TYPE 2 groups by year over every account.
        /// txt_notes holds the month or year number, and txt_date the earliest date in the group.
        /// </summary>
        public static DataTable Account_Teacher_Total(Parm p)
        {
            DataTable dt = new DataTable();
            MySqlConnection cn = new MySqlConnection();
            cn.ConnectionString = DAL_GENERAL.str_connection_string;
            string Query;
            MySqlCommand cmd;
            DateTime from = default(DateTime), to = default(DateTime);
            try
            {
                cn.Open();
                Query = "";
                MySqlDataAdapter adapter;
                decimal balance_activity;
                int value_id;
                if (p.QUERY_TYPE == 1)
                {
                    Query = "SELECT VAL.txt_acc_no, VAL.txt_desc, MONTH(VAL.txt_date) AS `txt_notes`, SUM(" + p.CREDIT_FIELD + ") AS `txt_credits`, SUM(" + p.DEBIT_FIELD + ") AS `txt_debits`, 0.0 AS `txt_balance`, MIN(VAL.txt_date) AS `txt_date` FROM V_Account_Balance_From_Query AS VAL";
                    Query = Query + " WHERE VAL.txt_acc_no IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=";
                    value_id = p.cur_id;
                    Query = Query + value_id.ToString();
                    if (p.SEC_STUDY != 0)
                    {
                        value_id = p.SEC_STUDY;
                        Query = Query + " AND VAL.txt_sec_study=" + value_id.ToString();
                    }
                    Query = Query + " AND VAL.txt_cost_id=@txt_cost_id AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate GROUP BY VAL.txt_acc_no, VAL.txt_desc, MONTH(VAL.txt_date) ORDER BY txt_date";
                }
                else if (p.QUERY_TYPE == 2)
                {
                    Query = "SELECT VAL.txt_acc_no, VAL.txt_desc, YEAR(VAL.txt_date) AS `txt_notes`, SUM(" + p.CREDIT_FIELD + ") AS `txt_credits`, SUM(" + p.DEBIT_FIELD + ") AS `txt_debits`, 0.0 AS `txt_balance`, MIN(VAL.txt_date) AS `txt_date` FROM V_Account_Balance_From_Query AS VAL";
                    value_id = p.cur_id;
                    Query = Query + " WHERE VAL.txt_cur_id=" + value_id.ToString();
                    if (p.SEC_STUDY != 0)
                    {
                        value_id = p.SEC_STUDY;
                        Query = Query + " AND VAL.txt_sec_study=" + value_id.ToString();
                    }
                    Query = Query + " AND VAL.txt_cost_id=@txt_cost_id AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate GROUP BY VAL.txt_acc_no, VAL.txt_desc, YEAR(VAL.txt_date) ORDER BY txt_date";
                }
                cmd = new MySqlCommand(Query, cn);
                cmd.CommandType = System.Data.CommandType.Text;
                MySqlParameter prm1 = cmd.Parameters.AddWithValue("@txt_cost_id", p.COST_CENTER_ID);
                // The period is widened to whole months, from day 1 of FROM_DATE's month to the
                // last day of TO_DATE's month (DaysInMonth). A period ending early in a 31-day
                // month therefore runs to day 31.
                DateTime date = p.FROM_DATE;
                int from_year = date.Year;
                date = p.FROM_DATE;
                from = new DateTime(from_year, date.Month, 1);
                cmd.Parameters.AddWithValue("@txt_todate", from);
                date = p.TO_DATE;
                int to_year = date.Year;
                date = p.TO_DATE;
                int to_month = date.Month;
                date = p.TO_DATE;
                int to_year2 = date.Year;
                date = p.TO_DATE;
                to = new DateTime(to_year, to_month, DateTime.DaysInMonth(to_year2, date.Month));
                cmd.Parameters.AddWithValue("@txt_enddate", to);
                adapter = new MySqlDataAdapter(cmd);
                int ret1 = adapter.Fill(dt);
                DateTime before;
                decimal balance;
                DataRow dr4;
                // Monthly view only: the opening balance is taken up to the day before the widened
                // start, so it lines up with the first month's totals.
                if (p.HEADER && p.QUERY_TYPE == 1)
                {
                    date = p.FROM_DATE;
                    int year = date.Year;
                    date = p.FROM_DATE;
                    date = new DateTime(year, date.Month, 1);
                    before = date.AddDays(-1);
                    balance = Account_Balance(p, before);
                    dr4 = dt.NewRow();
                    if (balance > 0)
                    {
                        dr4["txt_debits"] = balance;
                        dr4["txt_credits"] = 0;
                    }
                    else
                    {
                        dr4["txt_debits"] = 0;
                        dr4["txt_credits"] = -1 * balance;
                    }
                    dr4["txt_desc"] = "رصيد سابق";
                    dr4["txt_date"] = DBNull.Value;
                    dt.Rows.InsertAt(dr4, 0);
                }
                balance_activity = 0;
                // The running balance adds debits and subtracts credits row by row, starting from
                // the opening row when there is one.
                foreach (DataRow dr in dt.Rows)
                {
                    balance_activity = balance_activity + DAL_GENERAL.ConvertToDecimal(dr["txt_debits"].ToString()) - DAL_GENERAL.ConvertToDecimal(dr["txt_credits"].ToString());
                    dr["txt_balance"] = balance_activity;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                cn.Close();
            }
            return dt;
        }

        /// <summary>
        /// One row per chosen account, holding its balance up to TO_DATE_S in the currency, placed
        /// in txt_debits or txt_credits. from and to are widened to whole months, as in
        /// Account_Teacher_Total, and passed to SQUERY_SELECT.
        /// </summary>
        public static DataTable Account_Teacher_Parent_Total(Parm p)
        {
            int cost_id = p.COST_CENTER_ID;
            string Query = "SELECT Account.id_pk, Account.txt_acc_no, Account.txt_name AS `txt_desc`, SUM(" + p.DEBIT_FIELD + ") - SUM(" + p.DEBIT_FIELD +
                ") AS `txt_debits_0`, SUM(" + p.CREDIT_FIELD + ") - SUM(" + p.CREDIT_FIELD +
                ") AS `txt_credits_0`, 0.0 AS `txt_debits`, 0.0 AS `txt_credits`, SUM(VAL.txt_debits-VAL.txt_credits) AS `txt_balance` FROM report_account AS Account LEFT OUTER JOIN (SELECT * FROM V_Account_Balance_From_Query WHERE txt_date<=" + p.TO_DATE_S +
                ") AS VAL ON VAL.txt_acc_no=Account.id_pk";
            // The currency test is in WHERE, against the LEFT JOIN's side, so only accounts with
            // lines in that currency remain.
            Query = Query + " WHERE Account.id_pk IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=";
            DateTime from = default(DateTime), to = default(DateTime);
            DataTable dt;
            int value_id = p.cur_id;
            Query = Query + value_id.ToString();
            if (p.SEC_STUDY != 0)
            {
                value_id = p.SEC_STUDY;
                Query = Query + " AND VAL.txt_sec_study=" + value_id.ToString();
            }
            Query = Query + " GROUP BY Account.id_pk, Account.txt_acc_no, Account.txt_name ORDER BY Account.txt_acc_no ASC";
            DateTime date = p.FROM_DATE;
            int from_year = date.Year;
            date = p.FROM_DATE;
            from = new DateTime(from_year, date.Month, 1);
            date = p.TO_DATE;
            int to_year = date.Year;
            date = p.TO_DATE;
            int to_month = date.Month;
            date = p.TO_DATE;
            int to_year2 = date.Year;
            date = p.TO_DATE;
            to = new DateTime(to_year, to_month, DateTime.DaysInMonth(to_year2, date.Month));
            dt = DAL_GENERAL.SQUERY_SELECT(Query, from, to);
            // A negative balance is shown as a credit of its absolute value, so -40 becomes 40 in
            // txt_credits. Zero or a positive balance goes to txt_debits.
            foreach (DataRow dr in dt.Rows)
            {
                if (DAL_GENERAL.ConvertToDecimal(dr["txt_balance"].ToString()) < 0)
                {
                    dr["txt_credits"] = -1 * DAL_GENERAL.ConvertToDecimal(dr["txt_balance"].ToString());
                }
                else dr["txt_debits"] = DAL_GENERAL.ConvertToDecimal(dr["txt_balance"].ToString());
            }
            return dt;
        }

        /// <summary>
        /// Effective bills (txt_eff 1) of the given store degree and SEC_DEG list, with their
        /// price, discount and tax from V_BILLS_VALUES and the account name, ordered by date.
        /// </summary>
        public static DataTable Tax_Report(Parm parm, int security_degree)
        {
            string Condition = " WHERE Bill.txt_eff=1 AND Bill.txt_store_degree=" + security_degree.ToString();
            Condition = Condition + " AND Bill.txt_deg IN (" + parm.SEC_DEG + ")";
            string acc_name, Query_TAX;
            int value_id;
            if (parm.STORE_ID != 0)
            {
                value_id = parm.STORE_ID;
                Condition = Condition + " AND Bill.txt_store_id=" + value_id.ToString();
            }
            if (parm.DEB_TYPE != 0)
            {
                value_id = parm.DEB_TYPE;
                Condition = Condition + " AND Bill.txt_type IN (" + value_id.ToString() + ")";
            }
            // POS_ID, when not blank, is a comma list of points of sale; only bills listed for
            // them in V_POS_BILLS remain.
            if (parm.POS_ID.Trim().Length > 0) Condition = Condition + " AND Bill.id_pk IN (SELECT DISTINCT id_pk FROM V_POS_BILLS WHERE txt_pos_id IN (" + parm.POS_ID + "))";
            if (parm.FROM_DATE_S != "")
            {
                Condition = Condition + " AND (Bill.txt_date>=" + parm.FROM_DATE_S + ")";
            }
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Condition = Condition + " AND Bill.txt_cost_id=" + value_id.ToString();
            }
            // Here cur_id works as a sales or returns switch: 1 keeps sales (txt_sales_back 0), 2
            // keeps returns, and any other value keeps both.
            if (parm.cur_id == 1) Condition = Condition + " AND Bill.txt_sales_back=0";
            else if (parm.cur_id == 2) Condition = Condition + " AND Bill.txt_sales_back=1";
            // AMOUNT_FROM and AMOUNT_TO are text bounds on price minus discount, inserted as they
            // are. An empty text skips that bound.
            if (parm.AMOUNT_FROM.Length > 0) Condition = Condition + " AND (VALUE.txt_price-VALUE.txt_discount)>=" + parm.AMOUNT_FROM + "";
            if (parm.AMOUNT_TO.Length > 0) Condition = Condition + " AND (VALUE.txt_price-VALUE.txt_discount)<=" + parm.AMOUNT_TO + "";
            if (parm.type != 0)
            {
                value_id = parm.type;
                Condition = Condition + " AND Bill.txt_goods_type=" + value_id.ToString();
            }
            acc_name = "txt_name";
            if (DAL_SQL.GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
            Query_TAX = "SELECT Bill.*, Account." + acc_name +
                " AS `txt_acc_name`, VALUE.txt_price, VALUE.txt_discount, VALUE.txt_tax FROM report_bill AS Bill INNER JOIN V_BILLS_VALUES AS VALUE ON VALUE.txt_bill_id=Bill.id_pk INNER JOIN report_account AS Account ON Bill.txt_acc_no=Account.id_pk" + Condition +
                " ORDER BY Bill.txt_date ASC";
            return DAL_GENERAL.SQUERY_SELECT(Query_TAX, parm.FROM_DATE, parm.TO_DATE);
        }

        /// <summary>
        /// Balance of the parm's accounts up to to_date: the sum of DEBIT_FIELD minus the sum of
        /// CREDIT_FIELD, in the currency and cost center, and the study when set. IFNULL turns the
        /// no-lines case into 0. Both statement methods call it with the day before their start.
        /// </summary>
        public static decimal Account_Balance(Parm p, DateTime to_date)
        {
            string Query = "";
            int value_id;
            Query = "SELECT IFNULL(SUM(" + p.DEBIT_FIELD + ") - SUM(" + p.CREDIT_FIELD + "), 0) AS `account_balance` FROM V_Account_Balance_From_Query AS VAL WHERE VAL.txt_date<=@txt_todate AND VAL.txt_cost_id=";
            value_id = p.COST_CENTER_ID;
            Query = Query + value_id.ToString() + " ";
            Query = Query + " AND VAL.txt_acc_no IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=";
            value_id = p.cur_id;
            Query = Query + value_id.ToString();
            if (p.SEC_STUDY != 0)
            {
                value_id = p.SEC_STUDY;
                Query = Query + " AND VAL.txt_sec_study=" + value_id.ToString();
            }
            return DAL_GENERAL.ConvertToDecimal(DAL_GENERAL.SQUERY_SELECT(Query, to_date).Rows[0][0].ToString());
        }

        /// <summary>
        /// Returns the debit and credit SQL expressions for a currency. For another currency, a
        /// line in that currency gives its second-currency value times cur_price, and any other
        /// line gives its base value divided by cur_price. Either result is then divided by 10 to
        /// the power GE. Example: GE 2, cur_price 4 and a base value of 800 give 800 / 4 / 100 = 2.
        /// </summary>
        public static string[] Balance_Fields_Get(int cur_id, decimal cur_price)
        {
            string[] fields = new string[2];
            if (cur_id == 1)//For Shekels
            {
                fields[0] = "txt_deb_b_data";
                fields[1] = "txt_cred_b_data";
            }
            else
            {
                // IFNULL takes the converted base value whenever the CASE gives NULL, which is the
                // case for every line in another currency.
                fields[0] = "IFNULL(CASE WHEN txt_cur_id=" + cur_id.ToString() + " THEN (txt_deb_b_data2 * " + cur_price.ToString() + ") ELSE NULL END, (txt_deb_b_data / " + cur_price.ToString() + ")) / POWER(10, " + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() + ")";
                fields[1] = "IFNULL(CASE WHEN txt_cur_id=" + cur_id.ToString() + " THEN (txt_cred_b_data2 * " + cur_price.ToString() + ") ELSE NULL END, (txt_cred_b_data / " + cur_price.ToString() + ")) / POWER(10, " + DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString() + ")";
            }
            return fields;
        }

        public static DataTable Debit_Def_All_Get()
        {
            // All rows of Account_Debit_View, ordered by account number.
            string Query = "SELECT ACCOUNT.* FROM Account_Debit_View AS ACCOUNT ORDER BY txt_acc_no";
            return DAL_GENERAL.SQUERY_SELECT(Query);
        }

        /// <summary>
        /// Totals for every open account, of one store when STORE_ID is set. Opening totals before
        /// FROM_DATE are read when HALA_STE is set, and period debits and credits when SHOW_DETAILS
        /// is set. Each set is fetched once, grouped per account, and copied onto the matching
        /// account row; accounts without a match keep 0.0.
        /// </summary>
        public static DataTable Salmane_Teacher(Parm parm)
        {
            MODEL.LOGS OL = new MODEL.LOGS();
            OL.LOG_SCREEN_NAME = "REPORT";
            OL.LOG_OPERATION_NAME = "STATEMENT_TOTALS";
            DataTable dt_main, dt_detail;
            string Condition, Store_Condition, Query;
            DataTable dt_state;
            DateTime date = parm.FROM_DATE;
            string from_s = date.ToString("yyyy/MM/dd");
            date = parm.TO_DATE;
            OL.KEY_DESC = "^L:" + from_s + "-" + date.ToString("yyyy/MM/dd");
            OL.LOG_Save();
            dt_main = new DataTable();
            dt_detail = new DataTable();
            Condition = " WHERE 1=1";
            string debit_field, credit_field, debit_field2, credit_field2, Query_Main;
            int value_id;
            decimal cur_price;
            if (parm.HALA_STE)
            {
                // Opening totals count only effective lines (txt_eff 1) dated strictly before
                // @txt_todate.
                Condition = " WHERE VAL.txt_date<@txt_todate";
                Condition = Condition + " AND VAL.txt_eff=1";
                if (parm.STORE_ID != 0)
                {
                    value_id = parm.STORE_ID;
                    Condition = Condition + " AND VAL.txt_store_id=" + value_id.ToString();
                }
                Condition = Condition + " AND VAL.txt_acc_no IN (" + parm.ACC_IDS + ")";
                debit_field = "";
                credit_field = "";
                debit_field2 = "";
                credit_field2 = "";
                // Uses the same currency conversion as Bill_Inventory, but each expression is
                // wrapped in SUM because this query groups by account.
                if (parm.cur_id == 1)
                {
                    debit_field = "SUM(VAL.txt_deb_b_data)";
                    credit_field = "SUM(VAL.txt_cred_b_data)";
                    debit_field2 = "SUM(VAL.txt_deb_b_info)";
                    credit_field2 = "SUM(VAL.txt_cred_b_info)";
                }
                else
                {
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    debit_field = "SUM((CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_deb_b_data2 * " + cur_price.ToString() + " ELSE VAL.txt_deb_b_data / " + parm.cur_price.ToString() + " END))";
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    credit_field = "SUM(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_cred_b_data2 * " + cur_price.ToString() + " ELSE VAL.txt_cred_b_data / " + parm.cur_price.ToString() + " END)";
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    debit_field2 = "SUM(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_deb_b_info2 * " + cur_price.ToString() + " ELSE VAL.txt_deb_b_info / " + parm.cur_price.ToString() + " END)";
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    credit_field2 = "SUM((CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_cred_b_info2 * " + cur_price.ToString() + " ELSE VAL.txt_cred_b_info / " + parm.cur_price.ToString() + " END))";
                }
                string digits = DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString();
                Query_Main = "SELECT VAL.txt_acc_no, ROUND(" + debit_field + "," + digits + ") AS `txt_start_debits`, ROUND(" + credit_field + "," + digits +
                    ") AS `txt_start_credits`, ROUND(" + debit_field2 + "," + digits + ") AS `txt_start_debits2`, ROUND(" + credit_field2 + "," + digits +
                    ") AS `txt_start_credits2` FROM V_BILLS_VALUES AS VAL" + Condition + " GROUP BY VAL.txt_acc_no";
                dt_main = DAL_GENERAL.SQUERY_SELECT(Query_Main, parm.FROM_DATE, parm.TO_DATE);
            }
            string Detail_Condition, Query_Detail;
            if (parm.SHOW_DETAILS)
            {
                Detail_Condition = " WHERE VAL.txt_date BETWEEN @txt_todate AND @txt_enddate";
                if (parm.STORE_ID != 0)
                {
                    value_id = parm.STORE_ID;
                    Detail_Condition = Detail_Condition + " AND VAL.txt_store_id=" + value_id.ToString();
                }
                Detail_Condition = Detail_Condition + " AND VAL.txt_acc_no IN (" + parm.ACC_IDS + ")";
                Query_Detail = "SELECT VAL.txt_acc_no, SUM(" + parm.CREDIT_FIELD + ") AS `txt_credits`, SUM(" + parm.DEBIT_FIELD + ") AS `txt_debits` FROM V_Account_Balance_From_Query AS VAL" + Detail_Condition + " GROUP BY VAL.txt_acc_no";
                dt_detail = DAL_GENERAL.SQUERY_SELECT(Query_Detail, parm.FROM_DATE, parm.TO_DATE);
            }
            Store_Condition = "";
            if (parm.STORE_ID != 0)
            {
                value_id = parm.STORE_ID;
                Store_Condition = " AND Account.txt_store_id=" + value_id.ToString();
            }
            Query = "SELECT Account.id_pk, Account.txt_acc_no, Account.txt_name, 0.0 AS `txt_start_debits`, 0.0 AS `txt_start_credits`, 0.0 AS `txt_start_debits2`, 0.0 AS `txt_start_credits2`, 0.0 AS `txt_debits`, 0.0 AS `txt_credits` FROM report_account AS Account WHERE Account.txt_closed=0" + Store_Condition + " ORDER BY Account.txt_acc_no";
            dt_state = DAL_GENERAL.SQUERY_SELECT(Query);
            // Account rows are matched by id_pk against txt_acc_no in the fetched totals; only the
            // first match is used.
            foreach (DataRow dr in dt_state.Rows)
            {
                object acc_id = dr["id_pk"];
                // When HALA_STE or SHOW_DETAILS is off, the table is still the new DataTable with
                // no columns, and Select on a missing column would throw. The Columns.Contains
                // test turns that case into no match.
                DataRow[] drs = dt_main.Columns.Contains("txt_acc_no") ? dt_main.Select("txt_acc_no=" + (acc_id == null ? null : acc_id.ToString())) : new DataRow[0];
                if (drs.Length > 0)
                {
                    dr["txt_start_debits"] = drs[0]["txt_start_debits"];
                    dr["txt_start_credits"] = drs[0]["txt_start_credits"];
                    dr["txt_start_debits2"] = drs[0]["txt_start_debits2"];
                    dr["txt_start_credits2"] = drs[0]["txt_start_credits2"];
                }
                object acc_id2 = dr["id_pk"];
                DataRow[] drs2 = dt_detail.Columns.Contains("txt_acc_no") ? dt_detail.Select("txt_acc_no=" + (acc_id2 == null ? null : acc_id2.ToString())) : new DataRow[0];
                if (drs2.Length > 0)
                {
                    dr["txt_credits"] = drs2[0]["txt_credits"];
                    dr["txt_debits"] = drs2[0]["txt_debits"];
                }
            }
            return dt_state;
        }

        /// <summary>
        /// Returns the opening lines (tagged ADDED[BEFORE] in txt_serial) and the period lines
        /// (ADDED[AFTER]) in one table, followed by the accounts table. UNION ALL matches the two
        /// queries' columns by position and takes the names from the first query.
        /// </summary>
        public static DataSet Salmane_Teacher_Details(Parm parm)
        {
            MODEL.LOGS OL = new MODEL.LOGS();
            OL.LOG_SCREEN_NAME = "REPORT";
            OL.LOG_OPERATION_NAME = "STATEMENT_TOTALS";
            DataSet ds;
            DataTable dtNew, dtMain;
            string Query_Main, Query_Detail, Condition, Query_Gen, acc_name, Query_Acc;
            DataTable dt_acc;
            DateTime date = parm.FROM_DATE;
            string from_s = date.ToString("yyyy/MM/dd");
            date = parm.TO_DATE;
            OL.KEY_DESC = "^L:" + from_s + "-" + date.ToString("yyyy/MM/dd");
            OL.LOG_Save();
            ds = new DataSet();
            dtNew = new DataTable();
            dtMain = new DataTable();
            Query_Main = "";
            Query_Detail = "";
            Condition = " WHERE 1=1";
            string debit_field, credit_field, debit_field2, credit_field2;
            int value_id;
            if (parm.HALA_STE)
            {
                Condition = " WHERE VAL.txt_date<@txt_todate";
                Condition = Condition + " AND VAL.txt_eff=1";
                value_id = parm.STORE_ID;
                if (value_id != 0) Condition = Condition + " AND VAL.txt_store_id=" + value_id.ToString();
                Condition = Condition + " AND VAL.txt_acc_no IN (" + parm.ACC_IDS + ")";
                debit_field = "";
                credit_field = "";
                debit_field2 = "";
                credit_field2 = "";
                if (parm.cur_id == 1)
                {
                    debit_field = "VAL.txt_deb_b_data";
                    credit_field = "VAL.txt_cred_b_data";
                    debit_field2 = "VAL.txt_deb_b_info";
                    credit_field2 = "VAL.txt_cred_b_info";
                }
                else
                {
                    value_id = parm.cur_id;
                    decimal cur_price = parm.cur_price;
                    debit_field = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_deb_b_data2 * " + cur_price.ToString() + " ELSE VAL.txt_deb_b_data / " + parm.cur_price.ToString() + " END)";
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    credit_field = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_cred_b_data2 * " + cur_price.ToString() + " ELSE VAL.txt_cred_b_data / " + parm.cur_price.ToString() + " END)";
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    debit_field2 = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_deb_b_info2 * " + cur_price.ToString() + " ELSE VAL.txt_deb_b_info / " + parm.cur_price.ToString() + " END)";
                    value_id = parm.cur_id;
                    cur_price = parm.cur_price;
                    credit_field2 = "(CASE WHEN VAL.txt_cur_id=" + value_id.ToString() + " THEN VAL.txt_cred_b_info2 * " + cur_price.ToString() + " ELSE VAL.txt_cred_b_info / " + parm.cur_price.ToString() + " END)";
                }
                string digits = DAL_SQL.GENERAL.GE(DAL_GENERAL.current_settings).ToString();
                // The opening lines are not grouped, so each V_BILLS_VALUES line dated before
                // FROM_DATE gives its own row.
                Query_Main = "SELECT VAL.txt_acc_no, ROUND(" + debit_field + "," + digits + ") AS `txt_start_debits`, ROUND(" + credit_field + "," + digits +
                    ") AS `txt_start_credits`, ROUND(" + debit_field2 + "," + digits + ") AS `txt_start_debits2`, ROUND(" + credit_field2 + "," + digits +
                    ") AS `txt_credits`, 0.0 AS `txt_debits`, 'ADDED[BEFORE]' AS `txt_serial` FROM V_BILLS_VALUES AS VAL" + Condition;
            }
            if (parm.SHOW_DETAILS)
            {
                string Detail_Condition = " WHERE VAL.txt_date BETWEEN @txt_todate AND @txt_enddate";
                value_id = parm.STORE_ID;
                if (value_id != 0) Detail_Condition = Detail_Condition + " AND VAL.txt_store_id=" + value_id.ToString();
                Detail_Condition = Detail_Condition + " AND VAL.txt_acc_no IN (" + parm.ACC_IDS + ")";
                Query_Detail = "SELECT VAL.txt_acc_no, 0.0 AS `txt_start_debits`, 0.0 AS `txt_start_credits`, 0.0 AS `txt_start_debits2`, " + parm.CREDIT_FIELD + " AS `txt_credits`, " + parm.DEBIT_FIELD + " AS `txt_debits`, 'ADDED[AFTER]' AS `txt_serial` FROM V_Account_Balance_From_Query AS VAL" + Detail_Condition;
            }
            Query_Gen = "";
            if (Query_Main.Length > 0 && Query_Detail.Length > 0) Query_Gen = Query_Main + " UNION ALL " + Query_Detail;
            else if (Query_Main.Length > 0) Query_Gen = Query_Main;
            else Query_Gen = Query_Detail;
            // Sorting txt_serial descending puts ADDED[BEFORE] ahead of ADDED[AFTER] within each
            // account, because B sorts after A.
            Query_Gen = Query_Gen + " ORDER BY txt_acc_no, txt_serial DESC";
            dtNew = DAL_GENERAL.SQUERY_SELECT(Query_Gen, parm.FROM_DATE, parm.TO_DATE);
            ds.Tables.Add(dtNew);
            acc_name = "txt_name";
            if (DAL_SQL.GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
            // Accounts come from V_BILLS_VALUES under the opening condition. When HALA_STE is off,
            // that condition is WHERE 1=1, so every account with any bill line is listed.
            Query_Acc = "SELECT DISTINCT Account.id_pk, Account.txt_acc_no, Account." + acc_name + " AS `txt_acc_name` FROM V_BILLS_VALUES AS VAL INNER JOIN report_account AS Account ON VAL.txt_acc_no=Account.id_pk" + Condition;
            dt_acc = DAL_GENERAL.SQUERY_SELECT(Query_Acc, parm.FROM_DATE, parm.TO_DATE);
            ds.Tables.Add(dt_acc);
            return ds;
        }

        /// <summary>
        /// Every serial movement of the chosen materials in the period, in and out with its price,
        /// grouped by material in date order. With is_link, child materials whose parent is in the
        /// list are included too.
        /// </summary>
        public static DataTable Material_Movment(Parm p, bool is_link)
        {
            string Condition = " WHERE (Material.id_pk IN (" + p.mat_ids + ")";
            if (is_link) Condition = Condition + " OR Material.txt_parent_id IN (" + p.mat_ids + ")";
            string Query = "SELECT Material.id_pk, Material.txt_code, Material.txt_name, Material_Serial.txt_date, Material_Serial.txt_in, Material_Serial.txt_out, Material_Serial.txt_p_price";
            // The bracket opened in Condition closes here, so is_link's OR stays inside it and the
            // date test applies to both branches.
            Query = Query + " FROM Material_Serial INNER JOIN report_material AS Material ON Material.id_pk=Material_Serial.txt_mat_id" + Condition + ")";
            Query = Query + " AND Material_Serial.txt_date BETWEEN @txt_todate AND @txt_enddate ORDER BY Material.id_pk, Material_Serial.txt_date ASC";
            return DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
        }

        /// <summary>
        /// The chosen materials with a unit price (the price query, run per material up to
        /// TO_DATE) and their value, the price times the quantity; value is the total.
        /// </summary>
        private static DataTable Goods_Price(Parm parm, string price_query, out decimal value)
        {
            // price_query is a correlated subquery that refers to Material.id_pk and may use
            // @txt_todate, which is bound to TO_DATE.
            string Query = "SELECT Material.*, (" + price_query + ") AS `txt_p_price`, 0.0 AS `txt_total_value` FROM report_material AS Material";
            Query = Query + " WHERE Material.id_pk IN (" + parm.mat_ids + ")";
            if (!parm.SHOW_ZERO) Query = Query + " AND Material.txt_quantity<>0";
            if (!parm.SHOW_STOP) Query = Query + " AND Material.txt_stop=0";
            DataTable dt = DAL_GENERAL.SQUERY_SELECT(Query + " ORDER BY Material.txt_code ASC", parm.TO_DATE);
            // The total comes from DAL_GENERAL.Value_At_Price, which is given the returned rows.
            value = DAL_GENERAL.Value_At_Price(dt);
            return dt;
        }

        public static DataTable Goods_Price_AVG(Parm parm, out decimal value)
        {
            // Weighted average of incoming prices up to TO_DATE: 10 in at 4 and 30 in at 8 give
            // (40 + 240) / 40 = 7. NULLIF gives NULL for a material with no incoming quantity
            // instead of dividing by zero.
            return Goods_Price(parm, "SELECT SUM(S.txt_p_price * S.txt_in) / NULLIF(SUM(S.txt_in), 0) FROM Material_Serial AS S" +
                " WHERE S.txt_mat_id=Material.id_pk AND S.txt_in>0 AND S.txt_date<=@txt_todate", out value);
        }

        public static DataTable Goods_Price_Last(Parm parm, out decimal value)
        {
            // Price of the latest incoming movement on or before TO_DATE; NULL when there is none.
            return Goods_Price(parm, "SELECT S.txt_p_price FROM Material_Serial AS S" +
                " WHERE S.txt_mat_id=Material.id_pk AND S.txt_in>0 AND S.txt_date<=@txt_todate ORDER BY S.txt_date DESC LIMIT 1", out value);
        }

        public static DataTable Goods_Price_FIFO(Parm parm, out decimal Value)
        {
            // No per-material price is fetched (NULL). The value is worked out from the incoming
            // lots below instead.
            DataTable dt = Goods_Price(parm, "NULL", out Value);
            // All incoming lots up to TO_DATE, newest first. They go with the materials to
            // DAL_GENERAL.Value_First_In_First_Out, whose result replaces the value from
            // Goods_Price.
            DataTable ins = DAL_GENERAL.SQUERY_SELECT("SELECT txt_mat_id, txt_in, txt_p_price FROM Material_Serial" +
                " WHERE txt_in>0 AND txt_date<=@txt_todate ORDER BY txt_date DESC", parm.TO_DATE);
            Value = DAL_GENERAL.Value_First_In_First_Out(dt, ins);
            return dt;
        }

        /// <summary>
        /// Report variants that need only the table and discard the value.
        /// </summary>
        public static DataTable Material_Report_FIFO(Parm parm)
        {
            decimal value;
            return Goods_Price_FIFO(parm, out value);
        }

        public static DataTable Material_Report_AVG(Parm parm)
        {
            decimal value;
            return Goods_Price_AVG(parm, out value);
        }

        /// <summary>
        /// The lines of the period in the currency: receipts and payments (Debit_Voucher), or
        /// every other entry (Debit_Command).
        /// </summary>
        private static DataTable Debit_Lines(Parm parm, string type_condition)
        {
            // type_condition is " IN" or " NOT IN" against the SUPPLY and USER entry types, so the
            // two wrappers split the lines into those types and all the others.
            string Query = "SELECT VAL.* FROM V_Account_Balance_From_Query AS VAL WHERE VAL.txt_type" + type_condition +
                " (" + (int)DAL_GENERAL.DEBIT_TYPE.SUPPLY + ", " + (int)DAL_GENERAL.DEBIT_TYPE.USER + ") AND VAL.txt_cur_id=" + parm.cur_id.ToString();
            if (parm.COST_CENTER_ID != 0) Query = Query + " AND VAL.txt_cost_id=" + parm.COST_CENTER_ID.ToString();
            Query = Query + " AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate ORDER BY VAL.txt_date ASC";
            return DAL_GENERAL.SQUERY_SELECT(Query, parm.FROM_DATE, parm.TO_DATE);
        }

        public static DataTable Debit_Voucher(Parm parm)
        {
            return Debit_Lines(parm, " IN");
        }

        public static DataTable Debit_Command(Parm parm)
        {
            return Debit_Lines(parm, " NOT IN");
        }

        private static string Account_Teacher_Parent_Query(Parm p, string fields, string group)
        {
            // fields must start with a comma, since they follow txt_desc; group is the trailing
            // GROUP BY or ORDER BY text. The INNER JOIN keeps only accounts with lines in the
            // currency and period.
            string Query = "SELECT Account.id_pk, Account.txt_acc_no, Account.txt_name AS `txt_desc`" + fields +
                " FROM report_account AS Account INNER JOIN V_Account_Balance_From_Query AS VAL ON VAL.txt_acc_no=Account.id_pk" +
                " WHERE Account.id_pk IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=" + p.cur_id.ToString();
            if (p.SEC_STUDY != 0) Query = Query + " AND VAL.txt_sec_study=" + p.SEC_STUDY.ToString();
            return Query + " AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate" + group;
        }

        public static DataTable Account_Teacher_Parent_Details(Parm p)
        {
            string Query = Account_Teacher_Parent_Query(p, ", VAL.txt_date, VAL.txt_debits, VAL.txt_credits",
                " ORDER BY Account.txt_acc_no, VAL.txt_date ASC");
            return DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
        }

        public static DataTable Account_Teacher_Parent_Total_Monthly(Parm p)
        {
            // Monthly totals per account, grouped by year and month, so the same month of
            // different years stays separate.
            string Query = Account_Teacher_Parent_Query(p, ", YEAR(VAL.txt_date) AS `txt_year`, MONTH(VAL.txt_date) AS `txt_month`" +
                ", SUM(VAL.txt_debits) AS `txt_debits`, SUM(VAL.txt_credits) AS `txt_credits`",
                " GROUP BY Account.id_pk, Account.txt_acc_no, Account.txt_name, YEAR(VAL.txt_date), MONTH(VAL.txt_date)" +
                " ORDER BY Account.txt_acc_no, txt_year, txt_month");
            return DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
        }

        /// <summary>
        /// The tax report's bills, and one row of their totals: price, discount and tax.
        /// </summary>
        public static DataSet Tax_Report_Syr(Parm parm, int security_degree)
        {
            DataSet ds = new DataSet();
            // The totals table comes from DAL_GENERAL.Tax_Totals, given the bills table, and is
            // added second.
            DataTable dt = Tax_Report(parm, security_degree);
            ds.Tables.Add(dt);
            ds.Tables.Add(DAL_GENERAL.Tax_Totals(dt));
            return ds;
        }

        /// <summary>
        /// The chosen accounts (ACC_IDS) with their balance in the currency up to TO_DATE, under
        /// the names the balance print binds to; the account table keeps no address or phones.
        /// </summary>
        public static DataTable Account_Balance(Parm p)
        {
            // Column names come from DAL_GENERAL's title constants so that the print can bind to
            // them. VAT number, phone, mobile and maturity are empty strings, and the address
            // column holds DESCRIPTION.
            string Query = "SELECT A.ACC_ID, A.ACC_NAME AS `" + DAL_GENERAL.Col_Account_Title + "`, A.ACC_TYPE AS `" + DAL_GENERAL.Col_Type_Title +
                "`, A.ACC_CAT AS `" + DAL_GENERAL.Col_Level_Title + "`, '' AS `" + DAL_GENERAL.Col_VAT_number_Title + "`, A.DESCRIPTION AS `" + DAL_GENERAL.Col_Address_Title +
                "`, '' AS `" + DAL_GENERAL.Col_Phone_Title + "`, '' AS `" + DAL_GENERAL.Col_Mobile_Title + "`, '' AS `" + DAL_GENERAL.Col_Maturity_Title +
                "`, IFNULL(SUM(VAL.txt_debits - VAL.txt_credits), 0) AS `" + DAL_GENERAL.Col_Balance_Title + "` FROM ACCOUNT AS A" +
                " LEFT JOIN V_Account_Balance_From_Query AS VAL ON VAL.txt_acc_no = A.ACC_ID AND VAL.txt_cur_id = @p0 AND VAL.txt_date <= @p1" +
                " WHERE FIND_IN_SET(A.ACC_ID, @p2) GROUP BY A.ACC_ID ORDER BY A.ACC_ID";
            // Spaces are removed from ACC_IDS because FIND_IN_SET matches whole items of a comma
            // list: with "3, 7", the item " 7" does not equal 7, while "3,7" matches. A null list
            // becomes empty, so no account matches. The currency and date tests sit in the LEFT
            // JOIN's ON clause, which keeps accounts with no lines, and IFNULL gives them 0.
            return DAL_GENERAL.select_values(Query, p.cur_id, p.TO_DATE, (p.ACC_IDS ?? "").Replace(" ", ""));
        }
    }
}
