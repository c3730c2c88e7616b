/*
 * Tests DAL_LOGS as user 501, named logger, on machine pc-logs. The constructor recreates that
 * user in system_users, so that LOGS_GET can show the name, and it deletes the user's old log
 * entries.
 */
using System;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class LogsTests
    {
        public LogsTests()
        {
            Db.Use();
            DAL_GENERAL.Entered_user = new USER { usr_id = 501, usr_name = "logger" };
            DAL_GENERAL.pc_name = "pc-logs";
            DAL_GENERAL.one_op("DELETE FROM system_users WHERE user_id = 501");
            DAL_GENERAL.one_op("INSERT INTO system_users VALUES (501, 'logger')");
            DAL_GENERAL.one_op("DELETE FROM setup_logs WHERE user_id = 501");
        }

        [Fact]
        public void Log_add_writes_an_entry_that_logs_get_lists_with_the_user_name()
        {
            // The user and machine fields of LOGS are not what gets stored: the entry is found
            // under user 501 and pc-logs, which come from DAL_GENERAL.
            DAL.DAL_LOGS.LOG_ADD(new LOGS { user_machine_id = "m1", user_id = "u1", kind = "add", description = "first", station_cd = "S1" });
            // The second argument is SQL text appended to the query. Its @in_s_date and @in_d_date
            // are filled from the Parm dates, here one hour either side of now.
            var dt = DAL.DAL_LOGS.LOGS_GET(new Parm { s_date = DateTime.Now.AddHours(-1), d_date = DateTime.Now.AddHours(1) },
                "AND A.user_id = 501 AND d_date_created BETWEEN @in_s_date AND @in_d_date");
            Assert.Single(dt.Rows);
            Assert.Equal("logger", dt.Rows[0]["user_name"]);
            Assert.Equal("pc-logs", dt.Rows[0]["str_pc_name"]);
            Assert.Equal("first", dt.Rows[0]["description"]);
            Assert.Empty(DAL.DAL_LOGS.LOGS_GET(new Parm { s_date = DateTime.Now.AddDays(-3), d_date = DateTime.Now.AddDays(-2) },
                "AND A.user_id = 501 AND d_date_created BETWEEN @in_s_date AND @in_d_date").Rows);
        }

        [Fact]
        public void Logs_delete_removes_the_listed_ids_and_an_empty_list_gives_false()
        {
            DAL.DAL_LOGS.LOG_ADD(new LOGS { kind = "a" });
            DAL.DAL_LOGS.LOG_ADD(new LOGS { kind = "b" });
            DAL.DAL_LOGS.LOG_ADD(new LOGS { kind = "c" });
            var ids = Db.Query("SELECT n_id FROM setup_logs WHERE user_id = 501 ORDER BY n_id");
            Assert.Equal(3, ids.Rows.Count);
            // LOGS_DELETE takes the ids as SQL list text, one bare and one quoted, and removes
            // both, which leaves entry c. An empty list deletes nothing and gives false.
            Assert.True(DAL.DAL_LOGS.LOGS_DELETE(ids.Rows[0][0] + ", '" + ids.Rows[1][0] + "'"));
            Assert.Equal("c", Db.Scalar("SELECT kind FROM setup_logs WHERE user_id = 501"));
            Assert.False(DAL.DAL_LOGS.LOGS_DELETE(""));
            Assert.Equal(1L, Convert.ToInt64(Db.Scalar("SELECT COUNT(*) FROM setup_logs WHERE user_id = 501")));
        }
    }
}
