/*
 * Tests DAL_SETTING: forms in setting_form, the general, restaurant and reservation settings, and
 * bulk updates of account and quantity columns. Some calls read shared statics in DAL_GENERAL and
 * ST, and changes to is_demo_version and ST.version_name are put back in finally blocks. The
 * constructor clears the st_ forms and the daily_log, orders and rsv_setting rows, because form
 * use and reservation rights are judged from them.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests
{
    public class SettingTests
    {
        public SettingTests()
        {
            Db.Use();
            Db.Scalar("DELETE FROM setting_form WHERE FORM_NAME LIKE 'st_%'; DELETE FROM daily_log; DELETE FROM orders; DELETE FROM rsv_setting");
        }

        /// <summary>
        /// Converts the server's numeric result to long for comparison.
        /// </summary>
        static long Count(string sql) { return Convert.ToInt64(Db.Scalar(sql)); }

        [Fact]
        public void Add_update_get_list_and_check_the_use_of_a_form()
        {
            int id = DAL_SETTING.Setting_Form_Add(new SETTING_FORM { form_name = "st_sales", form_kind = "st_kind", FORM_CODE = "2", FORM_IS_ACTIVE = 1, FORM_VISA_SHOW = true, PRINT_COPY = 2 });
            Assert.True(id > 0);
            // Looked up by kind, the single active form of st_kind is found.
            SETTING_FORM got = DAL_SETTING.Setting_Form_Get("st_kind");
            Assert.Equal(id, got.form_id);
            Assert.True(got.FORM_VISA_SHOW);
            Assert.Equal(2, got.PRINT_COPY);

            got.FORM_DESCRIPTION = "changed";
            got.FORM_IS_ACTIVE = 0;
            Assert.True(DAL_SETTING.Setting_Form_Update(got));
            // Once inactive, the form is no longer found by kind (form_id 0) but still loads by
            // its id.
            Assert.Equal(0, DAL_SETTING.Setting_Form_Get("st_kind").form_id);
            Assert.Equal("changed", DAL_SETTING.Setting_Form_Get(id).FORM_DESCRIPTION);
            // This overload finds the form by its name, the third argument, and stores Serial as
            // its serial display field.
            Assert.True(DAL_SETTING.Setting_Form_Update("1", "Serial", "st_sales"));
            Assert.Equal("Serial", DAL_SETTING.Setting_Form_Get(id).FORM_SERIAL_FLD_DISPLAY);

            DAL_SETTING.Setting_Form_Add(new SETTING_FORM { form_name = "st_sales_b", form_kind = "st_kind", FORM_CODE = "1" });
            // Forms of one kind come back ordered by FORM_CODE, so st_sales_b with code 1 comes
            // before st_sales with code 2.
            Assert.Equal(new object[] { "st_sales_b", "st_sales" }, DAL_SETTING.Setting_Forms_All_Get("st_kind").Rows.Cast<DataRow>().Select(r => r["FORM_NAME"]));

            Db.Scalar("INSERT INTO orders (FORM_ID, IS_CANCEL) VALUES (" + id + ", 1)");
            // An order marked cancelled does not count as use, so the result is an empty string; a
            // daily_log row does count, giving form_used.
            Assert.Equal("", DAL_SETTING.Setting_Forms_Is_Used(id));
            Db.Scalar("INSERT INTO daily_log (FORM_ID) VALUES (" + id + ")");
            Assert.Equal("form_used", DAL_SETTING.Setting_Forms_Is_Used(id));
        }

        [Fact]
        public void Adding_a_taken_form_name_throws_and_a_form_without_a_name_gives_0()
        {
            DAL_SETTING.Setting_Form_Add(new SETTING_FORM { form_name = "st_dup", form_kind = "st_kind" });
            // The DAL does not catch a second form with a taken name: MySqlException 1062, the
            // server's duplicate-entry number, reaches the caller. A form without a name returns
            // 0, and only the first form stays.
            Assert.Equal(1062, Assert.Throws<MySqlException>(() => DAL_SETTING.Setting_Form_Add(new SETTING_FORM { form_name = "st_dup", form_kind = "st_kind" })).Number);
            Assert.Equal(0, DAL_SETTING.Setting_Form_Add(new SETTING_FORM { form_kind = "st_kind" }));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM setting_form WHERE FORM_KIND = 'st_kind'"));
        }

        [Fact]
        public void Saved_general_settings_are_read_back()
        {
            // Writes happen only with is_demo_version 0. The finally puts back 1, the value the
            // demo-mode test relies on.
            DAL_GENERAL.is_demo_version = 0;
            try
            {
                DAL_GENERAL.current_settings = new SETTING_GENERAL { PHONE = "555", ADDRESS = "Main st", com_email = "a@b.c", ACTIVE_MONTHS = 6, STOCK_SOURCE = 2, MAINTAIN_UNIT_REPORTS = 1, DATE = new DateTime(2026, 1, 2) };
                Assert.True(DAL_SETTING.Setting_Update());
            }
            finally { DAL_GENERAL.is_demo_version = 1; }
            // Clearing current_settings first proves that Setting_General_Get fills it from the
            // table.
            DAL_GENERAL.current_settings = new SETTING_GENERAL();
            DAL_SETTING.Setting_General_Get();
            SETTING_GENERAL s = DAL_GENERAL.current_settings;
            Assert.Equal("555", s.PHONE);
            Assert.Equal("Main st", s.ADDRESS);
            // The email is checked in the settings table directly, not on the reloaded object.
            Assert.Equal("a@b.c", Db.Scalar("SELECT EMAIL FROM settings"));
            Assert.Equal(6, s.ACTIVE_MONTHS);
            Assert.Equal(2, s.STOCK_SOURCE);
            Assert.Equal(1, s.MAINTAIN_UNIT_REPORTS);
        }

        [Fact]
        public void Setting_update_in_demo_mode_or_under_a_version_name_writes_nothing_and_says_true()
        {
            Db.Scalar("UPDATE settings SET ACTIVE_MONTHS = 3");
            // With is_demo_version at 1, Setting_Update reports true but writes nothing. With demo
            // off but ST.version_name set, the same holds, so ACTIVE_MONTHS stays 3.
            DAL_GENERAL.current_settings = new SETTING_GENERAL { ACTIVE_MONTHS = 9, DATE = DateTime.Today };
            Assert.True(DAL_SETTING.Setting_Update());
            ST.version_name = "lite";
            DAL_GENERAL.is_demo_version = 0;
            try { Assert.True(DAL_SETTING.Setting_Update()); }
            finally { ST.version_name = ""; DAL_GENERAL.is_demo_version = 1; }
            Assert.Equal(3L, Count("SELECT ACTIVE_MONTHS FROM settings"));
        }

        [Fact]
        public void Account_updates_set_the_currency_and_equal_numbers_and_zero_the_quantities()
        {
            Db.Scalar("DELETE FROM sales_accourt; INSERT INTO sales_accourt VALUES (1);" +
                "DELETE FROM company_drivers_accourt; INSERT INTO company_drivers_accourt VALUES (1);" +
                "DELETE FROM account_rec_pay_lines; INSERT INTO account_rec_pay_lines VALUES (1);" +
                "DELETE FROM delegate_employee; INSERT INTO delegate_employee VALUES (1);" +
                "DELETE FROM sales_trans; INSERT INTO sales_trans (NUM, IS_PRIM, QTY, TOTAL) VALUES (7, 0, 5, 50), (7, 1, 5, 50), (8, 0, 5, 50);" +
                "DELETE FROM particular_processing_lines; INSERT INTO particular_processing_lines (NUM, IS_PRIM, QTY) VALUES (7, 0, 3)");

            // The currency update with 7 sets CUR_NUMBER in both accourt tables and ACC_CU_NUM in
            // account_rec_pay_lines. The equal update then writes 4 into EMP_NUM and over
            // ACC_CU_NUM.
            Assert.True(DAL_SETTING.Setting_Accourt_Currency_Update(7));
            Assert.Equal(7L, Count("SELECT CUR_NUMBER FROM sales_accourt"));
            Assert.Equal(7L, Count("SELECT CUR_NUMBER FROM company_drivers_accourt"));
            Assert.Equal(7L, Count("SELECT ACC_CU_NUM FROM account_rec_pay_lines"));

            Assert.True(DAL_SETTING.Setting_Accourt_Equal_Update(4));
            Assert.Equal(4L, Count("SELECT EMP_NUM FROM delegate_employee"));
            Assert.Equal(4L, Count("SELECT ACC_CU_NUM FROM account_rec_pay_lines"));

            // The quantity update with 7 zeroes only the non-primary rows of NUM 7. Of three
            // totals of 50, one becomes 0, which leaves a sum of 100, and the processing line's
            // QTY 3 becomes 0.
            Assert.True(DAL_SETTING.Setting_Accourt_Quntity_Update(7));
            Assert.Equal(0L, Count("SELECT TOTAL FROM sales_trans WHERE NUM = 7 AND IS_PRIM = 0"));
            Assert.Equal(100L, Count("SELECT SUM(TOTAL) FROM sales_trans"));
            Assert.Equal(0L, Count("SELECT QTY FROM particular_processing_lines"));
        }

        static DataTable Rights(params object[][] rows)
        {
            // Columns added by name only are string typed, so every value, "x" included, is held
            // as text.
            var dt = new DataTable();
            foreach (string c in new[] { "USER_ID", "RSV_ACC", "RSV_NUM", "RSV_PRIM", "COP_UPDATE" })
                dt.Columns.Add(c);
            foreach (object[] r in rows)
                dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void Restaurant_settings_and_reservation_rights_are_saved()
        {
            DAL_GENERAL.setting_resturant = new SETTING_RESTURANT { CASH_ACC = 11, IS_RSV = 1, IS_MJS_UPDATE_OPERATION = "1" };
            Assert.True(DAL_SETTING.Setting_Resturant_Update());
            Assert.Equal(11L, Count("SELECT CASH_ACC FROM setting_resturant"));

            // Two users' rights replace the table, and user 1's last value, COP_UPDATE 1, must
            // show up as RSV_ADD 1.
            Assert.True(DAL_SETTING.Setting_Resturant_Update(Rights(new object[] { 1, 2, 3, 0, 1 }, new object[] { 2, 2, 3, 0, 0 })));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM rsv_setting"));
            Assert.Equal(1L, Count("SELECT RSV_ADD FROM rsv_setting WHERE USER_ID = 1"));
        }

        [Fact]
        public void A_bad_reservation_right_keeps_the_old_rights()
        {
            Assert.True(DAL_SETTING.Setting_Resturant_Update(Rights(new object[] { 1, 2, 3, 0, 1 })));
            // The second set fails on user "x" and returns false. User 5 is not saved either and
            // the earlier user 1 stays, so the rights are replaced all at once or not at all.
            Assert.False(DAL_SETTING.Setting_Resturant_Update(Rights(new object[] { 5, 2, 3, 0, 1 }, new object[] { "x", 2, 3, 0, 1 })));
            Assert.Equal(1L, Count("SELECT USER_ID FROM rsv_setting"));
        }
    }
}
