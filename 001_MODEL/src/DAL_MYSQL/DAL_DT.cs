/*
 * Static data-access methods that read and write reference tables in a MySQL database through
 * MySqlClient. Each method that writes opens its own connection from
 * DAL_GENERAL.str_connection_string, binds values taken from a GENERAL_DT carrier, and closes the
 * connection in a finally block. Apart from that connection string, the methods share no state.
 * The generic methods (ADD, UPDATE, DELETE, GET_ALL, IS_USEDD) take their table and column names
 * from GENERAL_DT fields; the rest work on one fixed table. Inserts return the new row id, or 0
 * when a MySQL error is caught and not rethrown; updates return bool, and list methods return
 * DataTables from common_sp.FetchRecords. The salesman update and delete first read the salesman
 * row's int_replace value and then apply it to stores_four inside one transaction.
 */
using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using DAL;
using MODEL;

namespace DAL_MYSQL
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing carries over between calls except what
    /// has been written to the database.
    /// </summary>
    public class DAL_DT
    {
        public static int Generate_New_NO(GENERAL_DT gen)
        {
            MySqlCommand cmd = new MySqlCommand();
            int result = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = con;
            cmd.CommandType = CommandType.Text;
            // MySQL does not let a subquery read the table that the UPDATE is changing. Wrapping
            // the SELECT in the derived table t1 makes MySQL build that result first. If more than
            // one row matches the pair, the scalar subquery yields several rows and the statement
            // fails.
            string query = "UPDATE general_four_dt set no =(select new_no from (select (no+1)as new_no from general_four_dt where _type=@type and year=@year)t1)" +
                           " where _type=@type and year=@year";
            cmd.CommandText = query;
            cmd.Parameters.AddWithValue("@type", gen._COMPIRISION);
            cmd.Parameters.AddWithValue("@year", gen._TABLE_NAME);
            try
            {
                con.Open();
                cmd.ExecuteNonQuery();
                // The same command and its two parameters are reused, so the read-back runs on the
                // still-open connection and sees the row just updated. If no row matches,
                // ExecuteScalar returns null and the ToString call throws.
                cmd.CommandText = "select no from general_four_dt where _type=@type and year=@year";
                result = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally { con.Close(); }
        }

        /// <summary>
        /// Inserts one row into the table named by gen._TABLE_NAME and returns the new
        /// auto-increment id. NAME goes to general_name, _COMPIRISION goes into the column named by
        /// _COMPIRISION_NAME, and YEAR goes to year_name.
        /// </summary>
        public static int ADD(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // MySQL cannot bind table or column names as parameters, so those are spliced into the
            // text; only the three values are bound.
            string query = "INSERT INTO " + gen._TABLE_NAME + "(general_name," + gen._COMPIRISION_NAME + ",year_name) values(@name,@comp,@year)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@comp", gen._COMPIRISION);
            command.Parameters.AddWithValue("@year", gen.YEAR);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                // LastInsertedId is a long and is narrowed to int here.
                res = (int)command.LastInsertedId;
            }
            catch (MySqlException ex)
            {
                res = 0;
                // Only an exception whose Number is 0 reaches the caller. Any other MySQL error is
                // absorbed and the method returns 0, so 0 doubles as the failure result.
                if (ex.Number == 0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Rewrites the row whose no equals gen.ID in the table named by _TABLE_NAME. It sets the
        /// dynamic comparison column, year_name, general_name and _type. It returns true whenever
        /// the statement runs without error, including when no row matched, because the
        /// ExecuteNonQuery count is not checked.
        /// </summary>
        public static bool UPDATE(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The WHERE uses no alone, while DELETE also requires _type to match.
            string query = @"UPDATE " + gen._TABLE_NAME + " set " + gen._COMPIRISION_NAME + "=@comp,year_name=@year, general_name=@name,_type=@type where no=@no";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@comp", gen._COMPIRISION);
            command.Parameters.AddWithValue("@type", gen._TYPE);
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@year", gen.YEAR);
            command.Parameters.AddWithValue("@no", gen.ID);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if (ex.Number == 0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Deletes the row matching both no and _type, so a row with the right no but a different
        /// _type is left in place. Every MySqlException is rethrown here, so on error the caller
        /// gets the exception rather than false.
        /// </summary>
        public static bool DELETE(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;
            string query = @"delete from " + gen._TABLE_NAME + " where no=@no and _type=@type";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@no", gen.ID);
            command.Parameters.AddWithValue("@type", gen._TYPE);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                throw ex;
            }
            finally { con.Close(); }

            return res;
        }
        /// <summary>
        /// Returns every row of a lookup table. Five table names are served by stored procedures;
        /// they are compared after Trim and with case sensitivity. For example, " Zone " trims to
        /// "Zone" and runs zone_all_get, while "zone" falls through to the last branch. Any other
        /// name selects the rows of that table whose _type equals _COMPIRISION, which is appended
        /// to the SQL text.
        /// </summary>
        public static DataTable GET_ALL(GENERAL_DT GEN)
        {
            if (GEN._TABLE_NAME.Trim() == ("Area"))
            {
                return common_sp.FetchRecords("area_all_get");
            }
            else if(GEN._TABLE_NAME.Trim() ==("Zone"))
            {
                return common_sp.FetchRecords("zone_all_get");
            }
            else if (GEN._TABLE_NAME.Trim() == ("Country"))
            {
                return common_sp.FetchRecords("country_all_get");
            }
            else if (GEN._TABLE_NAME.Trim() == ("Quarter"))
            {
                return common_sp.FetchRecords("quarter_all_get");
            }
            else if (GEN._TABLE_NAME.Trim() == ("Week"))
            {
                return common_sp.FetchRecords("week_all_get");
            }
            else { return common_sp.FetchRecords("select * from " + GEN._TABLE_NAME + " where _type=" + GEN._COMPIRISION); }
        }

       
        /// <summary>
        /// Reports whether record gen.ID of table _TABLE_NAME is referenced elsewhere, by counting
        /// matching rows in the tables that point to it. Names are compared exactly here, without
        /// the Trim used in GET_ALL. A name with no branch leaves res at 0 and returns false.
        /// Example: Country id 7 with two branches_four rows and nothing else gives res 2, so the
        /// result is true.
        /// </summary>
        public static bool IS_USEDD(GENERAL_DT gen)
        {
            int res = 0;

            if (gen._TABLE_NAME == ("Country"))
            {
                // UNION merges the rows from the three tables. Only whether the count is non-zero
                // matters.
                res = common_sp.FetchRecords("select * from branches_four where country_id =" + gen.ID +
                                             " UNION select * from stores_four where country_id =" + gen.ID +
                                             " UNION select * from users_four where country_id =" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == ("category_account_four"))
            {
                // This assigns res for category_account_four. A second block further down adds the
                // branches_four count on top of it.
                res = common_sp.FetchRecords("select * from journal_voucher_details_four where cat_id =" + gen.ID +
                                             " UNION select * from cash_box_details_four where cat_id =" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "units_four")
            {
                res = common_sp.FetchRecords("SELECT * from item_units_four where unt_id=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "taxes_four")
            {
                res = common_sp.FetchRecords("SELECT * from item_taxes_four where tax_id=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "table_four")
            {
                res = common_sp.FetchRecords("SELECT * from table_map_four where tbl_id=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "kitchen_four")
            {
                res = common_sp.FetchRecords("SELECT * from branches_four where kitchen_id=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "general_settings_four")
            {
                res = common_sp.FetchRecords("SELECT * from stores_four where calss_id=" + gen.ID).Rows.Count;
            }
            // This block must stay after the first category_account_four block, because that block
            // assigns res rather than adding to it. Swapping them would discard the branches_four
            // count. Every other name appears once, and only one name can match.
            if (gen._TABLE_NAME == "category_account_four")
            {
                res += common_sp.FetchRecords("SELECT * from branches_four where cat_id=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "company_four")
            {
                res = common_sp.FetchRecords("SELECT * from user_permissions_four where comp_id=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "item_section_four")
            {
                // An item_section_four id may sit at any of the four section levels of an item
                // class, so all four columns are tested with OR.
                string query = "SELECT * from item_class_four where " +
                    "section_lvl1=" + gen.ID + " OR " +
                    "section_lvl2=" + gen.ID + " OR " +
                    "section_lvl3=" + gen.ID + " OR " +
                    "section_lvl4=" + gen.ID;
                res = common_sp.FetchRecords(query).Rows.Count;
            }
            if (gen._TABLE_NAME == "Quarter")
            {
                // For Quarter, the id is matched against the year column of both stores_four and
                // branches_four.
                res = common_sp.FetchRecords("SELECT * from stores_four where year=" + gen.ID + " UNION SELECT * from branches_four where year=" + gen.ID).Rows.Count;
            }
            if (gen._TABLE_NAME == "Area")
            {
                res = common_sp.FetchRecords("SELECT * from stores_four where group_id=" + gen.ID).Rows.Count;
            }
            // Any positive count means the record is in use.
            if (res == 0) { return false; }
            return true;
        }

        public static DataTable Salman_All_Get()
        {
            // Lists salesman_four with an extra state column derived from _state. The value '1'
            // gives 'Active', and any other value, NULL included, takes the else label.
            return common_sp.FetchRecords("SELECT *, if(_state='1','Active','Disacteive')as state from salesman_four");

        }
        public static DataTable Store_All_Get()
        {
            // Returns only store_id and store_name, and only for stores whose _type is exactly
            // Productive or Inproductive; other types are left out.
            return common_sp.FetchRecords("SELECT store_id,store_name FROM stores_four where _type='" + "Productive" + "' or _type='" + "Inproductive" + "' ");
        }
        public static DataTable Category_Account_All_Get()
        {
            // Adds two computed columns to account_group_four. _type maps category_type 1, 2 and 3
            // to three labels, and any other value, NULL included, to a fallback label. state maps
            // _state '1' to one label and everything else to the other.
            return common_sp.FetchRecords("SELECT *,if(category_type=1,'جارى',if(category_type = 2, 'مدفوعات',if(category_type = 3,'تحصل','غير محدد')))as   _type ,if(_state = '1','مفعل','معطل')as state FROM account_group_four");
        }
        public static DataTable Point_All_Get()
        {
            // Returns only ids and names from pos_points_four; PATH_All_Get returns the joined
            // view with branch and year.
            return common_sp.FetchRecords("select point_id,point_name from pos_points_four");
        }

       
        public static int ADD_SALEMAN(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string query = "call salesman_ADD(@sal_id,@sal_name,@sal_per,@order_per,@reciept_per)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@sal_id", gen.YEAR);
            command.Parameters.AddWithValue("@sal_name", gen.NAME);
            command.Parameters.AddWithValue("@sal_per", gen.SALES_PER);
            command.Parameters.AddWithValue("@order_per", gen.ORDER_PER);
            command.Parameters.AddWithValue("@reciept_per", gen.RECEIPT_PER);
            
            try
            {
                con.Open();
                // A CALL reports no inserted id, so the procedure hands the new id back as a row.
                res = Convert.ToInt32(command.ExecuteScalar());
            }
            catch (MySqlException ex)
            {
                res = 0;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Updates a salesman and the stores tied to it with two statements inside one transaction.
        /// gen.ID selects the salesman_four row by sal_id. That row's int_replace value is read
        /// first and later reused as the SET text for stores_four.
        /// </summary>
        public static bool UPDATE_SALEMAN(GENERAL_DT gen)
        {
            string query2 = "";
            string query_check = "select _id,salses_man_percent_per_store,order_percent_per_store,receipt_percent_per_store,customers_per_store,int_replace from salesman_four where sal_id="+gen.ID;
            DataTable dt = new DataTable();
            dt = common_sp.FetchRecords(query_check);
            // Rows[0] assumes the salesman exists; with no matching row this throws before any
            // connection is opened. The trailing space keeps the int_replace text from running
            // into the WHERE keyword.
            query2 = dt.Rows[0]["int_replace"].ToString() + " ";
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;
            // The connection is opened before the try, so a failure to connect propagates straight
            // to the caller.
            con.Open();
            MySqlTransaction transaction = con.BeginTransaction();
            try
            {
                // @_id receives gen.ID while @sal_id receives gen.YEAR, the same pairing
                // ADD_SALEMAN uses.
                string query1 = @"call salesman_UPDATE(@_id,@sal_name,@sal_id,@sal_per,@order_per,@reciept_per)";
                MySqlCommand command1 = new MySqlCommand(query1, con, transaction);
                command1.CommandType = CommandType.Text;
                command1.Parameters.AddWithValue("@sal_name", gen.NAME);
                command1.Parameters.AddWithValue("@sal_id", gen.YEAR);
                command1.Parameters.AddWithValue("@_id", gen.ID);
                command1.Parameters.AddWithValue("@sal_per", gen.SALES_PER);
                command1.Parameters.AddWithValue("@order_per", gen.ORDER_PER);
                command1.Parameters.AddWithValue("@reciept_per", gen.RECEIPT_PER);
                command1.ExecuteNonQuery();
                // Store ids are read from gen.NAME as a comma list. For example, "3, 5,,8" yields
                // 3, 5 and 8: pieces are trimmed, empty ones are dropped, and a null NAME becomes
                // an empty list.
                string[] stores = (gen.NAME ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                MySqlCommand command2 = new MySqlCommand();
                command2.Connection = con;
                command2.Transaction = transaction;
                command2.CommandType = CommandType.Text;
                string[] store_params = new string[stores.Length];
                // Each id gets its own placeholder, so the IN list stays parameterised. For three
                // ids the clause becomes IN(@store0,@store1,@store2).
                for (int i = 0; i < stores.Length; i++)
                {
                    store_params[i] = "@store" + i;
                    command2.Parameters.AddWithValue(store_params[i], stores[i]);
                }
                string update_query = "UPDATE stores_four set " + query2 + " WHERE store_id in(" + string.Join(",", store_params) + ")";
                command2.CommandText = update_query;
                command2.ExecuteNonQuery();

                // Commit is reached only after both statements succeed. If either one throws,
                // nothing is committed and the finally block closes the connection.
                transaction.Commit();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Deletes a salesman and clears its column in stores_four in one transaction. The
        /// int_replace value must be read before the delete, because the row is gone afterwards.
        /// </summary>
        public static bool DELETE_SALEMAN(GENERAL_DT gen)
        {
            string query2 = "";
            string query_check = "select store_id,salsesman_id,int_replace from salesman_four where sal_id=" + gen.ID;
            DataTable dt = new DataTable();
            dt = common_sp.FetchRecords(query_check);
            // This has the same precondition as UPDATE_SALEMAN: a missing salesman makes Rows[0]
            // throw here, before the transaction starts.
            query2 = dt.Rows[0]["int_replace"].ToString() + " ";
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;
            con.Open();
            MySqlTransaction transaction = con.BeginTransaction();
            try
            {
                string query1 = @"delete from salesman_four WHERE sal_id=@_id";
                MySqlCommand command1 = new MySqlCommand(query1, con, transaction);
                command1.CommandType = CommandType.Text;
                command1.Parameters.AddWithValue("@_id", gen.ID);
                command1.ExecuteNonQuery();
                // This UPDATE has no WHERE clause, so it sets the column named by int_replace to
                // NULL on every stores_four row.
                string update_query = "UPDATE stores_four set " + query2 + "=NULL";
                MySqlCommand command2 = new MySqlCommand(update_query, con, transaction);
                command2.CommandType = CommandType.Text;
                command2.ExecuteNonQuery();

                transaction.Commit();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }
            
            return res;
        }

        /// <summary>
        /// Looks up one salesman_four row by sal_id and returns a GENERAL_DT holding only ID and
        /// STORES. A missing row leaves ID at 0, which is how not-found shows, and leaves STORES
        /// unset.
        /// </summary>
        public static GENERAL_DT GET_SALMAN(int sal_id)
        {
            DataTable dt = new DataTable();
            MySqlConnection con=new MySqlConnection();
            GENERAL_DT ger = new GENERAL_DT();
            ger.ID = 0;
            con.ConnectionString = DAL_GENERAL.str_connection_string;
            string q = "SELECT * FROM `salesman_four` WHERE `sal_id`=" + sal_id;
            try {
                con.Open();
                MySqlDataAdapter adp=new MySqlDataAdapter(q,con);
                // Fill receives a connection that is already open and leaves it open; the finally
                // block closes it.
                int fill=adp.Fill(dt);
                if(dt.Rows.Count > 0) {
                    ger.ID = sal_id;
                    ger.STORES = dt.Rows[0]["int_replace"].ToString();
                }
            }
            catch(MySqlException ex) {
                throw ex;
            }
            finally { con.Close(); }
            return ger;
        }

       
        /// <summary>
        /// Inserts a table_four row with only tbl_name set and returns its new id, or 0 when a
        /// MySQL error other than Number 0 is absorbed.
        /// </summary>
        public static int ADD_TABLE(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = "INSERT INTO table_four(tbl_name) values(@name)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
           
            command.Parameters.AddWithValue("@name", gen.NAME);
            try
            {
                con.Open();
                command.ExecuteNonQuery();
                res = (int)command.LastInsertedId;
            }
            catch (MySqlException ex)
            {
                res = 0;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Renames the table_four row whose tbl_id equals gen.ID. True means the statement ran, not
        /// that a row changed.
        /// </summary>
        public static bool UPDATE_TABLE(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = @"UPDATE table_four set tbl_name=@name where tbl_id=@id";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@id", gen.ID);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }


        /// <summary>
        /// Inserts a kitchen_four row named by gen.NAME and returns its new id, or 0 on an absorbed
        /// MySQL error.
        /// </summary>
        public static int ADD_KITCHEN(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = "INSERT INTO kitchen_four(kitchen_name) values(@name)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;

            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@stores", gen.STORES);
       
            try
            {
                con.Open();
                command.ExecuteNonQuery();
                res = (int)command.LastInsertedId;
            }
            catch (MySqlException ex)
            {
                res = 0;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Renames the kitchen_four row whose kitchen_id equals gen.ID. As with the other updates,
        /// true only means no exception occurred.
        /// </summary>
        public static bool UPDATE_KITCHEN(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = @"UPDATE kitchen_four set kitchen_name=@name where kitchen_id=@id";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;

            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@id", gen.ID);
            command.Parameters.AddWithValue("@stores", gen.STORES);
          
            try
            {
                con.Open();
                command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Inserts a taxes_four row: FORMUL goes to formula, VAL_TYPE to _type and MULTI_TAX to
        /// multi_tax. The method returns the new id, or 0 when a MySQL error other than Number 0 is
        /// caught.
        /// </summary>
        public static int ADD_TAX(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = "INSERT INTO taxes_four(tax_name,formula,_type,multi_tax) values(@name,@formul,@type,@multi_t)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;

            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@formul", gen.FORMUL);
            command.Parameters.AddWithValue("@type", gen.VAL_TYPE);
            command.Parameters.AddWithValue("@multi_t", gen.MULTI_TAX);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = (int)command.LastInsertedId;
            }
            catch (MySqlException ex)
            {
                res = 0;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Writes the same four columns as ADD_TAX, for the row whose tax_id equals gen.ID.
        /// </summary>
        public static bool UPDATE_TAX(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = @"UPDATE taxes_four set tax_name=@name,formula=@formul,_type=@type,multi_tax=@multi_tax where tax_id=@id";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;

            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@id", gen.ID);
            command.Parameters.AddWithValue("@formul", gen.FORMUL);
            command.Parameters.AddWithValue("@type", gen.VAL_TYPE);
            command.Parameters.AddWithValue("@multi_tax", gen.MULTI_TAX);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Inserts one main_group_four row; PARENT_ID links it to its parent group and SUB_MATERIAL
        /// fills sub_count. Here every MySqlException is caught, rolled back and turned into a 0
        /// result; nothing is rethrown. Other exception types pass through, and the finally block
        /// still closes the connection.
        /// </summary>
        public static int Group_Add(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            con.Open();
            MySqlTransaction transaction = con.BeginTransaction();
            try
            {
                string query1 = @"INSERT INTO main_group_four(parent_id,main_group_name,sub_count) values(@parent_id,@name,@sub_count)";
                MySqlCommand command1 = new MySqlCommand(query1, con, transaction);
                command1.CommandType = CommandType.Text;

                command1.Parameters.AddWithValue("@parent_id", gen.PARENT_ID);
                command1.Parameters.AddWithValue("@name", gen.NAME);
                command1.Parameters.AddWithValue("@sub_count", gen.SUB_MATERIAL);

                command1.ExecuteNonQuery();
                res = (int)command1.LastInsertedId;

                transaction.Commit();
            }
            catch (MySqlException)
            {
               transaction.Rollback();
                con.Close();
                res = 0;
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Follows the same transaction pattern as Group_Add for the row whose main_group_id equals
        /// gen.ID. After rolling back on any MySqlException it returns false.
        /// </summary>
        public static bool Group_update(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            con.Open();
            MySqlTransaction transaction = con.BeginTransaction();
            try
            {
                string query1 = @"UPDATE main_group_four set parent_id=@parent_id,main_group_name=@name,sub_count=@sub_count where main_group_id=@id";
                MySqlCommand command1 = new MySqlCommand(query1, con, transaction);
                command1.CommandType = CommandType.Text;

                command1.Parameters.AddWithValue("@parent_id", gen.PARENT_ID);
                command1.Parameters.AddWithValue("@name", gen.NAME);
                command1.Parameters.AddWithValue("@sub_count", gen.SUB_MATERIAL);
                command1.Parameters.AddWithValue("@id", gen.ID);

                command1.ExecuteNonQuery();

                res = true;
                transaction.Commit();
            }
            catch (MySqlException)
            {
                transaction.Rollback();
                con.Close();
                res = false;
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Updates item_class_four by class_id, writing MAIN_MAT_NO to master_no, SERIAL_NUM to
        /// serial_num and USE_STATE to class_status. It returns false after a rollback on any
        /// MySqlException.
        /// </summary>
        public static bool Material_Update(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            con.Open();
            MySqlTransaction transaction = con.BeginTransaction();
            try
            {
               
                // gen.ID is placed in the SQL text, while the other four values are bound as
                // parameters.
                string query1 = "Update item_class_four set master_no=@master_no,class_name=@class_name,serial_num=@serial_num,class_status=@class_status where class_id=" + gen.ID;
                MySqlCommand command1 = new MySqlCommand(query1, con, transaction);
                command1.CommandType = CommandType.Text;
                command1.Parameters.AddWithValue("@class_name", gen.NAME);
                command1.Parameters.AddWithValue("@master_no", gen.MAIN_MAT_NO);
                command1.Parameters.AddWithValue("@serial_num", gen.SERIAL_NUM);
                command1.Parameters.AddWithValue("@class_status", gen.USE_STATE);

                int result = command1.ExecuteNonQuery();
                res = true;
                transaction.Commit();
            }
            catch (MySqlException)
            {
                transaction.Rollback();
                con.Close();
                res = false;
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Inserts an item_class_four row with the same four columns as Material_Update. It returns
        /// the new id, or 0 after a rollback on any MySqlException.
        /// </summary>
        public static int Material_Add(GENERAL_DT gen)
        {
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            con.Open();
            MySqlTransaction transaction = con.BeginTransaction();
            try
            {
                string query1 = @"INSERT INTO item_class_four(master_no,class_name,serial_num,class_status) values( @master_no,@class_name,@serial_num,@class_status)";
                MySqlCommand command1 = new MySqlCommand(query1, con, transaction);
                command1.CommandType = CommandType.Text;
                command1.Parameters.AddWithValue("@master_no", gen.MAIN_MAT_NO);
                command1.Parameters.AddWithValue("@class_name", gen.NAME);
                command1.Parameters.AddWithValue("@serial_num", gen.SERIAL_NUM);
                command1.Parameters.AddWithValue("@class_status", gen.USE_STATE);

                command1.ExecuteNonQuery();
                res = (int)command1.LastInsertedId;
                transaction.Commit();
            }
            catch (MySqlException)
            {
                transaction.Rollback();
                con.Close();
                res = 0;
            }
            finally { con.Close(); }

            return res;
        }


       
        //######################################## currency
        public static int CURRENCY_ADD(GENERAL_DT gen)
        {
            // Adds a currency row to the table named by gen._TABLE_NAME and assigns its
            // currency_no itself. CURR_BUY, CURR_SELL, CURR_OTHER and CURR_AB fill curr_buy,
            // curr_sell, curr_other and curr_arabic. The method returns the new id, or 0 on an
            // absorbed MySQL error.
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = "INSERT INTO " + gen._TABLE_NAME + "(currency_name,year_name,curr_buy,curr_sell,currency_no,curr_other,curr_arabic) values(@name,@year,@curr_buy,@curr_sell,@new_no,@curr_other,@cur_ab)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@year", gen.YEAR);
            command.Parameters.AddWithValue("@curr_buy", gen.CURR_BUY);
            command.Parameters.AddWithValue("@curr_sell", gen.CURR_SELL);
            command.Parameters.AddWithValue("@curr_other", gen.CURR_OTHER);
            command.Parameters.AddWithValue("@cur_ab", gen.CURR_AB);
            // The new number is one more than the highest currency_no in currency_four. It is read
            // through common_sp before this method's own connection opens. IFNULL makes the first
            // currency number 1; if the highest is 5, the new one is 6. The lookup always reads
            // currency_four, whatever _TABLE_NAME names.
            int new_no = Convert.ToInt32(common_sp.FetchRecords("select (ifnull(max(currency_no),0)+1)as new_no from currency_four").Rows[0][0].ToString());
            command.Parameters.AddWithValue("@new_no", new_no);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = (int)command.LastInsertedId;
            }
            catch (MySqlException ex)
            {
                res = 0;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        public static bool CURRENCY_UPDATE(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // Sets the column named by _COMPIRISION_NAME to _COMPIRISION, plus year_name, the four
            // currency columns and _type, for the row whose no equals gen.ID. currency_no is not
            // in the SET list, so the number assigned at insert is kept.
            string query = @"UPDATE " + gen._TABLE_NAME + " set " + gen._COMPIRISION_NAME + "=@comp,year_name=@year,curr_buy=@curr_buy,curr_sell=@curr_sell,curr_other=@curr_other,curr_arabic=@cur_ab,_type=@type where no=@no";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@comp", gen._COMPIRISION);
            command.Parameters.AddWithValue("@type", gen._TYPE);
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@year", gen.YEAR);
            command.Parameters.AddWithValue("@no", gen.ID);
            command.Parameters.AddWithValue("@curr_buy", gen.CURR_BUY);
            command.Parameters.AddWithValue("@curr_sell", gen.CURR_SELL);
            command.Parameters.AddWithValue("@curr_other", gen.CURR_OTHER);
            command.Parameters.AddWithValue("@cur_ab", gen.CURR_AB);
            try
            {
                con.Open();
                command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }
        public static DataTable currency_All_Get()
        {
            // Returns every currency_four row without filtering.
            return common_sp.FetchRecords("select * from currency_four");
        }
        //################# نقاط البيع
        public static int PATH_ADD(GENERAL_DT gen)
        {
            // Inserts a point row into the table named by _TABLE_NAME and returns its new id, or 0
            // when a MySQL error other than Number 0 is absorbed.
            int res = 0;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = "INSERT INTO " + gen._TABLE_NAME + "(point_name,year_name,point_rec_no) values(@name,@year,@new_no)";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@year", gen.YEAR);
            // When POINT_REC_NO has no value, DBNull.Value is sent so point_rec_no is stored as
            // NULL; otherwise its value is bound.
            if (!gen.POINT_REC_NO.HasValue) {  command.Parameters.AddWithValue("@new_no", DBNull.Value); } else { command.Parameters.AddWithValue("@new_no", gen.POINT_REC_NO); }

            try
            {
                con.Open();
                command.ExecuteNonQuery();
                res = (int)command.LastInsertedId;
            }
            catch (MySqlException ex)
            {
                res = 0;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }

        /// <summary>
        /// Updates the row whose no equals gen.ID. Here the column named by _COMPIRISION_NAME
        /// receives NAME, whereas UPDATE and CURRENCY_UPDATE put _COMPIRISION into it.
        /// </summary>
        public static bool PATH_UPDATE(GENERAL_DT gen)
        {
            bool res = false;
            MySqlConnection con = new MySqlConnection();
            con.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string query = @"UPDATE " + gen._TABLE_NAME + " set " + gen._COMPIRISION_NAME + "=@name,year_name=@year,point_rec_no=@new_no,_type=@type where no=@no";
            MySqlCommand command = new MySqlCommand(query, con);
            command.CommandType = CommandType.Text;
            command.Parameters.AddWithValue("@type", gen._TYPE);
            command.Parameters.AddWithValue("@name", gen.NAME);
            command.Parameters.AddWithValue("@new_no", gen.POINT_REC_NO);
            command.Parameters.AddWithValue("@no", gen.ID);
            command.Parameters.AddWithValue("@year", gen.YEAR);
            try
            {
                con.Open();
                int result = command.ExecuteNonQuery();
                res = true;
            }
            catch (MySqlException ex)
            {
                res = false;
                if(ex.Number==0) { throw ex; }
            }
            finally { con.Close(); }

            return res;
        }
        public static DataTable PATH_All_Get()
        {
            // Lists points with the branch name exposed as store_name and the year taken from
            // yearstbl. The left joins keep points whose branch_id or year has no match, with
            // those columns NULL.
            return common_sp.FetchRecords("select point_id,point_name,BR.branch_name as store_name,Y.year,point_rec_no from pos_points_four PP left join branches_four BR on BR.branch_id=PP.branch_id left join yearstbl Y on Y.period_id=PP.year");
        }
    }

}
