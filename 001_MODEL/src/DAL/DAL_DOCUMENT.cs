/*
 * Forwards document add, update, delete and lookup to the SQL Server or MySQL document class,
 * chosen by DAL_GENERAL.connection_type with 0 selecting SQL Server and any other value MySQL.
 * None of its writes goes through MODEL.A5.a100. Its results are therefore the plain int and bool
 * of the chosen class, with no null case for a refusal.
 */
using MySql.Data.MySqlClient;
using DAL_DOCUMENT_SQL = DAL_SQL.DAL_DOCUMENT;
using DAL_DOCUMENT_MYSQL = DAL_MYSQL.DAL_DOCUMENT;

namespace DAL
{
    public class DAL_DOCUMENT
    {
        public DAL_DOCUMENT()
        {

        }

        public static int DOCUMENT_ADD(MODEL.DOCUMENT doc)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DOCUMENT_SQL.DOCUMENT_ADD(doc);
            else
                return DAL_DOCUMENT_MYSQL.DOCUMENT_ADD(doc);
        }

        public static bool DOCUMENT_UPDATE(MODEL.DOCUMENT doc)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DOCUMENT_SQL.DOCUMENT_UPDATE(doc);
            else
                return DAL_DOCUMENT_MYSQL.DOCUMENT_UPDATE(doc);
        }

        /// <summary>
        /// Deletion needs only the id, with no model object.
        /// </summary>
        public static bool DOCUMENT_DELETE(int id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DOCUMENT_SQL.DOCUMENT_DELETE(id);
            else
                return DAL_DOCUMENT_MYSQL.DOCUMENT_DELETE(id);
        }

        /// <summary>
        /// The model returned is built by the chosen class from DOC_ID.
        /// </summary>
        public static MODEL.DOCUMENT DOCUMENT_GET_BY_ID(int DOC_ID)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_DOCUMENT_SQL.DOCUMENT_GET_BY_ID(DOC_ID);
            else
                return DAL_DOCUMENT_MYSQL.DOCUMENT_GET_BY_ID(DOC_ID);
        }
    }
}
