/*
 * Checks whether an item id appears in any purchase, sale or transfer line. It counts the matching
 * rows across those three tables over a MySQL connection that is opened for each call.
 */
using System;
using MySql.Data.MySqlClient;

namespace AL_BIN
{
    public class AL_BIN_GENERAL
    {
        /// <summary>
        /// True when the item was bought, sold or moved between stores.
        /// </summary>
        public static bool MaterialIsUsed(int id)
        {
            using (MySqlConnection conn = new MySqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM (SELECT MAT_ID_FK FROM mat_puch UNION ALL SELECT MAT_ID_FK FROM mat_sale" +
                    " UNION ALL SELECT MAT_ID_FK FROM mat_trans) T WHERE MAT_ID_FK = @id", conn);
                cmd.Parameters.AddWithValue("@id", id);
                conn.Open();
                // Any count above zero makes this true. UNION ALL keeps duplicate ids, so one line
                // in any one table is enough.
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }
    }
}
