/*
 * Copies new data from a remote MySQL database into a local Access file, and does it from a form
 * that cannot be seen (zero opacity, no taskbar entry). On load the form tries a test read of the
 * local settings table and then starts backgroundWorker1. The worker runs four steps in order: it
 * pulls new support_files rows, then new support_post rows, then the current version value, then
 * the price-post dates. The form closes itself when that worker completes. MySQL errors are caught
 * and ignored, and most local write failures set the shared error flag, so one failed step does
 * not stop the later ones.
 */
using System;
using System.Data;
using System.Data.OleDb;
using MySql.Data;
using MySql.Data.MySqlClient;

using System.Windows.Forms;
using System.ComponentModel;



namespace ONLINE_TADAWOLE
{
    public partial class Form1 : Form
    {
        
        /// <summary>
        /// MySQL connection used for every remote read in the worker; each step opens and closes it
        /// again.
        /// </summary>
        public string remote_connection_string = "SERVER=db.example;port=3306;DATABASE='app_db';UID='app_user';PASSWORD='<password>';CHARSET=utf8;";
        /// <summary>
        /// Jet OLE DB connection to config.mdb in the application's startup folder; every local
        /// read and write builds its connection from this string.
        /// </summary>
        string str_connection_string = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + "\\config.mdb;Jet OLEDB:DATABASE Password=<password>";
        /// <summary>
        /// Set to true by the local read and write failures that are caught below.
        /// </summary>
        bool error = false;
 

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The test read's outcome is only recorded in error; the sync worker is started whether or
        /// not the local database opened.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            //test connection
            OleDbConnection new_conn = new OleDbConnection();
            new_conn.ConnectionString = str_connection_string;
            try
            {
                new_conn.Open();
                DataTable dt = new DataTable();
                OleDbDataAdapter da = new OleDbDataAdapter("select * from settings", new_conn);
                da.Fill(dt);
            }
            catch (Exception e1)
            {
                error = true;
            }
            backgroundWorker1.RunWorkerAsync();

        }


        /// <summary>
        /// Runs the query on its own fresh connection and closes it in finally; on any exception it
        /// sets error and returns whatever was filled, possibly an empty table.
        /// </summary>
        public DataTable select_without_ex(string strQuery)
        {
            DataTable dt = new DataTable();
            OleDbConnection new_conn = new OleDbConnection();
            new_conn.ConnectionString = str_connection_string;
            try
            {

                new_conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(strQuery, new_conn);
                da.Fill(dt);

            }
            catch (Exception ex)
            {
                error = true;
            }
            finally
            {
                new_conn.Close();
            }
            return dt;
        }

        /// <summary>
        /// Runs on the worker thread. The steps reuse myconn and conn, and each step opens and
        /// closes them, so the steps must stay sequential.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {

            //download updates
            OleDbConnection conn = new OleDbConnection(str_connection_string);
            DataTable dt = new DataTable();
            MySqlConnection myconn = new MySqlConnection();
            myconn.ConnectionString = remote_connection_string;
            DataTable table = new DataTable();
            string sql = "";

            DataTable dt_no = select_without_ex("SELECT MAX(id_pk)    as New_Number FROM support_files ");
            // MAX yields one row, and it is DBNull when the local table is empty; MID then stays
            // -1, so "id_pk > -1" requests every is_fix=1 row. With a local maximum of 57, only
            // remote ids 58 and up are fetched.
            int MID = -1;
            if (dt_no.Rows[0][0] != System.DBNull.Value)
                MID = int.Parse(dt_no.Rows[0][0].ToString());
            sql = "select * from support_files where is_fix=1 and id_pk > " + MID;
            // If the remote read fails, table stays empty and the insert loop below does nothing.
            try
            {
                myconn.Open();
                MySqlDataAdapter dataAdapter43 = new MySqlDataAdapter(sql, myconn);
                dataAdapter43.Fill(table);
            }
            catch (MySqlException ex)
            {

            }
            finally
            {
                myconn.Close();

            }
            // Each row is inserted with its remote id_pk, which keeps the local MAX in step with
            // the remote ids for the next run. A failed local insert is caught here, so the
            // later steps still run.
            try
            {

                conn.Open();
                foreach (DataRow drSource in table.Rows)
                {
                    OleDbCommand sqlcmd = new OleDbCommand();
                    sqlcmd.Connection = conn;
                    // The remote column name is stored in the local column name1.
                    sqlcmd.CommandText = @"INSERT INTO support_files (id_pk,name1,url,add_date)values(@id_pk,@name,@url,@add_date)";
                    sqlcmd.Parameters.AddWithValue("@id_pk", drSource["id_pk"]);
                    sqlcmd.Parameters.AddWithValue("@name", drSource["name"]);
                    sqlcmd.Parameters.AddWithValue("@url", drSource["url"]);
                    sqlcmd.Parameters.AddWithValue("@add_date", drSource["add_date"]);
                    sqlcmd.ExecuteNonQuery();
                }
            }
            catch (OleDbException ex)
            {
                error = true;
            }
            finally
            {
                conn.Close();
            }

