/*
 * Static routines that read and write lookup and master tables on SQL Server through ADO.NET. A
 * generic set (Generate_New_NO, ADD, UPDATE, DELETE, GET_ALL, IS_USEDD) takes the table and column
 * names from a GENERAL_DT and splices them into the SQL text, while the values go in as
 * parameters. The other methods cover the Salman, Tables, kitchenss, TaxSetting, Item_group,
 * Material, currency and path tables with fixed SQL. Each write opens its own SqlConnection from
 * DAL.DAL_GENERAL.str_connection_string and closes it in finally, and reads go through
 * DAL.DAL_GENERAL.select, so calls share nothing but that connection string.
 */
using MODEL;
using System;
using System.Data;
using System.Data.SqlClient;

namespace DAL_SQL
{

    /// <summary>
    /// The class has no fields, so an instance carries no state. Each method works only from its
    /// GENERAL_DT or int argument and opens and closes its own connection. Callers can therefore
    /// invoke the methods in any order and from any instance or none.
    /// </summary>
    public class DAL_DT
    {

        //*************************************************************

        #region Data Table
        //*************************************************************
        //*************************************************************
        #region Design
        //*************************************************************
        public DAL_DT()
        {

        }
        //*************************************************************     GENERAL--------------------------------
        #region   GENERAL--------------------------------
        public static int Generate_New_NO(GENERAL_DT gen)
        {

            // Returns the next free number for a table: the highest value in the gen.succ column
            // plus one.
            SqlCommand cmd = new SqlCommand();
            int count = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // gen.succ names the numbered column and gen.table_name the table; both are
            // concatenated as identifiers, not passed as parameters. With existing numbers 3, 7
            // and 12 the query yields 13.
            string sql = ("select MAX(" + gen.succ + ")+1 from " + gen.table_name);

            cmd.CommandText = sql;
            try
            {
                con.Open();
                // On an empty table MAX returns NULL, so the result here depends on how To_String and
                // Convert.ToInt32 handle that value.
                count = Convert.ToInt32(DAL.DAL_GENERAL.To_String(cmd.ExecuteScalar()));
                // The catch only rethrows, so any failure reaches the caller; the finally closes
                // the connection on both paths.
                return count;
            }
            catch (Exception xx) { throw xx; }
            finally { con.Close(); }
        }
       
