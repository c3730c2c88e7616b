/*
 * Sends reminder create, update, delete, lookup, listing and filter calls to
 * DAL_MYSQL.DAL_REMINDER when DAL_GENERAL.connection_type is 1, and to DAL_SQL.DAL_REMINDER for
 * any other value. The setting is re-read on every call. Nothing is cached or validated here, so
 * return values and failures come from the backend.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DAL_MySql = DAL_MYSQL.DAL_REMINDER;
using DAL_SqlServer = DAL_SQL.DAL_REMINDER;

namespace DAL
{
    public class DAL_REMINDER
    {
       public DAL_REMINDER() { }
       public static int Reminder_Add(REMINDER rem)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Reminder_Add(rem);
            return DAL_SqlServer.Reminder_Add(rem);
        }
        public static bool Reminder_update(REMINDER rem)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Reminder_update(rem);
            return DAL_SqlServer.Reminder_update(rem);
        }
        public static bool Reminder_Delete(int rem_id)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Reminder_Delete(rem_id);
            return DAL_SqlServer.Reminder_Delete(rem_id);
        }

        public static REMINDER Reminder_Get(int rem_id)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Reminder_Get(rem_id);
            return DAL_SqlServer.Reminder_Get(rem_id);
        }
        /// <summary>
        /// cond goes as given to the backend listing call.
        /// </summary>
        public static DataTable Reminder_All_Get(string cond)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Reminder_All_Get(cond);
            return DAL_SqlServer.Reminder_All_Get(cond);
        }
        /// <summary>
        /// Unlike Reminder_All_Get, this takes a DataTable the caller already holds, together with
        /// strFilter, and returns the backend's DataView.
        /// </summary>
        public static DataView Reminder_Filter(string strFilter, DataTable dt_out)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Reminder_Filter(strFilter, dt_out);
            return DAL_SqlServer.Reminder_Filter(strFilter, dt_out);
        }
           
    }
}
