/*
 * Passes each transport call to DAL_SQL.DAL_TRANSPORT when DAL_GENERAL.connection_type is 0 and to
 * DAL_MYSQL.DAL_TRANSPORT for any other value, checked again on every call. Nothing is cached or
 * changed here, so return values and exceptions are the backend's own.
 */
using MySql.Data.MySqlClient;

namespace DAL
{
    public class DAL_TRANSPORT
    {
        public DAL_TRANSPORT() { }
        /// <summary>
        /// Takes no input, so the number comes wholly from the chosen backend; the doubled
        /// semicolon in the else branch is an empty statement and changes nothing.
        /// </summary>
        public static int TRANSPORT_NEW_NO()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_TRANSPORT.TRANSPORT_NEW_NO();
            else
                return DAL_MYSQL.DAL_TRANSPORT.TRANSPORT_NEW_NO(); ;
        }
        /// <summary>
        /// Sends the bill number together with TRS_ID_PK, and how the key affects the answer is
        /// left to the backend.
        /// </summary>
        public static bool CHECK_BILL_NO_EXIT(int TRS_NO, int TRS_ID_PK)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_TRANSPORT.CHECK_BILL_NO_EXIT(TRS_NO, TRS_ID_PK);
            else
                return DAL_MYSQL.DAL_TRANSPORT.CHECK_BILL_NO_EXIT(TRS_NO, TRS_ID_PK);
        }
        public static int TRANSPORT_ADD(global::MODEL.TRANSPORT TRS)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_TRANSPORT.TRANSPORT_ADD(TRS);
            else
                return DAL_MYSQL.DAL_TRANSPORT.TRANSPORT_ADD(TRS);
        }
        public static bool TRANSPORT_UPDATE(global::MODEL.TRANSPORT TRS)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_TRANSPORT.TRANSPORT_UPDATE(TRS);
            else
                return DAL_MYSQL.DAL_TRANSPORT.TRANSPORT_UPDATE(TRS);
        }
        public static bool TRANSPORT_DELETE(int TRS_id_pk)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_TRANSPORT.TRANSPORT_DELETE(TRS_id_pk);
            else
                return DAL_MYSQL.DAL_TRANSPORT.TRANSPORT_DELETE(TRS_id_pk);
        }
        public static global::MODEL.TRANSPORT TRANSPORT_GET_BY_ID(int TRS_IS_PK)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_TRANSPORT.TRANSPORT_GET_BY_ID(TRS_IS_PK);
            else
                return DAL_MYSQL.DAL_TRANSPORT.TRANSPORT_GET_BY_ID(TRS_IS_PK);
        }
    }
}
