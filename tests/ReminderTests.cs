/*
 * Tests DAL_REMINDER as user 808. The constructor deletes that user's reminders, and Add saves one
 * reminder with fixed values and the chosen description, returning its id.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using MODEL;
using Xunit;

namespace Tests
{
    public class ReminderTests
    {
        public ReminderTests()
        {
            Db.Use();
            DAL_GENERAL.Entered_user = new USER { usr_id = 808 };
            Db.Scalar("DELETE FROM reminders WHERE created_by = 808");
        }

        static int Add(string description)
        {
            return DAL.DAL_REMINDER.Reminder_Add(new REMINDER
            {
                rem_date = new DateTime(2025, 3, 4), R_time = new DateTime(2025, 3, 4, 9, 30, 0),
                rem_description = description, Disease = "flu", Mobile = 'Y', Msg = "call"
            });
        }

        [Fact]
        public void Add_update_get_and_delete_a_reminder()
        {
            int id = Add("first");
            Assert.True(id > 0);
            REMINDER got = DAL.DAL_REMINDER.Reminder_Get(id);
            Assert.Equal(id, got.rem_id);
            Assert.Equal(new DateTime(2025, 3, 4), got.rem_date);
            // Only the time of day of R_time is compared, so the date part it carries is not
            // checked.
            Assert.Equal(new TimeSpan(9, 30, 0), got.R_time.TimeOfDay);
            Assert.Equal("first", got.rem_description);
            Assert.Equal('Y', got.Mobile);
            // usr_id comes back as 808, taken from DAL_GENERAL.Entered_user rather than set on the
            // REMINDER.
            Assert.Equal(808, got.usr_id);

            got.rem_description = "second"; got.Msg = "sms";
            Assert.True(DAL.DAL_REMINDER.Reminder_update(got));
            got = DAL.DAL_REMINDER.Reminder_Get(id);
            Assert.Equal("second", got.rem_description);
            Assert.Equal("sms", got.Msg);

            Assert.True(DAL.DAL_REMINDER.Reminder_Delete(id));
            Assert.Equal(0, DAL.DAL_REMINDER.Reminder_Get(id).rem_id);
        }

        [Fact]
        public void All_get_takes_a_condition_and_filter_finds_by_id_or_description()
        {
            int a = Add("alpha");
            int b = Add("beta");
            // Reminder_All_Get takes its condition as raw SQL, WHERE included, and returns the id
            // and description as r_id and description.
            DataTable dt = DAL.DAL_REMINDER.Reminder_All_Get("WHERE created_by = 808");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(b, Convert.ToInt32(DAL.DAL_REMINDER.Reminder_All_Get("WHERE created_by = 808 AND description = 'beta'").Rows[0]["r_id"]));

            // Reminder_Filter returns rows of dt as DataRowViews, matching the text either as an
            // id or as a description; -1 matches neither.
            Assert.Equal("alpha", Assert.Single(DAL.DAL_REMINDER.Reminder_Filter(a.ToString(), dt).Cast<DataRowView>())["description"]);
            Assert.Equal(b, Convert.ToInt32(Assert.Single(DAL.DAL_REMINDER.Reminder_Filter("beta", dt).Cast<DataRowView>())["r_id"]));
            Assert.Empty(DAL.DAL_REMINDER.Reminder_Filter("-1", dt).Cast<DataRowView>());
        }

        [Fact]
        public void A_failed_add_gives_zero()
        {
            // A 201-character Disease makes the insert fail, and this add reports that as 0, where
            // DOCUMENT_ADD uses -1.
            Assert.Equal(0, DAL.DAL_REMINDER.Reminder_Add(new REMINDER { Disease = new string('x', 201) }));
        }
    }
}
