/*
 * Checks the shared helpers of DAL_GENERAL: Arabic digit conversion, amount formatting under the
 * current settings, number and ID helpers, the one_op, Multi_op and select family that run SQL
 * with optional date parameters, and reads through servers named in settings. The assembly
 * attribute turns off parallel runs for every test class, because they share the static
 * DAL_GENERAL settings and one database. Rows written here use fixed id ranges that each test
 * deletes first, so reruns start clean.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using DAL;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GeneralTests
    {
        public GeneralTests()
        {
            Db.Use();
            // Invariant culture fixes the group and decimal signs that the expected amount strings
            // contain.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The table is created once if missing and never dropped, so tests share it by using
            // separate id ranges.
            DAL_GENERAL.one_op("CREATE TABLE IF NOT EXISTS t_general (id INT, d1 DATETIME, d2 DATETIME, d3 DATETIME)");
        }

        [Fact]
        public void Numbers_and_dates_show_in_arabic_digits()
        {
            Assert.Equal("\u0661\u0662a\u0663", DAL_GENERAL.ConvertToArabicNumerals("12a3"));
            // The expected string reorders the day, month and year of the input with dashes, each
            // written in Arabic-Indic digits: 15, 03, 2024.
            Assert.Equal("\u0661\u0665-\u0660\u0663-\u0662\u0660\u0662\u0664", DAL_GENERAL.ConvertToArabicDate("2024-03-15"));
        }

        [Fact]
        public void Amounts_round_to_the_configured_places_and_format()
        {
            var s = DAL_GENERAL.current_settings;
            s.dot_amount = 3;
            // dot_amount sets the decimal places: 1234.567 stays as it is at 3 places and becomes
            // 1,234.57 at 2.
            Assert.Equal("1,234.567", DAL_GENERAL.Equal_Value_Get(1234.567m));
            s.dot_amount = 2; s.dot_currency = 1; s.dot_quantity = 0;
            s.cur_symbol = "{0} $"; s.quantity_symbol = "{0} pcs";
            Assert.Equal("1,234.57", DAL_GENERAL.Equal_Value_Get(1234.567m));
            s.main_currency = true;
            // dot_currency 1 rounds 2.46 to 2.5 and places it into cur_symbol. With main_currency
            // off, the same value gains an L.E. prefix and a trailing space. dot_quantity 0 turns
            // 3.4 into 3 pcs.
            Assert.Equal("2.5 $", DAL_GENERAL.Currency_Value_Get(2.46m));
            s.main_currency = false;
            Assert.Equal("L.E. 2.5 $ ", DAL_GENERAL.Currency_Value_Get(2.46m));
            Assert.Equal("3 pcs", DAL_GENERAL.Quntity_Value_Get(3.4m));
        }

        [Fact]
        public void Get_num_keeps_only_the_leading_digits()
        {
            Assert.Equal("12", DAL_GENERAL.get_num("12ab3"));
            // A string with no leading digit, including the empty string, yields "0".
            Assert.Equal("0", DAL_GENERAL.get_num("ab3"));
            Assert.Equal("0", DAL_GENERAL.get_num(""));
        }

        [Fact]
        public void Generate_ID_is_prefix_date_dash_five_digits()
        {
            var now = DateTime.Now;
            // Year, month and day are appended without padding after the fixed prefix, matching
            // how the expected pattern builds them.
            Assert.Matches("^بيان" + now.Year + now.Month + now.Day + "-[0-9]{5}$", DAL_GENERAL.Generate_ID());
        }

        [Fact]
        public void One_op_writes_and_select_reads_with_and_without_dates()
        {
            var a = new DateTime(2024, 1, 2, 10, 30, 0);
            var b = new DateTime(2024, 2, 3);
            var c = new DateTime(2024, 3, 4);
            DAL_GENERAL.one_op("DELETE FROM t_general WHERE id BETWEEN 100 AND 102");
            Assert.True(DAL_GENERAL.one_op("INSERT INTO t_general (id) VALUES (100)"));
            // Dates bind in argument order to @_Date_From, @_Date_To and @_Date_Period.
            Assert.True(DAL_GENERAL.one_op("INSERT INTO t_general (id, d1, d2) VALUES (101, @_Date_From, @_Date_To)", a, b));
            Assert.True(DAL_GENERAL.one_op("INSERT INTO t_general VALUES (102, @_Date_From, @_Date_To, @_Date_Period)", a, b, c));

            Assert.Equal(3, DAL_GENERAL.select("SELECT * FROM t_general WHERE id BETWEEN 100 AND 102").Rows.Count);
            Assert.Equal(101, Convert.ToInt32(DAL_GENERAL.select("SELECT id FROM t_general WHERE id = 101 AND d1 = @_Date_From", a).Rows[0][0]));
            Assert.Equal(2, DAL_GENERAL.select("SELECT id FROM t_general WHERE d2 = @_Date_To AND d1 = @_Date_From + INTERVAL 630 MINUTE", a, b).Rows.Count);
            // With one date, select_without_ex binds it to @_Date_From, here compared with d3,
            // which only row 102 set.
            Assert.Equal(102, Convert.ToInt32(DAL_GENERAL.select_without_ex("SELECT id FROM t_general WHERE d3 = @_Date_From", c).Rows[0][0]));
        }

        [Fact]
        public void Select_passes_a_database_error_on_and_select_without_ex_gives_an_empty_table()
        {
            Assert.Throws<MySqlException>(() => DAL_GENERAL.select("SELECT * FROM no_such_table"));
            Assert.Throws<MySqlException>(() => DAL_GENERAL.one_op("INSERT INTO no_such_table VALUES (1)"));
            Assert.Equal(0, DAL_GENERAL.select_without_ex("SELECT * FROM no_such_table").Rows.Count);
        }

        [Fact]
        public void One_op_returns_false_on_a_table_it_cannot_create()
        {
            DAL_GENERAL.one_op("DROP TABLE IF EXISTS t_general_fk");
            // Unlike the insert into a missing table above, which throws, this failing CREATE,
            // whose key references a column that does not exist, comes back as false.
            Assert.False(DAL_GENERAL.one_op("CREATE TABLE t_general_fk (id INT, FOREIGN KEY (id) REFERENCES t_general(no_col)) ENGINE=InnoDB"));
        }

        [Fact]
        public void Multi_op_rolls_back_the_first_statement_when_the_second_fails()
        {
            DAL_GENERAL.one_op("DELETE FROM t_general WHERE id = 110");
            // Multi_op runs both statements as one unit: the second fails, so the insert of id 110
            // is not kept and the call returns false.
            Assert.False(DAL_GENERAL.Multi_op("INSERT INTO t_general (id) VALUES (110)", "INSERT INTO no_such_table VALUES (1)"));
            Assert.Equal(0, DAL_GENERAL.select("SELECT * FROM t_general WHERE id = 110").Rows.Count);
        }

        [Fact]
        public void Get_id_builds_the_account_path_from_tree_acc()
        {
            DAL_GENERAL.one_op("DELETE FROM tree_acc WHERE s_id BETWEEN 9001 AND 9003");
            // Each row holds an id, a number and a text. Rows 9001 and 9003 carry 0 and give 0-
            // plus their text. Row 9002 carries 7 and the text 9003 and gives the path of 9003. An
            // id with no row gives 0.
            DAL_GENERAL.one_op("INSERT INTO tree_acc VALUES (9001, 0, 'A'), (9002, 7, '9003'), (9003, 0, 'B')");
            Assert.Equal("0-A", DAL_GENERAL.get_id(9001));
            Assert.Equal("0-B", DAL_GENERAL.get_id(9002));
            Assert.Equal("0", DAL_GENERAL.get_id(9999));
        }

        [Fact]
        public void Local_setting_names_the_server_that_select_link_and_db_info_get_read()
        {
            var st = new DataTable();
            st.Columns.Add("st_name"); st.Columns.Add("st_value");
            st.Rows.Add("server_address", "127.0.0.1;Uid=backend;Pwd=backend");
            DAL_GENERAL.dt_local_settings = st;
            DAL_GENERAL.current_settings.sql_user = "backend";
            // local_Setting_get returns the st_value of the named row; with this server_address
            // and sql_user set, select_link reaches the same local database, with or without a
            // bound date.
            Assert.Equal("127.0.0.1;Uid=backend;Pwd=backend", DAL_GENERAL.local_Setting_get("server_address"));
            DAL_GENERAL.one_op("DELETE FROM t_general WHERE id = 120");
            DAL_GENERAL.one_op("INSERT INTO t_general (id, d1) VALUES (120, '2024-05-06')");
            Assert.Equal(120, Convert.ToInt32(DAL_GENERAL.select_link("SELECT id FROM t_general WHERE id = 120").Rows[0][0]));
            Assert.Single(DAL_GENERAL.select_link("SELECT id FROM t_general WHERE d1 = @_Date_From", new DateTime(2024, 5, 6)).Rows);
            // db_info_get runs after the value is changed to a colon-separated form, and it still
            // finds the backend schema on this server.
            st.Rows[0]["st_value"] = "127.0.0.1:3306:backend;Pwd=backend";
            Assert.Equal("backend", DAL_GENERAL.db_info_get("backend")["SCHEMA_NAME"]);
        }
    }
}
