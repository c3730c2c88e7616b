/*
 * Exercises debit vouchers, debit definitions and trips against the live test database. Writes go
 * through the back-end class aliased as Back, while most reads, new-number lookups and the daily,
 * box and balance queries go through the front class DAL_Debit. The last test shows the front
 * returning null for writes. Every test starts from the tables its constructor empties, so numbers
 * begin at 1 and counts hold only that test's rows.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;
using Back = DAL_MYSQL.DAL_Debit;

namespace Tests
{
    public class DebitTests
    {
        static readonly DateTime Day = new DateTime(2026, 3, 5);

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public DebitTests()
        {
            Db.Use();
            // The voucher statements name @deb_AMOUNT, which this back end never sets; with this option MySql.Data reads it as NULL.
            DAL_GENERAL.str_connection_string = Db.Backend + ";Allow User Variables=true";
            // TRUNCATE also resets the auto-increment counters that the new-number checks rely on;
            // the two seeded accounts supply the names Cash and Sales that Debit_Get returns as
            // acc_name on each detail line.
            Db.Scalar("TRUNCATE debit; TRUNCATE debit_details; TRUNCATE debit_del; TRUNCATE debit_details_del; TRUNCATE debit_def;" +
                "TRUNCATE trip; TRUNCATE account_voucher; DELETE FROM setup_logs; DELETE FROM ACCOUNT;" +
                "INSERT INTO ACCOUNT (ACC_ID, ACC_NAME, acc_no) VALUES (101, 'Cash', 101), (102, 'Sales', 102)");
        }

        /// <summary>
        /// Builds a balanced two-line debit voucher in which account 101 is debited and 102
        /// credited by the same amount, so Voucher(10, Day) gives 101 debit 10 credit 0 and 102
        /// debit 0 credit 10; the columns are untyped, so the library receives these values as
        /// strings.
        /// </summary>
        static Debit Voucher(decimal amount, DateTime date)
        {
            var lines = new DataTable();
            foreach (string c in "det_ACC_ID det_cost_center_ID det_detail_note det_deb det_cred det_cur_id det_cur_price".Split(' '))
                lines.Columns.Add(c);
            lines.Rows.Add(101, DBNull.Value, "in", amount, 0, 1, 1);
            lines.Rows.Add(102, DBNull.Value, "out", 0, amount, 1, 1);
            return new Debit { deb_date = date, deb_type = DAL_GENERAL.st_Debit_Voucher, deb_VOUCHER_NO = 1, deb_ACC_ID = 101, deb_cur_id = 1,
                deb_cur_price = 1, deb_cash_amount = amount, deb_total_amount = amount, deb_notes = "v", deb_details = lines };
        }

        /// <summary>
        /// The kind is pasted into the SQL, so only the library's own kind constants are passed.
        /// </summary>
        static long Logs(string kind) { return Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM setup_logs WHERE kind = '" + kind + "'")); }

        [Fact]
        public void Each_new_number_is_the_one_the_next_add_takes()
        {
            int deb_no = DAL_Debit.Debit_New_NO();
            Assert.Equal(1, DAL_Debit.Voucher_New_NO(DAL_GENERAL.st_Debit_Voucher));
            Assert.Equal(deb_no, Back.Debit_Add(Voucher(10, Day)));
            // Voucher numbers run per voucher type: after one debit voucher the debit series moves
            // to 2, while the receipt series still starts at 1.
            Assert.Equal(2, DAL_Debit.Voucher_New_NO(DAL_GENERAL.st_Debit_Voucher));
            Assert.Equal(1, DAL_Debit.Voucher_New_NO(DAL_GENERAL.st_Receipt_Voucher));

            int def_no = DAL_Debit.Debit_Def_New_NO();
            Assert.Equal(def_no, Back.Debit_Def_Add(new DEBIT_DEF { def_ACC_ID = 101, def_notes = "rent" }));
            int trip_no = DAL_Debit.Trip_New_NO(1);
            Assert.Equal(trip_no, Back.Trip_Add(new TRIP { TRP_ID = trip_no, TRP_TYPE = 1, TRP_DATE = Day, CUR_ID = 1, CUR_PRICE = 1 }));
        }

        [Fact]
        public void A_voucher_is_added_read_updated_deleted_and_read_back_deleted_with_its_log_entries()
        {
            int id = Back.Debit_Add(Voucher(10, Day)).Value;
            Debit got = DAL_Debit.Debit_Get(id);
            Assert.Equal(10m, got.deb_cash_amount);
            Assert.Equal(new[] { "Cash", "Sales" }, got.deb_details.Rows.Cast<DataRow>().Select(r => r["acc_name"].ToString()));

            Debit changed = Voucher(25, Day);
            changed.deb_id = id;
            changed.deb_notes = "changed";
            Assert.True(DAL_Debit.Debit_Update(changed, "fix"));
            got = DAL_Debit.Debit_Get(id);
            Assert.Equal("changed", got.deb_notes);
            Assert.Equal(25m, Convert.ToDecimal(got.deb_details.Rows[0]["det_deb"]));
            // Debit_Update_Identical stores its flag as 1 in deb_is_Identical, which is read here
            // straight from the table.
            Assert.True(DAL_Debit.Debit_Update_Identical(id, true));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT deb_is_Identical FROM debit WHERE deb_id = " + id)));

            Assert.True(Back.Debit_Delete(id, "gone"));
            // After deletion Debit_Get returns an empty object with deb_id 0 rather than null,
            // while Delete_Debit_Get reads the deleted voucher back with its last notes and both
            // lines.
            Assert.Equal(0, DAL_Debit.Debit_Get(id).deb_id);
            Debit deleted = DAL_Debit.Delete_Debit_Get(id);
            Assert.Equal("changed", deleted.deb_notes);
            Assert.Equal(2, deleted.deb_details.Rows.Count);
            // The count covers only the debit kind and is taken before the receipt below is added.
            Assert.Equal(3L, Logs(DAL_GENERAL.st_log_tb_Debit));

            Debit receipt = Voucher(5, Day);
            receipt.deb_type = DAL_GENERAL.st_Receipt_Voucher;
            int rec = Back.Debit_Add(receipt).Value;
            // A receipt voucher reads back with voucher number 0 even though Voucher sets 1, both
            // while it is live and after deletion.
            Assert.Equal(0, DAL_Debit.Debit_Get(rec).deb_VOUCHER_NO);
            Assert.True(Back.Debit_Delete(rec, "gone"));
            Assert.Equal(0, DAL_Debit.Delete_Debit_Get(rec).deb_VOUCHER_NO);
        }

        [Fact]
        public void The_daily_list_and_the_box_hold_the_entries_of_the_day()
        {
            int a = Back.Debit_Add(Voucher(10, Day)).Value;
            int b = Back.Debit_Add(Voucher(15, Day)).Value;
            Back.Debit_Add(Voucher(99, Day.AddDays(1)));
            // The last two arguments fill @start_date and @end_date in the where clause, and
            // Int_All lists all accounts. Both vouchers of Day appear, while the 99 voucher of the
            // next day falls outside Day to Day plus 23 hours. Distinct is needed because a
            // voucher can appear once per detail line.
            DataTable daily = DAL_Debit.Debit_Daily("deb_date BETWEEN @start_date AND @end_date", DAL_GENERAL.Int_All, Day, Day.AddHours(23));
            Assert.Equal(new[] { a, b }, daily.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["deb_id"])).Distinct().OrderBy(i => i));
            // Filtering on account 102 lists nothing, although 102 is the credited account of each
            // voucher.
            Assert.Empty(DAL_Debit.Debit_Daily("deb_date BETWEEN @start_date AND @end_date", 102, Day, Day.AddHours(23)).Rows);

            // The box for Day and account 102 holds 25, which is the 10 plus 15 of the day's two
            // vouchers.
            Assert.Equal(25m, Convert.ToDecimal(DAL_Debit.Debit_Box_Get(Day, 102).Rows[0]["amount"]));
        }

        [Fact]
        public void Factory_balances_sum_the_lines_of_an_account_up_to_a_date_here_and_on_the_linked_server()
        {
            Back.Debit_Add(Voucher(10, Day));
            Back.Debit_Add(Voucher(7, Day.AddDays(10)));
            // Balances are debit less credit up to and including the date. Account 101 has the
            // debit of 10 on Day. Account 102 has two credits, 10 plus 7, by Day plus 10, giving
            // -17. Currency 2 has no lines, giving 0.
            Assert.Equal(10m, DAL_Debit.Factory_balance_Date_get(101, 1, Day));
            Assert.Equal(-17m, DAL_Debit.Factory_balance_Date_get(102, 1, Day.AddDays(10)));
            Assert.Equal(0m, DAL_Debit.Factory_balance_Date_get(101, 2, Day));

            var local = new DataTable();
            local.Columns.Add("st_name"); local.Columns.Add("st_value");
            local.Rows.Add("link_server", "localhost");
            // These static settings stay set after this test, since the constructor resets only
            // the connection string and type.
            DAL_GENERAL.dt_local_settings = local;
            DAL_GENERAL.current_settings.db_name = "backend";
            // The linked read reaches the same database through link_server and db_name and sums
            // the two debits of account 101, 10 plus 7.
            Assert.Equal(17m, DAL_Debit.Factory_balance_Date_link_get(101, 1, Day.AddDays(10)));
        }

        [Fact]
        public void Debit_definitions_are_added_updated_read_and_deleted()
        {
            int id = Back.Debit_Def_Add(new DEBIT_DEF { def_ACC_ID = 101, def_notes = "rent", def_cur_id = 1 }).Value;
            Assert.Equal("rent", DAL_Debit.Debit_Def_Get(id).def_notes);
            Assert.True(Back.Debit_Def_Update(new DEBIT_DEF { def_id = id, def_ACC_ID = 102, def_notes = "rent 2", def_cur_id = 1 }));
            DEBIT_DEF got = DAL_Debit.Debit_Def_Get(id);
            Assert.Equal("rent 2", got.def_notes);
            Assert.Equal(102, got.def_ACC_ID);
            Assert.True(Back.Debit_Def_Delete(id));
            // As with vouchers, a deleted definition reads back as an object with def_id 0.
            Assert.Equal(0, DAL_Debit.Debit_Def_Get(id).def_id);
            Assert.Equal(3L, Logs(DAL_GENERAL.st_log_tb_Debit_Def));
        }

        [Fact]
        public void Trips_are_added_with_their_vouchers_updated_and_read()
        {
            var trip = new TRIP { TRP_ID = 1, TRP_TYPE = DAL_GENERAL.st_trip_receipt, TRP_NUMBER = 5, TRP_DATE = Day, CUR_ID = 1, CUR_PRICE = 1,
                TRP_AMOUNT = 40, ACC_ID_CAR = 101, ACC_ID_CLIENT = 102, TRP_NOTE = "run" };
            // Adding the trip writes two account_voucher rows whose deb_i_no is the trip number 1.
            Assert.Equal(1, Back.Trip_Add(trip));
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM account_voucher WHERE deb_i_no = 1")));
            trip.TRP_AMOUNT = 45;
            trip.TRP_NOTE = "run 2";
            Assert.True(Back.Trip_Update(trip));
            TRIP got = Back.TRIP_Get(1);
            Assert.Equal("run 2", got.TRP_NOTE);
            Assert.Equal(45m, got.TRP_AMOUNT);
        }

        [Fact]
        public void Debit_writes_are_refused_while_the_licence_checks_are_in_force()
        {
            // The front class returns null for these writes and for Trip_Get, and the debit table
            // stays empty, while the Back class used by the other tests carries the same writes
            // out.
            Assert.Null(DAL_Debit.Debit_Add(Voucher(10, Day)));
            Assert.Null(DAL_Debit.Debit_Delete(1, ""));
            Assert.Null(DAL_Debit.Debit_Def_Add(new DEBIT_DEF()));
            Assert.Null(DAL_Debit.Trip_Add(new TRIP()));
            Assert.Null(DAL_Debit.Trip_Get(1));
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM debit")));
        }
    }
}
