/*
 * xUnit tests that run DAL_USER against a live MySQL database, with the Db helper used for setup
 * and for direct checks. The constructor runs before each test, clearing every earlier "ut_" user
 * and its child rows and resetting DAL_GENERAL.Entered_user. Each test then adds its own users
 * through Add and checks the stored rows with its own SQL. DAL_GENERAL is static and shared, and
 * some tests fill its tables or signed-in user before calling a DAL method that takes no
 * arguments.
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
    public class UserTests
    {
        public UserTests()
        {
            Db.Use();
            // Reset on every run because the offer test replaces the signed-in user, and static
            // state would otherwise carry over into the next test.
            DAL_GENERAL.Entered_user = new USER { usr_id = 1 };
            // Child rows go first: if the user rows were deleted first, the subqueries would find
            // no ids and earlier chart points and remote access rows would stay behind.
            Db.Scalar("DELETE FROM chart_points WHERE cpoints_usr_id_fk IN (SELECT usr_id_pk FROM user WHERE usr_code LIKE 'ut_%');" +
                "DELETE FROM usr_remote_access WHERE usr_id_fk IN (SELECT usr_id_pk FROM user WHERE usr_code LIKE 'ut_%');" +
                "DELETE FROM user WHERE usr_code LIKE 'ut_%'");
        }

        /// <summary>
        /// Gives each new user one chart point row ("sales", "in") so Get can be checked for a
        /// non-empty details table.
        /// </summary>
        static int Add(string code, string name)
        {
            var points = new DataTable();
            points.Columns.Add("cpoints_name"); points.Columns.Add("cpoints_in");
            points.Rows.Add("sales", "in");
            return DAL.DAL_USER.ADD(new USER { USR_CODE = code, usr_name = name, USR_CHART_DETAILS_TABLE = points });
        }

        [Fact]
        public void Add_get_update_getall_and_delete_a_user()
        {
            int id = Add("ut_a", "Alice");
            Assert.True(id > 0);
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM user WHERE usr_code = 'ut_a'")));
            // The test expects ADD to also create exactly one internal_setting row for the new
            // user id.
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM internal_setting WHERE setting_usr_id_fk = " + id)));

            USER got = DAL.DAL_USER.Get(id);
            Assert.Equal("ut_a", got.USR_CODE);
            Assert.Equal("Alice", got.usr_name);
            Assert.Equal("sales", got.USR_CHART_DETAILS_TABLE.Rows[0]["cpoints_name"]);

            got.usr_name = "Alice B";
            // Clone copies only the columns, so Update receives an empty chart points table.
            got.USR_CHART_DETAILS_TABLE = got.USR_CHART_DETAILS_TABLE.Clone();
            Assert.True(DAL.DAL_USER.Update(got));
            Assert.Equal("Alice B", DAL.DAL_USER.Get(id).usr_name);
            Assert.Contains(DAL.DAL_USER.GetAll().Rows.Cast<DataRow>(), r => Convert.ToInt32(r["usr_id_pk"]) == id);

            Assert.True(DAL.DAL_USER.Delete(id));
            // After a delete, Get is expected to return an object with an empty USR_CODE rather
            // than null.
            Assert.Null(DAL.DAL_USER.Get(id).USR_CODE);
            // The test expects Delete to remove the user's chart point rows too.
            Assert.Equal(0L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM chart_points WHERE cpoints_usr_id_fk = " + id)));
        }

        [Fact]
        public void Adding_a_taken_code_throws_and_adds_nothing()
        {
            Add("ut_dup", "One");
            var ex = Assert.Throws<MySqlException>(() => Add("ut_dup", "Two"));
            // MySQL error 1062 is a duplicate-key error, and the count check below shows the
            // failed ADD left no second user.
            Assert.Equal(1062, ex.Number);
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM user WHERE usr_code = 'ut_dup'")));
        }

        [Fact]
        public void Check_user_takes_the_new_password_and_refuses_a_wrong_one_or_an_inactive_user()
        {
            int id = Add("ut_c", "Carl");
            Assert.True(DAL.DAL_USER.UpdatePassword(new USER { usr_id = id }, "secret"));
            Assert.Single(DAL.DAL_USER.CheckUser(new USER { USR_CODE = "ut_c", usr_password = "secret" }).Rows);
            Assert.Empty(DAL.DAL_USER.CheckUser(new USER { USR_CODE = "ut_c", usr_password = "wrong" }).Rows);
            // The password is unchanged, so only the inactive flag can make the next CheckUser
            // return no rows.
            Db.Scalar("UPDATE user SET usr_is_active = 0 WHERE usr_id_pk = " + id);
            Assert.Empty(DAL.DAL_USER.CheckUser(new USER { USR_CODE = "ut_c", usr_password = "secret" }).Rows);
        }

        [Fact]
        public void Filter_user_matches_names_with_a_quote_or_a_bracket()
        {
            // An apostrophe and a bracket are special in DataView filter text, so these names test
            // how the filter handles them.
            Add("ut_f1", "Ann O'Neil");
            Add("ut_f2", "Bob [2]");
            DataView dv = DAL.DAL_USER.DAL_Filter_User("O'Neil", DAL.DAL_USER.GetAll());
            Assert.Equal("ut_f1", Assert.Single(dv.Cast<DataRowView>())["usr_code"]);
            // "b [" matching "Bob [2]" means a case-insensitive substring match is expected.
            dv = DAL.DAL_USER.DAL_Filter_User("b [", DAL.DAL_USER.GetAll());
            Assert.Equal("ut_f2", Assert.Single(dv.Cast<DataRowView>())["usr_code"]);
        }

        [Fact]
        public void Update_offer_sets_the_signed_in_users_offer()
        {
            int id = Add("ut_o", "Olga");
            // Update_Offer gets no user id, so it takes the user from this static field.
            DAL_GENERAL.Entered_user = new USER { usr_id = id };
            Assert.True(DAL.DAL_USER.Update_Offer(7));
            Assert.Equal(7, DAL.DAL_USER.Get(id).USR_OFFER);
        }

        [Fact]
        public void Get_gives_every_right_when_the_user_has_no_remote_access_rows()
        {
            // Makes C1 the only company, so the rights table's first row is for it.
            Db.Scalar("DELETE FROM company; INSERT INTO company (comp_code, comp_name) VALUES ('C1', 'Co')");
            DataTable rights = DAL.DAL_USER.Get(Add("ut_r", "Rita")).USR_CHART_REMOTE_TABLE;
            Assert.Equal("C1", rights.Rows[0]["comp_code"]);
            Assert.True((bool)rights.Rows[0]["Company"] && (bool)rights.Rows[0]["Settings"]);
        }

        [Fact]
        public void Update_setting_layout_and_condition_saves_chart_points_and_remote_rights()
        {
            int id = Add("ut_s", "Sam");
            // Company right 0 for offer 0 lets the test see a stored false before changing it.
            Db.Scalar("INSERT INTO usr_remote_access (usr_offer_fk, usr_id_fk, usr_rights_company) VALUES (0, " + id + ", 0)");
            USER usr = DAL.DAL_USER.Get(id);
            Assert.False((bool)usr.USR_CHART_REMOTE_TABLE.Rows[0]["Company"]);

            usr.USR_CHART_REMOTE_TABLE.Rows[0]["usr_rights_company"] = 1;
            DataRow added = usr.USR_CHART_REMOTE_TABLE.NewRow();
            foreach (DataColumn c in usr.USR_CHART_REMOTE_TABLE.Columns)
                if (c.ColumnName.StartsWith("usr_rights_")) added[c] = 1;
            added["usr_offer_fk"] = 3; added["usr_id_fk"] = id;
            usr.USR_CHART_REMOTE_TABLE.Rows.Add(added);
            var points = new DataTable();
            foreach (var c in new[] { "cpoints_id_pk", "cpoints_name", "cpoints_in", "cpoints_in_retn_code", "cpoints_out", "cpoints_out_retn_code", "cpoints_usr_id_fk" })
                points.Columns.Add(c, typeof(object));
            points.Rows.Add(DBNull.Value, "costs", "out", "r1", "o", "r2", id);
            // Update_setting_layout_and_condtion takes no arguments and reads these two static
            // tables.
            DAL_GENERAL.USR_CHART_REMOTE_TABLE = usr.USR_CHART_REMOTE_TABLE;
            DAL_GENERAL.USR_CHART_DETAILS_TABLE = points;

            Assert.True(DAL.DAL_USER.Update_setting_layout_and_condtion());
            // "0,3" means the existing offer 0 row was updated to 1 and the offer 3 row was
            // inserted after it, both with the company right set.
            Assert.Equal("0,3", Db.Scalar("SELECT GROUP_CONCAT(usr_offer_fk ORDER BY usr_remote_id) FROM usr_remote_access WHERE usr_id_fk = " + id + " AND usr_rights_company = 1"));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM chart_points WHERE cpoints_name = 'costs' AND cpoints_usr_id_fk = " + id)));
        }
    }
}