            //***************
            dt_no = select_without_ex("SELECT  MAX(id_pk)  as New_Number FROM support_post ");
            
            MID = -1;
            if (dt_no.Rows[0][0] != System.DBNull.Value)
                MID = int.Parse(dt_no.Rows[0][0].ToString());
            // A fresh table is needed here, so the support_files rows from the first step are not
            // inserted again into support_post.
            table = new DataTable();
            // Uses the same incremental rule as support_files, based on the local maximum id_pk of
            // support_post.
            sql = "select * from support_post where is_fix=1 and id_pk>" + MID;
            try
            {
                myconn.Open();
                MySqlDataAdapter dataAdapter43 = new MySqlDataAdapter(sql, myconn);
                dataAdapter43.Fill(table);
            }
            catch (MySqlException ex)
            {
            }
            finally
            {
                myconn.Close();

            }
            try
            {

                conn.Open();
                foreach (DataRow drSource in table.Rows)
                {
                    OleDbCommand sqlcmd = new OleDbCommand();
                    sqlcmd.Connection = conn;
                    sqlcmd.CommandText = @"INSERT INTO support_post (
                                                                         id_pk
                                                                        ,title   
                                                                        ,subject  
                                                                        ,add_date
                                                                         )values(
                                                                         @id_pk
                                                                        ,@title
                                                                        ,@subject
                                                                        ,@add_date
                                                                         )";

                    sqlcmd.Parameters.AddWithValue("@id_pk", drSource["id_pk"]);
                    sqlcmd.Parameters.AddWithValue("@title", drSource["title"]);
                    sqlcmd.Parameters.AddWithValue("@subject", drSource["subject"]);
                    sqlcmd.Parameters.AddWithValue("@add_date", drSource["add_date"]);

                    sqlcmd.ExecuteNonQuery();
                }
            }
            catch (OleDbException ex)
            {
                error = true;
            }
            finally
            {
                conn.Close();
            }



            //*********** 
            DataTable dt4 = new DataTable();
            // Reads the remote version value that is copied locally below.
            sql = "select ver_dolar from support_version  ";
            try
            {
                myconn.Open();
                MySqlDataAdapter dataAdapter44 = new MySqlDataAdapter(sql, myconn);
                dataAdapter44.Fill(dt4);
            }
            catch (MySqlException ex)
            {
            }
            finally
            {
                myconn.Close();

            }

            OleDbConnection conn_local = new OleDbConnection();
            conn_local.ConnectionString = str_connection_string;
            try
            {
                conn_local.Open();
                OleDbCommand CMD = new OleDbCommand();
                CMD.Connection = conn_local;
                // With no WHERE clause, every local support_version row gets the ver_dolar of the
                // first remote row. If the remote read failed, dt4 has no rows, so Rows[0] throws,
                // and the general catch leaves the local version unchanged.
                CMD.CommandText = "update support_version set ver=@ver";
                CMD.Parameters.AddWithValue("@ver", dt4.Rows[0][0]);
                CMD.ExecuteNonQuery();
                conn_local.Close();
            }
            catch (Exception e1)
            {
            }

            //***************
            table = new DataTable();
            // Unlike the two steps above, this fetches the whole remote table on every run.
            sql = "select * from support_price_post";
            try
            {
                myconn.Open();
                MySqlDataAdapter dataAdapter43 = new MySqlDataAdapter(sql, myconn);
                dataAdapter43.Fill(table);
            }
            catch (MySqlException ex)
            {
            }
            finally
            {
                myconn.Close();

            }
            try
            {

                conn.Open();
                foreach (DataRow drSource in table.Rows)
                {
                    OleDbCommand sqlcmd = new OleDbCommand();
                    sqlcmd.Connection = conn;
                    // With no WHERE clause, each remote row overwrites every local row. If the
                    // remote rows are A then B, every local row ends with B's sup_date and
                    // last_update_no.
                    sqlcmd.CommandText = @"update support_price_post set sup_date=@sup_date,last_update_no=@last_update_no";
                    sqlcmd.Parameters.AddWithValue("@sup_date", drSource["sup_date"]);
                    sqlcmd.Parameters.AddWithValue("@last_update_no", drSource["last_update_no"]);
                    sqlcmd.ExecuteNonQuery();
                }
            }
            catch (OleDbException ex)
            {
                error = true;
            }
            finally
            {
                conn.Close();
            }
          

        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork ends, whether it finished normally or with an uncaught exception
            // (e.Error is not inspected), so the hidden form always closes once the sync attempt
            // is over.
            this.Close();
        }

        private void bw_log_DoWork(object sender, DoWorkEventArgs e)
        {

        }
    }
}
