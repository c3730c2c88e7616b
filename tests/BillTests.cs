/*
 * Tests of bill journals and bill storage through DAL_BILL and the MySQL back end (aliased Back).
 * Before each fact the constructor empties the bill, item, edit-log and debit tables. Every bill
 * comes from the Bill helper. Writes to Back run inside Licensed, which sets
 * Compiled_by_source_code to 1 for the call and back to 0 afterwards. The final fact leaves that
 * flag at 0 and asserts that each write returns null.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;
using Back = DAL_MYSQL.DAL_BILL;

namespace Tests
{
    public class BillTests
    {
        public BillTests()
        {
            Db.Use();
            Db.Scalar("DELETE FROM tbl_bill; DELETE FROM tbl_bill_items; DELETE FROM bill_edit_log; DELETE FROM bill_edit_log_items; DELETE FROM TBL_debits; DELETE FROM TBL_debits_accounts");
        }

        /// <summary>
        /// A sales bill of form 9 for account 11. Its basket is Pen (2 at 10 = 20) and Ink (1 at 30
        /// = 30), which gives the BIL_TOTAL of 50. The discount is 5 (10%), and the tax of 6.75 is
        /// 15% of 45. Accounts 40, 41 and 42 are the sales, discount and extra accounts.
        /// </summary>
        static BILL Bill(string desc, DateTime date)
        {
            var basket = new DataTable();
            foreach (string c in "Mat_id MAT_QUANTITY_REAL mat_price_sold MAT_COST MAT_PRICE_NORMAL MAT_UNIT_NAME UNT_id MAT_CODE MAT_NAME UNT_RELATION UNT_NAME MAT_DESC MAT_SERIAL".Split(' '))
                basket.Columns.Add(c);
            basket.Rows.Add(1, 2, 10, 6, 10, "pc", 1, "A1", "Pen", 1, "pc", "", "");
            basket.Rows.Add(2, 1, 30, 20, 30, "pc", 1, "A2", "Ink", 1, "pc", "", "");
            return new BILL
            {
                FORM_ID = 9, BIL_NUMBER = 1, BIL_TYPE = "SLE", BIL_DESC = desc, BIL_DATE = date, BIL_DATE_WORK = date,
                BIL_TOTAL = 50, BIL_DISCOUNT = 5, BIL_TAX_VALUE = 6.75m, BIL_TAX_PER = 15, BIL_DISCOUNT_PER = 10, BIL_EARNINGS = 0, BASKET_TABLE = basket, ACC_ID = 11,
                setting_form = new SETTING_FORM { acc_id_bill = 40, acc_id_discount = 41, acc_id_extra = 42 }
            };
        }

        // The back end refuses bill writes unless the build is licensed; a test lifts that for its own calls.
        static T Licensed<T>(Func<T> call)
        {
            DAL_GENERAL.Compiled_by_source_code = 1;
            try { return call(); }
            finally { DAL_GENERAL.Compiled_by_source_code = 0; }
        }

        /// <summary>
        /// Each cell is unboxed as decimal, so a column holding another type throws
        /// InvalidCastException.
        /// </summary>
        static decimal Sum(DataTable dt, string col) { return dt.Rows.Cast<DataRow>().Sum(r => (decimal)r[col]); }

        [Fact]
        public void The_journal_of_a_bill_balances_its_account_against_sales_discount_and_tax()
        {
            BILL bill = Bill("j", DateTime.Today);
            bill.CUR_PRICE = 2;
            DataTable journal = DAL_BILL.Build_Bill_Debit(bill);
            // Four journal rows in this order: the bill account, then sales, discount and extra.
            Assert.Equal(new[] { 11, 40, 41, 42 }, journal.Rows.Cast<DataRow>().Select(r => (int)r["ACC_ID"]));
            // 50 - 5 + 6.75 = 51.75 in the bill's currency. At CUR_PRICE 2, that gives 103.5 in
            // DEB_DEBIT.
            Assert.Equal(51.75m, (decimal)journal.Rows[0]["DEB_DEBIT_ORG"]);
            Assert.Equal(103.5m, (decimal)journal.Rows[0]["DEB_DEBIT"]);
            Assert.Equal(Sum(journal, "DEB_DEBIT"), Sum(journal, "DEB_CREDIT"));

            DataTable per_item = DAL_BILL.Build_Bill_Debit2(bill);
            // Build_Bill_Debit2 credits sales per item: 2×10 = 20 and 1×30 = 30.
            Assert.Equal(new[] { 20m, 30m }, per_item.Select("ACC_ID = 40").Select(r => (decimal)r["DEB_CREDIT_ORG"]));
            Assert.Equal(Sum(per_item, "DEB_DEBIT"), Sum(per_item, "DEB_CREDIT"));

            bill.BIL_TYPE = "PUR";
            // A purchase credits the bill account with the same 51.75 instead of debiting it.
            Assert.Equal(51.75m, (decimal)DAL_BILL.Build_Bill_Debit(bill).Rows[0]["DEB_CREDIT_ORG"]);
        }

        [Fact]
        public void A_bill_is_numbered_added_read_updated_deleted_and_read_back_deleted()
        {
            // Form 9 has no bill yet, so the next number is 0. After one add it is 1.
            Assert.Equal(0, DAL_BILL.Bill_New_NO(9));
            BILL first = Bill("first", new DateTime(2026, 3, 1));
            // A null BIL_EARNINGS is expected to read back as null (the last value compared
            // below).
            first.BIL_EARNINGS = null;
            // BILL_ADD returns a nullable id, and .Value throws if the write was refused.
            int id = Licensed(() => Back.BILL_ADD(first)).Value;
            Assert.True(id > 0);
            Assert.Equal(1, DAL_BILL.Bill_New_NO(9));

            BILL got = DAL_BILL.BILL_GET_BY_ID(id);
            Assert.Equal("first", got.BIL_DESC);
            Assert.Equal("SLE", got.BIL_TYPE);
            Assert.Equal(new DateTime(2026, 3, 1), got.BIL_DATE);
            // The values are compared boxed, so the decimals must read back as decimal and ACC_ID
            // as int.
            Assert.Equal(new object[] { 6.75m, 15m, 10m, 11, null }, new object[] { got.BIL_TAX_VALUE, got.BIL_TAX_PER, got.BIL_DISCOUNT_PER, got.ACC_ID, got.BIL_EARNINGS });
            Assert.Equal(new[] { "Pen", "Ink" }, got.BASKET_TABLE.Rows.Cast<DataRow>().Select(r => r["MAT_NAME"].ToString()));

            BILL changed = Bill("second", new DateTime(2026, 3, 2));
            changed.BIL_ID = id;
            // The update keeps only Pen and changes the tax rate to 5, with the reason "fix".
            changed.BASKET_TABLE.Rows.RemoveAt(1);
            changed.BIL_TAX_PER = 5;
            Assert.True(Licensed(() => Back.BILL_UPDATE(changed, "fix")));
            got = DAL_BILL.BILL_GET_BY_ID(id);
            Assert.Equal("second", got.BIL_DESC);
            Assert.Equal(5m, got.BIL_TAX_PER);
            Assert.Single(got.BASKET_TABLE.Rows);
            // After one update of a two-item bill, the edit log holds two item rows.
            Assert.Equal(2L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM bill_edit_log_items")));

            Assert.True(Licensed(() => Back.BILL_DELETE(got, "gone")));
            // The deleted bill can still be read, with its last description. The range list below
            // no longer shows it.
            Assert.Equal("second", DAL_BILL.DELETE_BILL_GET_BY_ID(id).BIL_DESC);
            Assert.Empty(DAL_BILL.BILLS_BETWEEN_DATE_GET("1=1", new DateTime(2026, 1, 1), new DateTime(2026, 12, 31)).Rows);
        }

        [Fact]
        public void Bill_lists_hold_the_bills_of_their_dates_only()
        {
            // The constructor does not clear TBL_EMPLOYEES, so an upsert keeps employee 7 named
            // Sam on every run.
            Db.Scalar("INSERT INTO TBL_EMPLOYEES VALUES (7, 'Sam') ON DUPLICATE KEY UPDATE EMP_NAME = 'Sam'");
            int id = Licensed(() => Back.BILL_ADD(Bill("march", new DateTime(2026, 3, 10)))).Value;
            // The service employee is stored as the text '7', and the list below reads Sam by it.
            Db.Scalar("UPDATE tbl_bill SET BIL_SERVICE_EMP = '7' WHERE BIL_ID = " + id);
            Assert.Equal("march", Assert.Single(DAL_BILL.BILLS_BETWEEN_DATE_GET("Form_id = 9", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)).Rows.Cast<DataRow>())["BIL_DESC"]);
            Assert.Empty(DAL_BILL.BILLS_BETWEEN_DATE_GET("Form_id = 9", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30)).Rows);

            // The parameter names must be the ones the two dates passed to Bills_Get fill.
            string range = "BIL_DATE BETWEEN @_Date_From AND @_Date_To";
            Assert.Equal("Sam", Assert.Single(DAL_BILL.Bills_Get(range, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31)).Rows.Cast<DataRow>())["emp_name"]);
            Assert.Empty(DAL_BILL.Bills_Get(range, new DateTime(2026, 5, 1), new DateTime(2026, 5, 31)).Rows);
        }

        [Fact]
        public void A_cash_merge_adds_a_bill_with_its_lines_and_journal_in_the_callers_transaction()
        {
            BILL bill = Bill("merged", new DateTime(2026, 3, 4));
            bill.BIL_WARE_HOUSE_TO = 3;
            bill.BASKET_TABLE = new DataTable();
            // A cash merge reads a different basket layout, with the _Old columns, RELATION,
            // UNIT_NAME, the item and bill ids, and the serial flag.
            foreach (string c in "Mat_id MAT_QUANTITY_REAL mat_price_sold MAT_COST MAT_PRICE_NORMAL MAT_PRICE_WHOLESALE MAT_UNIT_NAME UNT_id MAT_ID_Old MAT_CODE_Old MAT_NAME_Old RELATION UNIT_NAME MAT_DESC_Old BIL_ITEM_ID Bil_id MAT_IS_SERIAL_CLASS".Split(' '))
                bill.BASKET_TABLE.Columns.Add(c);
            bill.BASKET_TABLE.Rows.Add(1, 2, 10, 6, 10, 9, "pc", 1, 1, "A1", "Pen", 1, "pc", "", 5, 4, false);
            // The journal is built first, so the merge stores its four rows (checked below).
            bill.DEBITS_TABLE = DAL_BILL.Build_Bill_Debit(bill);
            // The test opens the connection and the transaction itself. BILL_CACH_MERG works
            // inside them, and the test commits.
            using (var con = new MySql.Data.MySqlClient.MySqlConnection(Db.Backend))
            {
                con.Open();
                var tran = con.BeginTransaction();
                Back.BILL_CACH_MERG(bill, con, tran, 4);
                tran.Commit();
            }
            DataRow row = Db.Query("SELECT * FROM tbl_bill").Rows[0];
            // The stored bill keeps its description, type, date, form 9 and warehouse 3.
            Assert.Equal(new object[] { "merged", "SLE", new DateTime(2026, 3, 4), 9, 3 }, new[] { row["BIL_DESC"], row["BIL_TYPE"], row["BIL_DATE"], row["Form_id"], row["BIL_WARE_HOUSE_TO"] });
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM tbl_bill_items WHERE Bil_id = " + row["BIL_ID"])));
            Assert.Equal(4L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM TBL_debits_accounts")));
        }

        [Fact]
        public void Bill_writes_are_refused_while_the_licence_checks_are_in_force()
        {
            BILL bill = Bill("refused", DateTime.Today);
            // Without Licensed, DAL_BILL and the back end both return null, and no bill row is
            // stored.
            Assert.Null(DAL_BILL.BILL_ADD(bill));
            Assert.Null(DAL_BILL.BILL_UPDATE(bill, ""));
            Assert.Null(DAL_BILL.BILL_DELETE(bill, ""));
            Assert.Null(Back.BILL_ADD(bill));
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM tbl_bill")));
        }
    }
}
