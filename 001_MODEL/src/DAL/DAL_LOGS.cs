/*
 * Forwards log writes, queries and deletes to one of two backend classes, re-reading
 * DAL_GENERAL.connection_type on each call: 1 selects DAL_MYSQL.DAL_LOGS and any other value
 * selects DAL_SQL.DAL_LOGS.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DAL_MySql = DAL_MYSQL.DAL_LOGS;
using DAL_SqlServer = DAL_SQL.DAL_LOGS;

namespace DAL
{
   public class DAL_LOGS
    {
       public DAL_LOGS() { }
       public static void LOG_ADD(LOGS log)
       {
           if (DAL_GENERAL.connection_type == 1)  DAL_MySql.LOG_ADD(log);
           else DAL_SqlServer.LOG_ADD(log);
       }
       public static DataTable LOGS_GET(Parm p, string cond)
       {
           if (DAL_GENERAL.connection_type == 1) return DAL_MySql.LOGS_GET(p, cond);
           return DAL_SqlServer.LOGS_GET(p, cond);
       }
       /// <summary>
       /// ids arrives as one string and goes to the backend unchanged.
       /// </summary>
       public static bool LOGS_DELETE(string ids)
       {
           if (DAL_GENERAL.connection_type == 1) return DAL_MySql.LOGS_DELETE(ids);
           return DAL_SqlServer.LOGS_DELETE(ids);
       }
       
    }
}
