/*
 * Reads and writes rows of the x_documents table for MODEL.DOCUMENT objects. Each static method
 * builds its own SqlConnection from the shared DAL.DAL_GENERAL.str_connection_string, so that
 * string must be set first, and the insert also reads DAL.DAL_GENERAL.Entered_user. The three
 * write methods run one parameterised command inside a transaction, commit on success, roll back
 * on a caught SqlException and report the outcome as a return value rather than an exception. The
 * read fills a DataTable and copies the first row into a new document object, letting SqlException
 * propagate to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;

namespace DAL_SQL
{
    /// <summary>
    /// Holds no state; every operation is a static method, so callers never need an instance.
    /// </summary>
    public class DAL_DOCUMENT
    {
        public DAL_DOCUMENT()
        {

        }
        /// <summary>
        /// Inserts one document inside its own transaction and returns the value the insert yields,
        /// or -1 when a SqlException is caught.
        /// </summary>
        public static int DOCUMENT_ADD(MODEL.DOCUMENT doc)
        {
            int id = 0;
            SqlConnection sql_conn = new SqlConnection();
            sql_conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            sql_conn.Open();
            SqlTransaction sql_trans = sql_conn.BeginTransaction();
            try
            {
                try
                {
                    // doc_app and doc_void are fixed at 0 for a new row, entered_time comes from
                    // the server clock through getdate(), and the modified columns start as null;
                    // the OUTPUT clause hands back the inserted doc_id, which is the
                    // caller-supplied DOC_ID echoed back.
                    string sql_AddDocument = "insert into x_documents (doc_id,doc_date,doc_cust_code,doc_sp_code,doc_amount,doc_type,doc_exec,doc_ref_no,doc_rec_no,doc_cheque_no,doc_cheque_date,doc_bank,doc_branch,doc_remark" +
           ", doc_app,doc_void,entered_user, entered_time, modified_user, modified_time) output inserted.doc_id values(@doc_id,@doc_date,@doc_cust_code,@doc_sp_code,@doc_amount,@doc_type,@doc_exec,@doc_ref_no,@doc_rec_no,@doc_cheque_no,@doc_cheque_date,@doc_bank,@doc_branch,@doc_remark,0,0,@entered_user, getdate(), null, null)";
                    SqlCommand CMD_AddDoc = new SqlCommand(sql_AddDocument, sql_conn, sql_trans);
                    CMD_AddDoc.CommandType = CommandType.Text;
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_id", doc.DOC_ID));
                    SqlParameter doc_date = CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_date", doc.DOC_DATE));
                    SqlParameter doc_cust_code = CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_cust_code", doc.DOC_CUST_CODE));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_sp_code", doc.DOC_SP_CODE));
                    SqlParameter doc_type = CMD_AddDoc.Parameters.Add(new SqlParameter("doc_type", doc.DOC_TYPE));
                    // doc_exec is filled from the logged-in user's id, not from any field of doc,
                    // so doc_exec and entered_user receive the same value.
                    SqlParameter doc_exec = CMD_AddDoc.Parameters.Add(new SqlParameter("doc_exec", DAL.DAL_GENERAL.Entered_user.usr_id));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_amount", doc.DOC_AMOUNT));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_ref_no", doc.DOC_REFERENCE));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_rec_no", doc.DOC_REC_NO));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_cheque_no", doc.DOC_CHEQUE_NO));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_cheque_date", doc.DOC_CHEQUE_DATE));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_bank", doc.DOC_BANK));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_branch", doc.DOC_BRANCH));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@doc_remark", doc.DOC_REMARK));
                    CMD_AddDoc.Parameters.Add(new SqlParameter("@entered_user", DAL.DAL_GENERAL.Entered_user.usr_id));

                    // ExecuteScalar returns the first column of the first row, here the OUTPUT
                    // value, and the cast needs doc_id to be an int column; Commit runs only after
                    // the insert succeeds, so a failed insert leaves no row behind.
                    id = (int)CMD_AddDoc.ExecuteScalar();
                    sql_trans.Commit();
                }
                catch (SqlException ex)
                {
                    sql_trans.Rollback();
                    sql_conn.Close();
                    // -1 tells the caller the insert failed and was rolled back.
                    id = -1;
                }
            }
            finally
            {
                // Closing here also covers exceptions other than SqlException, which are not
                // caught and leave the method after this block runs.
                sql_conn.Close();
            }
            return id;
        }

        /// <summary>
        /// Rewrites the editable columns of the row whose doc_id is doc.DOC_ID inside a
        /// transaction; it returns true when a row changed and false when none matched, and on a
        /// caught SqlException it returns true only if the exception's Number is 0.
        /// </summary>
        public static bool DOCUMENT_UPDATE(MODEL.DOCUMENT doc)
        {
            bool bln_Result = false;
            SqlConnection sql_conn = new SqlConnection();
            sql_conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            sql_conn.Open();
            SqlTransaction sql_trans = sql_conn.BeginTransaction();
            try
            {
                try
                {
                    // doc_type, doc_exec, doc_void and the entered and modified audit columns are
                    // left untouched; unlike the insert, doc_app is taken from doc, so this is the
                    // path by which the approval value changes.
                    string sql_Update_Str = "update x_documents" +
                    " set doc_app=@doc_app, doc_date=@doc_date,doc_cust_code=@doc_cust_code,doc_sp_code=@doc_sp_code" +
                    ", doc_amount=@doc_amount, doc_ref_no=@doc_ref_no, doc_rec_no=@doc_rec_no" +
                    ", doc_cheque_no=@doc_cheque_no, doc_cheque_date=@doc_cheque_date, doc_bank=@doc_bank" +
                    ", doc_branch=@doc_branch, doc_remark=@doc_remark" +
                    " where doc_id=@doc_id";
                    SqlCommand sql_Update_Cmd = new SqlCommand(sql_Update_Str, sql_conn, sql_trans);
                    sql_Update_Cmd.CommandType = CommandType.Text;

                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_app", doc.DOC_APP));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_id", doc.DOC_ID));
                    SqlParameter doc_date = sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_date", doc.DOC_DATE));
                    SqlParameter doc_cust_code = sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_cust_code", doc.DOC_CUST_CODE));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_sp_code", doc.DOC_SP_CODE));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_amount", doc.DOC_AMOUNT));

                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_ref_no", doc.DOC_REFERENCE));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_rec_no", doc.DOC_REC_NO));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_cheque_no", doc.DOC_CHEQUE_NO));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_cheque_date", doc.DOC_CHEQUE_DATE));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_bank", doc.DOC_BANK));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_branch", doc.DOC_BRANCH));
                    sql_Update_Cmd.Parameters.Add(new SqlParameter("@doc_remark", doc.DOC_REMARK));
                    int intResultModify = sql_Update_Cmd.ExecuteNonQuery();
                    sql_trans.Commit();
                    // ExecuteNonQuery gives the affected row count: an id with no row yields 0 and
                    // so false, while a matching id yields 1 and so true.
                    bln_Result = intResultModify == 0 ? false : true;
                }
                catch (SqlException ex)
                {
                    sql_trans.Rollback();
                    sql_conn.Close();
                    bln_Result = ex.Number == 0 ? true : false;
                }
            }
            finally
            {
                sql_conn.Close();
            }
            return bln_Result;
        }

        /// <summary>
        /// Deletes by doc_id in a transaction. The result is true when at least one row was deleted,
        /// or when a SqlException with Number 0 is caught.
        /// </summary>
        public static bool DOCUMENT_DELETE(int id)
        {
            bool boo_ResultCode = false;
            SqlConnection sql_conn = new SqlConnection();
            sql_conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            sql_conn.Open();
            SqlTransaction sql_trans = sql_conn.BeginTransaction();

            try
            {
                // The only condition is the id, so a row is removed whatever its doc_app or
                // doc_void values are.
                string sql_Del_Str = "Delete from x_documents where doc_id = @doc_id";
                SqlCommand sql_Del_Cmd = new SqlCommand(sql_Del_Str, sql_conn, sql_trans);

                sql_Del_Cmd.CommandType = CommandType.Text;
                sql_Del_Cmd.Parameters.Add(new SqlParameter("@doc_id", id));
                int Del_Result = sql_Del_Cmd.ExecuteNonQuery();
                sql_trans.Commit();
                // Example: deleting an id that does not exist affects 0 rows, commits an empty
                // transaction and returns false.
                boo_ResultCode = Del_Result > 0;
            }
            catch (SqlException ex)
            {

                sql_trans.Rollback();
                sql_conn.Close();
                boo_ResultCode = (ex.Number == 0 ? true : false);
            }


            sql_conn.Close();
            return boo_ResultCode;
        }

        /// <summary>
        /// Returns a new MODEL.DOCUMENT. When no row matches, that object comes back with default
        /// field values rather than null, so callers must check its contents, not test it for null,
        /// to detect a miss.
        /// </summary>
        public static MODEL.DOCUMENT DOCUMENT_GET_BY_ID(int DOC_ID)
        {
            DataTable dtResult = new DataTable();
            SqlConnection sql_conn = new SqlConnection();
            MODEL.DOCUMENT Doc = new MODEL.DOCUMENT();
            sql_conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;

            string sql_Get_str = "select * from x_documents where doc_id=@doc_id";
            try
            {
                sql_conn.Open();

                // The adapter runs on the connection already opened above; no transaction is used
                // because the query only reads.
                SqlDataAdapter sda = new SqlDataAdapter(sql_Get_str, sql_conn);
                sda.SelectCommand.Parameters.Add(new SqlParameter("@doc_id", DOC_ID));
                int intResult = sda.Fill(dtResult);

                if (Convert.ToInt32(dtResult.Rows.Count) > 0)
                {

                    // Only these five columns are copied, so amount, cheque, bank, remark and
                    // approval fields keep their defaults. The direct casts need doc_id and
                    // doc_date to hold non-null values, while Convert.ToString turns a DBNull
                    // column into an empty string.
                    Doc.DOC_ID = (int)dtResult.Rows[0]["doc_id"];
                    Doc.DOC_DATE = (DateTime)dtResult.Rows[0]["doc_date"];
                    Doc.DOC_CUST_CODE = MODEL.METHOD.XStringFromString(Convert.ToString(dtResult.Rows[0]["doc_cust_code"]));
                    Doc.DOC_SP_CODE = Convert.ToString(dtResult.Rows[0]["doc_sp_code"]);
                    Doc.DOC_REFERENCE = Convert.ToString(dtResult.Rows[0]["doc_ref_no"]);
                }


            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                sql_conn.Close();
            }

            return Doc;
        }

    }
}
