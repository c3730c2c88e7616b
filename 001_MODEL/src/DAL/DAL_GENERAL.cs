/*
 * Holds the program's shared state and a static data layer that runs SQL text against MySQL or SQL
 * Server. The choice is made on each call from connection_type, and the connection comes from
 * str_connection_string, so both must be set before the first query. Each query helper opens its
 * own connection, runs one statement or a fixed-size transaction, and closes it again. Date
 * arguments are bound under fixed names such as @_Date_From, and the caller's SQL must use those
 * names. Around these sit formatters driven by current_settings, value converters, account-path
 * and journal builders over model objects, and thin wrappers over MySql.Data calls. select_link
 * and db_info_get read server_address from dt_local_settings, so that table must be loaded before
 * they run.
 */
using MODEL;
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace DAL
{
    public partial class DAL_GENERAL
    {
        /// <summary>
        /// These values are shared by every caller in the process. connection_type and
        /// str_connection_string are read afresh on every database call below, so changing either
        /// one redirects all later calls.
        /// </summary>
        public static string GUID = "";
        public static int app_version = 317;
        public static int new_version = 0;
        public static string version_type = "restaurant";
        /// <summary>
        /// The value 1 sends every helper that checks this field to MySQL. Any other value,
        /// including the default 0, sends it to SQL Server.
        /// </summary>
        public static int connection_type = 0;
        public static string remote_connection_string = "";
        /// <summary>
        /// This is null until it is set, so a helper called before then fails when it opens its
        /// connection.
        /// </summary>
        public static string str_connection_string = null;
        public static string db_name = "";
        /// <summary>
        /// This starts as an empty USER, so Log_Record reads its default usr_id until the object is
        /// replaced.
        /// </summary>
        public static USER Entered_user = new USER();
        public static bool finish = false;
        public static BILL copy_bill = null;
        public static MANFACT copy_man_patern = null;
        public static DataTable copy_items = null;
        public static DataTable cut_debit_items = null;
        public static Debit copy_debit = null;
        public static Debit copy_voucher = null;
        public static Debit copy_Command = null;
        public static string Token = "";
        public static string pc_name = "";
        public static byte[] Header_Imag = null;
        /// <summary>
        /// The value formatters below read their decimal counts and format symbols from this object
        /// on every call.
        /// </summary>
        public static SETTING_GENERAL current_settings = new SETTING_GENERAL();
        public static SETTING_RESTURANT setting_resturant = new SETTING_RESTURANT();
        /// <summary>
        /// This table must be loaded before local_Setting_get, select_link or db_info_get run.
        /// While it is null, those calls throw NullReferenceException.
        /// </summary>
        public static DataTable dt_local_settings = null;
        public static DataTable dt_local_size_location = null;
        public static DataTable dt_local_shortcuts = null;
        public static DataTable DT_MINQUNTITY = null;
        public static DataTable DT_ENDDATE = null;
        public static DataTable DT_REMINDER = null;
        public static DataTable dt_setting_layout { get; set; }
        public static DataTable dt_setting_condition { get; set; }
        public static DataTable dt_setting_forms { get; set; }
        public static DataTable dt_material { get; set; }
        public static DataTable dt_accounts { get; set; }
        public static DataTable dt_cur { get; set; }
        public static DataTable dt_path { get; set; }
        /// <summary>
        /// Unlike the tables around it, this one starts as an empty DataTable rather than null.
        /// </summary>
        public static DataTable dt_help_daily = new DataTable();
        public static DataTable DT_ONLINE_POST = null;
        public static DataTable DT_ONLINE_FILES = null;
        [DllImport("Rockey4ND.dll")]
        static extern ushort Rockey(
        ushort function,
        out ushort handle,
        out uint lp1,
        out uint lp2,
        out ushort p1,
        out ushort p2,
        out ushort p3,
        out ushort p4,
        ref byte buffer
        );
        static ushort RY_FIND;
        static ushort RY_OPEN;
        static ushort RY_READ_USERID;
        static ushort[] m_Handle = new ushort[8];
        /// <summary>
        /// Each character that Char.IsNumber accepts is replaced by the char decoded from a
        /// two-byte UTF-8 sequence. The first byte is always 217 and the second is 160 plus the
        /// digit's numeric value. All other characters are copied unchanged, in order.
        /// </summary>
        public static string ConvertToArabicNumerals(string input)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            Decoder decoder = utf8.GetDecoder();
            StringBuilder output = new StringBuilder();
            char[] charSet = new char[1];
            byte[] byteSet = new byte[2];
            // The second byte's starting value is overwritten for every digit before the decoder
            // reads it, so only the first byte stays fixed.
            byteSet[0] = (byte)217; byteSet[1] = (byte)144;
            char[] ch = input.ToCharArray();
            foreach (char c in ch)
            {
                if (Char.IsNumber(c))
                {
                    // For the digit 7 the second byte is 160 + 7 = 167, and for 0 it is 160.
                    byteSet[1] = Convert.ToByte(160 + Char.GetNumericValue(c));
                    // Each call hands the decoder one complete two-byte sequence, so it writes
                    // exactly one char into charSet[0] and keeps no partial state between digits.
                    int charLength = decoder.GetChars(byteSet, 0, 2, charSet, 0);
                    output.Append(charSet[0]);
                }
                else
                {
                    output.Append(c);
                }
            }
            return (output.ToString());
        }
        /// <summary>
        /// The input is read as a date laid out year-month-day, with four, two and two digits at
        /// offsets 0, 5 and 8. It comes back as day-month-year, joined by '-', with its digits
        /// converted. The characters at offsets 4 and 7 are never read, so any separator works.
        /// Input shorter than ten characters makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string ConvertToArabicDate(string input)
        {
            string y = ConvertToArabicNumerals((input.Substring(0, 4)));
            string m = ConvertToArabicNumerals((input.Substring(5, 2)));
            string d = ConvertToArabicNumerals((input.Substring(8, 2)));
            return (d + '-' + m + '-' + y);
        }
        /// <summary>
        /// Runs one text statement on a new connection chosen by connection_type: 1 means MySQL and
        /// any other value means SQL Server. It returns true on success.
        /// </summary>
        public static bool one_op(string strSQL)
        {
            bool result = false;
            // The branch is picked per call, so one process can switch back ends between
            // statements by changing connection_type.
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    MySqlCommand comm = new MySqlCommand(strSQL, conn);
                    comm.CommandType = CommandType.Text;
                    try
                    {
                        conn.Open();
                        // The affected-row count is not checked, so a statement that changes no
                        // rows still returns true.
                        int affected = comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch (MySqlException e)
                    {
                        result = false;
                        // Only driver error number 1005 becomes a false return. Every other driver
                        // error is rethrown, so a caller sees false for that code alone.
                        if (e.Number != 1005)
                            throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    SqlCommand comm = new SqlCommand(strSQL, conn);
                    comm.CommandType = CommandType.Text;
                    try
                    {
                        conn.Open();
                        int affected = comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch (SqlException e)
                    {
                        result = false;
                        if (e.Number != 1005)
                            throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return result;
        }
        public static bool one_op(string strSQL, DateTime parm1, DateTime parm2)
        {
            bool result = false;
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    MySqlCommand comm = new MySqlCommand(strSQL, conn);
                    comm.CommandType = CommandType.Text;
                    try
                    {
                        conn.Open();
                        // The parameters are added after Open. That works because they are only
                        // sent to the server when ExecuteNonQuery runs.
                        MySqlParameter param = comm.Parameters.AddWithValue("@_Date_From", parm1);
                        MySqlParameter param1 = comm.Parameters.AddWithValue("@_Date_To", parm2);
                        int affected = comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception e)
                    {
                        result = false;
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    SqlCommand comm = new SqlCommand(strSQL, conn);
                    comm.CommandType = CommandType.Text;
                    try
                    {
                        conn.Open();
                        SqlParameter param = comm.Parameters.Add("@_Date_From", parm1);
                        SqlParameter param1 = comm.Parameters.Add("@_Date_To", parm2);

                        int affected = comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception e)
                    {
                        result = false;
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return result;
        }
        public static bool one_op(string strSQL, DateTime parm1, DateTime parm2, DateTime parm4)
        {
            bool result = false;
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    MySqlCommand comm = new MySqlCommand(strSQL, conn);
                    comm.CommandType = CommandType.Text;
                    try
                    {
                        conn.Open();
                        MySqlParameter param = comm.Parameters.AddWithValue("@_Date_From", parm1);
                        MySqlParameter param1 = comm.Parameters.AddWithValue("@_Date_To", parm2);
                        MySqlParameter param2 = comm.Parameters.AddWithValue("@_Date_Period", parm4);

                        int affected = comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception e)
                    {
                        result = false;
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    SqlCommand comm = new SqlCommand(strSQL, conn);
                    comm.CommandType = CommandType.Text;
                    try
                    {
                        conn.Open();
                        SqlParameter param = comm.Parameters.Add("@_Date_From", parm1);
                        SqlParameter param1 = comm.Parameters.Add("@_Date_To", parm2);
                        SqlParameter param2 = comm.Parameters.Add("@_Date_Period", parm4);

                        int affected = comm.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception e)
                    {
                        result = false;
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Fills a new table from the query's result set. A query that returns no rows gives an
        /// empty table whose columns still come from the result. Errors from opening the connection
        /// or filling the table reach the caller.
        /// </summary>
        public static DataTable select(string strQuery)
        {
            DataTable dt = new DataTable();

            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        conn.Open();
                        MySqlDataAdapter da = new MySqlDataAdapter(strQuery, conn);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        conn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(strQuery, conn);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return dt;
        }
        public static DataTable select(string strQuery, DateTime parm1)
        {
            DataTable dt = new DataTable();

            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        MySqlParameter param = cmd.Parameters.AddWithValue("@_Date_From", parm1);
                        conn.Open();
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        SqlCommand cmd = new SqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        SqlParameter param = cmd.Parameters.Add("@_Date_From", parm1);
                        conn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (SqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return dt;
        }
        public static DataTable select(string strQuery, DateTime parm1, DateTime parm2)
        {
            DataTable dt = new DataTable();

            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        MySqlParameter param = cmd.Parameters.AddWithValue("@_Date_From", parm1.Date);
                        MySqlParameter param1 = cmd.Parameters.AddWithValue("@_Date_To", parm2.Date);
                        conn.Open();
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        SqlCommand cmd = new SqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        SqlParameter param = cmd.Parameters.Add("@_Date_From", parm1.Date);
                        SqlParameter param1 = cmd.Parameters.Add("@_Date_To", parm2.Date);
                        conn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (SqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return dt;
        }
        public static DataTable select(string strQuery, DateTime parm1, DateTime parm2, DateTime parm3
            , DateTime parm4)
        {
            DataTable dt = new DataTable();

            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        MySqlParameter param = cmd.Parameters.AddWithValue("@_Date_From", parm1.Date);
                        MySqlParameter param1 = cmd.Parameters.AddWithValue("@_Date_To", parm2.Date);
                        MySqlParameter param2 = cmd.Parameters.AddWithValue("@_Date_From2", parm3.Date);
                        MySqlParameter param3 = cmd.Parameters.AddWithValue("@_Date_To2", parm4.Date);
                        conn.Open();
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        SqlCommand cmd = new SqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        SqlParameter param = cmd.Parameters.Add("@_Date_From", parm1.Date);
                        SqlParameter param1 = cmd.Parameters.Add("@_Date_To", parm2.Date);
                        SqlParameter param2 = cmd.Parameters.Add("@_Date_From2", parm3.Date);
                        SqlParameter param3 = cmd.Parameters.Add("@_Date_To2", parm4.Date);
                        conn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (SqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// s1 and then s2 run in one transaction on one connection. On a driver error both roll
        /// back and the method returns false without rethrowing. The connection is opened before
        /// the try, so a failure to connect throws instead of returning false.
        /// </summary>
        public static bool Multi_op(string s1, string s2)
        {
            bool res = true;
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    conn.Open();

                    MySqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        MySqlCommand comm1 = new MySqlCommand(s1, conn, trans);
                        comm1.CommandType = CommandType.Text;
                        int affected1 = comm1.ExecuteNonQuery();
                        MySqlCommand comm2 = new MySqlCommand(s2, conn, trans);
                        comm2.CommandType = CommandType.Text;
                        int affected2 = comm2.ExecuteNonQuery();

                        // Commit comes only after both statements succeed, so s2 may rely on the
                        // rows s1 changed.
                        trans.Commit();
                    }
                    catch (MySqlException e)
                    {
                        trans.Rollback();
                        res = false;
                    }
                    conn.Close();
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    conn.Open();

                    SqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        SqlCommand comm1 = new SqlCommand(s1, conn, trans);
                        comm1.CommandType = CommandType.Text;
                        int affected1 = comm1.ExecuteNonQuery();
                        SqlCommand comm2 = new SqlCommand(s2, conn, trans);
                        comm2.CommandType = CommandType.Text;
                        int affected2 = comm2.ExecuteNonQuery();

                        trans.Commit();
                    }
                    catch (SqlException e)
                    {
                        trans.Rollback();
                        res = false;
                    }
                    conn.Close();
                }
            }


            return res;
        }
        /// <summary>
        /// This works like Multi_op with three statements, except that only error 1005 ends in a
        /// false return after rollback. Any other driver error is rolled back and then rethrown.
        /// </summary>
        public static bool Three_op(string s1, string s2, string s3)
        {
            bool res = true;
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    conn.Open();

                    MySqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        MySqlCommand comm1 = new MySqlCommand(s1, conn, trans);
                        comm1.CommandType = CommandType.Text;
                        int affected1 = comm1.ExecuteNonQuery();
                        MySqlCommand comm2 = new MySqlCommand(s2, conn, trans);
                        comm2.CommandType = CommandType.Text;
                        int affected2 = comm2.ExecuteNonQuery();
                        MySqlCommand comm3 = new MySqlCommand(s3, conn, trans);
                        comm3.CommandType = CommandType.Text;
                        int affected3 = comm3.ExecuteNonQuery();

                        trans.Commit();
                    }
                    catch (MySqlException e)
                    {
                        trans.Rollback();
                        res = false;
                        if (e.Number != 1005)
                            throw e;
                    }
                    conn.Close();
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    conn.Open();

                    SqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        SqlCommand comm1 = new SqlCommand(s1, conn, trans);
                        comm1.CommandType = CommandType.Text;
                        int affected1 = comm1.ExecuteNonQuery();
                        SqlCommand comm2 = new SqlCommand(s2, conn, trans);
                        comm2.CommandType = CommandType.Text;
                        int affected2 = comm2.ExecuteNonQuery();
                        SqlCommand comm3 = new SqlCommand(s3, conn, trans);
                        comm3.CommandType = CommandType.Text;
                        int affected3 = comm3.ExecuteNonQuery();

                        trans.Commit();
                    }
                    catch (SqlException e)
                    {
                        trans.Rollback();
                        res = false;
                        if (e.Number != 1005)
                            throw e;
                    }
                    conn.Close();
                }
            }
            return res;
        }
        /// <summary>
        /// Four statements run in one transaction. On MySQL, a driver error rolls everything back
        /// and is rethrown, so that branch returns true or throws.
        /// </summary>
        public static bool Four_op(string s1, string s2, string s3, string s4)
        {
            bool res = true;
            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    conn.Open();

                    MySqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        MySqlCommand comm1 = new MySqlCommand(s1, conn, trans);
                        comm1.CommandType = CommandType.Text;
                        int affected1 = comm1.ExecuteNonQuery();
                        MySqlCommand comm2 = new MySqlCommand(s2, conn, trans);
                        comm2.CommandType = CommandType.Text;
                        int affected2 = comm2.ExecuteNonQuery();
                        MySqlCommand comm3 = new MySqlCommand(s3, conn, trans);
                        comm3.CommandType = CommandType.Text;
                        int affected3 = comm3.ExecuteNonQuery();
                        MySqlCommand comm4 = new MySqlCommand(s4, conn, trans);
                        comm4.CommandType = CommandType.Text;
                        int affected4 = comm4.ExecuteNonQuery();

                        trans.Commit();
                    }
                    catch (MySqlException e)
                    {
                        trans.Rollback();
                        res = false;
                        throw e;
                    }
                    conn.Close();
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    conn.Open();

                    SqlTransaction trans = conn.BeginTransaction();
                    try
                    {
                        SqlCommand comm1 = new SqlCommand(s1, conn, trans);
                        comm1.CommandType = CommandType.Text;
                        int affected1 = comm1.ExecuteNonQuery();
                        SqlCommand comm2 = new SqlCommand(s2, conn, trans);
                        comm2.CommandType = CommandType.Text;
                        int affected2 = comm2.ExecuteNonQuery();
                        SqlCommand comm3 = new SqlCommand(s3, conn, trans);
                        comm3.CommandType = CommandType.Text;
                        int affected3 = comm3.ExecuteNonQuery();
                        SqlCommand comm4 = new SqlCommand(s4, conn, trans);
                        comm4.CommandType = CommandType.Text;
                        int affected4 = comm4.ExecuteNonQuery();

                        trans.Commit();
                    }
                    catch (MySqlException e)
                    {
                        trans.Rollback();
                        res = false;
                        throw e;
                    }
                    conn.Close();
                }
            }
            return res;
        }
        /// <summary>
        /// This matches select but swallows driver errors. The caller gets the table as far as it
        /// was filled, which is empty when opening failed, and cannot tell an error from a query
        /// with no rows.
        /// </summary>
        public static DataTable select_without_ex(string strQuery)
        {
            DataTable dt = new DataTable();

            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        conn.Open();
                        MySqlDataAdapter da = new MySqlDataAdapter(strQuery, conn);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        conn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(strQuery, conn);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (SqlException e)
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return dt;
        }
        public static DataTable select_without_ex(string strQuery, DateTime parm1)
        {
            DataTable dt = new DataTable();

            if (connection_type == 1)
            {
                using (MySqlConnection conn = new MySqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        MySqlParameter param = cmd.Parameters.AddWithValue("@_Date_From", parm1);
                        conn.Open();
                        MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (MySqlException e)
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            else
            {
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = str_connection_string;
                    try
                    {
                        SqlCommand cmd = new SqlCommand(strQuery, conn);
                        cmd.CommandType = CommandType.Text;
                        SqlParameter param = cmd.Parameters.Add("@_Date_From", parm1);
                        conn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        int rowsAffected = da.Fill(dt);
                    }

                    catch (SqlException e)
                    {
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// The amount is rounded to dot_amount decimals and then formatted with the n specifier at
        /// that precision, which adds the current culture's group separators. With dot_amount 2,
        /// 1234.567 gives 1,234.57 in an English culture. Math.Round rounds midpoints to even, so
        /// 2.345 gives 2.34.
        /// </summary>
        public static string Equal_Value_Get(decimal amount)
        {
            return string.Format("{0:n" + current_settings.dot_amount + "}", Math.Round(amount, current_settings.dot_amount));
        }
        /// <summary>
        /// cur_symbol serves as the whole format string, so it must contain {0} for the rounded
        /// amount to appear. When main_currency is false, fixed text is put before cur_symbol and a
        /// space after it. Rounding uses dot_currency.
        /// </summary>
        public static string Currency_Value_Get(decimal amount)
        {
            if (current_settings.main_currency)
                return string.Format(current_settings.cur_symbol, Math.Round(amount, current_settings.dot_currency));
            else
                return string.Format("L.E. " + current_settings.cur_symbol + " ", Math.Round(amount, current_settings.dot_currency));
        }
        /// <summary>
        /// quantity_symbol is the format string and needs {0} for the amount to appear; rounding
        /// uses dot_quantity, midpoints to even.
        /// </summary>
        public static string Quntity_Value_Get(decimal amount)
        {
            return string.Format(current_settings.quantity_symbol, Math.Round(amount, current_settings.dot_quantity));
        }
        /// <summary>
        /// The id is built from a fixed prefix, then the current year, month and day with no zero
        /// padding, then a hyphen and five random digits. Month 3 and day 7 add 37, so the length
        /// varies with the date.
        /// </summary>
        public static string Generate_ID()
        {
            const string alphabet = "0123456789";
            char[] identifier = new char[5];
            Random r = new Random();
            for (int i = 0; i < 5; ++i)
                identifier[i] = alphabet[r.Next(0, alphabet.Length)];
            // The five chars are joined one at a time, so leading zeros stay in the suffix.
            string result = "";
            for (int i = 0; i < 5; i++)
                result += identifier[i];

            return "بيان" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString()
                + DateTime.Now.Day.ToString() + "-" + result;
        }
        /// <summary>
        /// Text for a RowFilter LIKE literal: single quotes doubled, and [ ] * % each put in
        /// brackets, so they match themselves. Null gives "".
        /// </summary>
        public static string Like_Text(string text)
        {
            // Quotes are doubled first and then each [, ], * or % is wrapped in brackets, so it's
            // 50% becomes it''s 50[%].
            return System.Text.RegularExpressions.Regex.Replace((text ?? "").Replace("'", "''"), @"[\[\]\*%]", "[$0]");
        }
        /// <summary>
        /// Returns the run of leading characters that Char.IsNumber accepts, stopping at the first
        /// other character. If there is no leading digit, it returns 0: 12ab3 gives 12, ab12 gives
        /// 0 and an empty text gives 0. A null text throws NullReferenceException at text.Length.
        /// </summary>
        public static string get_num(string text)
        {
            string n_text = "";
            for (int i = 0; i < text.Length; i++)
            {
                if (Char.IsNumber(text[i]))
                {
                    n_text += text[i];
                }
                else
                {
                    if (n_text.Length == 0)
                        n_text = "0";
                    return n_text;
                }

            }
            if (n_text.Length == 0)
                n_text = "0";
            return n_text;
        }
        /// <summary>
        /// This always queries through MySqlConnection, whatever connection_type holds. The server
        /// is the local setting server_address, the database is current_settings.sql_user and the
        /// connection timeout is 20 seconds. An address that contains the text Microsoft SQL Server
        /// still goes through MySqlConnection, only without SslMode=none.
        /// </summary>
        public static DataTable select_link(string strQuery)
        {
            DataTable dt = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            string add_port = local_Setting_get("server_address");
            if (add_port.Contains("Microsoft SQL Server"))
                conn.ConnectionString = "Server=" + add_port + ";Database=" + current_settings.sql_user + ";charset=utf8;Connection Timeout=20";
            else
                conn.ConnectionString = "Server=" + add_port + ";Database=" + current_settings.sql_user + ";charset=utf8;SslMode=none;Connection Timeout=20";
            try
            {
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(strQuery, conn);
                int rowsAffected = da.Fill(dt);
            }

            catch (MySqlException e)
            {
                throw e;
            }
            finally
            {
                conn.Close();
            }

            return dt;
        }
        public static DataTable select_link(string strQuery, DateTime parm1)
        {
            DataTable dt = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            string add_port = local_Setting_get("server_address");
            if (add_port.Contains("Microsoft SQL Server"))
                conn.ConnectionString = "Server=" + add_port + ";Database=" + current_settings.sql_user + ";charset=utf8;Connection Timeout=20";

            else
                conn.ConnectionString = "Server=" + add_port + ";Database=" + current_settings.sql_user + ";charset=utf8;SslMode=none;Connection Timeout=20";

            try
            {
                MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                cmd.CommandType = CommandType.Text;
                MySqlParameter param = cmd.Parameters.AddWithValue("@_Date_From", parm1);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                int rowsAffected = da.Fill(dt);
            }

            catch (MySqlException e)
            {
                throw e;
            }
            finally
            {
                conn.Close();
            }

            return dt;
        }
        /// <summary>
        /// Returns the st_value of the first row whose st_name equals set_name. If no row matches,
        /// the [0] index throws IndexOutOfRangeException. set_name must not contain a single quote,
        /// because it is placed inside the filter's quotes as it is.
        /// </summary>
        public static string local_Setting_get(string set_name)
        {
            string msg = dt_local_settings.Select("st_name='" + set_name + "'")[0]["st_value"].ToString();
            return msg;
        }
        /// <summary>
        /// Both dates are bound with their time of day kept, unlike the two-date select, which
        /// binds only .Date.
        /// </summary>
        public static DataTable select_link(string strQuery, DateTime parm1, DateTime parm2)
        {
            DataTable dt = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            string add_port = local_Setting_get("server_address");
            if (add_port.Contains("Microsoft SQL Server"))
                conn.ConnectionString = "Server=" + add_port + ";Database=" + current_settings.sql_user + ";charset=utf8;Connection Timeout=20";
            else
                conn.ConnectionString = "Server=" + add_port + ";Database=" + current_settings.sql_user + ";charset=utf8;SslMode=none;Connection Timeout=20";

            try
            {
                MySqlCommand cmd = new MySqlCommand(strQuery, conn);
                cmd.CommandType = CommandType.Text;
                MySqlParameter param = cmd.Parameters.AddWithValue("@_Date_From", parm1);
                MySqlParameter param1 = cmd.Parameters.AddWithValue("@_Date_To", parm2);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                int rowsAffected = da.Fill(dt);
            }

            catch (MySqlException e)
            {
                throw e;
            }
            finally
            {
                conn.Close();
            }

            return dt;
        }
        /// <summary>
        /// server_address is split on colons. In the SQL Server form the part after the first colon
        /// is the server, so Microsoft SQL Server:host gives Server=host. Otherwise the parts are
        /// read as host, port and user, so host:3306:user gives Server=host;Port=3306;Uid=user. An
        /// address with fewer parts than the branch reads throws before the try. Only failures
        /// inside the try become null.
        /// </summary>
        public static DataRow db_info_get(string database_name)
        {
            DataTable dt = new DataTable();
            string add_ip_info = local_Setting_get("server_address");
            string[] arr_add_ip_info = add_ip_info.Split(':');
            string con_string = "";
            if (arr_add_ip_info[0].Contains("Microsoft SQL Server"))
            {
                con_string = "Server=" + arr_add_ip_info[1] + ";Database=" + database_name
                    + ";charset=utf8;Connection Timeout=60";
            }
            else
            {
                con_string = "Server=" + arr_add_ip_info[0] + ";Database=" + database_name + ";Port=" + arr_add_ip_info[1] + ";Uid=" + arr_add_ip_info[2]
                    + ";charset=utf8;Connection Timeout=60";

            }

            MySqlConnection conn = new MySqlConnection(con_string);
            MySqlCommand cmd = conn.CreateCommand();
            try
            {
                conn.Open();
                // DATABASE() is the connection's current database, so one row comes back when
                // database_name exists and was opened.
                cmd.CommandText = "SELECT * FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = DATABASE();";

                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                int rowsAffected = da.Fill(dt);
                conn.Close();
            }

            catch (Exception e)
            {
                return null;
            }
            finally
            {
                conn.Close();
            }

            // The first schema row is returned, or null when the query found none.
            if (dt.Rows.Count > 0)
                return dt.Rows[0];
            else
                return null;
        }
        /// <summary>
        /// Reads the whole tree_acc table once, then walks the rows whose s_id equals acc_id. A row
        /// with p_id 0 appends a hyphen and its acc_name. Any other row recurses through get_id2,
        /// with its acc_name parsed as the next s_id. The text starts at 0, so the row s_id 5, p_id
        /// 0, acc_name Cash gives 0-Cash, and no match gives 0.
        /// </summary>
        public static string get_id(int acc_id)
        {
            string res = "0";
            DataTable dt_acc = select("select * from tree_acc");
            DataRow[] dr_acc = dt_acc.Select("s_id=" + acc_id);
            for (int i = 0; i < dr_acc.Length; i++)
            {
                if (int.Parse(dr_acc[i]["p_id"].ToString()) == 0)
                    res = res + "-" + dr_acc[i]["acc_name"];
                else
                {
                    // acc_name must parse as an int on rows whose p_id is not 0, and the chain
                    // must reach a row with p_id 0 for the recursion to end.
                    res = res + get_id2(int.Parse(dr_acc[i]["acc_name"].ToString()), dt_acc);
                }
            }
            return res;
        }
        /// <summary>
        /// Repeats get_id's step over the table already read, without querying again, and starts
        /// from empty text. When several rows share one s_id, each adds its part in row order.
        /// </summary>
        public static string get_id2(int acc_id, DataTable dt_acc)
        {
            string res = "";
            DataRow[] dr_acc = dt_acc.Select("s_id=" + acc_id);
            for (int i = 0; i < dr_acc.Length; i++)
            {
                if (int.Parse(dr_acc[i]["p_id"].ToString()) == 0)
                    res = res + "-" + dr_acc[i]["acc_name"];
                else
                {
                    res = res + get_id2(int.Parse(dr_acc[i]["acc_name"].ToString()), dt_acc);
                }
            }
            return res;
        }
        //ادوات الاتصال المجزأة التي تستخدمها طبقة MySQL
        public const int WESTATE_GENERAL_ERROR = -1;
        public static class Enumerator_Setting
        {
            public const int TIME_H24 = 1;
        }
        public static DataTable USR_CHART_DETAILS_TABLE { get; set; }
        public static DataTable USR_CHART_REMOTE_TABLE { get; set; }
        /// <summary>
        /// This always uses MySQL, whatever connection_type holds. It returns the first column of
        /// the first row, or null when the query returns no rows. The connection is disposed when
        /// the using block ends.
        /// </summary>
        public static object Run_Select_Scalar(string strQuery)
        {
            using (MySqlConnection conn = new MySqlConnection(str_connection_string))
            {
                conn.Open();
                return new MySqlCommand(strQuery, conn).ExecuteScalar();
            }
        }
        /// <summary>
        /// 12 gives 12, while 12.5, empty text and null all give 0.
        /// </summary>
        public static int Conver2INT(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }
        /// <summary>
        /// This is the same server error number that the catch blocks above compare with 1005.
        /// </summary>
        public static int GET_MYSQL_ERROR_CODE(MySqlException ex)
        {
            return ex.Number;
        }
        /// <summary>
        /// Returns a closed connection with no settings. Give it a connection string with
        /// open_connection(conn, connection_string) before opening it.
        /// </summary>
        public static MySqlConnection connection()
        {
            return new MySqlConnection();
        }
        /// <summary>
        /// This only sets the connection string and does not open the connection, so the
        /// one-argument overload must follow.
        /// </summary>
        public static void open_connection(MySqlConnection conn, string connection_string)
        {
            conn.ConnectionString = connection_string;
        }
        /// <summary>
        /// The connection is opened only when its state is not Open, so calling this twice does not
        /// throw.
        /// </summary>
        public static void open_connection(MySqlConnection conn)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
        }
        public static void close(MySqlConnection conn)
        {
            // Close returns the connection to the pool when pooling is on, and the same object can
            // be opened again.
            conn.Close();
        }
        public static MySqlCommand getcommand_log(string commandtxt, MySqlConnection conn)
        {
            return new MySqlCommand(commandtxt, conn);
        }
        /// <summary>
        /// Attaches the command to conn and leaves its text as it is.
        /// </summary>
        public static void SET_COMMANDTEXT(MySqlCommand command, MySqlConnection conn)
        {
            command.Connection = conn;
        }
        public static void set_commandtype(MySqlCommand command, CommandType type)
        {
            command.CommandType = type;
        }
        public static MySqlParameterCollection get_parm(MySqlCommand command)
        {
            return command.Parameters;
        }
        /// <summary>
        /// AddWithValue takes the parameter type from the runtime type of value, so a DateTime and
        /// a string bind differently.
        /// </summary>
        public static MySqlParameter add_parmtoCMD(MySqlParameterCollection parms, string name, object value)
        {
            return parms.AddWithValue(name, value);
        }
        public static int cmExec(MySqlCommand command)
        {
            return command.ExecuteNonQuery();
        }
        /// <summary>
        /// The helpers from here to RollBackTransaction forward one to one to the wrappers above or
        /// to the driver call of the same purpose.
        /// </summary>
        public static MySqlConnection getConnectionObject()
        {
            return connection();
        }
        /// <summary>
        /// The command runs inside trans, which must belong to conn.
        /// </summary>
        public static MySqlCommand getCommandObject(string commandtxt, MySqlConnection conn, MySqlTransaction trans)
        {
            return new MySqlCommand(commandtxt, conn, trans);
        }
        public static MySqlCommand setCommandType(MySqlCommand command, CommandType type)
        {
            set_commandtype(command, type);
            return command;
        }
        public static MySqlParameter getParameterObject(MySqlParameterCollection parms, string name, object value)
        {
            return add_parmtoCMD(parms, name, value);
        }
        public static int executeNonQuery(MySqlCommand command)
        {
            return cmExec(command);
        }
        public static void closeConnection(MySqlConnection conn)
        {
            close(conn);
        }
        public static void CommitTransaction(MySqlTransaction trans)
        {
            trans.Commit();
        }
        public static void RollBackTransaction(MySqlTransaction trans)
        {
            trans.Rollback();
        }
        /// <summary>
        /// A database null as null, so Convert gives the type's empty value.
        /// </summary>
        public static object CheckNull(object value)
        {
            return value == DBNull.Value ? null : value;
        }
        /// <summary>
        /// This is plain concatenation with no space added, so part must begin with one when the
        /// SQL needs it.
        /// </summary>
        public static string build_sql_string(string sql, string part)
        {
            return sql + part;
        }
        public static MySqlDataAdapter make_adapter(MySqlCommand command)
        {
            return new MySqlDataAdapter(command);
        }
        /// <summary>
        /// Returns the number of rows Fill added to dt.
        /// </summary>
        public static int adapter_data(MySqlDataAdapter da, DataTable dt)
        {
            return da.Fill(dt);
        }
        /// <summary>
        /// The demo check: 1 while this copy runs as a demo, which keeps saves such as
        /// Setting_Update from writing.
        /// </summary>
        public static int is_demo_version = 1;
        public static bool IsDemoVersion(bool show_message)
        {
            return is_demo_version != 0;
        }
        /// <summary>
        /// 1062 is MySQL's duplicate-entry error, so this is true when a write hits a unique key.
        /// </summary>
        public static bool ValidateMysqlDupliceKey(MySqlException ex)
        {
            return ex.Number == 1062;
        }
        /// <summary>
        /// Backing store for DB_MAIN_CONNECTION, null until its first read.
        /// </summary>
        static SqlConnection db_main_connection;
        /// <summary>
        /// The shared SQL Server connection; made anew once a using block has disposed it.
        /// </summary>
        public static SqlConnection DB_MAIN_CONNECTION
        {
            get
            {
                // The new connection is created closed and is not opened here.
                if (db_main_connection == null || string.IsNullOrEmpty(db_main_connection.ConnectionString))
                    db_main_connection = new SqlConnection(str_connection_string);
                return db_main_connection;
            }
        }
        /// <summary>
        /// This goes through select, so it follows connection_type and throws as select does. A
        /// query with no rows gives null.
        /// </summary>
        public static DataRow Get_DataRow_First(string strQuery)
        {
            DataTable dt = select(strQuery);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }
        /// <summary>
        /// Bools become 1 or 0. Other values are parsed from their text, so 42 and "42" give 42,
        /// while 3.7, null and DBNull give 0.
        /// </summary>
        public static int To_Int(object value)
        {
            int result;
            if (value is bool)
                return Convert.ToInt32(value);
            return int.TryParse(Convert.ToString(value), out result) ? result : 0;
        }
        /// <summary>
        /// True or false text parses directly, ignoring case. Otherwise the value is true when
        /// To_Int gives a nonzero number, so 1 gives true, and 0, yes and null give false.
        /// </summary>
        public static bool To_BOOL(object value)
        {
            bool result;
            return bool.TryParse(Convert.ToString(value), out result) ? result : To_Int(value) != 0;
        }
        /// <summary>
        /// The value's text is parsed in the current culture, and a failed parse gives 0.
        /// </summary>
        public static double To_Double(object value)
        {
            double result;
            return double.TryParse(Convert.ToString(value), out result) ? result : 0;
        }
        /// <summary>
        /// Null and DBNull both come back as empty text.
        /// </summary>
        public static string To_String(object value)
        {
            return Convert.ToString(value) ?? "";
        }
        public static byte[] To_BLOB_Image(byte[] value)
        {
            return value;
        }
        /// <summary>
        /// The account tables and views that the account back end filters in memory, read afresh.
        /// </summary>
        static DataView table_view(string name)
        {
            // Each read of the properties below runs a fresh SELECT *, so reading one twice
            // queries twice. Keep the view in a variable when it is used repeatedly.
            return new DataView(select("SELECT * FROM " + name));
        }
        public static DataView tbl_ACCOUNT_GET_ALL { get { return table_view("ACCOUNT_GET_ALL"); } }
        public static DataView tbl_ACCOUNT_VS_EXPENSE { get { return table_view("ACCOUNT_VS_EXPENSE"); } }
        public static DataView tbl_ACCOUNT_ACC_ACC_COST_GET_ALL { get { return table_view("ACCOUNT_ACC_ACC_COST_GET_ALL"); } }
        public static DataView tbl_ACCOUNT_DATE_ACTION_GET_ALL { get { return table_view("ACCOUNT_DATE_ACTION_GET_ALL"); } }
        public static DataView tbl_BILL { get { return table_view("BILL"); } }
        public static DataView tbl_BALANCE_SYNC { get { return table_view("BALANCE_SYNC"); } }
        public static DataView tbl_ACC_DEF { get { return table_view("ACC_DEF"); } }
        public static DataView tbl_ACC_CUR { get { return table_view("ACC_CUR"); } }
        /// <summary>
        /// This returns the table itself, not a view, and it is still read afresh on each access.
        /// </summary>
        public static DataTable tbl_CUR_SET { get { return select("SELECT * FROM CUR_SET"); } }
        public static DataTable ACCOUNT_TEMPLATES_GET()
        {
            return select("SELECT * FROM ACCOUNT_TEMPLATES");
        }
        /// <summary>
        /// Edits of items are disabled while this copy is not licensed (1).
        /// </summary>
        public static int DISABLE_EDIT_FOR_LICENCE = 1;
        /// <summary>
        /// The price names a price formula may hold in braces ({PRICE1}).
        /// </summary>
        public const string PRICE1 = "PRICE1", PRICE2 = "PRICE2", PRICE3 = "PRICE3", PRICE4 = "PRICE4";
        /// <summary>
        /// These are plain values with getter methods, and each getter returns the field's current
        /// value.
        /// </summary>
        public static int price_scale = 0;
        public static bool multi_stores_read = false;
        public static decimal multy_source_stores = 0;
        public static int store_id = 1;
        public static int med_date = 0;
        public static int price_sales_type = 0;
        public static int get_price_scale() { return price_scale; }
        public static bool get_multi_stores_read() { return multi_stores_read; }
        public static decimal get_MultySourceStores() { return multy_source_stores; }
        public static int get_store_id() { return store_id; }
        public static int get_med_date() { return med_date; }
        public static int get_price_sales_type() { return price_sales_type; }
        public static bool Delete_Row(string table, string column, string value)
        {
            using (SqlConnection conn = new SqlConnection(str_connection_string))
            {
                SqlCommand cmd = new SqlCommand("DELETE FROM " + table + " WHERE " + column + " = @value", conn);
                cmd.Parameters.AddWithValue("@value", value);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        /// <summary>
        /// Bill writes are refused while these are 0: this copy is not a licensed build.
        /// </summary>
        public static int Compiled_by_source_code = 0;
        public static int in_frim = 0;
        /// <summary>
        /// Whether a bill's serials are kept per computer (bill_serial_no_per_computer).
        /// </summary>
        public static bool Check_Use_Per_Computer = false;
        /// <summary>
        /// The column of a bill's serial table that its lines show, and the one shown instead when
        /// the first is MAT_DESC.
        /// </summary>
        public static string DISPLAY_MEMBER_SERIAL = "";
        public static string DISPLAY_MEMBER_SERIAL2 = "MAT_DESC";
        public static int current_shift_id = 0;
        /// <summary>
        /// A new log entry of the signed-in user on this computer.
        /// </summary>
        public static LOGS Log_Record()
        {
            // Entered_user must be set first. pc_name is whatever was stored there, empty by
            // default, and the time is local.
            return new LOGS { user_id = Entered_user.usr_id.ToString(), user_machine_id = pc_name, LOG_DATE = DateTime.Now };
        }
        /// <summary>
        /// Local time including the time of day, while Get_Date_Time_YEAR_MONTH_DAY gives the same
        /// day at midnight.
        /// </summary>
        public static DateTime Get_Date_Time()
        {
            return DateTime.Now;
        }
        public static DateTime Get_Date_Time_YEAR_MONTH_DAY()
        {
            return DateTime.Today;
        }
        /// <summary>
        /// The four sale prices of the item for a bill: in the bill's currency (divided by its
        /// price when the item is priced in another currency), per piece for unit 2.
        /// </summary>
        public static decimal?[] Material_Prices(MATERIAL mat, int unit, int bill_cur_id, decimal bill_cur_price)
        {
            // Null prices stay null, because multiplying a null decimal? gives null.
            decimal?[] prices = { mat.mat_price1, mat.mat_price2, mat.mat_price3, mat.mat_price4 };
            decimal factor = 1;
            // An item with no currency, an item in the bill's currency, or a bill rate of 0 keeps
            // factor 1. A price of 100 in another currency with bill_cur_price 4 gives 25.
            if (mat.MAT_CURRENCY.HasValue && mat.MAT_CURRENCY != bill_cur_id && bill_cur_price != 0) factor = 1 / bill_cur_price;
            // Unit 2 divides again by the pieces per unit, so with 10 per unit that 25 becomes
            // 2.5. A count of 0 or less leaves the price per unit.
            if (unit == 2 && mat.MAT_QTY_EACH_UNIT > 0) factor = factor / mat.MAT_QTY_EACH_UNIT;
            for (int i = 0; i < prices.Length; i++) prices[i] = prices[i] * factor;
            return prices;
        }
        /// <summary>
        /// The journal lines of a bill, as DEBITS_TABLE holds them: the bill's account owes its net
        /// (total less discount plus tax), the form's sales account takes the total (in one line, or
        /// in one line an item when per_item), its discount account the discount and its extra
        /// account the tax. A purchase bill, as its back end marks it, turns every side over. The
        /// _ORG amounts are in the bill's currency, the others times its CUR_FACTOR (CUR_PRICE, 1
        /// when unset).
        /// </summary>
        public static DataTable Bill_Journal(BILL bill, bool per_item, bool purchase)
        {
            // The columns are added in this order to match the order of values that Line passes to
            // dt.Rows.Add.
            DataTable dt = new DataTable();
            foreach (string col in new[] { "ACC_ID", "DEB_DEBIT", "DEB_CREDIT", "CUR_FACTOR", "DEB_DEBIT_ORG", "DEB_CREDIT_ORG", "PER_TYPE_ID" })
                dt.Columns.Add(col, col == "ACC_ID" || col == "PER_TYPE_ID" ? typeof(int) : typeof(decimal));
            // A bill without a form gets a new SETTING_FORM, so its account ids are whatever that
            // type sets by default.
            SETTING_FORM form = bill.setting_form ?? new SETTING_FORM();
            // A zero rate counts as 1, so the converted amounts then equal the original ones.
            decimal factor = bill.CUR_PRICE == 0 ? 1 : bill.CUR_PRICE;
            void Line(int acc_id, decimal amount, bool debit)
            {
                // A zero amount adds no line, so a bill with no discount and no tax leaves those
                // accounts out.
                if (amount == 0) return;
                // A purchase swaps the side before the amount is split, so every line of a
                // purchase bill is mirrored.
                if (purchase) debit = !debit;
                decimal d = debit ? amount : 0, c = debit ? 0 : amount;
                // PER_TYPE_ID is always 0 here. With factor 2, a debit of 95 stores 190 and 0,
                // then factor 2, then 95 and 0.
                dt.Rows.Add(acc_id, d * factor, c * factor, factor, d, c, 0);
            }
            // With a total of 100, a discount of 10 and tax of 5, the bill account is debited 95
            // and sales is credited 100. The discount account is then debited 10 and the tax
            // credited 5, so debits and credits both come to 105.
            Line(bill.ACC_ID, bill.BIL_TOTAL - bill.BIL_DISCOUNT + bill.BIL_TAX_VALUE, true);
            if (per_item)
                foreach (DataRow item in bill.BASKET_TABLE.Rows)
                    Line(form.acc_id_bill, Convert.ToDecimal(item["MAT_QUANTITY_REAL"]) * Convert.ToDecimal(item["MAT_PRICE_SOLD"]), false);
            else
                Line(form.acc_id_bill, bill.BIL_TOTAL, false);
            Line(form.acc_id_discount, bill.BIL_DISCOUNT, true);
            Line(form.acc_id_extra, bill.BIL_TAX_VALUE, false);
            return dt;
        }
        /// <summary>
        /// Debit writes run while Test_Update is 0 (MySQL); logs_flag is the SQL Server back end's
        /// logging switch (1: on).
        /// </summary>
        public static int Test_Update = 0;
        public static int logs_flag = 1;
        /// <summary>
        /// The kinds (deb_type) of a voucher, the sides of a voucher line, and the kind of trip
        /// that is a receipt.
        /// </summary>
        public const int st_Journal_Voucher = 1, st_Debit_Voucher = 2, st_Receipt_Voucher = 3, st_Payment_Voucher = 4;
        public const int st_Debit = 1, st_Credit = 2;
        public const int st_trip_receipt = 1;
        /// <summary>
        /// The actions, tables and files a log entry names.
        /// </summary>
        public const string st_log_act_new = "new", st_log_act_update = "update", st_log_act_delete = "delete";
        public const string st_log_tb_Debit = "debit", st_log_tb_Debit_Def = "debit_def", st_log_tb_Trip = "trip";
        public static class st_logfiles
        {
            public const string Debit = "debits", Trip = "trips";
        }
        /// <summary>
        /// An account id that stands for every account.
        /// </summary>
        public const int Int_All = 0;
        /// <summary>
        /// This computer's address, written with its log entries, and the company's own account,
        /// which trips are booked to; the program sets both at sign-in.
        /// </summary>
        public static string MyIP = "";
        public static int company_account_id = 0;
        public static int Get_Company_Account()
        {
            return company_account_id;
        }
        /// <summary>
        /// The two comparisons of a balance in a currency: lines in currency line_cur_id, or
        /// vouchers in currency deb_cur_id.
        /// </summary>
        public static string[] get_synamics_st(int line_cur_id, int deb_cur_id)
        {
            // The array holds column, value, column, value: the line-currency column with
            // line_cur_id, then the voucher-currency column with deb_cur_id. Callers pair the
            // items by index.
            return new string[] { "debit_details.deb_cur_id", line_cur_id.ToString(), "debit.deb_cur_id", deb_cur_id.ToString() };
        }
        /// <summary>
        /// The restaurant's markers and results: -1 for no id or amount, a bill with no cash
        /// customer (0), journal lines at rate 1, an invoice line (1) and a payment line (2), the
        /// action-log types, and the error codes its fix (-2) and unfix (-3) return.
        /// </summary>
        public static int int_invalid = -1;
        public static int int_empty = 0;
        public static int int_first = 0;
        public static decimal decimal_invalid = -1;
        /// <summary>
        /// This is the same code that ValidateMysqlDupliceKey tests.
        /// </summary>
        public static int int_Sql_IntgerateExsption = 1062;
        public static int int_SQl_DelteCount = 0;
        public static int int_action_log_type_pyment = 1;
        public static int int_action_log_type_delete = 2;
        public static int int_action_log_type_reverse = 3;
        public static int V_CUSTOMER_CASH = 0;
        public static int V_DEFAULT_RATED = 1;
        public static int V_DEBIT_INVOICE_ADD = 1;
        public static int V_DEBIT_CHECK_IN = 2;
        public static int V_DEFAULT_ROUNDING = 2;
        public static int V_ERROR_PAYMENT = -2;
        public static int V_REVERSE_ERROR_ALREADY_REVERSED = -3;
        public static string STR_NULL = "";
        public static int world_currency = 1;
        /// <summary>
        /// Restaurant bills carry a code; the copies a fix writes do not.
        /// </summary>
        public static string RES_BILL_TYPE_ALL = "bill_code IS NOT NULL";
        /// <summary>
        /// Column names of bill detail rows. Each field's value is the name as stored, all with the
        /// bilde_ prefix, including str_bille_vat_include.
        /// </summary>
        public static string str_bild_item_id = "bilde_item_id";
        public static string str_bild_code = "bilde_code";
        public static string str_bild_disc_amount = "bilde_disc_amount";
        public static string str_bild_disc_percent = "bilde_disc_percent";
        public static string str_bild_name = "bilde_name";
        public static string str_bild_unit = "bilde_unit";
        public static string str_bild_vat = "bilde_vat";
        public static string str_bild_base_price = "bilde_base_price";
        public static string str_bild_sale_price = "bilde_sale_price";
        public static string str_bild_qty = "bilde_qty";
        public static string str_bille_vat_include = "bilde_vat_included";
        public static DataTable Get_setting()
        {
            // Every row of the setting table on the back end that connection_type picks, read
            // afresh on each call.
            return select("SELECT * FROM setting");
        }
        /// <summary>
        /// A vat percent as a rate, and the smallest step a number with this many decimals shows.
        /// </summary>
        public static decimal Get_Vat(int vat)
        {
            // The m suffix keeps the division decimal, so 15 gives 0.15, where integer division
            // would give 0.
            return vat / 100m;
        }
        public static decimal PRECISION_1(int digits)
        {
            // Divides by ten once for each digit, so 2 gives 0.01, and 0 or a negative count gives
            // 1.
            decimal step = 1;
            for (int i = 0; i < digits; i++) step /= 10;
            return step;
        }
        /// <summary>
        /// A select over a range bound as ?in_M_ID and ?in_M_ID_END.
        /// </summary>
        public static DataTable mysql_select(string strQuery, DateTime from, DateTime to)
        {
            return select_named(strQuery, new[] { "?in_M_ID", "?in_M_ID_END" }, from, to);
        }
        /// <summary>
        /// A receipt brings money into the box (SUPPLY), a payment takes it out (USER).
        /// </summary>
        public enum DEBIT_TYPE { SUPPLY = st_Receipt_Voucher, USER = st_Payment_Voucher }
        public enum manfact_TYPE { TEACH = 0, EXPORT = 1, IMPORT = 2, RETURN = 3 }
        public static DateTime CDATE(string value)
        {
            DateTime result;
            // Parses in the current culture. Unparseable or null text gives DateTime.MinValue,
            // which callers can test for.
            return DateTime.TryParse(value, out result) ? result : DateTime.MinValue;
        }
        public static DataTable CURRENCY_TABLE()
        {
            // Returns the shared dt_cur itself, so changes made through it are seen everywhere. It
            // is null until dt_cur is set.
            return dt_cur;
        }
        /// <summary>
        /// Whether the period from..to ends by the date the report is taken at.
        /// </summary>
        public static bool CHECK_PERIOD(string table, DateTime from, DateTime to, DateTime at)
        {
            // The result is true when the start is not after the end and the end is not after at.
            // Equal dates pass, and a range whose start is after its end gives false.
            return from <= to && to <= at;
        }
        public static SqlCommand SQLCOMMAND_SELECT_ALL_WHERE(string Query)
        {
            // The command has no connection, so the caller must attach one before running it.
            return new SqlCommand(Query);
        }
        /// <summary>
        /// A report select; the dates, when given, are bound as @txt_todate and @txt_enddate, and
        /// the second also as @txt_todate2.
        /// </summary>
        public static DataTable SQUERY_SELECT(string Query, params DateTime[] dates)
        {
            // dates.Concat(dates.Skip(1)) repeats every date after the first. Two dates a and b
            // become a, b, b, so @txt_todate gets a, @txt_enddate gets b and @txt_todate2 gets b
            // again. A single date becomes a alone, and no dates give no values.
            return select_named(Query, new[] { "@txt_todate", "@txt_enddate", "@txt_todate2" }, Array.ConvertAll(dates.Concat(dates.Skip(1)).ToArray(), d => (object)d));
        }
    }
}