        //************************************************************* ADD/UPDATE/DELETE/GET
        public static int ADD(GENERAL_DT gen)
        {
            // Returns the row count from ExecuteNonQuery, normally 1, or -1 when the error below
            // is swallowed.
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // gen.str1 and gen.succ name the two target columns. VALUES binds @desc (Nam_ar) to
            // the str1 column and @des (Nam_en) to the succ column, so the order of the column
            // list decides which text lands where.
            string sql = "insert into " + gen.table_name + "(" + gen.str1 + "," + gen.succ + ") values(@desc,@des)";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@des", gen.Nam_en);
            try
            {
                con.Open();
                i = cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return i;
        }

        //*************************************************************
        public static bool UPDATE(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Sets the str1 column to Nam_ar and the succ column to Nam_en on the row whose str2
            // column equals gen.old_int. The key column can differ from the succ column, so a
            // row's number can be matched by one column while another is rewritten.
            string sql = "update " + gen.table_name + " set " + gen.str1 + "=@desc," + gen.succ + "=@des  Where " + gen.str2 + " =@Code_exch_rate";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@des", gen.Nam_en);
            // The key parameter is typed SqlDbType.Int explicitly, where the text values take the
            // SQL type AddWithValue infers from the .NET value.
            cmd.Parameters.Add("@Code_exch_rate", SqlDbType.Int).Value = gen.old_int;

            try
            {
                con.Open();
                cmd.ExecuteNonQuery();
                // The affected-row count is not checked, so true means only that the statement
                // ran, even if no row had the key old_int.
                b = true;
            }
            catch (SqlException ex) { b = false; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        public static bool DELETE(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Deletes by the str2 column equal to gen.old_int, the same key rule UPDATE uses.
            string sql = "Delete from " + gen.table_name + "  Where " + gen.str2 + " =@Code_exch_rate";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Add("@Code_exch_rate", SqlDbType.Int).Value = gen.old_int;

            try
            {
                con.Open();
                int i = cmd.ExecuteNonQuery();
                b = true;
            }
            catch (SqlException ex) { b = false; throw ex; }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        public static DataTable GET_ALL(GENERAL_DT GEN)
        {
            // Five table names get fixed queries with their own sort columns; any other name falls
            // to the generic query ordered by gen.succ. String.Equals is case-sensitive, so
            // "atype" takes the generic branch, not Store_All_Get.
            if (GEN.table_name.Equals("Atype")){return Store_All_Get(); }
            else if (GEN.table_name.Equals("SubAtype")) { return Category_Account_All_Get(); }
            else if (GEN.table_name.Equals("Tables")) { return Point_All_Get(); }
            else if (GEN.table_name.Equals("kitchenss")) { return DAL.DAL_GENERAL.select("select * from  kitchenss order by kitchen_no "); }
            else if (GEN.table_name.Equals("TaxSetting")) { return DAL.DAL_GENERAL.select("select * from  TaxSetting order by TaxSetting_no "); }
            else return DAL.DAL_GENERAL.select("select * from " + GEN.table_name + " order by " + GEN.succ); 
        }

        #endregion
        //*************************************************************
        //--------------------------------- IS_USEDD  ---------------------------------

        public static bool IS_USEDD(GENERAL_DT gen)
        {
            // i sums the row counts of every dependent-table check whose name matches
            // gen.table_name. Several checks share a name: Atype looks at SubAtype, accchart_tran
            // and points; SubAtype at accchart_tran and items; items at recipe_h and loc_halaqah.
            // A name with no check leaves i at 0, so the record counts as unused.
            int i = 0;

            if (gen.table_name.Equals("User_table"))
            { i += DAL.DAL_GENERAL.select("select * from " + gen.table_name + " Where " + gen.Valu_int + "= " + gen.int1 + "  ").Rows.Count; }

            if (gen.table_name.Equals("SubAtype"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM accchart_tran WHERE account_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("Atype"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM SubAtype WHERE SubAtype_Atype_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("acc_cost_type"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM acc_cost_type Cost_type WHERE acc_cost_type_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("Category_type"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM items WHERE item_cat = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("country"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM accchart_tran WHERE city_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("nation"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM accchart_tran WHERE nation_no= " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("store_type"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM stores WHERE store_type = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("SubAtype"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM items WHERE item_group = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("unit_pos"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM Items_h WHERE items_unot = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("items"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM recipe_h WHERE item_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("items"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM loc_halaqah WHERE account_no_main = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("Atype"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM accchart_tran WHERE account_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("curency"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM Item_family WHERE account_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("Atype"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM points WHERE point_Atype_no = " + gen.int1 + " ").Rows.Count; }

            if (gen.table_name.Equals("store_h"))
            { i += DAL.DAL_GENERAL.select("SELECT * FROM store_tran WHERE store_no= " + gen.int1 + " ").Rows.Count; }

            // Any positive total means used. Example: Atype 5 referenced by 2 SubAtype rows and no
            // accchart_tran or points rows gives i = 2, so the result is true.
            if (i == 0) return false; else return true;

        }

        #endregion

        #endregion
        //*************************************************************
        //*************************************************************

        #region Data Table

        //*************************************************************
        //Salman_All_Get
        public static DataTable Salman_All_Get()
        {
            // Reads the whole Salman table in salman_no order through the shared select helper.
            return DAL.DAL_GENERAL.select("select * from  Salman order by  salman_no  ");
        }

        //Store_All_Get
        public static DataTable Store_All_Get()
        {
            // Reads Atype ordered by Atype_no; GET_ALL routes the name "Atype" here.
            return DAL.DAL_GENERAL.select(" select * from  Atype order by Atype_no ");
        }

        //Category_Account_All_Get
        public static DataTable Category_Account_All_Get()
        {
            // Reads SubAtype ordered by SubAtype_no; GET_ALL routes "SubAtype" here.
            return DAL.DAL_GENERAL.select(" SELECT * FROM SubAtype ORDER BY SubAtype_no ");
        }

        
        //Point_All_Get
        public static DataTable Point_All_Get()
        {
            // Reads the Tables table ordered by table_no; GET_ALL routes "Tables" here.
            return DAL.DAL_GENERAL.select("select * from  Tables order by table_no ");
        }
        #endregion

        //*************************************************************
        //*************************************************************

        #region Data Table
        //*************************************************************
        //*************************************************************

        #region salman
        //*************************************************************
        //ADD
        public static int ADD_SALEMAN(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The parameter names do not match the columns, so the VALUES order decides the
            // mapping: salman_no from Valu_int, Salman_name from Nam_ar, Salman_emp from Nam_en,
            // Salman_detail from str1, Salman_phone from str2.
            string sql = "insert into Salman (salman_no,Salman_name,Salman_emp,Salman_detail,Salman_phone) values(@scuccId,@desc,@Code_exch_rate,@currency_desc,@Salman_phone) ";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@scuccId", gen.Valu_int);
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@Code_exch_rate", gen.Nam_en);
            cmd.Parameters.AddWithValue("@currency_desc", gen.str1);
            cmd.Parameters.AddWithValue("@Salman_phone", gen.str2);

            try
            {
                con.Open();
                i = cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            // Returns the inserted row count, or -1 when a SqlException numbered 1133 is absorbed.
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool UPDATE_SALEMAN(GENERAL_DT gen)
        {
            string str_where_1 = "";
            // Reads the current salman_no for gen.old_int before anything is written. The text
            // built from it is used to find the emp rows that point at this Salman row.
            string str_old_no = ("select salman_no from Salman where salman_no = " + gen.old_int + "");
            var db_read = DAL.DAL_GENERAL.select(str_old_no);

            // With no matching row, Rows[0] throws here, before the connection opens or anything
            // is written. The trailing comma matches the form stored in emp.emp_salman: number 7
            // becomes "7,".
            str_where_1 = DAL.DAL_GENERAL.To_String(db_read.Rows[0]["salman_no"]) + ",";

            bool b = false; 
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The connection is opened before the try so the transaction can be created from it.
            // The Salman update and the emp update then commit together.
            con.Open();
            SqlTransaction tran = con.BeginTransaction();
            try
            {
                // Updates salman_no itself, so the record can be renumbered. Salman_phone is not
                // touched here.
                string sql2 = "Update Salman set salman_no=@salman_no,Salman_name=@Salman_name,salman_emp=@salman_emp,Salman_detail=@Salman_detail  Where salman_no =@old_no";
                SqlCommand cmd2 = new SqlCommand(sql2, con, tran);
                cmd2.CommandType = CommandType.Text;
                cmd2.Parameters.AddWithValue("@salman_no", gen.Valu_int);
                cmd2.Parameters.AddWithValue("@Salman_name", gen.Nam_ar);
                cmd2.Parameters.AddWithValue("@old_no", gen.old_int);
                cmd2.Parameters.AddWithValue("@salman_emp", gen.Nam_en);
                cmd2.Parameters.AddWithValue("@Salman_detail", gen.str1);

                int iii = cmd2.ExecuteNonQuery();
                //Update emp when no changed
                string str_new = DAL.DAL_GENERAL.To_String(gen.Valu_int) + ",";
                // Matches emp_salman by equality, not LIKE. Renumbering 7 to 9 turns rows holding
                // exactly "7," into "9,"; a value such as "3,7," is left as it is.
                string sql = "Update emp set emp_salman = @new_salman  Where emp_salman  = @old_salman";
                SqlCommand cmd = new SqlCommand(sql, con,tran);               
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@new_salman", str_new);
                cmd.Parameters.AddWithValue("@old_salman", str_where_1);
                int i = cmd.ExecuteNonQuery();
                // Commit is reached only after both statements succeed.
                tran.Commit();
                b = true;
            }
            catch (SqlException ex) { b = false;   if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        //DELETE
        public static bool DELETE_SALEMAN(GENERAL_DT gen)
        {

            // Same lookup as in UPDATE_SALEMAN: a missing Salman row throws at Rows[0], and the
            // found number gets a trailing comma to match emp.emp_salman.
            string str_where_1 = "";
            string str_old_no = ("select salman_no from Salman where salman_no = " + gen.old_int + "");
            var db_read = DAL.DAL_GENERAL.select(str_old_no);

            str_where_1 = DAL.DAL_GENERAL.To_String(db_read.Rows[0]["salman_no"]) + ",";

            bool b = false; 
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            SqlTransaction tran = con.BeginTransaction();
            try
            {
                // The delete and the emp reset below run in one transaction.
                string sql2 = "Delete from Salman  Where salman_no =@old_no"; 
                SqlCommand cmd2 = new SqlCommand(sql2, con, tran);
                cmd2.CommandType = CommandType.Text;               
                cmd2.Parameters.AddWithValue("@old_no", gen.old_int);

                int iii = cmd2.ExecuteNonQuery();

                //update emp when no changed
                string str_new = "0";
                string sql = "Update emp set emp_salman = @new_salman  Where  emp_salman  = @old_salman";
                SqlCommand cmd = new SqlCommand(sql, con, tran);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@new_salman", str_new);
                cmd.Parameters.AddWithValue("@old_salman", str_where_1);
               
                int i = cmd.ExecuteNonQuery();
                tran.Commit();
                b = true;
            }
            catch (SqlException ex) { b = false;  if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************

        public static GENERAL_DT GET_SALMAN(int sal_id)
        {

            // Returns a GENERAL_DT whose Valu_int is -1 when no Salman row has sal_id. On a hit
            // Valu_int holds sal_id and Nam_ar holds Salman_name; other fields keep their
            // defaults.
            DataTable dt_read = new DataTable();
            SqlConnection con = new SqlConnection();          
            GENERAL_DT gen = new GENERAL_DT();           
            gen.Valu_int = -1;
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // sal_id is an int, so the concatenated text contains only its digits.
            string sql = ("select Salman_name from Salman where salman_no = " + sal_id + "");
            try
            {
                con.Open();
                // The adapter is given the connection that is already open.
                SqlDataAdapter dataAdapter = new SqlDataAdapter(sql, con);             
                int i = dataAdapter.Fill(dt_read);
                if (dt_read.Rows.Count > 0)
                {
                    gen.Valu_int = sal_id;                   
                    gen.Nam_ar = DAL.DAL_GENERAL.To_String(dt_read.Rows[0]["Salman_name"]);
                }
            }
            catch (SqlException ex) { throw ex; }
            finally { con.Close();}
            // Every SqlException is rethrown, so the -1 marker means only that no row was found.
            return gen;
        }
        #endregion
        //*************************************************************
       
        #region Tables
        //*************************************************************
        //ADD
        public static int ADD_TABLE(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Only table_no is written; each Tables row is just its number from Valu_int.
            string sql = "insert into Tables (table_no ) values(@scuccId ) ";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@scuccId", gen.Valu_int);           
            try
            {
                con.Open();
                i = cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool UPDATE_TABLE(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Renumbers the row whose table_no is old_int to Valu_int.
            string sql = "update Tables set table_no=@scuccId Where table_no =@old_no";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@scuccId", gen.Valu_int);
            cmd.Parameters.AddWithValue("@old_no", gen.old_int);
            try
            {
                con.Open();
                int i = cmd.ExecuteNonQuery();
                // true does not check the affected count, so a missing old number still returns
                // true.
                b = true;
            }
            catch (SqlException ex) { b = false;       if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        #endregion
        //*************************************************************

        #region kitchenss
        //*************************************************************
        //ADD
        public static int ADD_KITCHEN(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // kitchen_no comes from Valu_int; the caller supplies the number.
            string sql = "insert into kitchenss (kitchen_no,kitchen_desc ) values(@scuccId,@scuccis ) ";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@scuccId", gen.Valu_int);
            // The kitchen description here is taken from Nam_ar.
            cmd.Parameters.AddWithValue("@scuccis", gen.Nam_ar); 
            try
            {
                con.Open();
                i = cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool UPDATE_KITCHEN(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            // Both the number and the description can change; old_int finds the row and Valu_int
            // becomes its new kitchen_no.
            string sql = "update kitchenss set kitchen_no=@scuccId,kitchen_desc=@scuccis Where kitchen_no =@old_no";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@scuccId", gen.Valu_int);
            cmd.Parameters.AddWithValue("@old_no", gen.old_int);          
            cmd.Parameters.AddWithValue("@scuccis", gen.Nam_ar);           
            try
            {
                con.Open();
                int i = cmd.ExecuteNonQuery();
                b = true;
            }
            catch (SqlException ex) { b = false;            if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        #endregion

        #region TAX_Setting
        //*************************************************************
        //ADD
        public static int ADD_TAX(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // TaxSetting_no is not in the column list, so its value is left to the table's own
            // definition; GET_ALL sorts TaxSetting by it. rate takes Nam_en, type takes str2 and
            // Mandatory takes Nam_name, each typed by AddWithValue from the .NET value.
            string sql = "insert into TaxSetting ( TaxSetting_desc,TaxSetting_rate,TaxSetting_type ,Mandatory) values(@desc,@rate,@type,@Mandatory) ";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@rate", gen.Nam_en);
            cmd.Parameters.AddWithValue("@type", gen.str2);
            cmd.Parameters.AddWithValue("@Mandatory", gen.Nam_name); //اجباري

            try
            {
                con.Open();
                i = cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool UPDATE_TAX(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The row is found by TaxSetting_no = old_int, and that number is never changed here.
            string sql = "update TaxSetting set TaxSetting_desc=@desc,TaxSetting_rate=@rate,TaxSetting_type =@type,Mandatory=@Mandatory Where TaxSetting_no =@old_no";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@old_no", gen.old_int);
            cmd.Parameters.AddWithValue("@rate", gen.Nam_en);
            cmd.Parameters.AddWithValue("@type", gen.str2);
            cmd.Parameters.AddWithValue("@Mandatory", gen.Nam_name); //اجباري

            try
            {
                con.Open();
                int i = cmd.ExecuteNonQuery();
                b = true;
            }
            catch (SqlException ex) { b = false;       if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        #endregion

        #region Group
        //*************************************************************
        //ADD
        public static int Group_Add(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Opening before the try lets BeginTransaction run. The insert and the identity read
            // below share that transaction and connection.
            con.Open();
            SqlTransaction tran = con.BeginTransaction();
            try
            {
                // The batch inserts and then selects SCOPE_IDENTITY() cast to int, so
                // ExecuteScalar returns the identity value of the row just inserted in this scope.
                string sql = "insert into Item_group (group_desc,group_type,group_parent) values(@group_desc,@group_type,@group_parent) select cast(scope_identity() as int)";
                SqlCommand cmd = new SqlCommand(sql, con, tran);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@group_desc", gen.Nam_ar);
                cmd.Parameters.AddWithValue("@group_type", gen.int2);
                cmd.Parameters.AddWithValue("@group_parent", gen.int3);
                i = (int)cmd.ExecuteScalar();
                tran.Commit();
            }
            catch (SqlException)
            {
                tran.Rollback();
                con.Close();
                i = -1;
            }
            finally { con.Close(); }
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool Group_update(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            SqlTransaction tran = con.BeginTransaction();
            try
            {
                // Matches the row by group_no = old_int; the group number itself is not changed.
                // group_type and group_parent come from int2 and int3.
                string sql = "update Item_group set group_desc=@group_desc,group_type=@group_type,group_parent=@group_parent Where group_no =@group_no";
                SqlCommand cmd = new SqlCommand(sql, con, tran);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@group_desc", gen.Nam_ar);
                cmd.Parameters.AddWithValue("@group_type", gen.int2);
                cmd.Parameters.AddWithValue("@group_parent", gen.int3);
                cmd.Parameters.AddWithValue("@group_no", gen.old_int);
                int i = cmd.ExecuteNonQuery();
                b = true;
                tran.Commit();
            }
            catch (SqlException)
            {
                tran.Rollback();
                con.Close();
                b = false;
            }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        #endregion

        #region Material
        //*************************************************************
        //UPDATE
        public static bool Material_Update(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            SqlTransaction tran = con.BeginTransaction();
            try
            {
                // old_int is concatenated into the WHERE clause while the other values are
                // parameters. group_no comes from int4, price from dec1 and cost from dec2.
                string sql = "update Material set Material_desc=@Material_desc,group_no=@group_no,Material_price=@price,Material_cost=@Material_cost Where Material_no = " + gen.old_int;
                SqlCommand cmd = new SqlCommand(sql, con, tran);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@Material_desc", gen.Nam_ar);
                cmd.Parameters.AddWithValue("@group_no", gen.int4);
                cmd.Parameters.AddWithValue("@price", gen.dec1);
                cmd.Parameters.AddWithValue("@Material_cost", gen.dec2);
                cmd.ExecuteNonQuery();
                b = true;
                tran.Commit();
            }
            catch (SqlException)
            {
                tran.Rollback();
                con.Close();
                b = false;
            }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        //ADD
        public static int Material_Add(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            con.Open();
            SqlTransaction tran = con.BeginTransaction();
            try
            {
                // Uses the same insert-then-SCOPE_IDENTITY batch as Group_Add, so the return is
                // the new Material row's identity, or -1 after a rolled-back SqlException.
                string sql = "insert into Material (Material_desc,group_no,Material_price,Material_cost) values(@Material_desc,@group_no,@price,@Material_cost) select cast(scope_identity() as int)";
                SqlCommand cmd = new SqlCommand(sql, con, tran);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@Material_desc", gen.Nam_ar);
                cmd.Parameters.AddWithValue("@group_no", gen.int4);
                cmd.Parameters.AddWithValue("@price", gen.dec1);
                cmd.Parameters.AddWithValue("@Material_cost", gen.dec2);
                i = (int)cmd.ExecuteScalar();
                tran.Commit();
            }
            catch (SqlException)
            {
                tran.Rollback();
                con.Close();
                i = -1;
            }
            finally { con.Close(); }
            return i;
        }
        //*************************************************************
        #endregion

        #region currency
        //*************************************************************
        //ADD
        public static int CURRENCY_ADD(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The insert target comes from gen.table_name, but the next number is always read from
            // the curency table.
            string sql = "insert into " + gen.table_name + " (curency_desc,curency_desc_en,curency_symbol,exch_rate,curency_no) values(@curency_desc,@curency_desc_en,@curency_symbol,@exch_rate,@curency_no)";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@curency_desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@curency_desc_en", gen.Nam_en);
            cmd.Parameters.AddWithValue("@curency_symbol", gen.str3);
            cmd.Parameters.AddWithValue("@exch_rate", gen.dec3);
            // The next number is computed in its own query before this connection opens: an empty
            // table gives isnull(NULL,0)+1 = 1, and a highest number of 4 gives 5.
            i = Convert.ToInt32(DAL.DAL_GENERAL.To_String(DAL.DAL_GENERAL.select("select isnull(MAX(curency_no),0)+1 from curency").Rows[0][0]));
            cmd.Parameters.AddWithValue("@curency_no", i);
            try
            {
                con.Open();
                int count = cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            // Returns the number assigned to the new currency on success, or -1 when a
            // SqlException numbered 1133 is absorbed.
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool CURRENCY_UPDATE(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The name columns and the key column come from str1, succ and str2 as in UPDATE, but
            // curency_symbol and exch_rate are fixed column names. The symbol comes from str3 and
            // the rate from dec3.
            string sql = "update " + gen.table_name + " set " + gen.str1 + "=@desc," + gen.succ + "=@des,curency_symbol=@curency_symbol,exch_rate=@exch_rate  Where " + gen.str2 + " =@Code_exch_rate";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@des", gen.Nam_en);
            cmd.Parameters.Add("@Code_exch_rate", SqlDbType.Int).Value = gen.old_int;
            cmd.Parameters.AddWithValue("@curency_symbol", gen.str3);
            cmd.Parameters.AddWithValue("@exch_rate", gen.dec3);
            try
            {
                con.Open();
                int i = cmd.ExecuteNonQuery();
                b = true;
            }
            catch (SqlException ex) { b = false; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        //currency_All_Get
        public static DataTable currency_All_Get()
        {
            // Reads the fixed curency table in curency_no order, whatever table name CURRENCY_ADD
            // was given.
            return DAL.DAL_GENERAL.select("select * from  curency order by curency_no ");
        }
        #endregion

        #region PATH
        //*************************************************************
        //ADD
        public static int PATH_ADD(GENERAL_DT gen)
        {
            int i = 0;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Path_parent links a path to another path. The batch returns the new row's
            // SCOPE_IDENTITY as an int.
            string sql = "insert into " + gen.table_name + " (Path_desc,Path_desc_en,Path_parent) values(@Path_desc,@Path_desc_en,@Path_parent) select cast(scope_identity() as int)";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@Path_desc", gen.Nam_ar);
            cmd.Parameters.AddWithValue("@Path_desc_en", gen.Nam_en);
            // A null int_null is sent as DBNull.Value, which stores a NULL parent.
            if (gen.int_null.HasValue == false)
            {
                cmd.Parameters.AddWithValue("@Path_parent", DBNull.Value);
            }
            else
            {
                cmd.Parameters.AddWithValue("@Path_parent", gen.int_null);
            }
            try
            {
                con.Open();
                // Returns the new identity, or -1 when a SqlException numbered 1133 is absorbed.
                i = (int)cmd.ExecuteScalar();
            }
            catch (SqlException ex) { i = -1; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return i;
        }
        //*************************************************************
        //UPDATE
        public static bool PATH_UPDATE(GENERAL_DT gen)
        {
            bool b = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Here @des sets Path_parent rather than a name. str1 names the Arabic-text column and
            // str2 the key column.
            string sql = "update " + gen.table_name + " set " + gen.str1 + "=@desc,Path_parent=@des,Path_desc_en=@Path_desc_en  Where " + gen.str2 + " =@Code_exch_rate";
            SqlCommand cmd = new SqlCommand(sql, con);
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@desc", gen.Nam_ar);
            // Boxing a Nullable without a value yields null, so ?? substitutes DBNull.Value. This
            // gives the same NULL parent as the if/else in PATH_ADD.
            cmd.Parameters.AddWithValue("@des", (object)gen.int_null ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@Code_exch_rate", gen.old_int);
            cmd.Parameters.AddWithValue("@Path_desc_en", gen.Nam_en);
            try
            {
                con.Open();
                int i = cmd.ExecuteNonQuery();
                b = true;
            }
            catch (SqlException ex) { b = false; if (ex.Number != 1133) { throw ex; } }
            finally { con.Close(); }
            return b;
        }
        //*************************************************************
        //PATH_All_Get
        public static DataTable PATH_All_Get()
        {
            // Reads the fixed Paths table ordered by Path_no, regardless of the table name
            // PATH_ADD and PATH_UPDATE were given.
            return DAL.DAL_GENERAL.select("select * from  Paths order by Path_no ");
        }
        #endregion
        #endregion
    }
}
