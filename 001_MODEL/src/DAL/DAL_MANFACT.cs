/*
 * Routes the Patern and bill operations on MANFACT records, plus one report, to a backend chosen
 * per call: a DAL_GENERAL.connection_type of 1 sends the call to DAL_MYSQL.DAL_MANFACT, and any
 * other value sends it to DAL_SQL.DAL_MANFACT. The setting is read on every call rather than
 * stored, so changing it redirects later calls at once. Arguments and results pass through
 * untouched, so numbering, validation and null results all come from the backend.
 */
using MODEL;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DAL_MySql = DAL_MYSQL.DAL_MANFACT;
using DAL_SqlServer = DAL_SQL.DAL_MANFACT;

namespace DAL
{
    public class DAL_MANFACT
    {

        #region Patern

        public DAL_MANFACT()
        {

        }

        /// <summary>
        /// Patern_New_NO and Bill_New_NO only relay the backend's number; nothing in this class
        /// stores or increments it.
        /// </summary>
        public static int Patern_New_NO()
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Patern_New_NO();
            else return DAL_SqlServer.Patern_New_NO();
        }
        /// <summary>
        /// The nullable int? here and the bool? from PATERN_UPDATE and PATERN_DELETE are returned
        /// as the backend gives them, so callers must handle null.
        /// </summary>
        public static int? PATERN_ADD(MANFACT bill)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.PATERN_ADD(bill);
            return DAL_SqlServer.PATERN_ADD(bill);
        }
        public static bool? PATERN_UPDATE(MANFACT bill)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.PATERN_UPDATE(bill);
            else return DAL_SqlServer.PATERN_UPDATE(bill);
        }
        public static bool? PATERN_DELETE(MANFACT bill, string notes)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.PATERN_DELETE(bill, notes);
            return DAL_SqlServer.PATERN_DELETE(bill, notes);
        }
        public static MANFACT PATERN_GET_BY_ID(int BIL_ID)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.PATERN_GET_BY_ID(BIL_ID);

            else return DAL_SqlServer.PATERN_GET_BY_ID(BIL_ID);
        }
        #endregion

        #region Manfact

        public static int Bill_New_NO()
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Bill_New_NO();
            else return DAL_SqlServer.Bill_New_NO();
        }
        /// <summary>
        /// The MANFACT record and the two BILL objects go to the backend in the order bill, input,
        /// output.
        /// </summary>
        public static int BILL_ADD(MANFACT bill,BILL input, BILL output)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.BILL_ADD(bill,input,output);
            else return DAL_SqlServer.BILL_ADD(bill, input, output);
        }
        public static bool BILL_UPDATE(MANFACT bill)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.BILL_UPDATE(bill);
            else return DAL_SqlServer.BILL_UPDATE(bill);
        }
        /// <summary>
        /// notes goes to the backend together with the record, as it does in PATERN_DELETE.
        /// </summary>
        public static bool BILL_DELETE(MANFACT bill, string notes)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.BILL_DELETE(bill, notes);
            return DAL_SqlServer.BILL_DELETE(bill, notes);
        }
        public static MANFACT BILL_GET_BY_ID(int BIL_ID)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.BILL_GET_BY_ID(BIL_ID);

            else return DAL_SqlServer.BILL_GET_BY_ID(BIL_ID);

        }
        #endregion

        /// <summary>
        /// p goes to the backend unchanged, and the DataTable that comes back is the backend's own.
        /// </summary>
        public static DataTable Manfact_Report(Parm p)
        {
            if (DAL_GENERAL.connection_type == 1) return DAL_MySql.Manfact_Report(p);
            return DAL_SqlServer.Manfact_Report(p);
        }

    }
}
