/*
 * Gives every test class one connection string for the local test database, a call that points the
 * library's static connection settings at it, and two helpers that run raw SQL outside the library
 * to seed rows and check what it wrote.
 */
using System.Data;
using DAL;
using MySql.Data.MySqlClient;

namespace Tests
{
    // Points the library at the test database `backend` on this machine's MariaDB, MySQL back end.
    public static class Db
    {
        public const string Server = "Server=127.0.0.1;Uid=backend;Pwd=backend;SslMode=none;charset=utf8";
        public const string Backend = Server + ";Database=backend";

        /// <summary>
        /// Use writes static fields, so each test constructor calls it again before it touches the
        /// library.
        /// </summary>
        public static void Use()
        {
            DAL_GENERAL.str_connection_string = Backend;
            DAL_GENERAL.connection_type = 1;
        }

        public static DataTable Query(string sql, string conn = Backend)
        {
            var dt = new DataTable();
            using (var c = new MySqlConnection(conn))
                new MySqlDataAdapter(sql, c).Fill(dt);
            return dt;
        }

        public static object Scalar(string sql, string conn = Backend)
        {
            using (var c = new MySqlConnection(conn))
            {
                c.Open();
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }
    }
}
