/*
 * Builds the data behind printed reports and statements from SQL Server. Most methods compose SQL
 * from a parameter object's filters and run it through DAL_GENERAL helpers. They then rename,
 * reshape or total the rows so that table and column names match what the print layouts bind to,
 * such as Stmt_Header, Stmt_Detail and their companions. Print methods load business objects
 * through other DAL classes, copy or rename their tables and add one-row headers, and some link
 * header and detail tables with DataRelations. Several statement methods log the run first and
 * take an opening balance from Account_Balance(Parm, DateTime), while the methods from
 * Material_Movment on mostly pass their values as @p0, @p1… placeholders to
 * DAL_GENERAL.select_values and match id lists with In_List.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DAL;
using MODEL;

namespace DAL_SQL
{
    /// <summary>
    /// Every member is static and nothing is kept between calls; the methods that use SqlConnection
    /// directly create, open and close their own connection on each call.
    /// </summary>
    public class DAL_REPORT
    {
        public DAL_REPORT() { }

        //*************************
        //DESGIN
        //*************************

        public static int DESGIN_ADD(REPORT_DESGIN DES)
        {
            // Inserts a design through the REPORT_DESGIN_ADD stored procedure and returns the
            // value the procedure yields as its first result.
            int result = 0;
            SqlCommand cmd = new SqlCommand();
            SqlConnection con = new SqlConnection();

            // The connection string is read from DAL_GENERAL each time, so it must already be set
            // when any method here runs.
            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_ADD";

            // Parameter names follow the table columns, not the model: the design's REPORT_NAME is
            // sent as @txt_system and its DES_CONTENT bytes as @txt_logo.
            SqlParameter txt_id_pk = cmd.Parameters.AddWithValue("@txt_id_pk", DES.DES_ID_PK);
            SqlParameter txt_name = cmd.Parameters.AddWithValue("@txt_name", DES.DES_NAME);
            SqlParameter txt_system = cmd.Parameters.AddWithValue("@txt_system", DES.REPORT_NAME);
            SqlParameter txt_flag_default = cmd.Parameters.AddWithValue("@txt_flag_default", DES.DES_DEFAULT);
            SqlParameter txt_logo = cmd.Parameters.AddWithValue("@txt_logo", DES.DES_CONTENT);

            try
            {
                cmd.Connection.Open();

                // ExecuteScalar returns the first column of the first row; the cast needs that
                // value to be a non-null int, otherwise the unboxing throws.
                result = (int)cmd.ExecuteScalar();

                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The finally block runs both after the return and when the exception leaves, so
                // the connection is closed either way.
                con.Close();
            }
        }

        public static bool DESGIN_UPDATE(REPORT_DESGIN DES)
        {
            // Updates an existing design through REPORT_DESGIN_UPDATE.
            bool result = false;
            SqlCommand cmd = new SqlCommand();
            SqlConnection con = new SqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_UPDATE";

            // Only the report name, the default flag and the key are sent; the design name and
            // content are not passed to this procedure.
            SqlParameter txt_system = cmd.Parameters.AddWithValue("@txt_system", DES.REPORT_NAME);
            SqlParameter txt_flag_default = cmd.Parameters.AddWithValue("@txt_flag_default", DES.DES_DEFAULT);
            cmd.Parameters.AddWithValue("@txt_id_pk", DES.DES_ID_PK);
            try
            {
                cmd.Connection.Open();

                // Success means ExecuteNonQuery returned, whatever row count it gave; since the
                // catch rethrows, the method never returns false.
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
            // Renames a design through REPORT_DESGIN_RENAME.
            bool result = false;
            SqlCommand cmd = new SqlCommand();
            SqlConnection con = new SqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_RENAME";

            // The new name is bound to @txt_system, the same parameter name the update uses for
            // the report name, together with the key.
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

        public static bool DESGIN_SET_DEFUALT(int des_id_pk, string report_name)
        {
            // Single quotes are doubled so the name stays inside the SQL string literal: a'b is
            // written as 'a''b'. A null name concatenates as empty text, giving txt_system=''.
            string safe_name = report_name == null ? null : report_name.Replace("'", "''");
            // Unlike the other design calls, this runs plain SQL through DAL_GENERAL.one_op and
            // returns its bool; it changes txt_system only on the row whose key matches.
            return DAL_GENERAL.one_op("UPDATE REPORT_DESGIN SET txt_system='" + safe_name + "'" +
                " WHERE txt_id_pk=" + des_id_pk.ToString());
        }

        public static bool DESGIN_DELETE(int des_id_pk)
        {
            // Deletes a design by key through REPORT_DESGIN_DELETE; as with the update, any
            // exception is rethrown, so a normal return is always true.
            bool result = false;
            SqlCommand cmd = new SqlCommand();
            SqlConnection con = new SqlConnection();

            con.ConnectionString = DAL_GENERAL.str_connection_string;

            cmd.Connection = con;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.CommandText = "REPORT_DESGIN_DELETE";

            SqlParameter txt_id_pk = cmd.Parameters.AddWithValue("@txt_id_pk", des_id_pk);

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

        public static REPORT_DESGIN DESGIN_GET_BY_ID(int DES_ID)
        {
            SqlConnection Con = new SqlConnection();
            Con.ConnectionString = DAL_GENERAL.str_connection_string;
            SqlDataReader Reader;
            // A new object is returned even when no row matches or the read fails, so callers get
            // default field values rather than null.
            REPORT_DESGIN DES = new REPORT_DESGIN();

            // The id is an int, so its text is made only of digits and a sign before it joins the
            // query.
            string Query = "SELECT * FROM REPORT_DESGIN WHERE txt_id_pk=" + DES_ID.ToString();
            SqlCommand SQLCommand = DAL_GENERAL.SQLCOMMAND_SELECT_ALL_WHERE(Query);
            SQLCommand.Connection = Con;
            try
            {
                Con.Open();
                Reader = SQLCommand.ExecuteReader();
                // Only the first matching row is read; the default flag column is not copied into
                // the object.
                if (Reader.Read())
                {
                    DES.DES_ID_PK = (int)Reader["txt_id_pk"];
                    DES.DES_NAME = Reader["txt_name"].ToString();
                    DES.REPORT_NAME = Reader["txt_system"].ToString();

                    MemoryStream ms = new MemoryStream();
                    // A NULL logo leaves DES_CONTENT at its default; otherwise the byte array from
                    // the reader is stored in DES_CONTENT.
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
                // The connection is closed in finally, and any exception from the read is dropped
                // so the partly filled object is still returned.
                Con.Close();
            }

            return DES;
        }

        //*************************
        //Account
        //*************************

        public static DataSet Print_Teacher(DataTable dt, Parm p)
        {
            DataSet ds = new DataSet();
            // The caller's columns are renamed in place to the names the statement print binds.
            // Each source column must exist: a missing name makes the indexer return null, and
            // setting ColumnName on it throws.
            dt.Columns["txt_credits"].ColumnName = "credit";
            dt.Columns["txt_debits"].ColumnName = "debit";
            dt.Columns["txt_notes"].ColumnName = "txt_desc";
            dt.Columns["txt_acc_name"].ColumnName = "txt_name";
            dt.Columns["txt_date"].ColumnName = "txt_date_str";
            dt.Columns["txt_sales_credit"].ColumnName = "sales_credit";
            dt.Columns["txt_balance"].ColumnName = "total";
            dt.Columns["txt_cur_price"].ColumnName = "cur_price";
            // Rows of type 9 supply the account ids used for the Account lookup below.
            DataRow[] dr = dt.Select("txt_type=9");
            // Starting the list with 0 keeps the IN clause valid when there are no type-9 rows:
            // none gives IN (0), and ids 5 and 8 give IN (0,5,8).
            string conditions = "0";
            DataTable header, dt_data, dt_data2;
            DataRow drnew;
            decimal debit_tot, credit_tot, total_tot;
            DataRow[] dr_choes;
            DataColumn xColumn, yColumn;
            for (int d1 = 0; d1 < dr.Length; d1++)
            {
                conditions = conditions + ",";
                conditions = conditions + dr[d1]["txt_bal_id"].ToString();
            }
            // header holds full Account rows; only those referenced by type-10 lines are copied
            // out further down.
            header = DAL_GENERAL.SQUERY_SELECT("SELECT * FROM Account WHERE id_pk IN (" + conditions + ")");
            dt_data = new DataTable();
            // The one-row header holds the language, the from and to dates as short date strings,
            // the currency name and a closing-balance text.
            DataColumn c1 = dt_data.Columns.Add("txt_type", typeof(string));
            dt_data.Columns.Add("txt_stmt_title_prt", typeof(string));
            dt_data.Columns.Add("txt_stmt_title_prt_en", typeof(string));
            DataColumn c4 = dt_data.Columns.Add("txt_stmt_title", typeof(string));
            dt_data.Columns.Add("total", typeof(string));
            drnew = dt_data.NewRow();
            drnew[0] = p.LNG;
            drnew[1] = p.FROM_DATE.ToShortDateString();
            drnew[2] = p.TO_DATE.ToShortDateString();
            // The currency name is looked up by cur_id; [0] needs the currency table to hold that
            // id, or the index throws.
            drnew[3] = DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + p.cur_id.ToString())[0]["txt_cur_name"].ToString();
            debit_tot = 0;
            credit_tot = 0;
            total_tot = 0;
            // Each row gets a running balance: debits so far minus credits so far. A debit of 100
            // followed by a credit of 30 gives totals of 100 and 70.
            foreach (DataRow dr11 in dt.Rows)
            {
                debit_tot = debit_tot + Formating.StoD(dr11["debit"].ToString());
                credit_tot = credit_tot + Formating.StoD(dr11["credit"].ToString());
                total_tot = debit_tot - credit_tot;
                dr11["total"] = total_tot;
            }
            // The final running value picks the header text. Zero gives a dash line. A negative
            // total gives the first Arabic label with the absolute amount and the currency name,
            // so -70 shows 70. A positive total gives the second label.
            total_tot = debit_tot - credit_tot;
            if (total_tot == 0) drnew[4] = "--------";
            else if (total_tot < 0)
            {
                drnew[4] = "الرصيد الدائن=" + Math.Abs(total_tot).ToString() + " " + DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + p.cur_id.ToString())[0]["txt_cur_name"].ToString();
            }
            else if (total_tot > 0)
            {
                drnew[4] = "الرصيد المدين=" + Math.Abs(total_tot).ToString() + " " + DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + p.cur_id.ToString())[0]["txt_cur_name"].ToString();
            }
            dt_data.Rows.Add(drnew);

            // The table names are the ones the print layout looks up.
            dt_data.TableName = "Stmt_Header";
            dt.TableName = "Stmt_Detail";

            //Copy Table
            dt_data2 = header.Clone();
            // dt_data2 has the Account schema plus ROW_ID, so it can carry a copy of the account
            // row for each type-10 detail line.
            dt_data2.Columns.Add("ROW_ID", typeof(int));
            dr_choes = dt.Select("txt_type=10");
            for (int d2 = 0; d2 < dr_choes.Length; d2++)
            {
                object bal_id = dr_choes[d2]["txt_bal_id"];
                // Account rows are matched on id_pk equal to the line's txt_bal_id; an id that was
                // not fetched above gives no rows and no copy.
                DataRow[] dr_returned = header.Select("id_pk=" + (bal_id == null ? null : bal_id.ToString()));
                for (int d3 = 0; d3 < dr_returned.Length; d3++)
                {
                    // The first 18 columns are copied by position, so the Account table needs at
                    // least 18 columns.
                    DataRow dr12 = dt_data2.NewRow();
                    dr12[0] = dr_returned[d3][0];
                    dr12[1] = dr_returned[d3][1];
                    dr12[2] = dr_returned[d3][2];
                    dr12[3] = dr_returned[d3][3];
                    dr12[4] = dr_returned[d3][4];
                    dr12[5] = dr_returned[d3][5];
                    dr12[6] = dr_returned[d3][6];
                    dr12[7] = dr_returned[d3][7];
                    dr12[8] = dr_returned[d3][8];
                    dr12[9] = dr_returned[d3][9];
                    dr12[10] = dr_returned[d3][10];
                    dr12[11] = dr_returned[d3][11];
                    dr12[12] = dr_returned[d3][12];
                    dr12[13] = dr_returned[d3][13];
                    dr12[14] = dr_returned[d3][14];
                    dr12[15] = dr_returned[d3][15];
                    dr12[16] = dr_returned[d3][16];
                    dr12[17] = dr_returned[d3][17];
                    // ROW_ID ties each copied account row to the detail line it came from.
                    dr12["ROW_ID"] = dr_choes[d2]["ROW_ID"];
                    dt_data2.Rows.Add(dr12);
                }
            }
            dt_data2.TableName = "Stmt_Detail_ch2";

            // A DataTable can belong to only one DataSet, so the caller's dt must not already be
            // in another DataSet when it is added here.
            ds.Tables.Add(dt_data);
            ds.Tables.Add(dt);
            ds.Tables.Add(dt_data2);
            xColumn = ds.Tables["Stmt_Detail"].Columns["ROW_ID"];
            yColumn = ds.Tables["Stmt_Detail_ch2"].Columns["ROW_ID"];
            // The relation links each detail line to its copied account rows by ROW_ID. Both
            // ROW_ID columns must have the same type. By default it also makes Stmt_Detail.ROW_ID
            // unique and requires every child ROW_ID to exist in the parent.
            DataRelation LINQtoDataSetRelation = ds.Relations.Add("StmItemRelation", xColumn, yColumn);
            return ds;
        }

        public static DataSet Print_Balance(DataTable dt, Parm p)
        {
            DataSet ds = new DataSet();
            // The caller's balance columns are renamed in place to the names the balance print
            // binds, so every listed column must exist.
            dt.Columns["acc_code"].ColumnName = "txt_type";
            dt.Columns["acc_name"].ColumnName = "txt_title";
            dt.Columns["p_name"].ColumnName = "txt_acp_desc";
            dt.Columns["debits"].ColumnName = "debits_tot";
            dt.Columns["credits"].ColumnName = "credits_tot";
            dt.Columns["balance_debit"].ColumnName = "balance_debit_tot";
            dt.Columns["balance_credit"].ColumnName = "balance_credit_tot";
            dt.Columns["sales_credit_bal"].ColumnName = "sales_credit_tot";
            dt.Columns["market_debit_bal"].ColumnName = "market_debit_tot";
            dt.Columns["tot_credit"].ColumnName = "credit_tot";
            DataTable dt_data = new DataTable();
            dt_data.Columns.Add("txt_type", typeof(string));
            dt_data.Columns.Add("txt_stmt_title_prt", typeof(string));
            DataRow drnew = dt_data.NewRow();
            drnew[0] = p.LNG;
            // Only the date part of FROM_DATE is kept before it becomes a short date string; the
            // header has no end date.
            DateTime from = p.FROM_DATE;
            from = from.Date;
            drnew[1] = from.ToShortDateString();
            dt_data.Rows.Add(drnew);

            dt_data.TableName = "Stmt_Header";
            dt.TableName = "Stmt_Detail";
            ds.Tables.Add(dt_data);
            ds.Tables.Add(dt);
            return ds;
        }

        public static DataSet Print_Debits(string deb_ids)
        {
            DataSet ds = new DataSet();
            ds.Tables.Clear();

            // bill_cnt numbers the header rows and tags every detail row with the header it
            // belongs to; the DataRelation at the end joins the two on it.
            int bill_cnt = 0;
            //create debit table schema
            DataTable dt_deb = new DataTable();
            // Header schema: voucher number, date, description, the debit and credit sums, the
            // amount in words (txt_notes) and bill_cnt.
            DataColumn c1 = dt_deb.Columns.Add("txt_acc_no", typeof(string));
            DataColumn c2 = dt_deb.Columns.Add("txt_date", typeof(string));
            DataColumn c3 = dt_deb.Columns.Add("txt_desc", typeof(string));
            DataColumn c4 = dt_deb.Columns.Add("txt_debits", typeof(decimal));
            DataColumn c5 = dt_deb.Columns.Add("txt_credits", typeof(decimal));
            dt_deb.Columns.Add("txt_notes", typeof(string));
            DataColumn c7 = dt_deb.Columns.Add("bill_cnt", typeof(int));

            // With no comma, deb_ids is one voucher printed with its own lines, so "12" takes this
            // branch. Any comma, as in "12,15", takes the multi-voucher branch, which groups
            // vouchers under page headers.
            if (deb_ids.Split(',').Length == 1)
            {
                // Conver2INT turns the text id into the int that Debit_Get takes; the sub-debit
                // table is copied, so the changes below do not touch the loaded Debit.
                Debit SelectedDebit = DAL_Debit.Debit_Get(DAL_GENERAL.Conver2INT(deb_ids));
                DataTable Sub_Debits = SelectedDebit.txt_sub_debits.Copy();

                // break_page and txt_debits_0 are added empty; this branch never fills them.
                DataColumn c17 = Sub_Debits.Columns.Add("break_page", typeof(bool));
                DataColumn c18 = Sub_Debits.Columns.Add("txt_debits_0", typeof(decimal));

                foreach (DataRow c_dr in Sub_Debits.Rows)
                {
                    // Lines with a zero credit get three leading dashes before the account name,
                    // and all other lines get one.
                    if (Formating.StoD(c_dr["txt_credits"].ToString()) == 0)
                    {
                        c_dr["txt_acc_name"] = "---" + c_dr["txt_acc_name"].ToString();
                    }
                    else
                    {
                        c_dr["txt_acc_name"] = "-" + c_dr["txt_acc_name"].ToString();
                    }
                }
                DataRow dr = dt_deb.NewRow();
                dr[0] = SelectedDebit.txt_number;
                dr[1] = SelectedDebit.txt_date;
                dr[2] = SelectedDebit.txt_notes;
                // The sums run over the copied lines. The decimal cast needs at least one line
                // with a value, because SUM over no values gives DBNull.
                dr[3] = (decimal)Sub_Debits.Compute("SUM(txt_debits)", "");
                dr[4] = (decimal)Sub_Debits.Compute("SUM(txt_credits)", "");
                // The header's bill_cnt is the Debit's txt_cnt, so the relation below requires
                // every detail line's bill_cnt to hold that same value.
                dr["bill_cnt"] = SelectedDebit.txt_cnt;
                // The text returned by ToWord.ConvertNumberToArabic for the debit total, with the
                // CURRENCY text, is stored in txt_notes.
                DAL.ToWord word = ToWord.ConvertNumberToArabic((decimal)dr[3], GENERAL.TEXT_GET("CURRENCY", ""));
                dr["txt_notes"] = word.Word;
                dt_deb.Rows.Add(dr);

                // The detail columns are renamed to the print's names; each renamed column must
                // exist in the sub-debit schema.
                Sub_Debits.Columns["txt_acc_name"].ColumnName = "txt_acc_no_name";
                Sub_Debits.Columns["txt_credits"].ColumnName = "credit";
                Sub_Debits.Columns["txt_debits"].ColumnName = "debit";
                Sub_Debits.Columns["txt_debits_0"].ColumnName = "debit_0";
                Sub_Debits.Columns["txt_cur_name"].ColumnName = "item_name";
                Sub_Debits.Columns["txt_cur_price"].ColumnName = "cur_price";
                Sub_Debits.Columns["txt_notes"].ColumnName = "txt_desc";
                dt_deb.TableName = "Stmt_Header";
                Sub_Debits.TableName = "Stmt_Detail";
                ds.Tables.Add(dt_deb);
                ds.Tables.Add(Sub_Debits);
                // The relation joins header and detail on bill_cnt. By default it makes the
                // header's bill_cnt unique and requires every detail bill_cnt to exist in the
                // header.
                ds.Relations.Add("StmtRObjRelation", ds.Tables["Stmt_Header"].Columns["bill_cnt"], ds.Tables["Stmt_Detail"].Columns["bill_cnt"]);
                return ds;
            }
            else
            {
                // Clone copies only the schema of the sub-debit table of the debit loaded with id
                // 100, giving an empty table with the shared line columns. Each voucher's lines
                // are merged into it.
                DataTable dt_tmp = DAL_Debit.Debit_Get(100).txt_sub_debits.Clone();
                string[] debits = deb_ids.Split(',');
                for (int d1 = 0; d1 < debits.Length; d1++)
                {
                    Debit SelectedDebit = DAL_Debit.Debit_Get(DAL_GENERAL.Conver2INT(debits[d1]));
                    // A supply voucher is rebuilt as two lines: its account credited with the
                    // voucher total, and a line with account number 0 and a fixed Arabic name
                    // debited with the same total.
                    if (SelectedDebit.txt_type == (int)DAL_GENERAL.DEBIT_TYPE.SUPPLY)
                    {
                        SelectedDebit.txt_sub_debits.Rows.Clear();
                        DataRow dr2 = SelectedDebit.txt_sub_debits.NewRow();
                        // GetValueOrDefault turns a null account id into 0, so DAL_ACCOUNT.GET is
                        // then asked for account 0.
                        int? acc_id = SelectedDebit.txt_acc_id;
                        ACCOUNT acc = DAL_ACCOUNT.GET(acc_id.GetValueOrDefault());
                        dr2["txt_acc_no"] = acc.txt_acc_no;
                        dr2["txt_acc_name"] = acc.txt_acc_name;
                        dr2["txt_type"] = acc.txt_type;
                        dr2["txt_flag"] = 0;
                        dr2["txt_credits"] = SelectedDebit.txt_total;
                        dr2["txt_debits"] = 0;
                        dr2["txt_cur_id"] = SelectedDebit.txt_cur_id;
                        dr2["txt_cur_price"] = SelectedDebit.txt_cur_price;
                        dr2["txt_notes"] = SelectedDebit.txt_notes;
                        SelectedDebit.txt_sub_debits.Rows.Add(dr2);
                        DataRow dr3 = SelectedDebit.txt_sub_debits.NewRow();
                        dr3["txt_acc_no"] = 0;
                        dr3["txt_acc_name"] = "الصندوق";
                        dr3["txt_flag"] = 0;
                        dr3["txt_credits"] = 0;
                        dr3["txt_debits"] = SelectedDebit.txt_total;
                        dr3["txt_cur_id"] = SelectedDebit.txt_cur_id;
                        dr3["txt_cur_price"] = SelectedDebit.txt_cur_price;
                        SelectedDebit.txt_sub_debits.Rows.Add(dr3);
                    }
                    else if (SelectedDebit.txt_type == (int)DAL_GENERAL.DEBIT_TYPE.USER)
                    {
                        // A user voucher gets the mirror image: the account-0 line is credited
                        // with the total and the voucher's own account is debited. Other voucher
                        // types keep their lines as loaded.
                        SelectedDebit.txt_sub_debits.Clear();
                        DataRow dr4 = SelectedDebit.txt_sub_debits.NewRow();
                        dr4["txt_acc_no"] = 0;
                        dr4["txt_acc_name"] = "الصندوق";
                        dr4["txt_flag"] = 0;
                        dr4["txt_credits"] = SelectedDebit.txt_total;
                        dr4["txt_debits"] = 0;
                        dr4["txt_cur_id"] = SelectedDebit.txt_cur_id;
                        dr4["txt_cur_price"] = SelectedDebit.txt_cur_price;
                        dr4["txt_notes"] = SelectedDebit.txt_notes;
                        SelectedDebit.txt_sub_debits.Rows.Add(dr4);
                        DataRow dr5 = SelectedDebit.txt_sub_debits.NewRow();
                        int? acc_id = SelectedDebit.txt_acc_id;
                        ACCOUNT acc = DAL_ACCOUNT.GET(acc_id.GetValueOrDefault());
                        dr5["txt_acc_no"] = acc.txt_acc_no;
                        dr5["txt_acc_name"] = acc.txt_acc_name;
                        dr5["txt_type"] = acc.txt_type;
                        dr5["txt_flag"] = 0;
                        dr5["txt_credits"] = 0;
                        dr5["txt_debits"] = SelectedDebit.txt_total;
                        dr5["txt_cur_id"] = SelectedDebit.txt_cur_id;
                        dr5["txt_cur_price"] = SelectedDebit.txt_cur_price;
                        SelectedDebit.txt_sub_debits.Rows.Add(dr5);
                    }
                    // As in the single branch, the lines are copied, two empty columns are added,
                    // and names are prefixed with three dashes or one according to the credit.
                    DataTable Sub_Debits = SelectedDebit.txt_sub_debits.Copy();
                    DataColumn c17 = Sub_Debits.Columns.Add("break_page", typeof(bool));
                    DataColumn c18 = Sub_Debits.Columns.Add("txt_debits_0", typeof(decimal));

                    foreach (DataRow c_dr in Sub_Debits.Rows)
                    {
                        if (Formating.StoD(c_dr["txt_credits"].ToString()) == 0)
                        {
                            c_dr["txt_acc_name"] = "---" + c_dr["txt_acc_name"].ToString();
                        }
                        else
                        {
                            c_dr["txt_acc_name"] = "-" + c_dr["txt_acc_name"].ToString();
                        }
                    }
                    // Paging rule, with % applied before +. A new header starts for the first
                    // voucher, or when the lines merged so far modulo 21 plus this voucher's lines
                    // exceed 15. With 14 lines merged, a 7-line voucher gives 14 + 7 = 21 and
                    // opens a new header. With 10 merged, a 4-line voucher gives 14 and stays
                    // under the current header.
                    if (d1 == 0 || dt_tmp.Rows.Count % 21 + Sub_Debits.Rows.Count > 15)
                    {
                        bill_cnt = bill_cnt + 1;
                        // The header takes its number, date and notes from the first voucher in
                        // its group; later vouchers that join the group add only detail lines.
                        DataRow dr = dt_deb.NewRow();
                        dr["bill_cnt"] = bill_cnt;
                        dr[0] = SelectedDebit.txt_number;
                        dr[1] = SelectedDebit.txt_date;
                        dr[2] = SelectedDebit.txt_notes;
                        dt_deb.Rows.Add(dr);
                    }
                    // Every line of this voucher is tagged with the current header number, whether
                    // or not a new header was just opened. The sub-debit schema must have a
                    // bill_cnt column.
                    foreach (DataRow c_dr in Sub_Debits.Rows)
                    {
                        c_dr["bill_cnt"] = bill_cnt;
                    }
                    // Merge appends the rows and, since its default MissingSchemaAction is Add,
                    // also adds the columns dt_tmp lacks, such as break_page and txt_debits_0.
                    dt_tmp.Merge(Sub_Debits);
                    // The last merged row marks the end of this voucher for the print.
                    dt_tmp.Rows[dt_tmp.Rows.Count - 1]["break_page"] = true;
                }
                // Each header's sums cover all lines that share its bill_cnt. For example, header
                // 2 sums every line merged while bill_cnt was 2.
                foreach (DataRow dr in dt_deb.Rows)
                {
                    object cnt1 = dr["bill_cnt"];
                    dr[3] = (decimal)dt_tmp.Compute("SUM(txt_debits)", "bill_cnt=" + (cnt1 == null ? null : cnt1.ToString()));
                    object cnt2 = dr["bill_cnt"];
                    dr[4] = (decimal)dt_tmp.Compute("SUM(txt_credits)", "bill_cnt=" + (cnt2 == null ? null : cnt2.ToString()));
                    // The amount in words is taken from the header's debit sum, as in the
                    // single-voucher branch.
                    DAL.ToWord word = ToWord.ConvertNumberToArabic((decimal)dr[3], GENERAL.TEXT_GET("CURRENCY", ""));
                    dr["txt_notes"] = word.Word;
                }
                // The renames happen after the totals, because the Compute calls above still use
                // the original column names.
                dt_tmp.Columns["txt_acc_name"].ColumnName = "txt_acc_no_name";
                dt_tmp.Columns["txt_credits"].ColumnName = "credit";
                dt_tmp.Columns["txt_debits"].ColumnName = "debit";
                dt_tmp.Columns["txt_debits_0"].ColumnName = "debit_0";
                dt_tmp.Columns["txt_cur_name"].ColumnName = "item_name";
                dt_tmp.Columns["txt_cur_price"].ColumnName = "cur_price";
                dt_tmp.Columns["txt_notes"].ColumnName = "txt_desc";
                dt_deb.TableName = "Stmt_Header";
                dt_tmp.TableName = "Stmt_Detail";
                ds.Tables.Add(dt_deb);
                ds.Tables.Add(dt_tmp);
                ds.Relations.Add("StmtRObjRelation", ds.Tables["Stmt_Header"].Columns["bill_cnt"], ds.Tables["Stmt_Detail"].Columns["bill_cnt"]);
                return ds;
            }
        }

        public static DataSet Print_Voucher(int deb_id)
        {
            // The voucher is loaded once; its sub-debit table is changed below before it is
            // copied.
            Debit OBJ = DAL_Debit.Debit_Get(deb_id);
            DataSet ds = new DataSet();
            ds.Tables.Clear();
            DataRow[] own_items;
            DataTable dt_det, dt;
            DataRow dr2;
            int? acc_id = OBJ.txt_acc_id;
            // A debit without an account id is given 0, so the removal and the account lookup
            // below always have a value to work with.
            if (!acc_id.HasValue) OBJ.txt_acc_id = new int?(0);

            //delete the debit own account from details
            acc_id = OBJ.txt_acc_id;
            // Lines posted to the voucher's own account are removed from the loaded table before
            // copying, so only the other accounts' lines are printed.
            own_items = OBJ.txt_sub_debits.Select("txt_acc_no=" + acc_id.ToString());
            for (int i = 0; i < own_items.Length; i++) OBJ.txt_sub_debits.Rows.Remove(own_items[i]);
            dt_det = OBJ.txt_sub_debits.Copy();
            // Col4 is the debit column for supply vouchers and the credit column for every other
            // type.
            if (OBJ.txt_type == (int)DAL_GENERAL.DEBIT_TYPE.SUPPLY)
            {
                dt_det.Columns["txt_debits"].ColumnName = "Col4";
            }
            else
            {
                dt_det.Columns["txt_credits"].ColumnName = "Col4";
            }
            dt_det.Columns["txt_acc_name"].ColumnName = "Col3";
            dt_det.Columns["txt_debits_cur"].ColumnName = "Col5";
            dt_det.Columns["txt_credits_cur"].ColumnName = "Col6";
            dt_det.Columns["txt_type"].ColumnName = "Col7";
            dt_det.Columns["txt_notes"].ColumnName = "txt_desc";

            dt = new DataTable();
            DataColumn c1 = dt.Columns.Add("txt_name", typeof(string));
            DataColumn c2 = dt.Columns.Add("txt_number", typeof(string));
            DataColumn c3 = dt.Columns.Add("txt_date", typeof(DateTime));
            DataColumn c4 = dt.Columns.Add("txt_notes", typeof(string));
            DataColumn c5 = dt.Columns.Add("acc_name", typeof(string));
            DataColumn c6 = dt.Columns.Add("txt_cur", typeof(string));
            DataColumn c7 = dt.Columns.Add("cur_name", typeof(string));
            DataColumn c8 = dt.Columns.Add("txt_cur_price", typeof(decimal));
            dt.Columns.Add("acc_desc", typeof(string));
            DataColumn c10 = dt.Columns.Add("txt_total", typeof(decimal));
            dt.Columns.Add("txt_total_n", typeof(string));
            dr2 = dt.NewRow();
            dr2["txt_number"] = OBJ.txt_number;
            dr2["txt_date"] = OBJ.txt_date;
            dr2["txt_notes"] = OBJ.txt_notes;
            // The total and its words are filled only when txt_total has a value; otherwise both
            // cells stay empty.
            decimal? total = OBJ.txt_total;
            if (total.HasValue)
            {
                dr2["txt_total"] = OBJ.txt_total;
                total = OBJ.txt_total;
                DAL.ToWord word = ToWord.ConvertNumberToArabic(total.Value, GENERAL.TEXT_GET("CURRENCY", ""));
                dr2["txt_total_n"] = word.Word;
            }
            dr2["txt_name"] = OBJ.txt_name;
            acc_id = OBJ.txt_acc_id;
            // After the default above, txt_acc_id always has a value here, so the name is looked
            // up for account 0 when the debit had none.
            if (acc_id.HasValue)
            {
                acc_id = OBJ.txt_acc_id;
                dr2["acc_name"] = DAL_ACCOUNT.GET(acc_id.GetValueOrDefault()).txt_acc_name;
            }
            int? cur_id = OBJ.txt_cur_id;
            // The currency name is looked up by the voucher's txt_cur_id; [0] needs that id to
            // exist in the currency table.
            dr2["cur_name"] = DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + cur_id.ToString())[0]["txt_cur_name"].ToString();
            dr2["txt_cur_price"] = OBJ.txt_cur_price;
            // acc_desc gets one of two fixed Arabic titles: one for supply vouchers and one for
            // every other type.
            if (OBJ.txt_type == (int)DAL_GENERAL.DEBIT_TYPE.SUPPLY)
            {
                dr2["acc_desc"] = "سند صرف مواد";
            }
            else
            {
                dr2["acc_desc"] = "سند صرف مصروفات";
            }
            dt.Rows.Add(dr2);
            dt.TableName = "Stmt_Header";
            dt_det.TableName = "Stmt_Detail";
            ds.Tables.Add(dt);
            ds.Tables.Add(dt_det);
            return ds;
        }

        public static DataSet Print_Command(int deb_id)
        {
            // Splits one voucher's lines into a debit table and a credit table under a single
            // header row.
            Debit OBJ = DAL_Debit.Debit_Get(deb_id);
            DataSet ds = new DataSet();
            ds.Tables.Clear();
            decimal debits, credits, balance;
            DataTable dt_debit, dt_credit, dt;
            DataRow[] cr;
            DataRow dr2;
            DAL.ToWord word;
            int? acc_id = OBJ.txt_acc_id;
            // As in Print_Voucher, a missing account id becomes 0, so the later account lookup
            // always runs.
            if (!acc_id.HasValue) OBJ.txt_acc_id = new int?(0);
            debits = 0;
            credits = 0;
            balance = 0;

            // The clone gives the debit table its schema even when there are no debit lines,
            // because CopyToDataTable throws on an empty array. Without debit lines, debits stays
            // 0.
            dt_debit = OBJ.txt_sub_debits.Clone();
            DataRow[] deb_rows = OBJ.txt_sub_debits.Select("txt_debits <> 0");
            if (deb_rows.Length > 0)
            {
                dt_debit = deb_rows.CopyToDataTable();
                debits = (decimal)dt_debit.Compute("SUM(txt_debits)", String.Empty);
            }
            dt_debit.TableName = "Stmt_Debit";
            // In the debit table the credit column becomes Col4; the credit table below does the
            // opposite.
            dt_debit.Columns["txt_credits"].ColumnName = "Col4";
            dt_debit.Columns["txt_acc_name"].ColumnName = "Col3";
            dt_debit.Columns["txt_debits_cur"].ColumnName = "Col5";
            dt_debit.Columns["txt_credits_cur"].ColumnName = "Col6";
            dt_debit.Columns["txt_type"].ColumnName = "Col7";
            dt_debit.Columns["txt_notes"].ColumnName = "txt_desc";
            // Blank rows pad the table to 5 debit rows (6 for credits below), so three debit lines
            // get two blanks. Tables that already have enough rows are left as they are.
            for (int p1 = dt_debit.Rows.Count; p1 < 5; p1++)
            {
                DataRow dr = dt_debit.NewRow();
                dt_debit.Rows.Add(dr);
            }
            // The credit side follows the same steps: clone for the schema, copy only when credit
            // lines exist, then sum.
            dt_credit = OBJ.txt_sub_debits.Clone();
            cr = OBJ.txt_sub_debits.Select("txt_credits <> 0");
            if (cr.Length > 0)
            {
                dt_credit = cr.CopyToDataTable();
                credits = (decimal)dt_credit.Compute("SUM(txt_credits)", String.Empty);
            }

            dt_credit.TableName = "Stmt_Credit";
            dt_credit.Columns["txt_debits"].ColumnName = "Col4";
            dt_credit.Columns["txt_acc_name"].ColumnName = "Col3";
            dt_credit.Columns["txt_debits_cur"].ColumnName = "Col5";
            dt_credit.Columns["txt_credits_cur"].ColumnName = "Col6";
            dt_credit.Columns["txt_type"].ColumnName = "Col7";
            dt_credit.Columns["txt_notes"].ColumnName = "txt_desc";
            for (int p1 = dt_credit.Rows.Count; p1 < 6; p1++)
            {
                DataRow dr = dt_credit.NewRow();
                dt_credit.Rows.Add(dr);
            }
            // The balance is debits minus credits, so 500 and 200 give 300. Each of the three
            // amounts also gets its words from ToWord.
            balance = debits - credits;
            dt = new DataTable();
            DataColumn c1 = dt.Columns.Add("txt_name", typeof(string));
            dt.Columns.Add("txt_date", typeof(DateTime));
            DataColumn c3 = dt.Columns.Add("txt_notes", typeof(string));
            DataColumn c4 = dt.Columns.Add("acc_desc", typeof(string));
            DataColumn c5 = dt.Columns.Add("acc_name", typeof(string));
            dt.Columns.Add("cur_name", typeof(string));
            DataColumn c7 = dt.Columns.Add("txt_cur_price", typeof(decimal));
            dt.Columns.Add("txt_debits", typeof(decimal));
            dt.Columns.Add("txt_credits", typeof(decimal));
            DataColumn c10 = dt.Columns.Add("txt_balance", typeof(decimal));
            DataColumn c11 = dt.Columns.Add("txt_debits_n", typeof(string));
            DataColumn c12 = dt.Columns.Add("txt_credits_n", typeof(string));
            dt.Columns.Add("txt_balance_n", typeof(string));
            //fill data in table
            dr2 = dt.NewRow();
            dr2["txt_name"] = OBJ.txt_name;
            dr2["txt_date"] = OBJ.txt_date;
            dr2["txt_notes"] = OBJ.txt_notes;
            dr2["txt_debits"] = debits;
            word = ToWord.ConvertNumberToArabic(debits, GENERAL.TEXT_GET("CURRENCY", ""));
            dr2["txt_debits_n"] = word.Word;
            dr2["txt_credits"] = credits;
            word = ToWord.ConvertNumberToArabic(credits, GENERAL.TEXT_GET("CURRENCY", ""));
            dr2["txt_credits_n"] = word.Word;
            dr2["txt_balance"] = balance;
            word = ToWord.ConvertNumberToArabic(balance, GENERAL.TEXT_GET("CURRENCY", ""));
            dr2["txt_balance_n"] = word.Word;
            dr2["txt_name"] = OBJ.txt_name;
            acc_id = OBJ.txt_acc_id;
            if (acc_id.HasValue)
            {
                acc_id = OBJ.txt_acc_id;
                dr2["acc_name"] = DAL_ACCOUNT.GET(acc_id.GetValueOrDefault()).txt_acc_name;
            }
            int? cur_id = OBJ.txt_cur_id;
            dr2["cur_name"] = DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + cur_id.ToString())[0]["txt_cur_name"].ToString();
            dr2["txt_cur_price"] = OBJ.txt_cur_price;
            // acc_desc gets one of two fixed Arabic titles, chosen by whether the voucher is of
            // supply type.
            if (OBJ.txt_type == (int)DAL_GENERAL.DEBIT_TYPE.SUPPLY)
            {
                dr2["acc_desc"] = "طلبية مواد";
            }
            else
            {
                dr2["acc_desc"] = "طلبية مصروفات";
            }
            dt.Rows.Add(dr2);

            //table merge
            dt.TableName = "Stmt_Header";
            // Tables are added in the order header, credit, debit. The credit and debit tables
            // keep the names Stmt_Credit and Stmt_Debit, and no relation links them.
            ds.Tables.Add(dt);
            ds.Tables.Add(dt_credit);
            ds.Tables.Add(dt_debit);
            return ds;
        }

        public static DataSet Print_Transport(int trs_id)
        {
            // The header holds the transport's name, date and notes; txt_transport_name is added
            // but left empty.
            TRANSPORT OBJ = DAL_TRANSPORT.TRANSPORT_GET_BY_ID(trs_id);
            DataSet ds = new DataSet();
            ds.Tables.Clear();

            DataTable dt = new DataTable();
            DataColumn c1 = dt.Columns.Add("txt_name", typeof(string));
            dt.Columns.Add("txt_date", typeof(DateTime));
            DataColumn c3 = dt.Columns.Add("txt_notes", typeof(string));
            DataColumn c4 = dt.Columns.Add("txt_transport_name", typeof(string));
            //fill data in table
            DataRow dr2 = dt.NewRow();
            dr2["txt_name"] = OBJ.txt_name;
            dr2["txt_date"] = OBJ.txt_date;
            dr2["txt_notes"] = OBJ.txt_notes;
            dt.Rows.Add(dr2);

            //table merge
            dt.TableName = "Stmt_Header";
            ds.Tables.Add(dt);
            // The detail table is a copy, so the renames do not change the loaded TRANSPORT's
            // DT_DETAILS.
            DataTable dt_det = OBJ.DT_DETAILS.Copy();
            dt_det.Columns["txt_code"].ColumnName = "txt_name";
            dt_det.Columns["txt_mat_name"].ColumnName = "mat_name";
            dt_det.Columns["txt_full_name"].ColumnName = "mat_full_name";
            dt_det.Columns["txt_unit"].ColumnName = "unit_name";
            dt_det.Columns["txt_qty"].ColumnName = "qty";
            dt_det.Columns["txt_symbol"].ColumnName = "symbol";
            dt_det.Columns["txt_notes"].ColumnName = "txt_notes";
            dt_det.Columns["txt_from"].ColumnName = "from_name";
            dt_det.Columns["txt_to"].ColumnName = "to_name";
            dt_det.TableName = "Stmt_Detail";
            ds.Tables.Add(dt_det);
            return ds;
        }

        public static DataSet Print_Material(DataTable dt, string header)
        {
            DataSet ds = new DataSet();
            ds.Tables.Clear();
            // The one-row header carries only the caller's header text.
            DataTable dt2 = new DataTable();
            DataColumn c1 = dt2.Columns.Add("txt_header", typeof(string));
            DataRow dr2 = dt2.NewRow();
            dr2["txt_header"] = header;
            dt2.Rows.Add(dr2);
            dt2.TableName = "Stmt_Header";
            ds.Tables.Add(dt2);
            // The caller's table is renamed in place and added to the DataSet itself. It must not
            // already belong to another DataSet, and every listed column must exist.
            dt.Columns["txt_code"].ColumnName = "txt_name";
            dt.Columns["txt_mat_name"].ColumnName = "mat_name";
            dt.Columns["txt_full_name"].ColumnName = "mat_full_name";
            dt.Columns["txt_unit"].ColumnName = "unit_name";
            dt.Columns["txt_unit2"].ColumnName = "symbol";
            dt.Columns["txt_ml"].ColumnName = "ml";
            dt.Columns["txt_ml_n"].ColumnName = "ml_n";
            dt.Columns["txt_ml_per_pkt"].ColumnName = "ml_per_pkt";
            dt.Columns["txt_ml_per_pkt_n"].ColumnName = "ml_per_pkt_n";
            dt.Columns["txt_desc"].ColumnName = "txt_notes";
            dt.Columns["txt_unit_short_len2"].ColumnName = "unit_short2";
            dt.Columns["txt_flag"].ColumnName = "acc_desc";
            dt.Columns["txt_packet"].ColumnName = "packet";
            dt.Columns["txt_cur_name"].ColumnName = "cur_name";
            dt.Columns["txt_weight"].ColumnName = "weight";
            dt.Columns["txt_weight2"].ColumnName = "weight2";
            dt.Columns["txt_price1"].ColumnName = "price1";
            dt.Columns["txt_price2"].ColumnName = "price2";
            dt.Columns["txt_price3"].ColumnName = "price3";
            dt.Columns["txt_price4"].ColumnName = "price4";
            dt.Columns["txt_cost1"].ColumnName = "cost1";
            dt.Columns["txt_cost2"].ColumnName = "cost2";
            dt.Columns["txt_cost3"].ColumnName = "cost3";
            dt.TableName = "Stmt_Detail";
            ds.Tables.Add(dt);
            return ds;
        }

        public static DataSet Print_Man_Bill(int bil_id)
        {
            // Loads a manufacturing bill and shapes it for print as a one-row header plus its item
            // table.
            MANFACT manfact = DAL_MANFACT.BILL_GET_BY_ID(bil_id);
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            // ROW_ID and txt_pattern are part of the header schema but are not filled for a bill.
            DataColumn c1 = dt.Columns.Add("ROW_ID", typeof(int));
            dt.Columns.Add("txt_number", typeof(int));
            DataColumn c3 = dt.Columns.Add("txt_date", typeof(DateTime));
            DataColumn c4 = dt.Columns.Add("txt_notes", typeof(string));
            dt.Columns.Add("txt_deg", typeof(string));
            DataColumn c6 = dt.Columns.Add("txt_pattern", typeof(string));
            DataColumn c7 = dt.Columns.Add("txt_pre", typeof(string));
            DataRow dr = dt.NewRow();
            dr["txt_number"] = manfact.txt_number;
            dr["txt_date"] = manfact.txt_date;
            dr["txt_notes"] = manfact.txt_note;
            string deg, txt_pre1;
            int deg_id = manfact.txt_deg;
            // The degree name is read from the currency table using the bill's txt_deg as id_pk;
            // the id must exist there, or [0] throws.
            deg = DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + deg_id.ToString())[0]["txt_cur_name"].ToString();
            dr["txt_deg"] = deg;
            txt_pre1 = "";
            // txt_pre gets a fixed Arabic title for each of the four manfact types; any other type
            // leaves it empty.
            if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.TEACH) txt_pre1 = "توصيفة";
            else if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.EXPORT) txt_pre1 = "مدخلة من الصب";
            else if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.IMPORT) txt_pre1 = "مخرجة الى الصب";
            else if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.RETURN) txt_pre1 = "مشغولات سير الانتاج";
            dr["txt_pre"] = txt_pre1;
            dt.Rows.Add(dr);
            // The item table is renamed in place on the loaded MANFACT and added itself, not a
            // copy.
            manfact.txt_items.Columns["txt_code"].ColumnName = "item_code";
            manfact.txt_items.Columns["txt_item_id"].ColumnName = "item_id";
            manfact.txt_items.Columns["txt_mat_name"].ColumnName = "mat_name";
            manfact.txt_items.Columns["txt_in"].ColumnName = "item_in";
            manfact.txt_items.Columns["txt_out"].ColumnName = "item_out";
            manfact.txt_items.Columns["txt_unit"].ColumnName = "unit_name";
            manfact.txt_items.Columns["txt_qty"].ColumnName = "qty";
            manfact.txt_items.Columns["txt_count"].ColumnName = "item_count";
            manfact.txt_items.Columns["txt_total_value"].ColumnName = "total_value";
            manfact.txt_items.Columns["txt_notes"].ColumnName = "txt_notes";
            manfact.txt_items.Columns["txt_flag"].ColumnName = "acc_desc";
            manfact.txt_items.Columns["txt_symbol"].ColumnName = "symbol";
            // The one-row header is named Stmt_Detail and the items Stmt_Detail_ch2, and no
            // relation joins the two.
            dt.TableName = "Stmt_Detail";
            manfact.txt_items.TableName = "Stmt_Detail_ch2";
            ds.Tables.Add(dt);
            ds.Tables.Add(manfact.txt_items);
            return ds;
        }

        public static DataSet Print_Man_Patern(int pat_id)
        {
            // Follows the Print_Man_Bill layout, loaded by pattern id, with txt_pattern filled and
            // no date column in the header.
            MANFACT manfact = DAL_MANFACT.PATERN_GET_BY_ID(pat_id);
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DataColumn c1 = dt.Columns.Add("ROW_ID", typeof(int));
            dt.Columns.Add("txt_number", typeof(int));
            DataColumn c3 = dt.Columns.Add("txt_notes", typeof(string));
            DataColumn c4 = dt.Columns.Add("txt_deg", typeof(string));
            DataColumn c5 = dt.Columns.Add("txt_pattern", typeof(string));
            DataColumn c6 = dt.Columns.Add("txt_pre", typeof(string));
            DataRow dr = dt.NewRow();
            dr["txt_number"] = manfact.txt_number;
            dr["txt_pattern"] = manfact.txt_pattern;
            dr["txt_notes"] = manfact.txt_note;
            string deg, txt_pre1;
            int deg_id = manfact.txt_deg;
            deg = DAL_GENERAL.CURRENCY_TABLE().Select("id_pk=" + deg_id.ToString())[0]["txt_cur_name"].ToString();
            dr["txt_deg"] = deg;
            txt_pre1 = "";
            if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.TEACH) txt_pre1 = "توصيفة";
            else if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.EXPORT) txt_pre1 = "مدخلة من الصب";
            else if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.IMPORT) txt_pre1 = "مخرجة الى الصب";
            else if (manfact.txt_typ == (int)DAL_GENERAL.manfact_TYPE.RETURN) txt_pre1 = "مشغولات سير الانتاج";
            dr["txt_pre"] = txt_pre1;
            dt.Rows.Add(dr);
            manfact.txt_items.Columns["txt_code"].ColumnName = "item_code";
            manfact.txt_items.Columns["txt_item_id"].ColumnName = "item_id";
            manfact.txt_items.Columns["txt_mat_name"].ColumnName = "mat_name";
            manfact.txt_items.Columns["txt_in"].ColumnName = "item_in";
            manfact.txt_items.Columns["txt_out"].ColumnName = "item_out";
            manfact.txt_items.Columns["txt_unit"].ColumnName = "unit_name";
            manfact.txt_items.Columns["txt_qty"].ColumnName = "qty";
            manfact.txt_items.Columns["txt_notes"].ColumnName = "txt_notes";
            manfact.txt_items.Columns["txt_flag"].ColumnName = "acc_desc";
            manfact.txt_items.Columns["txt_symbol"].ColumnName = "symbol";
            manfact.txt_items.Columns["txt_count"].ColumnName = "item_count";
            manfact.txt_items.Columns["txt_total_value"].ColumnName = "total_value";
            dt.TableName = "Stmt_Detail";
            manfact.txt_items.TableName = "Stmt_Detail_ch2";
            ds.Tables.Add(dt);
            ds.Tables.Add(manfact.txt_items);
            return ds;
        }

        public static DataTable Material_SERIAL(Parm p)
        {
            bool all = DAL_GENERAL.CHECK_PERIOD("Material_Serial", p.FROM_DATE, p.TO_DATE, p.TO_DATE);
            string Query = "";
            // Serial lines joined to their material, giving the material's id and names next to
            // each line.
            Query = "SELECT Material.id_pk, Material.txt_name, Material.txt_full_name, Material_Serial.*";
            Query = Query + " FROM Material_Serial INNER JOIN Material ON Material.id_pk=Material_Serial.txt_mat_id";
            string Condition = " WHERE 1=1";
            int mat_id = 0;
            int sub_id = 0;
            int p4;
            // The chosen material is looked up by ACC_ID. If its txt_mat_sadika is 0, the material
            // is filtered as itself together with its children. Otherwise txt_mat_sadika is used
            // as the material and ACC_ID as the serial's sub id.
            MATERIAL mat = DAL_MATERIAL.Material_Get(null, null, new int?(p.ACC_ID), out p4);
            if (mat.txt_mat_sadika == 0) mat_id = p.ACC_ID;
            else
            {
                mat_id = mat.txt_mat_sadika;
                sub_id = p.ACC_ID;
            }
            // If ACC_ID is 0 and no txt_mat_sadika is found, both ids stay 0 and no material
            // filter is added. ACC_ID 15 with txt_mat_sadika 4 gives Material.id_pk=4 AND
            // Material_Serial.txt_sub_id=15.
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
            // A non-zero MANUFACT_TYPE limits the materials to that txt_type.
            if (p.MANUFACT_TYPE != 0)
            {
                int man_type = p.MANUFACT_TYPE;
                Condition = Condition + " AND Material.txt_type=" + man_type.ToString();
            }
            // Ordering by material and then date keeps each material's lines together and in date
            // order for the grouping below.
            Query = Query + Condition + " ORDER BY Material.id_pk, Material_Serial.txt_date ASC";
            dt = DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
            dt_result = dt.Clone();
            dt_sold = DAL_GENERAL.SQUERY_SELECT("SELECT txt_mat_id AS txt_acc_no, txt_serial FROM Material_Serial_Sold");
            foreach (DataRow dr in dt.Rows)
            {
                object id = dr["id_pk"];
                // A serial line is kept only when the sold table has the same material id and
                // serial text. Quotes in the serial are doubled for the DataTable filter literal.
                string filter = "txt_acc_no=" + (id == null ? null : id.ToString()) + " AND txt_serial='" + dr["txt_serial"].ToString().Replace("'", "''") + "'";
                if (dt_sold.Select(filter).Length > 0)
                {
                    dt_result.ImportRow(dr);
                }
            }
            dt_final = dt_result.Clone();
            view = new DataView(dt_result);
            // ToTable(true, …) returns the distinct id_pk values, one for each material that still
            // has kept lines.
            dt_ids = view.ToTable(true, new string[] { "id_pk" });
            foreach (DataRow dr in dt_ids.Rows)
            {
                // Kept lines are matched by txt_acc_no against the id; rows[0] must exist, because
                // the heading row is built from it.
                DataRow[] rows = dt_result.Select("txt_acc_no=" + dr["id_pk"].ToString());
                // Each material gets a level-1 heading row with its full name in txt_acc_name and
                // its short name in txt_serial, followed by its kept serial lines.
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
            // With CAL_WAST, the count of all serial lines matching the same SQL filter, without
            // the sold check, is appended as a row whose txt_date is set to the text txt_total.
            if (p.CAL_WAST)
            {
                string Query_total = "SELECT COUNT(*) AS [txt_acc_name] FROM Material_Serial INNER JOIN Material ON Material.id_pk=Material_Serial.txt_mat_id" + Condition;
                DataTable dt_total = DAL_GENERAL.SQUERY_SELECT(Query_total, p.FROM_DATE, p.TO_DATE);
                foreach (DataRow dr in dt_total.Rows)
                {
                    DataRow dr_total = dt_final.NewRow();
                    dr_total["txt_date"] = "txt_total";
                    dr_total["txt_acc_name"] = dr["txt_acc_name"];
                    dt_final.Rows.Add(dr_total);
                }
            }
            // The name columns are removed only after the heading rows have read them.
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
            // For cur_id 1, the price column chosen by price_type 1 to 4 is multiplied by
            // cur_price. price_type must be one of those four values, otherwise Condition stays
            // empty and the query returns no txt_p_price column for the loop below.
            if (parm.cur_id == 1)
            {
                if (parm.price_type == 1)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price1 * " + price.ToString() + ") AS [txt_p_price]";
                }
                else if (parm.price_type == 2)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price2 * " + price.ToString() + ") AS [txt_p_price]";
                }
                else if (parm.price_type == 3)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price3 * " + price.ToString() + ") AS [txt_p_price]";
                }
                else if (parm.price_type == 4)
                {
                    price = parm.cur_price;
                    Condition = ", (Material.txt_price4 * " + price.ToString() + ") AS [txt_p_price]";
                }
            }
            else
            {
                // Builds a CASE over the material's currency from the currency table. Each row
                // except the last adds WHEN its txt_cur_id THEN its txt_cur_price, and the last
                // row's price becomes the ELSE. Rows (1, 1) and (2, 3.7) give CASE
                // Material.txt_cur_id WHEN 1 THEN 1 ELSE 3.7 END.
                Case_Query = "CASE Material.txt_cur_id";
                DataTable currencies = DAL_GENERAL.CURRENCY_TABLE();
                for (int l2 = 0; l2 < DAL_GENERAL.CURRENCY_TABLE().Rows.Count; l2++)
                {
                    if (l2 != DAL_GENERAL.CURRENCY_TABLE().Rows.Count - 1)
                    {
                        Case_Query = Case_Query + " WHEN " + DAL_GENERAL.CURRENCY_TABLE().Rows[l2]["txt_cur_id"].ToString() + " THEN " + DAL_GENERAL.CURRENCY_TABLE().Rows[l2]["txt_cur_price"].ToString();
                    }
                    else Case_Query = Case_Query + " ELSE " + DAL_GENERAL.CURRENCY_TABLE().Rows[l2]["txt_cur_price"].ToString() + " END";
                }
                if (parm.price_type == 1)
                {
                    cur_id = parm.cur_id;
                    price = parm.cur_price;
                    // A material priced in the chosen currency is multiplied by cur_price. Any
                    // other material is multiplied by its own currency's rate from the CASE and
                    // divided by cur_price: price 10 at rate 3.7 with cur_price 3.7 gives 10.
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price1 * " + parm.cur_price.ToString() + " ELSE Material.txt_price1 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS [txt_p_price]";
                }
                else if (parm.price_type == 2)
                {
                    cur_id = parm.cur_id;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price2 * " + parm.cur_price.ToString() + " ELSE Material.txt_price2 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS [txt_p_price]";
                }
                else if (parm.price_type == 3)
                {
                    cur_id = parm.cur_id;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price3 * " + parm.cur_price.ToString() + " ELSE Material.txt_price3 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS [txt_p_price]";
                }
                else if (parm.price_type == 4)
                {
                    cur_id = parm.cur_id;
                    Condition = ", (CASE WHEN Material.txt_cur_id=" + cur_id.ToString() + " THEN Material.txt_price4 * " + parm.cur_price.ToString() + " ELSE Material.txt_price4 * (" + Case_Query + ") / " + parm.cur_price.ToString() + " END) AS [txt_p_price]";
                }
            }
            // Every Material column is returned along with the computed price and a
            // txt_total_value placeholder of 0.0, which the loop below fills.
            Query = "SELECT Material.*" + Condition + ", 0.0 AS [txt_total_value] FROM Material";
            // mat_ids is inserted as a comma list inside IN. When SHOW_ZERO or SHOW_STOP is false,
            // zero-quantity or stopped materials are dropped.
            Query_Lmit = " WHERE Material.id_pk IN (" + parm.mat_ids + ")";
            if (!parm.SHOW_ZERO) Query_Lmit = Query_Lmit + " AND Material.txt_quantity<>0";
            if (!parm.SHOW_STOP) Query_Lmit = Query_Lmit + " AND Material.txt_stop=0";
            Query = Query + Query_Lmit + " ORDER BY Material.txt_code ASC";
            dt = DAL_GENERAL.SQUERY_SELECT(Query);

            final_value = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // Rows with a NULL price or quantity add nothing and keep txt_total_value at 0.0.
                if (dr["txt_p_price"] != DBNull.Value && dr["txt_quantity"] != DBNull.Value)
                {
                    // The value is price times quantity divided by 100, so price 2.5 and quantity
                    // 400 give 10, which is added to the total returned through value.
                    dr["txt_total_value"] = Convert.ToDecimal(dr["txt_p_price"]) * Convert.ToDecimal(dr["txt_quantity"]) / 100;
                    final_value = final_value + Convert.ToDecimal(dr["txt_total_value"]);
                }
            }
            value = final_value;
            return dt;
        }

        public static decimal Account_Balance(int acc_id, int cur_id, DateTime d, decimal cur_price)
        {
            SqlCommand SQLCommand = new SqlCommand();
            SqlConnection Con = new SqlConnection();
            Con.ConnectionString = DAL_GENERAL.str_connection_string;
            SQLCommand.Connection = Con;
            SQLCommand.CommandType = System.Data.CommandType.Text;
            // The two field expressions come from Balance_Fields_Get, so this balance converts
            // currencies the same way those fields do.
            string[] fields = Balance_Fields_Get(cur_id, cur_price);
            // The query sums debits minus credits for one account up to date d. Both columns hold
            // the same expression, and only the first is returned.
            string cmd = "SELECT (SUM(" + fields[0] + ") - SUM(" + fields[1] + ")) AS [account_balance], (SUM(" + fields[0] + ") - SUM(" + fields[1] + ")) AS [account_balance2]" +
                " FROM V_Account_Balance_From_Query WHERE txt_date<=@txt_todate AND (txt_acc_no=" + acc_id.ToString() + ")";
            // cur_id 0 sums across every currency; any other value counts only lines in that
            // currency.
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
                SqlDataAdapter Adapter = new SqlDataAdapter(SQLCommand);
                int Result = Adapter.Fill(dt);
                Con.Close();
                // The first cell is parsed with Formating.StoD; the connection is closed here and
                // again in finally.
                return Formating.StoD(dt.Rows[0][0].ToString());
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

        public static DataTable EndDate_Report(Parm parm)
        {
            // Result schema: txt_p_price carries a quantity here, not a price, and txt_del_count
            // holds the days from TO_DATE to the end date.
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
            // Only serial lines that have an end date are considered.
            string Query = "SELECT Material_Serial.*, Material.txt_code, Material.txt_name, Material.txt_full_name, Material.txt_type1, Material.txt_unit_short_len, Material.txt_unit_short_len2, Material.txt_symbol FROM Material_Serial INNER JOIN Material ON Material.id_pk=Material_Serial.txt_mat_id WHERE Material_Serial.txt_end_date IS NOT NULL";
            DataTable dt_serial, dt_mat;
            DataRow[] dr9_0;
            int acc_id;
            // ACC_ID 0 leaves every material in; any other value keeps one material.
            if (parm.ACC_ID != 0)
            {
                acc_id = parm.ACC_ID;
                Query = Query + " AND Material.id_pk=" + acc_id.ToString();
            }
            // Sorting by end date ascending means each material's lines are walked from the
            // earliest end date.
            Query = Query + " AND Material_Serial.txt_date<=@txt_todate ORDER BY Material_Serial.txt_end_date ASC";
            dt_serial = DAL_GENERAL.SQUERY_SELECT(Query, parm.TO_DATE);
            dt_mat = DAL_GENERAL.SQUERY_SELECT("SELECT * FROM V_Material_Quantity");
            select1.Rows.Clear();
            foreach (DataRow dr in dt_mat.Rows)
            {
                // The current quantity of each material comes from V_Material_Quantity and is
                // spread over that material's serial lines below.
                decimal mat_qty = Formating.StoD(dr["txt_quantity_now"].ToString());
                object mat_id = dr["id_pk"];
                DataRow[] dr3 = dt_serial.Select("txt_acc_no=" + (mat_id == null ? null : mat_id.ToString()));
                for (int z = 0; z < dr3.Length; z++)
                {
                    DataRow dr3_1;
                    DateTime t1;
                    TimeSpan span;
                    // While a line's quantity is below what remains, the line is listed with its
                    // full quantity and that amount is subtracted. The first line that covers the
                    // rest is listed with the remainder, and the walk stops. A quantity of 30 over
                    // lines of 20, 15 and 10 lists 20 and then 10. A quantity of 0 lists the first
                    // line with 0.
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
                        // The day count is the end date minus TO_DATE: an end date three days
                        // before TO_DATE gives -3, and three days after gives 3.
                        span = t1.Subtract(parm.TO_DATE);
                        dr3_1["txt_del_count"] = span.Days;
                        dr3_1["txt_acc_name"] = dr3[z]["txt_acc_name"];
                        dr3_1["txt_date"] = dr3[z]["txt_date"];
                        dr3_1["txt_p_price"] = mat_qty;
                        dr3_1["txt_symbol"] = dr3[z]["txt_symbol"];
                        select1.Rows.Add(dr3_1);
                        break;
                    }
                    // A line whose quantity is fully used is listed with its own serial quantity.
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
                    // What remains carries on to the material's next line; materials without
                    // serial lines add no rows.
                    mat_qty = mat_qty - (decimal)dr3[z]["txt_serial_qty"];
                }
            }
            // type selects the rows. 1 keeps end dates already past (fewer than 0 days), 2 and 3
            // keep those not yet past (0 or more), 4 keeps at most INDEX days and 5 at least INDEX
            // days. Any other type gives an empty result.
            dr9_0 = new DataRow[0];
            if (parm.type == 1) dr9_0 = select1.Select("txt_del_count<0");
            else if (parm.type == 2) dr9_0 = select1.Select("txt_del_count>=0");
            else if (parm.type == 3) dr9_0 = select1.Select("txt_del_count>=0");
            else if (parm.type == 4) dr9_0 = select1.Select("txt_del_count<=" + parm.INDEX.ToString());
            else if (parm.type == 5) dr9_0 = select1.Select("txt_del_count>=" + parm.INDEX.ToString());
            // CopyToDataTable throws when there are no rows, so an empty match returns an empty
            // clone with the same columns.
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
            // Materials whose quantity is below txt_min, with two placeholder columns to fill from
            // their movements.
            string Query = "SELECT Material.*, NULL AS [txt_last_date], '' AS [txt_acc_name] FROM Material WHERE Material.txt_quantity < Material.txt_min";

            DataTable dt = DAL_GENERAL.SQUERY_SELECT(Query);
            // Outgoing serial lines sorted newest first, so debs[0] is a material's latest
            // outgoing movement.
            DataTable dt_debit = DAL_GENERAL.SQUERY_SELECT("SELECT txt_mat_id AS txt_acc_no, txt_out AS txt_quantity_out, txt_date, txt_acc_name FROM Material_Serial WHERE txt_out > 0 ORDER BY txt_date DESC");

            foreach (DataRow dr in dt.Rows)
            {
                object id = dr["id_pk"];
                DataRow[] debs = dt_debit.Select("txt_acc_no=" + (id == null ? null : id.ToString()));
                if (debs.Length > 0)
                {
                    // txt_quantity is overwritten with that latest outgoing quantity, along with
                    // its date and account name. Materials with no outgoing line keep their stock
                    // quantity and the empty placeholders.
                    dr["txt_quantity"] = debs[0]["txt_quantity_out"];
                    dr["txt_last_date"] = debs[0]["txt_date"];
                    dr["txt_acc_name"] = debs[0]["txt_acc_name"];
                }
            }

            return dt;
        }

        public static DataTable Recycle_Report(Parm p, string cond1, string cond2)
        {
            // cond1 and cond2 are SQL fragments placed inside the subquery's WHERE. cond2 is ANDed
            // in only when it is non-empty, and the subquery's closing parenthesis is added after
            // it.
            string Query = "SELECT Material.*, Material_Serial.* FROM Material_Serial" +
                " INNER JOIN Material ON Material.id_pk=Material_Serial.txt_mat_id " +
                " WHERE Material_Serial.txt_mat_id IN (SELECT txt_mat_id FROM Material_Serial WHERE " + cond1;
            if (cond2.Length > 0)
            {
                Query = Query + " AND " + cond2;
            }
            Query = Query + ") ORDER BY Material_Serial.txt_p_price DESC";

            DataTable dt;
            // The FROM and TO dates are passed along only when SEC_DEG is not empty.
            if (p.SEC_DEG != "")
                dt = DAL_GENERAL.SQUERY_SELECT(Query, p.FROM_DATE, p.TO_DATE);
            else
                dt = DAL_GENERAL.SQUERY_SELECT(Query);
            return dt;
        }

        public static DataSet Bill_Inventory(Parm parm, int security_degree)
        {
            // All three queries below share this condition: store degree, the degree list, and
            // optionally store, study, bill type, dates, accounts, cost center and goods type. A
            // zero id or an empty date string skips its filter.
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
            // FROM_DATE_S and TO_DATE_S are inserted as SQL text rather than bound as parameters.
            if (parm.FROM_DATE_S != "") Condition = Condition + " AND (Bill.txt_date>=" + parm.FROM_DATE_S + ")";
            if (parm.TO_DATE_S != "") Condition = Condition + " AND (Bill.txt_date<=" + parm.TO_DATE_S + ")";
            Condition = Condition + " AND Bill.txt_acc_no IN (" + parm.ACC_IDS + ")";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Condition = Condition + " AND Bill.txt_cost_id=" + value_id.ToString();
            }
            if (parm.type != 0)
            {
                value_id = parm.type;
                Condition = Condition + " AND Bill.txt_goods_type=" + value_id.ToString();
            }
            debit_field = "";
            credit_field = "";
            debit_field2 = "";
            credit_field2 = "";
            // cur_id 1 reads the stored base columns directly. For any other currency, a bill in
            // that currency uses its *2 column times cur_price, and every other bill uses the base
            // column divided by cur_price: with cur_price 4, a base value of 400 gives 100.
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
            // Each amount is rounded per row, with GENERAL.GE(…) as ROUND's length, before it is
            // summed. This first table is the single-row grand total.
            Query_adm = "SELECT SUM(ROUND(" + debit_field + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_debits], SUM(ROUND(" + credit_field + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_credits], SUM(ROUND(" + debit_field2 + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_debits2], SUM(ROUND(" + credit_field2 + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_credits2] FROM V_BILLS_VALUES AS VAL INNER JOIN Bill ON VAL.txt_bill_id=Bill.id_pk" + Condition + " ORDER BY 1";
            ds = new DataSet();
            ds.Tables.Add(DAL_GENERAL.SQUERY_SELECT(Query_adm, parm.FROM_DATE, parm.TO_DATE));
            // txt_name_en is used when GENERAL.LANG returns 1; the second table lists each
            // distinct account found in the filtered bills.
            acc_name = "txt_name";
            if (GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
            Query_tec = "SELECT DISTINCT Account.id_pk, Account.txt_acc_no, Account." + acc_name + " AS [txt_acc_name] FROM Bill INNER JOIN Account ON Bill.txt_acc_no=Account.id_pk" + Condition;
            ds.Tables.Add(DAL_GENERAL.SQUERY_SELECT(Query_tec, parm.FROM_DATE, parm.TO_DATE));
            dt_total = new DataTable();
            // The third table holds the same four sums grouped by the bill's account, so they can
            // be paired with the account list on txt_acc_no.
            dt_total = DAL_GENERAL.SQUERY_SELECT("SELECT Bill.txt_acc_no, SUM(ROUND(" + debit_field + ", " + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_debits], SUM(ROUND(" + credit_field + ", " + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_credits], SUM(ROUND(" + debit_field2 + ", " + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_debits2], SUM(ROUND(" + credit_field2 + ", " + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                ")) AS [txt_credits2] FROM V_BILLS_VALUES AS VAL INNER JOIN Bill ON VAL.txt_bill_id=Bill.id_pk" + Condition + " GROUP BY Bill.txt_acc_no", parm.FROM_DATE, parm.TO_DATE);
            ds.Tables.Add(dt_total);
            return ds;
        }

        public static DataTable Debit_Age(Parm parm)
        {
            // Result schema: one row for each bill portion that makes up an account's open
            // balance.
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
            // type 1 ages REMAIN_BALANCE_ALL over bill types 70 and 40; any other type ages
            // DEBIT_BALANCE over types 60 and 20.
            if (parm.type == 1) Condition_Date = "REMAIN_BALANCE_ALL"; else Condition_Date = "DEBIT_BALANCE";
            DataTable dt_bills;
            string Query2;
            DataTable dt_accs;
            DataRow[] drs;
            int value_id = parm.cur_id;
            // Bills in the currency up to TO_DATE_S whose chosen balance is not zero, with that
            // balance exposed as txt_value.
            Query = "SELECT VAL.*, " + Condition_Date + " AS [txt_value] FROM V_BILLS_VALUES AS VAL WHERE " + Condition_Date +
                "<>0 AND VAL.txt_cur_id=" + value_id.ToString() + " AND (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            if (parm.type == 1) Query = Query + " AND VAL.txt_type IN (70,40)"; else Query = Query + " AND VAL.txt_type IN (60,20)";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Query = Query + " AND VAL.txt_cost_id=" + value_id.ToString();
            }
            value_id = parm.cur_id;
            // Rows from V_BILLS_VALUES_SUPPLY are added with txt_value 0, under the same type,
            // currency, date and cost-center filters.
            Query = Query + " UNION SELECT VAL.*, 0 AS [txt_value] FROM V_BILLS_VALUES_SUPPLY AS VAL WHERE VAL.txt_cur_id=" + value_id.ToString() + " AND (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            if (parm.type == 1) Query = Query + " AND VAL.txt_type IN (70,40)"; else Query = Query + " AND VAL.txt_type IN (60,20)";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Query = Query + " AND VAL.txt_cost_id=" + value_id.ToString();
            }
            // Ordering each account's bills newest first matches the walk below.
            Query = Query + " ORDER BY txt_acc_no, txt_date DESC";
            dt_bills = DAL_GENERAL.SQUERY_SELECT(Query, parm.TO_DATE);
            Query2 = " WHERE (VAL.txt_date<=" + parm.TO_DATE_S + ")";
            if (parm.COST_CENTER_ID != 0)
            {
                value_id = parm.COST_CENTER_ID;
                Query2 = Query2 + " AND VAL.txt_cost_id=" + value_id.ToString();
            }
            // Each account's debits minus credits up to TO_DATE_S, with the optional cost-center
            // filter.
            dt_accs = DAL_GENERAL.SQUERY_SELECT("SELECT VAL.txt_acc_no, SUM(VAL.txt_debits-VAL.txt_credits) AS [txt_balance_total] FROM V_Account_Balance_From_Query AS VAL" + Query2 + " GROUP BY VAL.txt_acc_no", parm.TO_DATE);
            // type 1 keeps accounts with a negative total; other types keep accounts with a
            // positive total. With no such accounts, the empty schema is returned.
            if (parm.type == 1) drs = dt_accs.Select("txt_balance_total<0"); else drs = dt_accs.Select("txt_balance_total>0");
            if (drs.Length > 0)
            {
                dt_accs = drs.CopyToDataTable();
                Select.Rows.Clear();
                foreach (DataRow dr in dt_accs.Rows)
                {
                    // The account's absolute balance is spread over its bills, newest first. Each
                    // bill below what remains is listed with its full value and subtracted. The
                    // first bill that covers the rest is listed with the remainder, and the walk
                    // stops. A balance of 500 over bills of 200, 250 and 300 lists 200, 250 and
                    // 50.
                    decimal Acc_Balance = Math.Abs(Formating.StoD(dr["txt_balance_total"].ToString()));
                    object acc_no = dr["txt_acc_no"];
                    DataRow[] bills = dt_bills.Select("txt_acc_no=" + (acc_no == null ? null : acc_no.ToString()), "txt_date DESC");
                    for (int i = 0; i < bills.Length; i++)
                    {
                        // A supply row has value 0, so it never covers a non-zero balance; it is
                        // listed with remain 0 and takes nothing off.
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
                foreach (DataRow dr3 in Select.Rows)
                {
                    // Age is measured from the time of the call, not from TO_DATE: the number of
                    // whole days from the bill date to now.
                    DateTime t1 = DateTime.Now;
                    TimeSpan span = t1.Subtract(DAL_GENERAL.CDATE(dr3["txt_date"].ToString()));
                    dr3["txt_age_days"] = span.Days;
                }
            }
            return Select;
        }

        public static DataTable Debit_Top(Parm parm)
        {
            // This condition is shared by the top-balance query and the payments query, so both
            // views must have the columns it names.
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
            // Returns the 100 accounts with the largest summed remaining balance, using the *2
            // column for any currency other than 1; txt_paid starts at 0.0.
            if (parm.cur_id == 1) Query = "SELECT TOP 100 VAL.txt_acc_no, VAL.txt_acc_name, SUM(VAL.txt_remaining_balance) AS [txt_account_total], 0.0 AS [txt_paid] FROM V_BILLS_VALUES AS VAL" + Condition + " GROUP BY VAL.txt_acc_no, VAL.txt_acc_name ORDER BY txt_account_total DESC";
            else Query = "SELECT TOP 100 VAL.txt_acc_no, VAL.txt_acc_name, SUM(VAL.txt_remaining_balance2) AS [txt_account_total], 0.0 AS [txt_paid] FROM V_BILLS_VALUES AS VAL" + Condition + " GROUP BY VAL.txt_acc_no, VAL.txt_acc_name ORDER BY txt_account_total DESC";
            // Payments per account from V_BILLS_PAYMENTS, filtered by the same condition.
            dt_credit = DAL_GENERAL.SQUERY_SELECT("SELECT VAL.txt_acc_no, SUM(VAL.txt_paid) AS [txt_paid] FROM V_BILLS_PAYMENTS AS VAL" + Condition + " GROUP BY VAL.txt_acc_no", parm.FROM_DATE, parm.TO_DATE);
            Select = DAL_GENERAL.SQUERY_SELECT(Query, parm.FROM_DATE, parm.TO_DATE);
            foreach (DataRow dr in dt_credit.Rows)
            {
                object acc_no = dr["txt_acc_no"];
                // The paid sum (column 1) is copied onto the matching top account; payments of
                // accounts outside the top 100 find no row and are dropped.
                foreach (DataRow top in Select.Select("txt_acc_no=" + (acc_no == null ? null : acc_no.ToString()))) top["txt_paid"] = dr[1];
            }
            return Select;
        }

        public static DataTable Material_Monthly(Parm parm)
        {
            // The query starts with id, code and name. Period columns are appended after them, and
            // the final filter relies on these three columns coming first.
            string Query = "SELECT Material.id_pk, Material.txt_code, Material.txt_name";
            string Query2 = " FROM Material";
            string Query3;
            DataTable dt;
            string str1;
            DataRow[] dr2;
            int Year, Month, count;
            DateTime To;
            int value_id;
            // QUERY_TYPE 1 sums quantities in and out; any other value sums money, as quantity
            // times txt_p_price. SHOW_WAY 1 makes one column group per calendar month, and
            // SHOW_WAY 2 one per 7-day week.
            if (parm.QUERY_TYPE == 1)
            {
                if (parm.SHOW_WAY == 1)
                {
                    To = parm.FROM_DATE;
                    Year = To.Year;
                    To = parm.FROM_DATE;
                    Month = To.Month;
                    count = 0;
                    // The month loop runs while the first day of the current month is not after
                    // TO_DATE, so FROM_DATE's month is included even when FROM_DATE falls
                    // mid-month.
                    while (true)
                    {
                        To = parm.TO_DATE;
                        if (new DateTime(Year, Month, 1) > To) break;
                        // type 1 adds txt_in_N and txt_out_N, type 2 only txt_out_N, and type 3
                        // only txt_in_N, where N counts periods from 0. ISNULL turns a period with
                        // no movement into 0.
                        if (parm.type == 1)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "], ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "]";
                        }
                        if (parm.cur_id == 1)
                        {
                            // Each period is a LEFT OUTER JOIN on a subquery aliased T plus N,
                            // which sums that month's serial lines per material. With cur_id 1
                            // there is no currency or degree filter; otherwise only lines in
                            // cur_id and in the SEC_DEG list count.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in) AS txt_in, SUM(txt_out) AS txt_out FROM Material_Serial WHERE YEAR(txt_date)=" + Year.ToString() + " AND MONTH(txt_date)=" + Month.ToString() + " GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            value_id = parm.cur_id;
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in) AS txt_in, SUM(txt_out) AS txt_out FROM Material_Serial WHERE txt_cur_id=" + value_id.ToString() + " AND txt_deg IN (" + parm.SEC_DEG + ") AND YEAR(txt_date)=" + Year.ToString() + " AND MONTH(txt_date)=" + Month.ToString() + " GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        // Month wraps from 12 to 1 while the year comes from FROM_DATE plus count
                        // months, so a start in month 11 gives periods for months 11 and 12 and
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
                    // The week loop starts at FROM_DATE and moves 7 days at a time while the start
                    // is not after TO_DATE. Each week covers its start day and the six days after
                    // it (DATEDIFF 0 to 6).
                    while (To <= parm.TO_DATE)
                    {
                        if (parm.type == 1)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "], ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "]";
                        }
                        if (parm.cur_id == 1)
                        {
                            // The week's start date is passed to DATEFROMPARTS as year, month and
                            // day numbers.
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in) AS txt_in, SUM(txt_out) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(DAY, DATEFROMPARTS(" + value_id.ToString() + "," + month + "," + day + "), txt_date) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            // Outside cur_id 1, the weekly quantities are multiplied by each
                            // line's txt_cur_price, and the currency filter is not applied.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_cur_price) AS txt_in, SUM(txt_out*txt_cur_price) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(DAY, DATEFROMPARTS(" + value_id.ToString() + "," + month + "," + day + "), txt_date) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        To = To.AddDays(7);
                        count = count + 1;
                    }
                }
            }
            else
            {
                // The money variant repeats the same month and week shapes, summing each line's
                // quantity times its txt_p_price.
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
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "], ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "]";
                        }
                        if (parm.cur_id == 1)
                        {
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
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "], ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 2)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_out,0) AS [txt_out_" + count.ToString() + "]";
                        }
                        if (parm.type == 3)
                        {
                            Query = Query + ", ISNULL(T" + count.ToString() + ".txt_in,0) AS [txt_in_" + count.ToString() + "]";
                        }
                        if (parm.cur_id == 1)
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_p_price) AS txt_in, SUM(txt_out*txt_p_price) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(DAY, DATEFROMPARTS(" + value_id.ToString() + "," + month + "," + day + "), txt_date) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        else
                        {
                            value_id = To.Day;
                            string day = value_id.ToString();
                            value_id = To.Month;
                            string month = value_id.ToString();
                            value_id = To.Year;
                            // Outside cur_id 1, the weekly money is also multiplied by each line's
                            // txt_cur_price.
                            Query2 = Query2 + " LEFT OUTER JOIN (SELECT txt_mat_id, SUM(txt_in*txt_p_price*txt_cur_price) AS txt_in, SUM(txt_out*txt_p_price*txt_cur_price) AS txt_out FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND DATEDIFF(DAY, DATEFROMPARTS(" + value_id.ToString() + "," + month + "," + day + "), txt_date) BETWEEN 0 AND 6 GROUP BY txt_mat_id) AS T" + count.ToString() + " ON T" + count.ToString() + ".txt_mat_id=Material.id_pk";
                        }
                        To = To.AddDays(7);
                        count = count + 1;
                    }
                }
            }
            // mat_ids is inserted as a comma list that limits the materials.
            Query3 = " WHERE Material.id_pk IN (" + parm.mat_ids + ")";
            dt = DAL_GENERAL.SQUERY_SELECT(Query + Query2 + Query3);
            str1 = "";
            // Builds "col<>0 OR col<>0 …" over every column after the first three, so rows with
            // any non-zero period are kept. Without period columns the filter is empty and Select
            // returns every row.
            for (int l1 = 3; l1 < dt.Columns.Count; l1 = l1 + 1)
            {
                if (str1.Length > 0) str1 = str1 + " OR ";
                str1 += dt.Columns[l1].ColumnName + "<>0";
            }
            dr2 = dt.Select(str1, "");
            // If no row passes the filter, the whole table is returned instead of an empty one.
            if (dr2.Length > 0) return dr2.CopyToDataTable();
            else return dt;
        }

        public static DataTable Material_Stasis(Parm parm)
        {
            // Net quantity per material, in minus out, rounded with GENERAL.GE(…) as ROUND's
            // length.
            string Query_base = "SELECT Material.id_pk, Material.txt_code, Material.txt_name, ROUND(SUM(T1.txt_in-T1.txt_out),";
            string Query, Query2;
            DataTable dt;
            string sort;
            DataRow[] dr9_copy;
            int value_id = GENERAL.GE(DAL_GENERAL.current_settings);
            Query = Query_base + value_id.ToString() + ") AS [txt_quantity]";
            // QUERY_TYPE 1 counts every serial line; other values count only lines up to
            // @txt_todate. cur_id 1 takes all currencies and other values only lines in cur_id,
            // and both keep only degrees in SEC_DEG.
            if (parm.QUERY_TYPE == 1)
            {
                if (parm.cur_id == 1) Query = Query + " FROM Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ")) AS T1 ON T1.txt_mat_id=Material.id_pk";
                else
                {
                    value_id = parm.cur_id;
                    Query = Query + " FROM Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND txt_cur_id=" + value_id.ToString() + ") AS T1 ON T1.txt_mat_id=Material.id_pk";
                }
            }
            else
            {
                if (parm.cur_id == 1) Query = Query + " FROM Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND txt_date<=@txt_todate) AS T1 ON T1.txt_mat_id=Material.id_pk";
                else
                {
                    value_id = parm.cur_id;
                    Query = Query + " FROM Material LEFT OUTER JOIN (SELECT * FROM Material_Serial WHERE txt_deg IN (" + parm.SEC_DEG + ") AND txt_date<=@txt_todate AND txt_cur_id=" + value_id.ToString() + ") AS T1 ON T1.txt_mat_id=Material.id_pk";
                }
            }
            Query2 = " ";
            decimal qty;
            // type 1 keeps materials whose stored txt_quantity is at most MAT_QTY; other types
            // keep those with at least MAT_QTY.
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
            // The id list is placed first, turning the collected AND clauses into a single WHERE.
            Query2 = " WHERE Material.id_pk IN (" + parm.mat_ids + ")" + Query2;
            dt = DAL_GENERAL.SQUERY_SELECT(Query + Query2, parm.FROM_DATE, parm.TO_DATE);
            // Rows with a non-zero net quantity are kept; if there are none, every row is
            // returned.
            sort = "txt_quantity<>0";
            dr9_copy = dt.Select(sort, "");
            if (dr9_copy.Length > 0) return dr9_copy.CopyToDataTable();
            else return dt;
        }

        public static DataSet Account_Teacher_Details(Parm p)
        {
            // A log entry records the run before any query, with KEY_DESC set to ^L: followed by
            // the two dates in yyyy/MM/dd.
            MODEL.LOGS OL = new MODEL.LOGS();
            OL.LOG_SCREEN_NAME = "REPORT";
            OL.LOG_OPERATION_NAME = "STATEMENT_DETAILS";
            DateTime before;
            decimal balance;
            DataTable dt;
            DataSet ds;
            SqlConnection cn;
            DateTime date = p.FROM_DATE;
            string from_s = date.ToString("yyyy/MM/dd");
            date = p.TO_DATE;
            OL.KEY_DESC = "^L:" + from_s + "-" + date.ToString("yyyy/MM/dd");
            OL.LOG_NOTES = "";
            OL.LOG_Save();
            date = p.FROM_DATE;
            // The opening balance covers everything up to the day before FROM_DATE and comes from
            // Account_Balance(Parm, DateTime) with the same accounts, currency, cost center and
            // study.
            before = date.AddDays(-1);
            balance = Account_Balance(p, before);
            dt = new DataTable();
            ds = new DataSet();
            cn = new SqlConnection();
            cn.ConnectionString = DAL_GENERAL.str_connection_string;
            try
            {
                cn.Open();
                //*************GENERATE COMMAND
                string Query = "SELECT VAL.txt_date, VAL.txt_acc_no, VAL.txt_desc, VAL.txt_notes, VAL.txt_serial, VAL.txt_cur_id, VAL.txt_level, " + p.CREDIT_FIELD + " AS [txt_credits], " + p.DEBIT_FIELD + " AS [txt_debits], 0.0 AS [txt_balance] FROM V_Account_Balance_From_Query AS VAL";
                Query = Query + " WHERE VAL.txt_acc_no IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=";
                SqlCommand cmd;
                SqlDataAdapter adapter;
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
                // Unless SHOW_CLOSED is set, closed lines are left out.
                if (!p.SHOW_CLOSED) Query = Query + " AND VAL.txt_closed=0";
                // The cost center and both dates are bound, and the period includes both of its
                // end dates.
                Query = Query + " AND VAL.txt_cost_id=@txt_cost_id AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate ORDER BY VAL.txt_date ASC";
                cmd = new SqlCommand(Query, cn);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlParameter prm1 = cmd.Parameters.AddWithValue("@txt_cost_id", p.COST_CENTER_ID);
                SqlParameter prm2 = cmd.Parameters.AddWithValue("@txt_todate", p.FROM_DATE);
                SqlParameter prm3 = cmd.Parameters.AddWithValue("@txt_enddate", p.TO_DATE);
                adapter = new SqlDataAdapter(cmd);
                int ret1 = adapter.Fill(dt);
                DataRow dr4;
                // With HEADER set and no ACC_TYPE filter, an opening row is put first. A positive
                // balance becomes a debit; zero or a negative balance becomes a credit of its
                // negation, so -50 becomes a credit of 50. The row is dated the day before
                // FROM_DATE.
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
                    dt.Rows.InsertAt(dr4, 0);
                }
                acc_name = "txt_name";
                if (GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
                // The account list for the statement, with English names when LANG is 1 and the
                // same currency, cost center, type, study and closed filters.
                Query_acc = "SELECT DISTINCT Account.id_pk, Account.txt_acc_no, Account." + acc_name + " AS [txt_acc_name] FROM V_Account_Balance_From_Query AS VAL INNER JOIN Account ON VAL.txt_acc_no=Account.id_pk";
                Query_acc = Query_acc + " WHERE VAL.txt_acc_no IN (" + p.ACC_IDS + ") AND VAL.txt_cur_id=" + p.cur_id.ToString();
                value_id = p.COST_CENTER_ID;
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
                // The running balance covers every row, including the opening one: an opening
                // credit of 50 followed by a debit of 200 gives -50 and then 150.
                foreach (DataRow dr in dt.Rows)
                {
                    balance_activity = balance_activity + Formating.StoD(dr["txt_debits"].ToString()) - Formating.StoD(dr["txt_credits"].ToString());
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
            // On any failure the exception is not rethrown, and the DataSet comes back with the
            // tables added so far, possibly none.
            return ds;
        }

        public static DataTable Account_Teacher_Total(Parm p)
        {
            DataTable dt = new DataTable();
            SqlConnection cn = new SqlConnection();
            cn.ConnectionString = DAL_GENERAL.str_connection_string;
            string Query;
            SqlCommand cmd;
            DateTime from = default(DateTime), to = default(DateTime);
            try
            {
                cn.Open();
                Query = "";
                SqlDataAdapter adapter;
                decimal balance_activity;
                int value_id;
                // QUERY_TYPE 1 groups the chosen accounts' lines by account, description and
                // month, with the month number placed in txt_notes. QUERY_TYPE 2 groups by year
                // and does not filter on ACC_IDS. txt_date holds the earliest date in each group.
                if (p.QUERY_TYPE == 1)
                {
                    Query = "SELECT VAL.txt_acc_no, VAL.txt_desc, MONTH(VAL.txt_date) AS [txt_notes], SUM(" + p.CREDIT_FIELD + ") AS [txt_credits], SUM(" + p.DEBIT_FIELD + ") AS [txt_debits], 0.0 AS [txt_balance], MIN(VAL.txt_date) AS [txt_date] FROM V_Account_Balance_From_Query AS VAL";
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
                    Query = "SELECT VAL.txt_acc_no, VAL.txt_desc, YEAR(VAL.txt_date) AS [txt_notes], SUM(" + p.CREDIT_FIELD + ") AS [txt_credits], SUM(" + p.DEBIT_FIELD + ") AS [txt_debits], 0.0 AS [txt_balance], MIN(VAL.txt_date) AS [txt_date] FROM V_Account_Balance_From_Query AS VAL";
                    value_id = p.cur_id;
                    Query = Query + " WHERE VAL.txt_cur_id=" + value_id.ToString();
                    if (p.SEC_STUDY != 0)
                    {
                        value_id = p.SEC_STUDY;
                        Query = Query + " AND VAL.txt_sec_study=" + value_id.ToString();
                    }
                    Query = Query + " AND VAL.txt_cost_id=@txt_cost_id AND VAL.txt_date BETWEEN @txt_todate AND @txt_enddate GROUP BY VAL.txt_acc_no, VAL.txt_desc, YEAR(VAL.txt_date) ORDER BY txt_date";
                }
                cmd = new SqlCommand(Query, cn);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlParameter prm1 = cmd.Parameters.AddWithValue("@txt_cost_id", p.COST_CENTER_ID);
                // The period is widened to whole months, from day 1 of FROM_DATE's month to the
                // last day of TO_DATE's month. A range from day 14 to day 9 of a 30-day month
                // therefore runs from day 1 to day 30.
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
                adapter = new SqlDataAdapter(cmd);
                int ret1 = adapter.Fill(dt);
                DateTime before;
                decimal balance;
                DataRow dr4;
                // Only monthly totals get an opening row, holding the balance up to the day before
                // the widened start. It follows the same sign rule as Account_Teacher_Details and
                // has a DBNull date.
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
                // The running balance is carried through the groups in date order, starting from
                // the opening row when there is one.
                foreach (DataRow dr in dt.Rows)
                {
                    balance_activity = balance_activity + Formating.StoD(dr["txt_debits"].ToString()) - Formating.StoD(dr["txt_credits"].ToString());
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
            // Any failure, including a QUERY_TYPE other than 1 or 2 that leaves the command text
            // empty, returns the table as filled so far.
            return dt;
        }

        public static DataTable Account_Teacher_Parent_Total(Parm p)
        {
            int cost_id = p.COST_CENTER_ID;
            // Per-account balance from all lines up to TO_DATE_S in cur_id, optionally limited to
            // one study. txt_debits and txt_credits start at 0.0 and are filled from the sign of
            // txt_balance.
            string Query = "SELECT Account.id_pk, Account.txt_acc_no, Account.txt_name AS [txt_desc], SUM(" + p.DEBIT_FIELD + ") - SUM(" + p.DEBIT_FIELD +
                ") AS [txt_debits_0], SUM(" + p.CREDIT_FIELD + ") - SUM(" + p.CREDIT_FIELD +
                ") AS [txt_credits_0], 0.0 AS [txt_debits], 0.0 AS [txt_credits], SUM(VAL.txt_debits-VAL.txt_credits) AS [txt_balance] FROM Account LEFT OUTER JOIN (SELECT * FROM V_Account_Balance_From_Query WHERE txt_date<=" + p.TO_DATE_S +
                ") AS VAL ON VAL.txt_acc_no=Account.id_pk";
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
            // from and to are widened to whole months as in Account_Teacher_Total and passed along
            // with the query.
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
            // A negative balance goes to txt_credits as its negation and anything else to
            // txt_debits, so -120 gives credits of 120 and 80 gives debits of 80.
            foreach (DataRow dr in dt.Rows)
            {
                if (Formating.StoD(dr["txt_balance"].ToString()) < 0)
                {
                    dr["txt_credits"] = -1 * Formating.StoD(dr["txt_balance"].ToString());
                }
                else dr["txt_debits"] = Formating.StoD(dr["txt_balance"].ToString());
            }
            return dt;
        }

        public static DataTable Tax_Report(Parm parm, int security_degree)
        {
            // Only bills with txt_eff 1, at the caller's store degree and in the SEC_DEG list, are
            // included.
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
            // When POS_ID is not blank, bills are limited to those V_POS_BILLS lists under the
            // given txt_pos_id values.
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
            // Here cur_id chooses the return flag: 1 keeps bills with txt_sales_back 0, 2 keeps
            // those with 1, and any other value keeps both.
            if (parm.cur_id == 1) Condition = Condition + " AND Bill.txt_sales_back=0";
            else if (parm.cur_id == 2) Condition = Condition + " AND Bill.txt_sales_back=1";
            // AMOUNT_FROM and AMOUNT_TO are SQL text bounds on price minus discount; an empty
            // string skips that bound.
            if (parm.AMOUNT_FROM.Length > 0) Condition = Condition + " AND (VALUE.txt_price-VALUE.txt_discount)>=" + parm.AMOUNT_FROM + "";
            if (parm.AMOUNT_TO.Length > 0) Condition = Condition + " AND (VALUE.txt_price-VALUE.txt_discount)<=" + parm.AMOUNT_TO + "";
            if (parm.type != 0)
            {
                value_id = parm.type;
                Condition = Condition + " AND Bill.txt_goods_type=" + value_id.ToString();
            }
            acc_name = "txt_name";
            if (GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
            // Every bill column is returned with the account name and the bill's price, discount
            // and tax, in date order.
            Query_TAX = "SELECT Bill.*, Account." + acc_name +
                " AS [txt_acc_name], VALUE.txt_price, VALUE.txt_discount, VALUE.txt_tax FROM Bill INNER JOIN V_BILLS_VALUES AS VALUE ON VALUE.txt_bill_id=Bill.id_pk INNER JOIN Account ON Bill.txt_acc_no=Account.id_pk" + Condition +
                " ORDER BY Bill.txt_date ASC";
            return DAL_GENERAL.SQUERY_SELECT(Query_TAX, parm.FROM_DATE, parm.TO_DATE);
        }

        public static decimal Account_Balance(Parm p, DateTime to_date)
        {
            string Query = "";
            int value_id;
            // Sums debits minus credits up to to_date with the caller's DEBIT_FIELD and
            // CREDIT_FIELD, limited to the cost center, ACC_IDS, cur_id and, when set, the study.
            Query = "SELECT SUM(" + p.DEBIT_FIELD + ") - SUM(" + p.CREDIT_FIELD +
                ") AS [account_balance] FROM V_Account_Balance_From_Query AS VAL WHERE VAL.txt_date<=@txt_todate AND VAL.txt_cost_id=";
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
            // The first cell is parsed with Formating.StoD and divided by the value of
            // GENERAL.GE(…) before it is returned.
            return Formating.StoD(DAL_GENERAL.SQUERY_SELECT(Query, to_date).Rows[0][0].ToString()) / GENERAL.GE(DAL_GENERAL.current_settings);
        }

        public static string[] Balance_Fields_Get(int cur_id, decimal cur_price)
        {
            // Index 0 holds the debit expression and index 1 the credit expression.
            string[] fields = new string[2];
            if (cur_id == 1)//For Shekels
            {
                // cur_id 1 uses the stored base columns as they are.
                fields[0] = "txt_deb_b_data";
                fields[1] = "txt_cred_b_data";
            }
            else
            {
                // For other currencies, lines in cur_id use the *2 column times cur_price. For
                // lines in another currency the CASE yields NULL, and ISNULL falls back to the
                // base column divided by cur_price. The result is divided by POWER(10, GE value):
                // with cur_price 4 and a value of 2, a base of 800 gives 800 / 4 / 100 = 2.
                fields[0] = "ISNULL(CASE WHEN txt_cur_id=" + cur_id.ToString() + " THEN (txt_deb_b_data2 * " + cur_price.ToString() + ") ELSE NULL END, (txt_deb_b_data / " + cur_price.ToString() + ")) / POWER(10, " + GENERAL.GE(DAL_GENERAL.current_settings).ToString() + ")";
                fields[1] = "ISNULL(CASE WHEN txt_cur_id=" + cur_id.ToString() + " THEN (txt_cred_b_data2 * " + cur_price.ToString() + ") ELSE NULL END, (txt_cred_b_data / " + cur_price.ToString() + ")) / POWER(10, " + GENERAL.GE(DAL_GENERAL.current_settings).ToString() + ")";
            }
            return fields;
        }

        public static DataTable Debit_Def_All_Get()
        {
            // Returns every row of Account_Debit_View, ordered by account number.
            string Query = "SELECT ACCOUNT.* FROM Account_Debit_View AS ACCOUNT ORDER BY txt_acc_no";
            return DAL_GENERAL.SQUERY_SELECT(Query);
        }

        public static DataTable Salmane_Teacher(Parm parm)
        {
            // Logs the run with the period in KEY_DESC before any query is made.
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
            // HALA_STE adds per-account opening sums from effective bills (txt_eff 1) dated before
            // @txt_todate, in four columns: base and info debits and credits. They are converted
            // as in Bill_Inventory and rounded after summing.
            if (parm.HALA_STE)
            {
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
                Query_Main = "SELECT VAL.txt_acc_no, ROUND(" + debit_field + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_debits], ROUND(" + credit_field + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_credits], ROUND(" + debit_field2 + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_debits2], ROUND(" + credit_field2 + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_credits2] FROM V_BILLS_VALUES AS VAL" + Condition + " GROUP BY VAL.txt_acc_no";
                dt_main = DAL_GENERAL.SQUERY_SELECT(Query_Main, parm.FROM_DATE, parm.TO_DATE);
            }
            string Detail_Condition, Query_Detail;
            // SHOW_DETAILS adds per-account period sums, including both end dates, using the
            // caller's CREDIT_FIELD and DEBIT_FIELD.
            if (parm.SHOW_DETAILS)
            {
                Detail_Condition = " WHERE VAL.txt_date BETWEEN @txt_todate AND @txt_enddate";
                if (parm.STORE_ID != 0)
                {
                    value_id = parm.STORE_ID;
                    Detail_Condition = Detail_Condition + " AND VAL.txt_store_id=" + value_id.ToString();
                }
                Detail_Condition = Detail_Condition + " AND VAL.txt_acc_no IN (" + parm.ACC_IDS + ")";
                Query_Detail = "SELECT VAL.txt_acc_no, SUM(" + parm.CREDIT_FIELD + ") AS [txt_credits], SUM(" + parm.DEBIT_FIELD + ") AS [txt_debits] FROM V_Account_Balance_From_Query AS VAL" + Detail_Condition + " GROUP BY VAL.txt_acc_no";
                dt_detail = DAL_GENERAL.SQUERY_SELECT(Query_Detail, parm.FROM_DATE, parm.TO_DATE);
            }
            Store_Condition = "";
            if (parm.STORE_ID != 0)
            {
                value_id = parm.STORE_ID;
                Store_Condition = " AND Account.txt_store_id=" + value_id.ToString();
            }
            // The base list is every account with txt_closed 0, optionally in one store, with all
            // amounts at 0.0; accounts that have no matching sums keep those zeros.
            Query = "SELECT Account.id_pk, Account.txt_acc_no, Account.txt_name, 0.0 AS [txt_start_debits], 0.0 AS [txt_start_credits], 0.0 AS [txt_start_debits2], 0.0 AS [txt_start_credits2], 0.0 AS [txt_debits], 0.0 AS [txt_credits] FROM Account WHERE Account.txt_closed=0" + Store_Condition + " ORDER BY Account.txt_acc_no";
            dt_state = DAL_GENERAL.SQUERY_SELECT(Query);
            foreach (DataRow dr in dt_state.Rows)
            {
                object acc_id = dr["id_pk"];
                // Opening and period sums are copied from the first row whose txt_acc_no equals
                // the account's id_pk.
                DataRow[] drs = dt_main.Select("txt_acc_no=" + (acc_id == null ? null : acc_id.ToString()));
                if (drs.Length > 0)
                {
                    dr["txt_start_debits"] = drs[0]["txt_start_debits"];
                    dr["txt_start_credits"] = drs[0]["txt_start_credits"];
                    dr["txt_start_debits2"] = drs[0]["txt_start_debits2"];
                    dr["txt_start_credits2"] = drs[0]["txt_start_credits2"];
                }
                object acc_id2 = dr["id_pk"];
                DataRow[] drs2 = dt_detail.Select("txt_acc_no=" + (acc_id2 == null ? null : acc_id2.ToString()));
                if (drs2.Length > 0)
                {
                    dr["txt_credits"] = drs2[0]["txt_credits"];
                    dr["txt_debits"] = drs2[0]["txt_debits"];
                }
            }
            return dt_state;
        }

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
                // The opening part has one row per effective bill line before @txt_todate,
                // ungrouped and tagged ADDED[BEFORE]. Its fifth column holds the converted info
                // credit under the name txt_credits, and txt_debits is 0.0.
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
                Query_Main = "SELECT VAL.txt_acc_no, ROUND(" + debit_field + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_debits], ROUND(" + credit_field + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_credits], ROUND(" + debit_field2 + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_start_debits2], ROUND(" + credit_field2 + "," + GENERAL.GE(DAL_GENERAL.current_settings).ToString() +
                    ") AS [txt_credits], 0.0 AS [txt_debits], 'ADDED[BEFORE]' AS [txt_serial] FROM V_BILLS_VALUES AS VAL" + Condition;
            }
            if (parm.SHOW_DETAILS)
            {
                string Detail_Condition = " WHERE VAL.txt_date BETWEEN @txt_todate AND @txt_enddate";
                value_id = parm.STORE_ID;
                if (value_id != 0) Detail_Condition = Detail_Condition + " AND VAL.txt_store_id=" + value_id.ToString();
                Detail_Condition = Detail_Condition + " AND VAL.txt_acc_no IN (" + parm.ACC_IDS + ")";
                // The period part has the same seven columns in the same order, with the opening
                // columns at 0.0 and the tag ADDED[AFTER], so UNION ALL can stack the two parts.
                Query_Detail = "SELECT VAL.txt_acc_no, 0.0 AS [txt_start_debits], 0.0 AS [txt_start_credits], 0.0 AS [txt_start_debits2], " + parm.CREDIT_FIELD + " AS [txt_credits], " + parm.DEBIT_FIELD + " AS [txt_debits], 'ADDED[AFTER]' AS [txt_serial] FROM V_Account_Balance_From_Query AS VAL" + Detail_Condition;
            }
            Query_Gen = "";
            // When only one flag is on, that part is used on its own.
            if (Query_Main.Length > 0 && Query_Detail.Length > 0) Query_Gen = Query_Main + " UNION ALL " + Query_Detail;
            else if (Query_Main.Length > 0) Query_Gen = Query_Main;
            else Query_Gen = Query_Detail;
            // Sorting the tag descending puts ADDED[BEFORE] ahead of ADDED[AFTER] within each
            // account, because B sorts after A.
            Query_Gen = Query_Gen + " ORDER BY txt_acc_no, txt_serial DESC";
            dtNew = DAL_GENERAL.SQUERY_SELECT(Query_Gen, parm.FROM_DATE, parm.TO_DATE);
            ds.Tables.Add(dtNew);
            acc_name = "txt_name";
            if (GENERAL.LANG(DAL_GENERAL.current_settings) == 1) acc_name = "txt_name_en";
            // Account names use the same Condition as the opening part; without HALA_STE that
            // condition is WHERE 1=1, which lists every account in V_BILLS_VALUES.
            Query_Acc = "SELECT DISTINCT Account.id_pk, Account.txt_acc_no, Account." + acc_name + " AS [txt_acc_name] FROM V_BILLS_VALUES AS VAL INNER JOIN Account ON VAL.txt_acc_no=Account.id_pk" + Condition;
            dt_acc = DAL_GENERAL.SQUERY_SELECT(Query_Acc, parm.FROM_DATE, parm.TO_DATE);
            ds.Tables.Add(dt_acc);
            return ds;
        }

        //*************************
        //Material values and movements
        //*************************

        /// <summary>
        /// The condition that the column's value is in the comma-separated list bound as name.
        /// </summary>
        private static string In_List(string column, string name)
        {
            // Both the list and the value are wrapped in commas, so only whole items match. For
            // the list 3,7,12, value 7 gives ',3,7,12,' LIKE '%,7,%', which is true. Value 1 gives
            // '%,1,%', which is false, even though 12 contains a 1.
            return " ',' + " + name + " + ',' LIKE '%,' + CAST(" + column + " AS VARCHAR(20)) + ',%'";
        }

        private static string List(string ids)
        {
            // Spaces are removed so "3, 7" becomes "3,7" and every item sits directly between
            // commas for In_List. A null becomes an empty list, which matches nothing.
            return (ids ?? "").Replace(" ", "");
        }

        public static DataTable Material_Movment(Parm p, bool is_link)
        {
            // @p2 is the id list; with is_link, materials whose txt_parent_id is in the list are
            // also included.
            string Condition = " WHERE (" + In_List("Material.id_pk", "@p2");
            if (is_link) Condition = Condition + " OR" + In_List("Material.txt_parent_id", "@p2");
            string Query = "SELECT Material.id_pk, Material.txt_code, Material.txt_name, Material_Serial.txt_date, Material_Serial.txt_in, Material_Serial.txt_out, Material_Serial.txt_p_price";
            Query = Query + " FROM Material_Serial INNER JOIN Material ON Material.id_pk=Material_Serial.txt_mat_id" + Condition + ")";
            // Lines between FROM_DATE (@p0) and TO_DATE (@p1), both included, ordered by material
            // and date.
            Query = Query + " AND Material_Serial.txt_date BETWEEN @p0 AND @p1 ORDER BY Material.id_pk, Material_Serial.txt_date ASC";
            // The values are passed in the order of the placeholders @p0, @p1 and @p2.
            return DAL_GENERAL.select_values(Query, p.FROM_DATE, p.TO_DATE, List(p.mat_ids));
        }

        /// <summary>
        /// The chosen materials with a unit price (the price query, run per material up to
        /// TO_DATE, @p0) and their value, the price times the quantity; value is the total.
        /// </summary>
        private static DataTable Goods_Price(Parm parm, string price_query, out decimal value)
        {
            // price_query is a subquery placed in the select list, evaluated for each Material row
            // through Material.id_pk.
            string Query = "SELECT Material.*, (" + price_query + ") AS [txt_p_price], 0.0 AS [txt_total_value] FROM Material";
            Query = Query + " WHERE" + In_List("Material.id_pk", "@p1");
            if (!parm.SHOW_ZERO) Query = Query + " AND Material.txt_quantity<>0";
            if (!parm.SHOW_STOP) Query = Query + " AND Material.txt_stop=0";
            // TO_DATE is passed for the @p0 used inside price_query, and the cleaned id list for
            // @p1.
            DataTable dt = DAL_GENERAL.select_values(Query + " ORDER BY Material.txt_code ASC", parm.TO_DATE, List(parm.mat_ids));
            // The total comes from DAL_GENERAL.Value_At_Price applied to the returned table.
            value = DAL_GENERAL.Value_At_Price(dt);
            return dt;
        }

        public static DataTable Goods_Price_AVG(Parm parm, out decimal value)
        {
            // Weighted average of incoming prices up to TO_DATE: 10 units in at 5 and 30 at 9 give
            // (50 + 270) / 40 = 8. NULLIF makes a material with no inflow NULL instead of dividing
            // by zero.
            return Goods_Price(parm, "SELECT SUM(S.txt_p_price * S.txt_in) / NULLIF(SUM(S.txt_in), 0) FROM Material_Serial AS S" +
                " WHERE S.txt_mat_id=Material.id_pk AND S.txt_in>0 AND S.txt_date<=@p0", out value);
        }

        public static DataTable Goods_Price_Last(Parm parm, out decimal value)
        {
            // The price of the latest inflow up to TO_DATE; a material with no inflow gets NULL.
            return Goods_Price(parm, "SELECT TOP 1 S.txt_p_price FROM Material_Serial AS S" +
                " WHERE S.txt_mat_id=Material.id_pk AND S.txt_in>0 AND S.txt_date<=@p0 ORDER BY S.txt_date DESC", out value);
        }

        public static DataTable Goods_Price_FIFO(Parm parm, out decimal Value)
        {
            // The materials are loaded with a NULL price, and Value is then replaced by the result
            // of Value_First_In_First_Out.
            DataTable dt = Goods_Price(parm, "NULL", out Value);
            // Every material's inflows up to TO_DATE, newest first; the id filter is applied only
            // in the first query, not here.
            DataTable ins = DAL_GENERAL.SQUERY_SELECT("SELECT txt_mat_id, txt_in, txt_p_price FROM Material_Serial" +
                " WHERE txt_in>0 AND txt_date<=@txt_todate ORDER BY txt_date DESC", parm.TO_DATE);
            Value = DAL_GENERAL.Value_First_In_First_Out(dt, ins);
            return dt;
        }

        public static DataTable Material_Report_FIFO(Parm parm)
        {
            decimal value;
            // Only the table is returned; the total value is discarded.
            return Goods_Price_FIFO(parm, out value);
        }

        public static DataTable Material_Report_AVG(Parm parm)
        {
            decimal value;
            // Only the table is returned; the weighted-average total is discarded.
            return Goods_Price_AVG(parm, out value);
        }

        //*************************
        //Debits
        //*************************

        /// <summary>
        /// The lines of the period in the currency: debits and credits (Debit_Voucher), or every
        /// other entry (Debit_Command).
        /// </summary>
        private static DataTable Debit_Lines(Parm parm, string type_condition)
        {
            // type_condition is " IN" or " NOT IN", placed around Constants.Debit and
            // Constants.Credit.
            string Query = "SELECT VAL.* FROM V_Account_Balance_From_Query AS VAL WHERE VAL.txt_type" + type_condition +
                " (" + Constants.Debit + ", " + Constants.Credit + ") AND VAL.txt_cur_id=@p2";
            // COST_CENTER_ID 0 drops the cost filter from the text, although its value is still
            // passed for @p3.
            if (parm.COST_CENTER_ID != 0) Query = Query + " AND VAL.txt_cost_id=@p3";
            Query = Query + " AND VAL.txt_date BETWEEN @p0 AND @p1 ORDER BY VAL.txt_date ASC";
            // The values go in the order of the placeholders: dates for @p0 and @p1, currency for
            // @p2, cost center for @p3.
            return DAL_GENERAL.select_values(Query, parm.FROM_DATE, parm.TO_DATE, parm.cur_id, parm.COST_CENTER_ID);
        }

        public static DataTable Debit_Voucher(Parm parm)
        {
            // Returns the lines whose type is Debit or Credit.
            return Debit_Lines(parm, " IN");
        }

        public static DataTable Debit_Command(Parm parm)
        {
            // Returns every line whose type is neither Debit nor Credit.
            return Debit_Lines(parm, " NOT IN");
        }

        //*************************
        //Teacher parents
        //*************************

        private static DataTable Account_Teacher_Parent_Select(Parm p, string fields, string group)
        {
            // The inner join keeps only accounts with lines in the currency and period; the text
            // in fields and group comes from the two callers.
            string Query = "SELECT Account.id_pk, Account.txt_acc_no, Account.txt_name AS [txt_desc]" + fields +
                " FROM Account INNER JOIN V_Account_Balance_From_Query AS VAL ON VAL.txt_acc_no=Account.id_pk" +
                " WHERE" + In_List("Account.id_pk", "@p2") + " AND VAL.txt_cur_id=@p3";
            // SEC_STUDY 0 leaves @p4 out of the query text, although its value is still passed.
            if (p.SEC_STUDY != 0) Query = Query + " AND VAL.txt_sec_study=@p4";
            Query = Query + " AND VAL.txt_date BETWEEN @p0 AND @p1" + group;
            return DAL_GENERAL.select_values(Query, p.FROM_DATE, p.TO_DATE, List(p.ACC_IDS), p.cur_id, p.SEC_STUDY);
        }

        public static DataTable Account_Teacher_Parent_Details(Parm p)
        {
            // One row per line, ordered by account and then date.
            return Account_Teacher_Parent_Select(p, ", VAL.txt_date, VAL.txt_debits, VAL.txt_credits",
                " ORDER BY Account.txt_acc_no, VAL.txt_date ASC");
        }

        public static DataTable Account_Teacher_Parent_Total_Monthly(Parm p)
        {
            // Year and month are grouped together, so the same month in two different years stays
            // separate.
            return Account_Teacher_Parent_Select(p, ", YEAR(VAL.txt_date) AS [txt_year], MONTH(VAL.txt_date) AS [txt_month]" +
                ", SUM(VAL.txt_debits) AS [txt_debits], SUM(VAL.txt_credits) AS [txt_credits]",
                " GROUP BY Account.id_pk, Account.txt_acc_no, Account.txt_name, YEAR(VAL.txt_date), MONTH(VAL.txt_date)" +
                " ORDER BY Account.txt_acc_no, txt_year, txt_month");
        }

        //*************************
        //Tax
        //*************************

        /// <summary>
        /// The tax report's bills, and one row of their totals: price, discount and tax.
        /// </summary>
        public static DataSet Tax_Report_Syr(Parm parm, int security_degree)
        {
            DataSet ds = new DataSet();
            // The same table is added to the DataSet and passed to DAL_GENERAL.Tax_Totals, which
            // produces the second table.
            DataTable dt = Tax_Report(parm, security_degree);
            ds.Tables.Add(dt);
            ds.Tables.Add(DAL_GENERAL.Tax_Totals(dt));
            return ds;
        }

        /// <summary>
        /// The chosen accounts (ACC_IDS) with their balance in the currency up to TO_DATE, under
        /// the names the balance print binds to: the type and level of their lines, and no VAT
        /// number, address, phones or maturity, which SQL Server's accounts do not hold.
        /// </summary>
        public static DataTable Account_Balance(Parm p)
        {
            // Column titles come from DAL_GENERAL so they match the balance print; MAX picks one
            // type and one level per account from its lines.
            string Query = "SELECT Account.id_pk, Account.txt_name AS [" + DAL_GENERAL.Col_Account_Title + "], MAX(VAL.txt_acc_type) AS [" + DAL_GENERAL.Col_Type_Title +
                "], MAX(VAL.txt_level) AS [" + DAL_GENERAL.Col_Level_Title + "], '' AS [" + DAL_GENERAL.Col_VAT_number_Title + "], '' AS [" + DAL_GENERAL.Col_Address_Title +
                "], '' AS [" + DAL_GENERAL.Col_Phone_Title + "], '' AS [" + DAL_GENERAL.Col_Mobile_Title + "], '' AS [" + DAL_GENERAL.Col_Maturity_Title +
                "], ISNULL(SUM(VAL.txt_debits - VAL.txt_credits), 0) AS [" + DAL_GENERAL.Col_Balance_Title + "] FROM Account" +
                " LEFT OUTER JOIN V_Account_Balance_From_Query AS VAL ON VAL.txt_acc_no = Account.id_pk AND VAL.txt_cur_id = @p0 AND VAL.txt_date <= @p1" +
                " WHERE" + In_List("Account.id_pk", "@p2") + " GROUP BY Account.id_pk, Account.txt_name";
            return DAL_GENERAL.select_values(Query, p.cur_id, p.TO_DATE, List(p.ACC_IDS));
        }
    }
}
