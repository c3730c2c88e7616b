/*
 * Checks the restaurant bill layer (DAL_RESTURANT) and the MySQL restaurant back end, imported as
 * Back. The constructor clears every table the tests count. It then sets static DAL_GENERAL
 * values: the user, the PC name and the restaurant settings, which bills, logs and journals
 * record. Bill() stores a two-line bill through BILL_ADD and keeps the returned id, so later calls
 * to update, fix, pay or delete target that row. BILL_ADD alone stores no lines. BILL_UPDATE
 * writes them, so the tests that need lines call it first.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using MySql.Data.MySqlClient;
using Xunit;
using Back = DAL_MYSQL.DAL_RESTURANT;

namespace Tests
{
    public class RestaurantTests
    {
        public RestaurantTests()
        {
            Db.Use();
            // Emptying these tables lets the COUNT(*) checks expect exact numbers.
            Db.Scalar("DELETE FROM bill; DELETE FROM bill_detail; DELETE FROM Action_Log; DELETE FROM Invoice_Payment; DELETE FROM debit; DELETE FROM debit_details; DELETE FROM production_manufacturing; DELETE FROM user_activity");
            DAL_GENERAL.Entered_user = new USER { usr_id = 31 };
            DAL_GENERAL.pc_name = "till-1";
            // Account 50 is the cash account and 51 the card account. The journal test expects
            // them on its rows.
            DAL_GENERAL.setting_resturant = new SETTING_RESTURANT { SalesCash_AccountId = 50, SalesBankCard_AccountId = 51, SalesDebit_CurrencyId = 1 };
        }

        static BILL Bill(DateTime date)
        {
            // Two lines: 3 Tea at 2 plus 1 Cake at 5 makes 11, which is the bill's amount due and
            // its cash.
            var items = new DataTable();
            foreach (string c in "bilde_item_id bilde_code bilde_disc_amount bilde_disc_percent bilde_name bilde_unit bilde_vat bilde_base_price bilde_sale_price bilde_vat_included bilde_qty".Split(' '))
                items.Columns.Add(c);
            items.Rows.Add(1, 1, 0, 0, "Tea", "cup", 0, 2, 2, 0, 3);
            items.Rows.Add(2, 2, 0, 0, "Cake", "pc", 0, 5, 5, 0, 1);
            // The code is taken from Bill_New_NO. Card and debit amounts use the invalid-value
            // markers, so the bill is paid in cash.
            var bill = new BILL
            {
                BIL_CODE = DAL_RESTURANT.Bill_New_NO(), BIL_DATE = date, BIL_INSERT_DATETIME = date, BIL_DATE_REVERSE = date,
                BIL_CUSTOMER_ID = 7, BIL_EMPLOYEE_ID = DAL_GENERAL.int_invalid, V_CUSOMER = DAL_GENERAL.int_invalid,
                BIL_BILL_DUE = 11, BIL_CASH = 11, BIL_BNAK_CARD = DAL_GENERAL.decimal_invalid, BIL_DEBIT = DAL_GENERAL.decimal_invalid,
                BIL_TEXT = "table 4", BILL_DETAILS = items
            };
            // Storing the returned id on the bill is what later update, fix and delete calls rely
            // on.
            bill.Set_ID(DAL_RESTURANT.BILL_ADD(bill));
            return bill;
        }

        /// <summary>
        /// Runs a scalar query and converts its result to an int.
        /// </summary>
        static int Count(string sql) { return Convert.ToInt32(Db.Scalar(sql)); }

        [Fact]
        public void A_new_bill_number_is_taken_by_the_next_bill_and_a_taken_code_is_refused()
        {
            // The number is read before the add. The test expects the added bill's id to equal it
            // and the next number to be one higher.
            int no = DAL_RESTURANT.Bill_New_NO();
            BILL bill = Bill(DateTime.Today);
            Assert.Equal(no, bill.Get_ID());
            Assert.Equal(no + 1, DAL_RESTURANT.Bill_New_NO());
            Assert.Equal("till-1", Db.Scalar("SELECT bill_pc_name FROM bill WHERE bill_id = " + no));
            Assert.Equal(31, Count("SELECT bill_insert_user FROM bill WHERE bill_id = " + no));
            // Adding the same bill again, with its code already taken, throws a MySqlException.
            Assert.Throws<MySqlException>(() => DAL_RESTURANT.BILL_ADD(bill));
        }

        [Fact]
        public void The_journal_of_a_cash_bill_books_the_cash_account_and_a_customer_bill_its_card_and_debt()
        {
            BILL bill = new BILL { V_CUSOMER = DAL_GENERAL.V_CUSTOMER_CASH, BIL_BILL_DUE = 100, BIL_CASH = 100, BIL_BNAK_CARD = -1, BIL_DEBIT = -1 };
            // A cash bill yields 8 journal rows. The first four use account 50, -1, 50, 50 with
            // debit types 1, 1, 2, 2.
            DataTable cash = DAL_RESTURANT.Build_Bill_Debit(bill);
            Assert.Equal(8, cash.Rows.Count);
            Assert.Equal(new[] { 50, -1, 50, 50 }, cash.Rows.Cast<DataRow>().Take(4).Select(r => (int)r["des_ac_id"]));
            Assert.Equal(new[] { 1, 1, 2, 2 }, cash.Rows.Cast<DataRow>().Take(4).Select(r => (int)r["des_debit_type"]));

            bill = new BILL { V_CUSOMER = 7, BIL_CUSTOMER_ID = 7, BIL_BILL_DUE = 100, BIL_CASH = -1, BIL_BNAK_CARD = 40, BIL_DEBIT = 60 };
            DataTable customer = DAL_RESTURANT.Build_Bill_Debit(bill);
            // Card 40 plus debt 60 covers the 100 due. This gives 12 rows, against 8 for the cash
            // bill.
            Assert.Equal(12, customer.Rows.Count);
            Assert.Equal(new[] { 7, -1, 51, 7, 7, 7 }, customer.Rows.Cast<DataRow>().Take(6).Select(r => (int)r["des_ac_id"]));
            // The 100, 40 and 60 amounts are each booked on a pair of rows.
            Assert.Equal(new[] { 100m, 100m, 40m, 40m, 60m, 60m }, customer.Rows.Cast<DataRow>().Take(6).Select(r => (decimal)r["des_debit_amount"]));
            // Each line is mirrored into the cash account.
            Assert.All(customer.Rows.Cast<DataRow>().Skip(6), r => Assert.Equal(50, (int)r["des_ac_id"]));
        }

        [Fact]
        public void An_added_bill_reads_back_and_an_update_writes_its_two_items()
        {
            BILL bill = Bill(new DateTime(2026, 5, 2, 13, 0, 0));
            // Directly after BILL_ADD, the bill reads back with no lines.
            Assert.Equal(0, DAL_RESTURANT.BILL_GET_BY_ID(bill.Get_ID()).BILL_DETAILS.Rows.Count);

            bill.BIL_CUSTOMER_ID = 8;
            // BILL_UPDATE returns 1 and writes both the new customer and the two lines.
            Assert.Equal(1, DAL_RESTURANT.BILL_UPDATE(bill));
            BILL read = DAL_RESTURANT.BILL_GET_BY_ID(bill.Get_ID());
            Assert.Equal(bill.Get_ID(), read.Get_ID());
            Assert.Equal(new DateTime(2026, 5, 2, 13, 0, 0), read.BIL_DATE);
            Assert.Equal(8, read.BIL_CUSTOMER_ID);
            // The invalid employee marker survives the round trip.
            Assert.Equal(DAL_GENERAL.int_invalid, read.BIL_EMPLOYEE_ID);
            Assert.Equal(new[] { "Tea", "Cake" }, read.BILL_DETAILS.Rows.Cast<DataRow>().Select(r => (string)r["bilde_name"]));
            Assert.Equal(new[] { 1, 2 }, read.BILL_DETAILS.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["bilde_code"])));

            // Updating again replaces the lines rather than adding to them.
            Assert.Equal(1, DAL_RESTURANT.BILL_UPDATE(bill));
            // The bill still has 2 lines after the second update, not 4.
            Assert.Equal(2, Count("SELECT COUNT(*) FROM bill_detail WHERE bilde_bill_id = " + bill.Get_ID()));
            // An unknown id returns a bill whose id is int_invalid, not null.
            Assert.Equal(DAL_GENERAL.int_invalid, DAL_RESTURANT.BILL_GET_BY_ID(bill.Get_ID() + 100).Get_ID());
        }

        [Fact]
        public void A_payment_clears_the_bills_payments_and_is_logged()
        {
            BILL bill = Bill(DateTime.Today);
            // A payment row of 11 for this bill, which BILL_PAYEMENT is expected to remove.
            Db.Scalar("INSERT INTO Invoice_Payment (ip_bill_id, ip_amount) VALUES (" + bill.Get_ID() + ", 11)");
            Assert.True(DAL_RESTURANT.BILL_PAYEMENT(bill));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM Invoice_Payment"));
            DataRow log = Db.Query("SELECT * FROM Action_Log").Rows[0];
            // The log records the PC name, the user, the payment action type, the form name and
            // the bill id.
            Assert.Equal(new object[] { "till-1", 31, DAL_GENERAL.int_action_log_type_pyment, "BILL_PAYMENT", bill.Get_ID() },
                new[] { log["al_pc_name"], log["al_insert_user_id"], log["al_action_type_id"], log["al_form_name"], log["al_form_source_id"] });
        }

        [Fact]
        public void A_bill_is_fixed_into_a_copy_with_its_lines_and_journal_once_and_unfixed_once()
        {
            BILL bill = Bill(DateTime.Today);
            // Updating first gives the bill lines for the fix to copy.
            DAL_RESTURANT.BILL_UPDATE(bill);
            // An unrelated voucher with deb_id equal to the bill code. The unfix below must leave
            // its line in place.
            Db.Scalar("INSERT INTO debit (deb_id, deb_notes) VALUES (" + bill.BIL_CODE + ", 'other'); INSERT INTO debit_details (deb_id) VALUES (" + bill.BIL_CODE + ")");
            int copy = DAL_RESTURANT.BILL_Fix(bill);
            // The copy is a new bill with a higher id. The original points to it through
            // bill_fix_id.
            Assert.True(copy > bill.Get_ID());
            Assert.Equal(copy, Count("SELECT bill_fix_id FROM bill WHERE bill_id = " + bill.Get_ID()));
            Assert.Equal(11m, Convert.ToDecimal(Db.Scalar("SELECT Bill_cash FROM bill WHERE bill_id = " + copy)));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM bill_detail WHERE bilde_bill_id = " + copy));
            // The copy's journal is 8 lines, tagged with the copy's id in deb_par_1.
            Assert.Equal(8, Count("SELECT COUNT(*) FROM debit_details D JOIN debit ON debit.deb_id = D.deb_id WHERE deb_par_1 = " + copy));
            // Fixing the same bill again returns V_ERROR_PAYMENT.
            Assert.Equal(DAL_GENERAL.V_ERROR_PAYMENT, DAL_RESTURANT.BILL_Fix(bill));

            Assert.True(DAL_RESTURANT.BILL_UnFix(bill, "wrong table") > 0);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM debit_details WHERE deb_id = " + bill.BIL_CODE));
            // Unfixing removes the copy and clears bill_fix_id on every bill.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM bill WHERE bill_id = " + copy + " OR bill_fix_id IS NOT NULL"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM debit WHERE deb_par_1 = " + copy));
            Assert.Equal("wrong table", Db.Scalar("SELECT al_text_note FROM Action_Log WHERE al_form_name = 'Reverse Bill'"));
            // A second unfix returns V_REVERSE_ERROR_ALREADY_REVERSED.
            Assert.Equal(DAL_GENERAL.V_REVERSE_ERROR_ALREADY_REVERSED, DAL_RESTURANT.BILL_UnFix(bill, "again"));
        }

        [Fact]
        public void A_deleted_bill_is_gone_and_logged_with_its_note()
        {
            BILL bill = Bill(DateTime.Today);
            DAL_RESTURANT.BILL_UPDATE(bill);
            // BILL_DELETE returns 1 and removes the bill together with its lines.
            Assert.Equal(1, DAL_RESTURANT.BILL_DELETE(bill, "customer left"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM bill"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM bill_detail"));
            Assert.Equal("customer left", Db.Scalar("SELECT al_text_note FROM Action_Log WHERE al_form_name = 'DEL BILL' AND al_form_source_id = " + bill.Get_ID()));
        }

        [Fact]
        public void The_reports_show_the_logs_and_bills_of_their_date_range()
        {
            // The in-range bill is updated and fixed, so it and its copy each have 2 lines.
            BILL in_range = Bill(new DateTime(2026, 3, 10, 9, 0, 0));
            DAL_RESTURANT.BILL_UPDATE(in_range);
            DAL_RESTURANT.BILL_Fix(in_range);
            // The March 11 bill is deleted. The April bill lies outside the range.
            DAL_RESTURANT.BILL_DELETE(Bill(new DateTime(2026, 3, 11)), "x");
            Bill(new DateTime(2026, 4, 10));
            // One production row falls inside March (4) and one outside it (9).
            Db.Scalar("INSERT INTO production_manufacturing (production_manufacturing_date, Production_Quantity) VALUES ('2026-03-11', 4), ('2026-05-01', 9)");
            var p = new Parm { PM_FROM = new DateTime(2026, 3, 1), PM_TO = new DateTime(2026, 3, 31), PM_EXTREA_FILTTERING = "" };

            // The delete log is dated March 12, inside the range. Every other log is pushed to
            // June, so only the delete log is reported.
            Db.Scalar("UPDATE Action_Log SET Action_Log_Date = IF(al_form_name = 'DEL BILL', '2026-03-12', '2026-06-01')");
            DataSet logs = DAL_RESTURANT.RESURANT_REPORT_LOGS(p);
            Assert.Equal(new object[] { "DEL BILL" }, logs.Tables[0].Rows.Cast<DataRow>().Select(r => r["COST"]));
            // A null MAT_QTY is counted as 0 for the comparison.
            Assert.Equal(new[] { 4m, 0m }, logs.Tables[1].Rows.Cast<DataRow>().Select(r => r["MAT_QTY"] is DBNull ? 0m : Convert.ToDecimal(r["MAT_QTY"])));

            DataSet bills = DAL_RESTURANT.RESURANT_REPORT_BILL(p);
            // The fix's copy has no code and stays out of the bills, while its lines are in range.
            Assert.Equal(new object[] { in_range.Get_ID() }, bills.Tables[0].Rows.Cast<DataRow>().Select(r => r["Ref"]));
            // The 4 lines are the in-range bill's 2 plus its copy's 2.
            Assert.Equal(4, bills.Tables[1].Rows.Count);
        }

        [Fact]
        public void The_restaurant_settings_are_read_from_the_settings_row()
        {
            Db.Scalar("UPDATE setting SET Setting_Qty_Digits = 3, Setting_VAT = 15, Setting_Sales_Cah = 60, Setting_Sales_Bankcard = 61, Setting_cash_customer_id = 9");
            // Setting_Resturant_Get fills DAL_GENERAL.setting_resturant from the updated settings
            // row.
            DAL_RESTURANT.Setting_Resturant_Get();
            SETTING_RESTURANT s = DAL_GENERAL.setting_resturant;
            // 3 quantity digits give a precision of 0.001, and a VAT setting of 15 becomes 0.15.
            Assert.Equal(new object[] { 60, 61, 9, 3, 0.001m, 0.15m }, new object[] { s.SalesCash_AccountId, s.SalesBankCard_AccountId, s.V_CUSTOMER_CASH, s.QTY_DIGITS, s.QTY_PRECISION, s.SETTING_VAT });
        }

        [Fact]
        public void The_mysql_bill_journal_posts_to_the_restaurant_department_and_items_to_their_own()
        {
            var selling = new DataTable();
            foreach (string c in "ITEM_ACC_ID PERCENTAGE_OF_TOTAL DEPARTMENT_ID".Split(' ')) selling.Columns.Add(c);
            // One selling row: item account 0, 10% of the total, department 4.
            selling.Rows.Add(0, 0.1m, 4);
            DAL_GENERAL.setting_resturant = new SETTING_RESTURANT { DEPARTMENT_ID = 3, CURRENCY_ID = 2, ITEM_SELLING = selling };
            DataTable journal = Back.Build_Bill_Debit(new BILL { BIL_ID = 9, GRAND_TOTAL_USD = 10m, FEE_AMOUNT = 1m });
            // Six journal rows: four in the restaurant's department 3, and two in the item's
            // department 4.
            Assert.Equal(new[] { 3, 3, 3, 3, 4, 4 }, journal.Rows.Cast<DataRow>().Select(r => (int)r["DEPARTMENT_ID"]));
        }

        [Fact]
        public void The_mysql_back_end_adds_a_bill_and_reads_it_back()
        {
            // Back.BILL_ADD returns the new row's id.
            int id = Back.BILL_ADD(new BILL { BIL_NO = 42, BIL_DATE_TIME = new DateTime(2026, 2, 3, 12, 0, 0), BIL_TABLE_ID = 5, CURRENCY_ID = 2, RATE = 1.5m });
            BILL read = Back.BILL_GET_BY_ID(id);
            // The number comes back as a long (42L). A customer id that was never set reads back
            // as 0.
            Assert.Equal(new object[] { id, 42L, 5, 2, 1.5m, 0 }, new object[] { read.BIL_ID, read.BIL_NO, read.BIL_TABLE_ID, read.CURRENCY_ID, read.RATE, read.CUSTOMER_ID });
            // The add records a user_activity row for user 31 that carries the new bill's id.
            Assert.Equal(id, Count("SELECT RECORD_NO FROM user_activity WHERE USER_ID = 31"));
        }
    }
}
