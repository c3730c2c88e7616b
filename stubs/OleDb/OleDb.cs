// Stand-in for System.Data.OleDb and the Jet engine behind config.mdb, which Mono does not
// implement and these machines lack. It is compiled into ONLINE_TADAWOLE (a source type wins over
// the framework's) and hands the work to MySql.Data: the database is named after the file in
// Data Source (config.mdb -> config), on the server and user given by the environment variable
// OLEDB_STANDIN_SERVER (default: this machine's MariaDB as the user backend).
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set
            {
                string file = Regex.Match(value, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
                string database = Path.GetFileNameWithoutExtension(file.Replace('\\', '/'));
                string server = Environment.GetEnvironmentVariable("OLEDB_STANDIN_SERVER")
                    ?? "Server=127.0.0.1;Uid=backend;Pwd=backend;SslMode=none";
                Inner.ConnectionString = server + ";Database=" + database + ";charset=utf8";
            }
        }

        public void Open()
        {
            try { Inner.Open(); }
            catch (MySqlException e) { throw new OleDbException(e); }
        }
        public void Close() { Inner.Close(); }
    }

    public class OleDbCommand
    {
        internal readonly MySqlCommand Inner = new MySqlCommand();
        private OleDbConnection connection;

        public OleDbConnection Connection
        {
            get { return connection; }
            set { connection = value; Inner.Connection = value.Inner; }
        }
        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }
        public MySqlParameterCollection Parameters { get { return Inner.Parameters; } }
        public int ExecuteNonQuery()
        {
            try { return Inner.ExecuteNonQuery(); }
            catch (MySqlException e) { throw new OleDbException(e); }
        }
    }

    // The engine's errors reach the program as OleDbException, as Jet's do.
    public class OleDbException : Exception
    {
        public OleDbException(MySqlException inner) : base(inner.Message, inner) { }
    }

    public class OleDbDataAdapter
    {
        private readonly MySqlDataAdapter inner;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            inner = new MySqlDataAdapter(selectCommandText, connection.Inner);
        }

        public int Fill(DataTable dataTable) { return inner.Fill(dataTable); }
    }
}
