/*
 * Reads and writes manufacturing pattern records and manufacturing bills in SQL Server, mostly
 * through stored procedures, using the connection string and current settings held by DAL_GENERAL.
 * Each write method opens its own connection and begins one local transaction, so either all of
 * its commands are committed or the whole call is rolled back. The add methods write a header
 * first and reuse the id that the header procedure returns for every child row. The update methods
 * clear the child rows held under the id and insert them again from the DataTables carried on
 * MANFACT, rather than matching rows. The readers fill a MANFACT from a header result set and then
 * attach more DataTables fetched through DAL_GENERAL.select.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

using MODEL;
using DAL;

namespace DAL_SQL
{
    /// <summary>
    /// Holds only static data-access methods and no state. Every method takes what it needs from
    /// its arguments and from DAL_GENERAL's connection string and current settings, so calls do not
    /// depend on each other's order.
    /// </summary>
    public class DAL_MANFACT
    {
        public DAL_MANFACT()
        {
        }
        #region //PATERN
        /// <summary>
        /// Asks MANPATERN_NEW_NO for the next pattern number and returns it as an int. Nothing is
        /// written. Any failure, including a conversion failure, is rethrown after the connection
        /// is closed in finally.
        /// </summary>
        public static int Patern_New_NO()
        {
            // The command and connection are created without using blocks, so the explicit Close
            // in finally is what releases the connection on every path.
            SqlCommand cmd = new SqlCommand();
            int IDcheck = 0;

            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = cnn;
            // The command is marked StoredProcedure, so CommandText must be the bare procedure
            // name with no arguments in the text.
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            string tsql = "MANPATERN_NEW_NO";
            cmd.CommandText = tsql;
            try
            {
                // Open sits inside try, so a failed open also passes through the catch and the
                // finally.
                cnn.Open();
                // The scalar is turned into its string form and then parsed. For example, an int
                // 42 becomes "42" and then 42. A null scalar throws in ToString, and text that is
                // not a whole number, such as "42.5", makes Convert.ToInt32 throw FormatException.
                IDcheck = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                return IDcheck;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();
            }
        }
        /// <summary>
        /// Inserts a new pattern and its three child sets in one transaction and returns the id
        /// that MANPATERN_ADD produced. The header must run first because every child insert needs
        /// that id. The child loops then run over dtbPAT, dtbPATDEling and dtPatternGroup in that
        /// order, and an empty table just skips its loop, so a pattern with no child rows still
        /// commits. The declared return type is int?, but the value is always an int: the new id,
        /// or -1 after a rolled-back duplicate.
        /// </summary>
        public static int? PATERN_ADD(MANFACT bill)
        {
            int PAT_ID = 0;
            SqlConnection cnn = new SqlConnection(DAL_GENERAL.str_connection_string);
            // The connection is opened before try. A failed open therefore throws straight to the
            // caller, before any transaction exists to roll back.
            cnn.Open();
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                ///////Bill
                string tsql = "MANPATERN_ADD";
                // The command gets the transaction because SqlClient refuses to run a command on a
                // connection that has a pending local transaction unless the command is enlisted
                // in it. Every command below is built the same way for the same reason.
                SqlCommand cmd = new SqlCommand(tsql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;

                // The caller's PAT_ID is sent with the header, but the children are keyed by the
                // value MANPATERN_ADD returns. That returned value, not this input, becomes the
                // method's result.
                SqlParameter idbill = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                idbill.Value = bill.PAT_ID;
                SqlParameter dongia = cmd.Parameters.Add("PAT_NOTES", SqlDbType.NVarChar);
                dongia.Value = bill.PAT_NOTES;
                SqlParameter pat = cmd.Parameters.Add("PAT_DATE", SqlDbType.DateTime);
                pat.Value = bill.PAT_DATE;
                SqlParameter no = cmd.Parameters.Add("PAT_ISSUED_NO", SqlDbType.Int);
                no.Value = bill.PAT_ISSUED_NO;
                SqlParameter isfixed = cmd.Parameters.Add("PAT_IS_FIXED", SqlDbType.Bit);
                isfixed.Value = bill.PAT_IS_FIXED;
                SqlParameter pat_effect_date = cmd.Parameters.Add("PAT_EFFECT_FROM", SqlDbType.DateTime);
                pat_effect_date.Value = bill.PAT_EFFECT_FROM;
                SqlParameter effrom = cmd.Parameters.Add("PAT_EFFECT_TO", SqlDbType.DateTime);
                effrom.Value = bill.PAT_EFFECT_TO;
                // The cast to object lets ?? combine the boxed markup with DBNull.Value. A null
                // markup must become DBNull because SqlClient treats a parameter whose Value is
                // null as not supplied.
                cmd.Parameters.Add("PAT_MARKUP", SqlDbType.Int).Value = (object)bill.PAT_MARKUP ?? DBNull.Value;
                // The first column of the first returned row is unboxed directly. It must be an
                // int: a decimal or bigint identity throws InvalidCastException, and an empty
                // result (null) throws NullReferenceException. Either exception is not a
                // SqlException, so it is not handled by the catch below.
                PAT_ID = (int)cmd.ExecuteScalar();
                ///////Bill Detail
                foreach (DataRow dr in bill.dtbPAT.Rows)
                {
                    // Each detail row gets a fresh SqlCommand, so parameter collections never
                    // carry over from the previous row. Each row is tied to the new header through
                    // PAT_ID. A DBNull in a row column reaches the procedure as SQL NULL.
                    tsql = "MANPATERND_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = PAT_ID;

                    SqlParameter idmat = cmd.Parameters.Add("MAN_ID", SqlDbType.Int);
                    idmat.Value = dr["MAN_ID"];
                    // The row values are assigned as they are, with no conversion, so each listed
                    // column must exist in dtbPAT. A missing column name makes the DataRow indexer
                    // throw ArgumentException before the command is sent.
                    cmd.Parameters.Add("MAN_DATE", SqlDbType.DateTime).Value = dr["MAN_DATE"];

                    cmd.Parameters.Add("MAN_MAT_ID", SqlDbType.Int).Value = dr["MAN_MAT_ID"];
                    cmd.Parameters.Add("MAN_CONS_MAT_ID", SqlDbType.Int).Value = dr["MAN_CONS_MAT_ID"];
                    cmd.Parameters.Add("MAN_SEWING_HOUR", SqlDbType.Decimal).Value = dr["MAN_SEWING_HOUR"];
                    cmd.Parameters.Add("MAN_COST_HOUR", SqlDbType.Decimal).Value = dr["MAN_COST_HOUR"];
                    cmd.Parameters.Add("MAN_OVERHEAD_HOUR", SqlDbType.Decimal).Value = dr["MAN_OVERHEAD_HOUR"];
                    cmd.Parameters.Add("MAN_UTIL_HOUR", SqlDbType.Decimal).Value = dr["MAN_UTIL_HOUR"];
                    // ExecuteNonQuery runs the detail insert at once inside the transaction, so a
                    // failure on row n leaves rows 1 to n-1 pending until the rollback in the
                    // catch.
                    cmd.ExecuteNonQuery();
                }
                //////Bill Details


                //////Bill Sub

                foreach (DataRow dr in bill.dtbPATDEling.Rows)
                {
                    // Sub rows from dtbPATDEling go to MANPATERNDEL_ADD with the five PD_ columns
                    // under the new PAT_ID.
                    tsql = "MANPATERNDEL_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = PAT_ID;

                    SqlParameter idsubb = cmd.Parameters.Add("PD_CL_ID", SqlDbType.Int);
                    idsubb.Value = dr["PD_CL_ID"];
                    SqlParameter pd_name = cmd.Parameters.Add("PD_NAME", SqlDbType.NVarChar);
                    pd_name.Value = dr["PD_NAME"];
                    SqlParameter pd_value = cmd.Parameters.Add("PD_VALUE", SqlDbType.Decimal);
                    pd_value.Value = dr["PD_VALUE"];
                    SqlParameter pd_code = cmd.Parameters.Add("PD_CODE", SqlDbType.NVarChar);
                    pd_code.Value = dr["PD_CODE"];
                    SqlParameter pd_notes = cmd.Parameters.Add("PD_NOTES", SqlDbType.NVarChar);
                    pd_notes.Value = dr["PD_NOTES"];
                    cmd.ExecuteNonQuery();
                }


                //thêm nghiệp vụ add costing Group
                foreach (DataRow dr in bill.dtPatternGroup.Rows)
                {
                    // Group rows are sent to MANPATERNGRP_ADD with name, value and type. All three
                    // are declared NVarChar, so PG_VALUE travels as text even when it holds a
                    // number.
                    tsql = "MANPATERNGRP_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = PAT_ID;

                    SqlParameter idsubb = cmd.Parameters.Add("PG_NAME", SqlDbType.NVarChar);
                    idsubb.Value = dr["PG_NAME"];
                    SqlParameter pd_name = cmd.Parameters.Add("PG_VALUE", SqlDbType.NVarChar);
                    pd_name.Value = dr["PG_VALUE"];
                    SqlParameter pg_type = cmd.Parameters.Add("PG_TYPE", SqlDbType.NVarChar);
                    pg_type.Value = dr["PG_TYPE"];

                    cmd.ExecuteNonQuery();
                }
                // The commit comes only after all three loops. An exception in any loop leaves the
                // header and the earlier children uncommitted.
                trans.Commit();
            }
            catch (SqlException ex)
            {
                // Rollback also removes the header insert, so a -1 result means that nothing from
                // this call was kept.
                trans.Rollback();
                PAT_ID = -1;
                // SQL Server error 2627 is a unique-constraint violation. Only that case becomes a
                // -1 return; every other SqlException reaches the caller after the rollback.
                if (ex.Number != 2627)
                    throw ex; //Lổi trùng
            }
            finally { cnn.Close(); }
            // Reached after a commit with the new id, or after a swallowed duplicate with -1.
            return PAT_ID;
        }
        /// <summary>
        /// Rewrites an existing pattern in one transaction. MANPATERN_UPD updates the header, four
        /// delete procedures are run for bill.PAT_ID, and the rows from the three child tables are
        /// inserted again under that same id. Because the children are replaced, a row removed from
        /// a DataTable disappears from the database, and an unchanged row is deleted and added
        /// again. Returns true after the commit, and false after a rolled-back duplicate (2627).
        /// Other SqlExceptions are rethrown, and the bool? result is never null.
        /// </summary>
        public static bool? PATERN_UPDATE(MANFACT bill)
        {
            bool done;
            SqlConnection cnn = new SqlConnection(DAL_GENERAL.str_connection_string);
            cnn.Open();
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                string tsql = "MANPATERN_UPD";
                SqlCommand cmd = new SqlCommand(tsql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;
                //////Bill
                cmd.Parameters.Add("PAT_ID", SqlDbType.Int).Value = bill.PAT_ID;
                cmd.Parameters.Add("PAT_NOTES", SqlDbType.NVarChar).Value = bill.PAT_NOTES;
                cmd.Parameters.Add("PAT_DATE", SqlDbType.DateTime).Value = bill.PAT_DATE;
                cmd.Parameters.Add("PAT_ISSUED_NO", SqlDbType.Int).Value = bill.PAT_ISSUED_NO;
                cmd.Parameters.Add("PAT_IS_FIXED", SqlDbType.Bit).Value = bill.PAT_IS_FIXED;
                cmd.Parameters.Add("PAT_EFFECT_FROM", SqlDbType.DateTime).Value = bill.PAT_EFFECT_FROM;
                cmd.Parameters.Add("PAT_EFFECT_TO", SqlDbType.DateTime).Value = bill.PAT_EFFECT_TO;
                // A null markup is sent as DBNull. The two branches differ only in the declared
                // SqlDbType, which is Decimal for the null case and Int otherwise.
                if (bill.PAT_MARKUP == null)
                { cmd.Parameters.Add("PAT_MARKUP", SqlDbType.Decimal).Value = DBNull.Value; }
                else
                { cmd.Parameters.Add("PAT_MARKUP", SqlDbType.Int).Value = bill.PAT_MARKUP; }
                cmd.ExecuteNonQuery();

                // The delete calls put the id into the command text with string.Format instead of
                // a parameter; for example, PAT_ID 15 gives "MANPATERNG_DEL 15". All four run
                // before any insert below, so the new rows are added after the clear-out, not
                // before it.
                string delete = string.Format("MANPATERNG_DEL {0}", bill.PAT_ID);
                SqlCommand cmdelete = new SqlCommand(delete, cnn, trans);
                cmdelete.CommandType = CommandType.StoredProcedure;
                cmdelete.ExecuteNonQuery();

                string delete1 = string.Format("MANPATERND_DEL {0}", bill.PAT_ID);
                SqlCommand cmdelete1 = new SqlCommand(delete1, cnn, trans);
                cmdelete1.CommandType = CommandType.StoredProcedure;
                cmdelete1.ExecuteNonQuery();
                string delete2 = string.Format("MANPATERNDEL_DEL {0}", bill.PAT_ID);
                SqlCommand cmdelete2 = new SqlCommand(delete2, cnn, trans);
                cmdelete2.CommandType = CommandType.StoredProcedure;
                cmdelete2.ExecuteNonQuery();
                string delete3 = string.Format("MANPATERNGRP_DEL {0}", bill.PAT_ID);
                SqlCommand cmdelete3 = new SqlCommand(delete3, cnn, trans);
                cmdelete3.CommandType = CommandType.StoredProcedure;
                cmdelete3.ExecuteNonQuery();

                /////Bill Detail
                foreach (DataRow dr in bill.dtbPAT.Rows)
                {
                    // Detail rows here send many more columns than PATERN_ADD does. Besides the
                    // cost-hour fields, they include MAN_COST_ON_MAIN, MAN_COST_WITH_COST and
                    // every column from MAN_SIZE_RUN to MAN_INCO_TERM. dtbPAT must therefore carry
                    // all of these column names when a pattern is updated.
                    tsql = "MANPATERND_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = bill.PAT_ID;

                    SqlParameter idmat = cmd.Parameters.Add("MAN_ID", SqlDbType.Int);
                    idmat.Value = dr["MAN_ID"];
                    cmd.Parameters.Add("MAN_DATE", SqlDbType.DateTime).Value = dr["MAN_DATE"];

                    cmd.Parameters.Add("MAN_MAT_ID", SqlDbType.Int).Value = dr["MAN_MAT_ID"];
                    cmd.Parameters.Add("MAN_CONS_MAT_ID", SqlDbType.Int).Value = dr["MAN_CONS_MAT_ID"];
                    cmd.Parameters.Add("MAN_SEWING_HOUR", SqlDbType.Decimal).Value = dr["MAN_SEWING_HOUR"];
                    cmd.Parameters.Add("MAN_COST_HOUR", SqlDbType.Decimal).Value = dr["MAN_COST_HOUR"];
                    cmd.Parameters.Add("MAN_OVERHEAD_HOUR", SqlDbType.Decimal).Value = dr["MAN_OVERHEAD_HOUR"];
                    cmd.Parameters.Add("MAN_UTIL_HOUR", SqlDbType.Decimal).Value = dr["MAN_UTIL_HOUR"];
                    cmd.Parameters.Add("MAN_COST_ON_MAIN", SqlDbType.Decimal).Value = dr["MAN_COST_ON_MAIN"];
                    cmd.Parameters.Add("MAN_COST_WITH_COST", SqlDbType.Decimal).Value = dr["MAN_COST_WITH_COST"];

                    //********** SizeRun**********
                    cmd.Parameters.Add("MAN_SIZE_RUN", SqlDbType.NVarChar).Value = dr["MAN_SIZE_RUN"];
                    cmd.Parameters.Add("MAN_MC_MAT_ID", SqlDbType.Int).Value = dr["MAN_MC_MAT_ID"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE_MAIN_CON", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE_MAIN_CON"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE_LINING", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE_LINING"];
                    cmd.Parameters.Add("MAN_MFABRIC_W", SqlDbType.Decimal).Value = dr["MAN_MFABRIC_W"];
                    cmd.Parameters.Add("MAN_MFABRIC_WOUT", SqlDbType.Decimal).Value = dr["MAN_MFABRIC_WOUT"];
                    cmd.Parameters.Add("MAN_MSHRINK_W", SqlDbType.Decimal).Value = dr["MAN_MSHRINK_W"];
                    cmd.Parameters.Add("MAN_MSHRINK_WOUT", SqlDbType.Decimal).Value = dr["MAN_MSHRINK_WOUT"];
                    cmd.Parameters.Add("MAN_LFABRIC_W", SqlDbType.Decimal).Value = dr["MAN_LFABRIC_W"];
                    cmd.Parameters.Add("MAN_LFABRIC_WOUT", SqlDbType.Decimal).Value = dr["MAN_LFABRIC_WOUT"];
                    cmd.Parameters.Add("MAN_LSHRINK_W", SqlDbType.Decimal).Value = dr["MAN_LSHRINK_W"];
                    cmd.Parameters.Add("MAN_LSHRINK_WOUT", SqlDbType.Decimal).Value = dr["MAN_LSHRINK_WOUT"];

                    cmd.Parameters.Add("MAN_FCOST_HOUR", SqlDbType.Decimal).Value = dr["MAN_FCOST_HOUR"];
                    cmd.Parameters.Add("MAN_FOH_HOUR", SqlDbType.Decimal).Value = dr["MAN_FOH_HOUR"];
                    cmd.Parameters.Add("MAN_FCOST_MAIN", SqlDbType.Decimal).Value = dr["MAN_FCOST_MAIN"];
                    cmd.Parameters.Add("MAN_FCOST_FREE", SqlDbType.Decimal).Value = dr["MAN_FCOST_FREE"];
                    cmd.Parameters.Add("MAN_FOH_COST", SqlDbType.Decimal).Value = dr["MAN_FOH_COST"];
                    cmd.Parameters.Add("MAN_COMFIRM_PRICE", SqlDbType.Decimal).Value = dr["MAN_COMFIRM_PRICE"];
                    cmd.Parameters.Add("MAN_COMFIRM_PRICE_FEND", SqlDbType.Decimal).Value = dr["MAN_COMFIRM_PRICE_FEND"];
                    cmd.Parameters.Add("MAN_INCO_TERM", SqlDbType.TinyInt).Value = dr["MAN_INCO_TERM"];
                    // MAN_STATUS is fixed at 1 for every re-added row; dtbPAT supplies no status
                    // column.
                    cmd.Parameters.Add("MAN_STATUS", SqlDbType.TinyInt).Value = 1;
                    cmd.ExecuteNonQuery();
                }
                ////Bill Details
                //// Bill Sub
                foreach (DataRow dr in bill.dtbPATDEling.Rows)
                {
                    // Only PD_CL_ID, PD_NAME and PD_VALUE are read from each sub row in this call.
                    tsql = "MANPATERNDEL_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = bill.PAT_ID;

                    SqlParameter idsubb = cmd.Parameters.Add("PD_CL_ID", SqlDbType.Int);
                    idsubb.Value = dr["PD_CL_ID"];
                    SqlParameter pd_name = cmd.Parameters.Add("PD_NAME", SqlDbType.NVarChar);
                    pd_name.Value = dr["PD_NAME"];
                    SqlParameter pd_value = cmd.Parameters.Add("PD_VALUE", SqlDbType.Decimal);
                    pd_value.Value = dr["PD_VALUE"];
                    cmd.ExecuteNonQuery();
                }
                //// Bill Sub

                //thêm nghiệp vụ add costing Group
                foreach (DataRow dr in bill.dtPatternGroup.Rows)
                {
                    // Group rows are re-added with PG_NAME and PG_VALUE only.
                    tsql = "MANPATERNGRP_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("PAT_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = bill.PAT_ID;

                    SqlParameter idsubb = cmd.Parameters.Add("PG_NAME", SqlDbType.NVarChar);
                    idsubb.Value = dr["PG_NAME"];
                    SqlParameter pd_name = cmd.Parameters.Add("PG_VALUE", SqlDbType.NVarChar);
                    pd_name.Value = dr["PG_VALUE"];

                    cmd.ExecuteNonQuery();
                }
                // The commit covers the header update, the four deletes and all the re-inserts
                // together. A failure anywhere leaves the pattern as it was before the call.
                trans.Commit();
                done = true;
            }
            catch (SqlException ex)
            {
                trans.Rollback();
                // done is set on both paths before return, which is why the compiler accepts the
                // unassigned declaration above.
                done = false;
                if (ex.Number != 2627)
                    throw ex; //Lổi trùng
            }
            finally { cnn.Close(); }
            return done;
        }
        /// <summary>
        /// Removes a pattern by running five delete procedures for bill.PAT_ID inside one
        /// transaction: the header first, then the details, the sub rows and the two group sets.
        /// Only PAT_ID is read from bill. Every SqlException is rolled back and reported as false,
        /// never thrown, so callers must check the result. true means every procedure ran and the
        /// commit succeeded.
        /// </summary>
        public static bool? PATERN_DELETE(MANFACT bill, string notes)
        {
            bool done;
            SqlConnection cnn = new SqlConnection(DAL_GENERAL.str_connection_string);
            cnn.Open();
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                //////Bill
                string DELETE_IVD = string.Format("MANPATERN_DEL {0}", bill.PAT_ID);
                // Each delete embeds the id in the command text and runs on the shared connection
                // and transaction, so the five deletes succeed or fail as one unit.
                SqlCommand cmd = new SqlCommand(DELETE_IVD, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();

                //////Bill Detail & Delete Cusbill
                string DELETE_IVDT = string.Format("MANPATERND_DEL {0}", bill.PAT_ID);
                SqlCommand cmdt = new SqlCommand(DELETE_IVDT, cnn, trans);
                cmdt.CommandType = CommandType.StoredProcedure;
                cmdt.ExecuteNonQuery();


                ////////Bill Sub & Delete Cusbill Sup
                string DELETE_CONS = string.Format("MANPATERNDEL_DEL {0}", bill.PAT_ID);
                SqlCommand cmd_delecons = new SqlCommand(DELETE_CONS, cnn, trans);
                cmd_delecons.CommandType = CommandType.StoredProcedure;
                cmd_delecons.ExecuteNonQuery();

                ////////Bill Sub & Delete Cusbill Sup
                string DELETE_PATG = string.Format("MANPATERNG_DEL {0}", bill.PAT_ID);
                SqlCommand cmdl_del_grp = new SqlCommand(DELETE_PATG, cnn, trans);
                cmdl_del_grp.CommandType = CommandType.StoredProcedure;
                cmdl_del_grp.ExecuteNonQuery();


                string DELETE_ = string.Format("MANPATERNGRP_DEL {0}", bill.PAT_ID);
                SqlCommand cmd_ = new SqlCommand(DELETE_, cnn, trans);
                cmd_.CommandType = CommandType.StoredProcedure;
                cmd_.ExecuteNonQuery();
                trans.Commit();
                done = true;
            }
            catch (SqlException ex)
            {
                trans.Rollback();
                // The connection is closed here and again in finally. Closing a SqlConnection that
                // is already closed does nothing.
                cnn.Close();
                done = false;
            }
            finally { cnn.Close(); }
            return done;
        }
        /// <summary>
        /// Loads a pattern into a new MANFACT whose PAT_ID is always the requested id, even when no
        /// header row exists. The header comes from MANPATERN_BYID, run as a text batch through a
        /// SqlDataAdapter. The detail, group, sub and figure tables are then fetched through
        /// DAL_GENERAL.select whether or not a header was found. A SqlException is rethrown, and
        /// cnn is closed in finally.
        /// </summary>
        public static MANFACT PATERN_GET_BY_ID(int BIL_ID)
        {
            DataTable dtb = new DataTable();
            SqlConnection cnn = new SqlConnection();
            MANFACT bill = new MANFACT();
            bill.PAT_ID = BIL_ID;
            cnn.ConnectionString = DAL_GENERAL.str_connection_string;
            // The id is formatted into the text, so for id 15 the adapter runs the batch
            // "MANPATERN_BYID 15" with a text command.
            string tsql = string.Format("MANPATERN_BYID {0}", BIL_ID);
            try
            {
                cnn.Open();
                // cnn is already open, so Fill uses it as it is and leaves it open; the Close in
                // finally releases it.
                SqlDataAdapter adap = new SqlDataAdapter(tsql, cnn);
                int rows = adap.Fill(dtb);
                // Only the first header row is read, and any further rows are ignored.
                if (dtb.Rows.Count > 0)
                {
                    // These direct casts need non-null int columns in the result set. A DBNull in
                    // any of them throws InvalidCastException; a DBNull markup maps to null.
                    bill.PAT_CUS_ID = (int)dtb.Rows[0]["PAT_CUS_ID"];
                    // PAT_DATE must be non-null, because Convert.ToDateTime throws
                    // InvalidCastException on DBNull.
                    bill.PAT_DATE = Convert.ToDateTime(dtb.Rows[0]["PAT_DATE"]);
                    // Convert.ToString turns a DBNull into a non-null string, so notes, style
                    // number and collection never come back null.
                    bill.PAT_NOTES = Convert.ToString(dtb.Rows[0]["PAT_NOTES"]);
                    bill.PAT_STYLE_NO = Convert.ToString(dtb.Rows[0]["PAT_STYLE_NO"]);
                    // Convert.ToInt32 accepts any numeric column type here, unlike the direct
                    // casts. A DBNull still throws InvalidCastException.
                    bill.PAT_CUSTOMER_CODE = Convert.ToInt32(dtb.Rows[0]["PAT_CUSTOMER_CODE"]);
                    bill.PAT_COLLECTION = Convert.ToString(dtb.Rows[0]["PAT_COLLECTIONS"]);
                    bill.PAT_DESIGN_TYPE = Convert.ToInt32(dtb.Rows[0]["PAT_DESIGN_TYPE"]);
                    bill.PAT_CONTENT_GROUP = (int)dtb.Rows[0]["PAT_CONTENT_GROUP"];
                    bill.PAT_BT_ID = (int)dtb.Rows[0]["PAT_BT_ID"];
                    bill.PAT_NT_ID = (int)dtb.Rows[0]["PAT_NT_ID"];
                    bill.PAT_MARKUP = dtb.Rows[0]["PAT_MARKUP"] == DBNull.Value ? null : (int?)dtb.Rows[0]["PAT_MARKUP"];


                    // Besides the markup, PAT_ISSUED_NO is the only header column here that may be
                    // DBNull. It maps to a null int.
                    if (dtb.Rows[0]["PAT_ISSUED_NO"] == DBNull.Value)
                        bill.PAT_ISSUED_NO = null;
                    else
                        bill.PAT_ISSUED_NO = (int)dtb.Rows[0]["PAT_ISSUED_NO"];
                    // PAT_IS_FIXED is unboxed as int, so it must be a non-null int column in
                    // MANPATERN_BYID's result.
                    bill.PAT_IS_FIXED = (int)dtb.Rows[0]["PAT_IS_FIXED"];
                }
                else
                {
                    // With no header row, only the customer id is set, to 2. Every other header
                    // property keeps its MANFACT default, and the child queries below still run.
                    bill.PAT_CUS_ID = 2;
                }

                // col is NAME_EN only when the current settings' CURRENCY_ID equals 2, and NAME
                // otherwise.
                string col = "NAME";
                if (DAL_GENERAL.current_settings.CURRENCY_ID == 2)
                    col = "NAME_EN";

                // The five fragments are joined in array order with no separator, and the result
                // is the text handed to DAL_GENERAL.select. col is the second fragment and the id
                // is the fourth.
                string[] arr = new String[5] {
                  "ivd.PAT_ID = ",
                  col, // prefix column with ivd
                    ", msi.MAN_MAT_ID = msis.MAN_MAT_ID, pd_name = MAN_SIZE_RUN,pd_barcode  = MAN_SIZE_RUN  ",
                   BIL_ID.ToString(),
                   ", case BID_MAT_SUB_ID when null then BID_MAT_ID else BID_MAT_SUB_ID  end as BID_MAT_ID "
                };
                bill.dtbDetails = DAL_GENERAL.select(string.Join("", arr));


                ///Truy vấn Autofill text
                bill.dtPatGrpList = DAL_GENERAL.select(string.Format("select PAT_ID  ,PG_NAME ,PG_VALUE  from MANPATERNGRP ivds where ivds.PAT_ID = {0}", BIL_ID.ToString()));
                // The group list and the sub rows are selected straight from MANPATERNGRP and
                // MANPATERNDEL into dtPatGrpList and dtbSUB. These are not the dtPatternGroup and
                // dtbPATDEling tables that the write methods read.
                bill.dtbSUB = DAL_GENERAL.select(string.Format("select PAT_ID  ,PD_CL_ID ,PD_NAME ,PD_VALUE  from MANPATERNDEL ivds where ivds.PAT_ID = {0}", BIL_ID.ToString()));
                //thêm thông tin header phần figure
                bill.dtbFigure = DAL_GENERAL.select(string.Format("select * from MANPATH where MappingIndex = {0}", BIL_ID.ToString()));
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();
            }
            // Returned even when no header matched, together with whatever tables the selects
            // produced.
            return bill;
        }

        #endregion PATERN
        #region //Bill

        /// <summary>
        /// Works like Patern_New_NO but for bills: the scalar from MANHD_NEW_NO is parsed to an int
        /// and returned. Any failure is rethrown after the connection closes.
        /// </summary>
        public static int Bill_New_NO()
        {
            SqlCommand cmd = new SqlCommand();
            int IDcheck = 0;

            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = cnn;
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            string tsql = "MANHD_NEW_NO";
            cmd.CommandText = tsql;
            try
            {
                cnn.Open();
                // As with the pattern number, the scalar's text must be a whole number. A null
                // scalar throws before parsing.
                IDcheck = Convert.ToInt32(cmd.ExecuteScalar().ToString());
                return IDcheck;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();
            }
        }

        /// <summary>
        /// Creates a manufacturing bill, its work order and all of their child rows in one
        /// transaction, and returns the bill id. bill supplies the header and most child tables;
        /// output supplies the work order header, its extra detail rows and the master-bill rows;
        /// input supplies the master id, voucher fields, date, invoice type and slot rows. The bill
        /// header is written first to get BIL_ID, and the work order header next to get outputid.
        /// Every later insert is keyed by one of those two ids, so the two header steps must stay
        /// ahead of them.
        /// </summary>
        public static int BILL_ADD(MANFACT bill, BILL input, BILL output)
        {
            int BIL_ID = 0;
            SqlConnection cnn = new SqlConnection(DAL_GENERAL.str_connection_string);
            cnn.Open();
            // A single transaction spans the bill and the work order, so a failure in any later
            // loop also removes both headers.
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                ///////Bill
                string tsql = "MANHD_ADD";
                SqlCommand cmd = new SqlCommand(tsql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;

                // The header is inserted with PAT_ID sent as DBNull, so it is not tied to a
                // pattern id through this parameter.
                cmd.Parameters.Add("PAT_ID", SqlDbType.Int).Value = DBNull.Value;
                SqlParameter dongia = cmd.Parameters.Add("MAN_NOTES", SqlDbType.NVarChar);
                dongia.Value = bill.PAT_NOTES;
                // A null CONFIRMATION_DATE is sent as DBNull, and a set date is sent as it is.
                if (bill.CONFIRMATION_DATE == null)
                { cmd.Parameters.Add("MAN_CONFIRM_DATE", SqlDbType.DateTime).Value = DBNull.Value; }
                else
                { cmd.Parameters.Add("MAN_CONFIRM_DATE", SqlDbType.DateTime).Value = bill.CONFIRMATION_DATE; }
                SqlParameter pat = cmd.Parameters.Add("MAN_DATE", SqlDbType.DateTime);
                pat.Value = bill.PAT_DATE;
                SqlParameter no = cmd.Parameters.Add("MAN_ISSUED_NO", SqlDbType.Int);
                no.Value = bill.PAT_ISSUED_NO;
                SqlParameter isfixed = cmd.Parameters.Add("MAN_IS_FIXED", SqlDbType.Bit);
                isfixed.Value = bill.PAT_IS_FIXED;
                SqlParameter pat_effect_date = cmd.Parameters.Add("MAN_EFFECT_FROM", SqlDbType.DateTime);
                pat_effect_date.Value = bill.PAT_EFFECT_FROM;
                SqlParameter effrom = cmd.Parameters.Add("MAN_EFFECT_TO", SqlDbType.DateTime);
                effrom.Value = bill.PAT_EFFECT_TO;
                SqlParameter markup = cmd.Parameters.Add("MAN_MARKUP", SqlDbType.Int);
                // Declared Int; the same null-to-DBNull rule as in PATERN_ADD applies.
                markup.Value = (object)bill.PAT_MARKUP ?? DBNull.Value;
                SqlParameter remark = cmd.Parameters.Add("MAN_REMARK", SqlDbType.NVarChar);
                remark.Value = bill.PAT_REMARK;
                // MAN_BT_ID, MAN_ARTWORK_NO and MAN_NT_ID come from the matching header properties
                // on bill. BILL_GET_BY_ID reads them back from PAT_BT_ID, MAN_ARTWORK_NO and
                // PAT_NT_ID.
                cmd.Parameters.Add("MAN_BT_ID", SqlDbType.Int).Value = bill.PAT_BT_ID;
                cmd.Parameters.Add("MAN_ARTWORK_NO", SqlDbType.NVarChar).Value = bill.FACTORY_ARTWORK_NO;
                cmd.Parameters.Add("MAN_NT_ID", SqlDbType.Int).Value = bill.PAT_NT_ID;

                // The scalar goes through Convert.ToInt32, so an int, bigint or decimal id is
                // accepted. A null scalar becomes 0 instead of throwing, and the detail rows would
                // then be written under 0.
                BIL_ID = Convert.ToInt32(cmd.ExecuteScalar());

                ///////Bill Detail
                foreach (DataRow dr in bill.dtbPAT.Rows)
                {
                    // Each dtbPAT row becomes one MANHD_D_ADD call under BIL_ID. The row's
                    // MAN_CONS_MAT_ID value is sent as MAN_MAT_SUB_ID.
                    tsql = "MANHD_D_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("MAN_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = BIL_ID;

                    SqlParameter idmat = cmd.Parameters.Add("MAN_MAT_ID", SqlDbType.Int);
                    idmat.Value = dr["MAN_MAT_ID"];
                    SqlParameter ten = cmd.Parameters.Add("MAN_MAT_SUB_ID", SqlDbType.Int);
                    ten.Value = dr["MAN_CONS_MAT_ID"];
                    SqlParameter dvt = cmd.Parameters.Add("MAN_SEWING_HOUR", SqlDbType.Decimal);
                    dvt.Value = dr["MAN_SEWING_HOUR"];
                    SqlParameter sl = cmd.Parameters.Add("MAN_COST_HOUR", SqlDbType.Decimal);
                    sl.Value = dr["MAN_COST_HOUR"];
                    SqlParameter dongia_ = cmd.Parameters.Add("MAN_OVERHEAD_HOUR", SqlDbType.Decimal);
                    dongia_.Value = dr["MAN_OVERHEAD_HOUR"];
                    SqlParameter thanhtien = cmd.Parameters.Add("MAN_UTIL_HOUR", SqlDbType.Decimal);
                    thanhtien.Value = dr["MAN_UTIL_HOUR"];
                    SqlParameter ivdt_xno = cmd.Parameters.Add("MAN_COST_ON_MAIN", SqlDbType.Decimal);
                    ivdt_xno.Value = dr["MAN_COST_ON_MAIN"];
                    SqlParameter ivdt_xco = cmd.Parameters.Add("MAN_COST_WITH_COST", SqlDbType.Decimal);
                    ivdt_xco.Value = dr["MAN_COST_WITH_COST"];
                    cmd.Parameters.Add("MAN_MC_MAT_ID", SqlDbType.Int).Value = dr["MAN_MC_MAT_ID"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE_MAIN_CON", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE_MAIN_CON"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE_LINING", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE_LINING"];
                    cmd.Parameters.Add("MAN_MFABRIC_W", SqlDbType.Decimal).Value = dr["MAN_MFABRIC_W"];
                    cmd.Parameters.Add("MAN_MFABRIC_WOUT", SqlDbType.Decimal).Value = dr["MAN_MFABRIC_WOUT"];
                    cmd.Parameters.Add("MAN_MSHRINK_W", SqlDbType.Decimal).Value = dr["MAN_MSHRINK_W"];
                    cmd.Parameters.Add("MAN_MSHRINK_WOUT", SqlDbType.Decimal).Value = dr["MAN_MSHRINK_WOUT"];
                    cmd.Parameters.Add("MAN_LFABRIC_W", SqlDbType.Decimal).Value = dr["MAN_LFABRIC_W"];
                    cmd.Parameters.Add("MAN_LFABRIC_WOUT", SqlDbType.Decimal).Value = dr["MAN_LFABRIC_WOUT"];
                    cmd.Parameters.Add("MAN_LSHRINK_W", SqlDbType.Decimal).Value = dr["MAN_LSHRINK_W"];
                    cmd.Parameters.Add("MAN_LSHRINK_WOUT", SqlDbType.Decimal).Value = dr["MAN_LSHRINK_WOUT"];

                    cmd.Parameters.Add("MAN_FCOST_HOUR", SqlDbType.Decimal).Value = dr["MAN_FCOST_HOUR"];
                    cmd.Parameters.Add("MAN_FOH_HOUR", SqlDbType.Decimal).Value = dr["MAN_FOH_HOUR"];
                    cmd.Parameters.Add("MAN_FCOST_MAIN", SqlDbType.Decimal).Value = dr["MAN_FCOST_MAIN"];
                    cmd.Parameters.Add("MAN_FCOST_FREE", SqlDbType.Decimal).Value = dr["MAN_FCOST_FREE"];
                    cmd.Parameters.Add("MAN_FOH_COST", SqlDbType.Decimal).Value = dr["MAN_FOH_COST"];
                    cmd.Parameters.Add("MAN_COMFIRM_PRICE", SqlDbType.Decimal).Value = dr["MAN_COMFIRM_PRICE"];
                    cmd.Parameters.Add("MAN_COMFIRM_PRICE_FEND", SqlDbType.Decimal).Value = dr["MAN_COMFIRM_PRICE_FEND"];
                    cmd.Parameters.Add("MAN_INCO_TERM", SqlDbType.TinyInt).Value = dr["MAN_INCO_TERM"];
                    // MAN_STATUS is always 1 for new bill detail rows, whatever else the row
                    // holds.
                    cmd.Parameters.Add("MAN_STATUS", SqlDbType.TinyInt).Value = 1;

                    cmd.ExecuteNonQuery();
                }
                //////Bill Details
                /////output
                int outputid = 0;
                // The work order header is inserted after the bill details, with WO_ID sent as
                // DBNull; the id read back becomes outputid.
                tsql = "MANWO_ADD";
                cmd = new SqlCommand(tsql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add("WO_ID", SqlDbType.Int).Value = DBNull.Value;
                SqlParameter ivdinbill = cmd.Parameters.Add("WO_NO", SqlDbType.NVarChar);
                // WO_NO and WO_FROM_BILL come from output's INVBILL_N4 and INV_REF_N4, and
                // WO_NOTES and WO_NOTES2 both receive output.NOTES.
                ivdinbill.Value = output.INVBILL_N4;
                cmd.Parameters.Add("WO_NOTES", SqlDbType.NVarChar).Value = output.NOTES;
                SqlParameter customer = cmd.Parameters.Add("CUS_ID", SqlDbType.Int);
                customer.Value = output.INV_CUS_ID;
                SqlParameter ivddmdh = cmd.Parameters.Add("WO_FROM_BILL", SqlDbType.NVarChar);
                ivddmdh.Value = output.INV_REF_N4;
                ///them Master Bill ID
                SqlParameter mbill = cmd.Parameters.Add("WO_FROM_BILL_ID", SqlDbType.Int);
                // Three parameters get starting values here that the null checks further down
                // replace before execution. WO_FROM_BILL_ID has no value until then, while
                // WO_PV_NO and WO_PV_DATE start with placeholders.
                SqlParameter mpvno = cmd.Parameters.Add("WO_PV_NO", SqlDbType.NVarChar);
                mpvno.Value = "";
                SqlParameter mpvdate = cmd.Parameters.Add("WO_PV_DATE", SqlDbType.DateTime);
                mpvdate.Value = DBNull.Value;
                // WO_BILL_DATE first takes output.INV_DATE, but the input.INV_DATE check below
                // always replaces it. The value sent is therefore input.INV_DATE, or DBNull when
                // that is null.
                SqlParameter mbilldate = cmd.Parameters.Add("WO_BILL_DATE", SqlDbType.DateTime);
                mbilldate.Value = output.INV_DATE;
                // WO_MARKUP is declared Decimal and takes output.MARKUP with no null mapping.
                cmd.Parameters.Add("WO_MARKUP", SqlDbType.Decimal).Value = output.MARKUP;
                cmd.Parameters.Add("WO_NOTES2", SqlDbType.NVarChar).Value = output.NOTES;
                cmd.Parameters.Add("WO_REMARK", SqlDbType.NVarChar).Value = output.REMARKS;
                // Each nullable value from input is mapped to DBNull when null. For example,
                // MASTER_ID null and PAYMENT_VOUCHER_NO "PV1" send WO_FROM_BILL_ID as NULL and
                // WO_PV_NO as PV1.
                if (input.MASTER_ID == null)
                {
                    mbill.Value = DBNull.Value;
                }
                else
                {
                    mbill.Value = input.MASTER_ID;
                }
                ///Master Bill PV NO
                if (input.PAYMENT_VOUCHER_NO != null)
                {
                    mpvno.Value = input.PAYMENT_VOUCHER_NO;
                }
                else
                {
                    mpvno.Value = DBNull.Value;
                }
                //Master Bill date
                if (input.PAYMENT_VOUCHER_DATE != null)
                {
                    mpvdate.Value = input.PAYMENT_VOUCHER_DATE;
                }
                else
                {
                    mpvdate.Value = DBNull.Value;
                }
                //Master Bill date
                if (input.INV_DATE != null)
                {
                    mbilldate.Value = input.INV_DATE;
                }
                else
                {
                    mbilldate.Value = DBNull.Value;
                }

                // This also uses Convert.ToInt32, so a null scalar gives outputid 0, and the work
                // order children would then be keyed by 0.
                outputid = Convert.ToInt32(cmd.ExecuteScalar());

                /////Bill Detail
                foreach (DataRow dr in bill.dtbPAT.Rows)
                {
                    // Each bill detail row is written a second time as a work order detail.
                    // MAN_MAT_ID becomes the product id, MAN_DESCRIPTION the description and
                    // MAN_SIZE_RUN the size run. dtbPAT must therefore carry these columns as well
                    // as the cost columns.
                    tsql = "MANWO_D_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = outputid;

                    SqlParameter idmat = cmd.Parameters.Add("WOD_PRODUCT_ID", SqlDbType.Int);
                    idmat.Value = dr["MAN_MAT_ID"];
                    SqlParameter ten = cmd.Parameters.Add("WOD_DESCRIPTION", SqlDbType.NVarChar);
                    ten.Value = dr["MAN_DESCRIPTION"];
                    SqlParameter dvt = cmd.Parameters.Add("WOD_SIZE_RUN", SqlDbType.NVarChar);
                    dvt.Value = dr["MAN_SIZE_RUN"];
                    SqlParameter sl = cmd.Parameters.Add("WOD_PACKETS_TYPE ", SqlDbType.Int);
                    // A DBNull pack type is sent as NULL; any other value from MAN_PACKTYPE_ID is
                    // passed as it is.
                    if (dr["MAN_PACKTYPE_ID"] == DBNull.Value)
                        sl.Value = DBNull.Value;
                    else
                        sl.Value = dr["MAN_PACKTYPE_ID"];

                    // The sale department and both sale references are always NULL for work order
                    // rows derived from the bill.
                    SqlParameter dongia_ = cmd.Parameters.Add("WOD_SALE_DEPT", SqlDbType.NVarChar);
                    dongia_.Value = DBNull.Value;
                    cmd.Parameters.Add("WOD_SALE_REF_N4", SqlDbType.NVarChar).Value = DBNull.Value;
                    cmd.Parameters.Add("WOD_SALE_REF_N6", SqlDbType.NVarChar).Value = DBNull.Value;
                    // The customer PO, customer reference and customer WO number come from the
                    // row's CUSTOMER_PO, MAN_REF_N4 and CUSTOMER_WONO columns.
                    cmd.Parameters.Add("WOD_CUS_PO", SqlDbType.NVarChar).Value = dr["CUSTOMER_PO"];
                    cmd.Parameters.Add("WOD_CUS_REF_N4", SqlDbType.NVarChar).Value = dr["MAN_REF_N4"];
                    SqlParameter wonoo = cmd.Parameters.Add("WOD_CUSTOMER_WONO", SqlDbType.NVarChar);
                    wonoo.Value = dr["CUSTOMER_WONO"];

                    cmd.ExecuteNonQuery();
                }
                //////Bill Detail
                //////them code tinh gioi tinh
                if (bill.INVOICE_BREAK_DOWN_BY == 1)///STYLE
                {
                    DataTable dataTablesize = new DataTable();
                    dataTablesize = DAL_GENERAL.select(string.Format("select * from MSAM where MAN_ID = {0}", BIL_ID));
                    ///sizerun///man_gender
                    foreach (DataRow dr in dataTablesize.Rows)
                    {
                        tsql = "MANWO_DEL mt";
                        cmd = new SqlCommand(tsql, cnn, trans);
                        cmd.CommandType = CommandType.StoredProcedure;

                        SqlParameter idBILL = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                        idBILL.Value = outputid;

                        SqlParameter idmat = cmd.Parameters.Add("WOD_CLASS_NAME", SqlDbType.NVarChar);
                        idmat.Value = dr["CL_SEWING_GROUP_NAME"];
                    }
                }
                /////output
                /////output bill detail
                foreach (DataRow dr in output.dtbDetails.Rows)
                {
                    // Rows from output.dtbDetails are written through MANWOD_D_ADD under the same
                    // outputid. Each WOD_ value is read by name from the row, and these rows come
                    // in addition to the rows derived from dtbPAT above.
                    tsql = "MANWOD_D_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;

                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = outputid;

                    SqlParameter idmat = cmd.Parameters.Add("WOD_PRODUCT_ID", SqlDbType.Int);
                    idmat.Value = dr["WOD_PRODUCT_ID"];
                    SqlParameter ten = cmd.Parameters.Add("WOD_DESCRIPTION", SqlDbType.NVarChar);
                    ten.Value = dr["WOD_DESCRIPTION"];
                    SqlParameter dvt = cmd.Parameters.Add("WOD_SIZE_RUN", SqlDbType.NVarChar);
                    dvt.Value = dr["WOD_SIZE_RUN"];
                    SqlParameter sl = cmd.Parameters.Add("WOD_PACKETS_TYPE ", SqlDbType.Int);
                    // This pack type is passed directly; a DBNull in the row is sent as NULL.
                    sl.Value = dr["WOD_PACKETS_TYPE"];

                    SqlParameter dongia_ = cmd.Parameters.Add("WOD_SALE_DEPT", SqlDbType.NVarChar);
                    dongia_.Value = dr["WOD_SALE_DEPT"];
                    SqlParameter thanhtien = cmd.Parameters.Add("WOD_SALE_REF_N4", SqlDbType.NVarChar);
                    thanhtien.Value = dr["WOD_SALE_REF_N4"];
                    SqlParameter ivdt_xno = cmd.Parameters.Add("WOD_SALE_REF_N6", SqlDbType.NVarChar);
                    ivdt_xno.Value = dr["WOD_SALE_REF_N6"];
                    SqlParameter ivdt_xco = cmd.Parameters.Add("WOD_CUS_PO", SqlDbType.NVarChar);
                    ivdt_xco.Value = dr["WOD_CUS_PO"];
                    SqlParameter ivdt_for_the_month = cmd.Parameters.Add("WOD_CUS_REF_N4", SqlDbType.NVarChar);
                    ivdt_for_the_month.Value = dr["WOD_CUS_REF_N4"];
                    SqlParameter ivdt_ware_house = cmd.Parameters.Add("WOD_CUSTOMER_WONO", SqlDbType.NVarChar);
                    ivdt_ware_house.Value = dr["WOD_CUSTOMER_WONO"];

                    cmd.ExecuteNonQuery();
                }
                //////output bill detail
                ///////Bill Sub
                foreach (DataRow dr in bill.dtbPATDEling.Rows)
                {
                    // Sub rows from dtbPATDEling are stored under BIL_ID with the MAN_ names:
                    // PD_CL_ID as MAN_CL_ID, PD_NAME as MAN_PACK_NAME and PD_VALUE as MAN_VALUE.
                    tsql = "MANHD_DEL_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("MAN_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = BIL_ID;

                    SqlParameter idsubb = cmd.Parameters.Add("MAN_CL_ID", SqlDbType.Int);
                    idsubb.Value = dr["PD_CL_ID"];
                    SqlParameter pd_name = cmd.Parameters.Add("MAN_PACK_NAME", SqlDbType.NVarChar);
                    pd_name.Value = dr["PD_NAME"];
                    SqlParameter pd_value = cmd.Parameters.Add("MAN_VALUE", SqlDbType.Decimal);
                    pd_value.Value = dr["PD_VALUE"];


                    cmd.ExecuteNonQuery();
                }
                //CHeck SLOT TINH SLLOT
                
                if (input.INVOICE_TYPE == 1)
                {
                    // Slot rows are added only when input.INVOICE_TYPE is 1, with one
                    // SO_D_SLOT_ADD call per row of input.dtbDetails. The sale order id comes from
                    // bill.SO_ID, not from input, and every row needs CL_ID and ST_NO.
                    foreach (DataRow dr in input.dtbDetails.Rows)
                    {
                        tsql = "SO_D_SLOT_ADD";
                        cmd = new SqlCommand(tsql, cnn, trans);
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("SO_ID", SqlDbType.Int);
                        idNEW_BIll_DETAIll.Value = bill.SO_ID;

                        SqlParameter idmat = cmd.Parameters.Add("CL_ID", SqlDbType.Int);
                        idmat.Value = dr["CL_ID"];
                        SqlParameter ten = cmd.Parameters.Add("ST_NO", SqlDbType.Int);
                        ten.Value = dr["ST_NO"];

                        cmd.ExecuteNonQuery();
                    }

                }
                /////output
                ///////Bill Sub
                ///GIOI
                if (bill.INVOICE_BREAK_DOWN_BY == 1)///STYLE
                {
                    // When INVOICE_BREAK_DOWN_BY is 1, one MANWO_D_CLASS_SALE call records the
                    // style, customer PO and reference from bill under outputid.
                    tsql = "MANWO_D_CLASS_SALE";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;

                    SqlParameter idBILL = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idBILL.Value = outputid;
                    ///man sale list
                    SqlParameter style = cmd.Parameters.Add("WOD_SALE_REF_N4", SqlDbType.NVarChar);
                    style.Value = bill.Style;
                    SqlParameter po = cmd.Parameters.Add("WOD_CUS_PO", SqlDbType.NVarChar);
                    po.Value = bill.PAT_CUSTOMER_PO;
                    SqlParameter salesref = cmd.Parameters.Add("WOD_CUS_REF_N4", SqlDbType.NVarChar);
                    salesref.Value = bill.PAT_REF_N4;

                    cmd.ExecuteNonQuery();
                }
                // Customer WO numbers from dtWoNo are attached to the new work order, one call per
                // row, typed VarChar rather than NVarChar.
                foreach (DataRow dr in bill.dtWoNo.Rows)
                {
                    tsql = "MANWOD_D_CS_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idctd__ = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idctd__.Value = outputid;
                    SqlParameter ivdod = cmd.Parameters.Add("WOD_CUSTOMER_WONO", SqlDbType.VarChar);
                    ivdod.Value = dr["WOD_CUSTOMER_WONO"];
                    cmd.ExecuteNonQuery();
                }

                ///////Master bill
                foreach (DataRow dr in output.dtbMBill.Rows)
                {
                    // Master bill rows from output.dtbMBill are copied field by field under
                    // outputid. WODMBSPrice is sent as NVarChar text.
                    tsql = "MANWO_D_MAS_BILL";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter WODMBSPID = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    WODMBSPID.Value = outputid;
                    SqlParameter WODMBimgid = cmd.Parameters.Add("WODMBimgid", SqlDbType.Int);
                    WODMBimgid.Value = dr["WODMBimgid"];
                    SqlParameter WODMBwoid = cmd.Parameters.Add("WODMBwoid", SqlDbType.Int);
                    WODMBwoid.Value = dr["WODMBwoid"];
                    SqlParameter WODMBwono = cmd.Parameters.Add("WODMBwono", SqlDbType.NVarChar);
                    WODMBwono.Value = dr["WODMBwono"];
                    SqlParameter WODMBcusPO = cmd.Parameters.Add("WODMBcusPO", SqlDbType.NVarChar);
                    WODMBcusPO.Value = dr["WODMBcusPO"];
                    SqlParameter WODMBSPStyle = cmd.Parameters.Add("WODMBSPStyle", SqlDbType.NVarChar);
                    WODMBSPStyle.Value = dr["WODMBSPStyle"];
                    SqlParameter WODMBSPrice = cmd.Parameters.Add("WODMBSPrice ", SqlDbType.NVarChar);
                    WODMBSPrice.Value = dr["WODMBSPrice"];

                    cmd.ExecuteNonQuery();
                }

                // When CHECK_BILL is 1, MANWO_SO_ADD receives the invoice id together with the
                // work order number from output.INVBILL_N4 and the bill's style number and
                // customer PO. Any other value skips this step.
                if (bill.CHECK_BILL == 1)
                {
                    ///update for sale order
                    string tsqla = "MANWO_SO_ADD";
                    SqlCommand cmda = new SqlCommand(tsqla, cnn, trans);
                    cmda.CommandType = CommandType.StoredProcedure;
                    SqlParameter soid = cmda.Parameters.Add("INVOICE_ID", SqlDbType.Int);
                    soid.Value = bill.PAT_INVOICE_ID;

                    SqlParameter socode = cmda.Parameters.Add("INVOICE_BILL_NO", SqlDbType.NVarChar);
                    socode.Value = output.INVBILL_N4;

                    SqlParameter sorefn4 = cmda.Parameters.Add("INVOICE_REF_N4", SqlDbType.NVarChar);
                    sorefn4.Value = bill.PAT_STYLE_NO;

                    SqlParameter sopo = cmda.Parameters.Add("INVOICE_CUSTOMER_PO", SqlDbType.NVarChar);
                    sopo.Value = bill.PAT_CUSTOMER_PO;

                    cmda.ExecuteNonQuery();

                }
                // The commit is the last database step. Returning from inside try still runs
                // finally, which closes the connection.
                trans.Commit();
                return BIL_ID; //Trả lại PROMTION ORDER_ID đã phát sinh

            }
            catch (SqlException ex)
            {
                // After the rollback the result is set to -1. A duplicate (2627) then falls
                // through to the return at the end, while any other error is rethrown.
                trans.Rollback();
                cnn.Close();
                BIL_ID = -1;
                if (ex.Number != 2627)
                    throw ex;
            }
            finally { cnn.Close(); }
            return BIL_ID;
        }
        /// <summary>
        /// Updates a bill and its linked work order in one transaction and returns true after the
        /// commit. The steps are: update the bill header, find the work order id, update the work
        /// order header, clear eight child sets, then re-add bill details, work order details, sub
        /// rows, slots, the class sale, the invoice link, customer WO numbers and master-bill rows.
        /// All data comes from bill, with no separate input or output objects. Returns false after
        /// a rolled-back duplicate (2627); other SqlExceptions propagate.
        /// </summary>
        public static bool BILL_UPDATE(MANFACT bill)
        {
            bool done;
            SqlConnection cnn = new SqlConnection(DAL_GENERAL.str_connection_string);
            cnn.Open();
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                string tsql = "MANHD_UPD";
                SqlCommand cmd = new SqlCommand(tsql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;
                //////Bill
                cmd.Parameters.Add("MAN_ID", SqlDbType.Int).Value = bill.PAT_ID;
                cmd.Parameters.Add("MAN_NOTES", SqlDbType.NVarChar).Value = bill.PAT_NOTES;
                cmd.Parameters.Add("MAN_DATE", SqlDbType.DateTime).Value = bill.PAT_DATE;
                // A null confirmation date is sent as DBNull, the same as in BILL_ADD.
                if (bill.CONFIRMATION_DATE == null)
                {
                    cmd.Parameters.Add("MAN_CONFIRM_DATE", SqlDbType.DateTime).Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters.Add("MAN_CONFIRM_DATE", SqlDbType.DateTime).Value = bill.CONFIRMATION_DATE;
                }
                cmd.Parameters.Add("MAN_ISSUED_NO", SqlDbType.Int).Value = bill.PAT_ISSUED_NO;
                cmd.Parameters.Add("MAN_IS_FIXED", SqlDbType.Bit).Value = bill.PAT_IS_FIXED;
                cmd.Parameters.Add("MAN_EFFECT_FROM", SqlDbType.DateTime).Value = bill.PAT_EFFECT_FROM;
                cmd.Parameters.Add("MAN_EFFECT_TO", SqlDbType.DateTime).Value = bill.PAT_EFFECT_TO;
                // A null markup is declared NVarChar and sent as DBNull; a set markup is sent as
                // Int.
                if (bill.PAT_MARKUP == null)
                { cmd.Parameters.Add("MAN_MARKUP", SqlDbType.NVarChar).Value = DBNull.Value; }
                else
                { cmd.Parameters.Add("MAN_MARKUP", SqlDbType.Int).Value = bill.PAT_MARKUP; }
                cmd.Parameters.Add("MAN_REMARK", SqlDbType.NVarChar).Value = bill.PAT_REMARK;
                cmd.Parameters.Add("MAN_BT_ID", SqlDbType.Int).Value = bill.PAT_BT_ID;
                cmd.Parameters.Add("MAN_ARTWORK_NO", SqlDbType.NVarChar).Value = bill.FACTORY_ARTWORK_NO;
                cmd.Parameters.Add("MAN_NT_ID", SqlDbType.Int).Value = bill.PAT_NT_ID;


                cmd.ExecuteNonQuery();

                /////////output
                //man wo
                DataTable dtbMWONO = new DataTable();
                // The work order id is looked up by MAN_ID through DAL_GENERAL.select, not through
                // cmd, and this lookup runs before MANWO_UPD uses oubillid.
                dtbMWONO = DAL_GENERAL.select(string.Format("select WO_ID from MWO where MAN_ID = {0}", bill.PAT_ID));
                int oubillid = 0;
                foreach (DataRow drinvdinv in dtbMWONO.Rows)
                {
                    // If several rows match, the last one wins. If none match, oubillid stays 0,
                    // and 0 is then passed to MANWO_UPD, every work-order delete and every
                    // work-order insert below.
                    oubillid = Convert.ToInt32(drinvdinv["WO_ID"]);
                }
                // The work order header is rewritten from bill: WO_NO from PAT_INVBILL_N4, both
                // notes from PAT_NOTES and the customer from PAT_CUS_ID. WO_FROM_BILL_ID, WO_PV_NO
                // and both work order dates are reset to 0, a blank string or NULL, whatever
                // BILL_ADD stored from input.
                tsql = "MANWO_UPD";
                cmd = new SqlCommand(tsql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("WO_ID", SqlDbType.Int).Value = oubillid;
                cmd.Parameters.Add("WO_NO", SqlDbType.NVarChar).Value = bill.PAT_INVBILL_N4;
                cmd.Parameters.Add("WO_NOTES", SqlDbType.NVarChar).Value = bill.PAT_NOTES;
                cmd.Parameters.Add("WO_NOTES2", SqlDbType.NVarChar).Value = bill.PAT_NOTES;
                cmd.Parameters.Add("CUS_ID", SqlDbType.Int).Value = bill.PAT_CUS_ID;
                cmd.Parameters.Add("WO_FROM_BILL", SqlDbType.NVarChar).Value = bill.PAT_INV_REF_N4;
                cmd.Parameters.Add("WO_FROM_BILL_ID", SqlDbType.Int).Value = 0;
                cmd.Parameters.Add("WO_PV_NO", SqlDbType.NVarChar).Value = "";
                cmd.Parameters.Add("WO_PV_DATE", SqlDbType.DateTime).Value = DBNull.Value;
                cmd.Parameters.Add("WO_BILL_DATE", SqlDbType.DateTime).Value = DBNull.Value;
                cmd.Parameters.Add("WO_REMARK", SqlDbType.NVarChar).Value = bill.PAT_REMARK;
                // The markup is sent as Decimal here, with a null markup sent as DBNull.
                cmd.Parameters.Add("WO_MARKUP", SqlDbType.Decimal).Value = (object)bill.PAT_MARKUP ?? DBNull.Value;
                cmd.ExecuteNonQuery();
                //man wo

                /////output
                /////Wo Detail
                string delete = string.Format("MANHD_D_DEL {0}", bill.PAT_ID);
                // The clear-out uses bill.PAT_ID for the bill-keyed sets (details, slots, sub
                // rows) and oubillid for the work-order-keyed sets. All eight run before any
                // insert, so the rows added below come after the removal within the same
                // transaction.
                SqlCommand cmdelete = new SqlCommand(delete, cnn, trans);
                cmdelete.CommandType = CommandType.StoredProcedure;
                cmdelete.ExecuteNonQuery();

                string deleteo = string.Format("MANWO_D_DEL {0}", oubillid);
                SqlCommand cmdeleteo = new SqlCommand(deleteo, cnn, trans);
                cmdeleteo.CommandType = CommandType.StoredProcedure;
                cmdeleteo.ExecuteNonQuery();

                // The slot delete is keyed by the bill id, while the slot re-insert further down
                // is keyed by bill.SO_ID.
                string deletek = string.Format("MANHD_D_SLOT_DEL {0}", bill.PAT_ID);
                SqlCommand cmdeletek = new SqlCommand(deletek, cnn, trans);
                cmdeletek.CommandType = CommandType.StoredProcedure;
                cmdeletek.ExecuteNonQuery();

                string delete1 = string.Format("MANHD_DEL_DEL {0}", bill.PAT_ID);
                SqlCommand cmdelete1 = new SqlCommand(delete1, cnn, trans);
                cmdelete1.CommandType = CommandType.StoredProcedure;
                cmdelete1.ExecuteNonQuery();
                // The sale, customer WO number, master bill and class sets are cleared by work
                // order id, so they match the work order found above and not the bill id directly.
                string delete2 = string.Format("MANWO_SALE_DEL {0}", oubillid);
                SqlCommand cmdelete2 = new SqlCommand(delete2, cnn, trans);
                cmdelete2.CommandType = CommandType.StoredProcedure;
                cmdelete2.ExecuteNonQuery();
                ///man sale
                ///cus wono
                string deletewr = string.Format("MANWOD_D_CS_DEL {0}", oubillid);
                SqlCommand cmdeletewr = new SqlCommand(deletewr, cnn, trans);
                cmdeletewr.CommandType = CommandType.StoredProcedure;
                cmdeletewr.ExecuteNonQuery();
                ///cus wono
                string deletemb1 = string.Format("MANWO_D_MAS_BILL_DEL {0}", oubillid);
                SqlCommand cmdeletemb1 = new SqlCommand(deletemb1, cnn, trans);
                cmdeletemb1.CommandType = CommandType.StoredProcedure;
                cmdeletemb1.ExecuteNonQuery();
                ///wo_class
                string delwo_class = string.Format("MANWO_D_CLASS_MS_DEL {0}", oubillid);
                SqlCommand wo_class = new SqlCommand(delwo_class, cnn, trans);
                wo_class.CommandType = CommandType.StoredProcedure;
                wo_class.ExecuteNonQuery();
            


            /////Bill Detail
            foreach (DataRow dr in bill.dtbPAT.Rows)
                {
                    // Bill details are re-added from dtbPAT with the same column mapping as
                    // BILL_ADD, including MAN_STATUS fixed at 1.
                    tsql = "MANHD_D_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("MAN_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = bill.PAT_ID;

                    SqlParameter idmat = cmd.Parameters.Add("MAN_MAT_ID", SqlDbType.Int);
                    idmat.Value = dr["MAN_MAT_ID"];
                    SqlParameter ten = cmd.Parameters.Add("MAN_MAT_SUB_ID", SqlDbType.Int);
                    ten.Value = dr["MAN_CONS_MAT_ID"];
                    SqlParameter dvt = cmd.Parameters.Add("MAN_SEWING_HOUR", SqlDbType.Decimal);
                    dvt.Value = dr["MAN_SEWING_HOUR"];
                    SqlParameter sl = cmd.Parameters.Add("MAN_COST_HOUR", SqlDbType.Decimal);
                    sl.Value = dr["MAN_COST_HOUR"];
                    SqlParameter dongia_ = cmd.Parameters.Add("MAN_OVERHEAD_HOUR", SqlDbType.Decimal);
                    dongia_.Value = dr["MAN_OVERHEAD_HOUR"];
                    SqlParameter thanhtien = cmd.Parameters.Add("MAN_UTIL_HOUR", SqlDbType.Decimal);
                    thanhtien.Value = dr["MAN_UTIL_HOUR"];
                    SqlParameter ivdt_xno = cmd.Parameters.Add("MAN_COST_ON_MAIN", SqlDbType.Decimal);
                    ivdt_xno.Value = dr["MAN_COST_ON_MAIN"];
                    SqlParameter ivdt_xco = cmd.Parameters.Add("MAN_COST_WITH_COST", SqlDbType.Decimal);
                    ivdt_xco.Value = dr["MAN_COST_WITH_COST"];
                    cmd.Parameters.Add("MAN_MC_MAT_ID", SqlDbType.Int).Value = dr["MAN_MC_MAT_ID"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE_MAIN_CON", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE_MAIN_CON"];
                    cmd.Parameters.Add("MAN_MUTIL_RATE_LINING", SqlDbType.Decimal).Value = dr["MAN_MUTIL_RATE_LINING"];
                    cmd.Parameters.Add("MAN_MFABRIC_W", SqlDbType.Decimal).Value = dr["MAN_MFABRIC_W"];
                    cmd.Parameters.Add("MAN_MFABRIC_WOUT", SqlDbType.Decimal).Value = dr["MAN_MFABRIC_WOUT"];
                    cmd.Parameters.Add("MAN_MSHRINK_W", SqlDbType.Decimal).Value = dr["MAN_MSHRINK_W"];
                    cmd.Parameters.Add("MAN_MSHRINK_WOUT", SqlDbType.Decimal).Value = dr["MAN_MSHRINK_WOUT"];
                    cmd.Parameters.Add("MAN_LFABRIC_W", SqlDbType.Decimal).Value = dr["MAN_LFABRIC_W"];
                    cmd.Parameters.Add("MAN_LFABRIC_WOUT", SqlDbType.Decimal).Value = dr["MAN_LFABRIC_WOUT"];
                    cmd.Parameters.Add("MAN_LSHRINK_W", SqlDbType.Decimal).Value = dr["MAN_LSHRINK_W"];
                    cmd.Parameters.Add("MAN_LSHRINK_WOUT", SqlDbType.Decimal).Value = dr["MAN_LSHRINK_WOUT"];

                    cmd.Parameters.Add("MAN_FCOST_HOUR", SqlDbType.Decimal).Value = dr["MAN_FCOST_HOUR"];
                    cmd.Parameters.Add("MAN_FOH_HOUR", SqlDbType.Decimal).Value = dr["MAN_FOH_HOUR"];
                    cmd.Parameters.Add("MAN_FCOST_MAIN", SqlDbType.Decimal).Value = dr["MAN_FCOST_MAIN"];
                    cmd.Parameters.Add("MAN_FCOST_FREE", SqlDbType.Decimal).Value = dr["MAN_FCOST_FREE"];
                    cmd.Parameters.Add("MAN_FOH_COST", SqlDbType.Decimal).Value = dr["MAN_FOH_COST"];
                    cmd.Parameters.Add("MAN_COMFIRM_PRICE", SqlDbType.Decimal).Value = dr["MAN_COMFIRM_PRICE"];
                    cmd.Parameters.Add("MAN_COMFIRM_PRICE_FEND", SqlDbType.Decimal).Value = dr["MAN_COMFIRM_PRICE_FEND"];
                    cmd.Parameters.Add("MAN_INCO_TERM", SqlDbType.TinyInt).Value = dr["MAN_INCO_TERM"];
                    cmd.Parameters.Add("MAN_STATUS", SqlDbType.TinyInt).Value = 1;



                    cmd.ExecuteNonQuery();
                }
                ////Bill Details
                /////output Bill Details

                foreach (DataRow dr in bill.dtbPAT.Rows)
                {
                    // Work order details are rebuilt from the same dtbPAT rows under oubillid,
                    // with the sale fields set to NULL as in BILL_ADD. Only rows derived from
                    // dtbPAT are written as work order details here.
                    tsql = "MANWO_D_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = oubillid;

                    SqlParameter idmat = cmd.Parameters.Add("WOD_PRODUCT_ID", SqlDbType.Int);
                    idmat.Value = dr["MAN_MAT_ID"];
                    SqlParameter ten = cmd.Parameters.Add("WOD_DESCRIPTION", SqlDbType.NVarChar);
                    ten.Value = dr["MAN_DESCRIPTION"];
                    SqlParameter dvt = cmd.Parameters.Add("WOD_SIZE_RUN", SqlDbType.NVarChar);
                    dvt.Value = dr["MAN_SIZE_RUN"];
                    SqlParameter sl = cmd.Parameters.Add("WOD_PACKETS_TYPE ", SqlDbType.Int);
                    if (dr["MAN_PACKTYPE_ID"] == DBNull.Value)
                        sl.Value = DBNull.Value;
                    else
                        sl.Value = dr["MAN_PACKTYPE_ID"];

                    SqlParameter dongia_ = cmd.Parameters.Add("WOD_SALE_DEPT", SqlDbType.NVarChar);
                    dongia_.Value = DBNull.Value;
                    cmd.Parameters.Add("WOD_SALE_REF_N4", SqlDbType.NVarChar).Value = DBNull.Value;
                    cmd.Parameters.Add("WOD_SALE_REF_N6", SqlDbType.NVarChar).Value = DBNull.Value;
                    cmd.Parameters.Add("WOD_CUS_PO", SqlDbType.NVarChar).Value = dr["CUSTOMER_PO"];
                    cmd.Parameters.Add("WOD_CUS_REF_N4", SqlDbType.NVarChar).Value = dr["MAN_REF_N4"];
                    SqlParameter wonoo = cmd.Parameters.Add("WOD_CUSTOMER_WONO", SqlDbType.NVarChar);
                    wonoo.Value = dr["CUSTOMER_WONO"];

                    cmd.ExecuteNonQuery();
                }

                /////////////////////Gioi
                if (bill.INVOICE_BREAK_DOWN_BY == 1)///STYLE
                {
                    DataTable dataTablesize = new DataTable();
                    dataTablesize = DAL_GENERAL.select(string.Format("select * from MSAM where MAN_ID = {0}", bill.PAT_ID));
                    ///sizerun///man_gender
                    foreach (DataRow dr in dataTablesize.Rows)
                    {
                        tsql = "MANWO_DEL mt";
                        cmd = new SqlCommand(tsql, cnn, trans);
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlParameter idBILL = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                        idBILL.Value = oubillid;

                        SqlParameter idmat = cmd.Parameters.Add("WOD_CLASS_NAME", SqlDbType.NVarChar);
                        idmat.Value = dr["CL_SEWING_GROUP_NAME"];
                    }
                }

                /////output Bill Details

                ///Sets
                foreach (DataRow dr in bill.dtbPATDEling.Rows)
                {
                    // Sub rows are re-added under bill.PAT_ID with the same mapping as BILL_ADD.
                    tsql = "MANHD_DEL_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("MAN_ID", SqlDbType.Int);
                    idNEW_BIll_DETAIll.Value = bill.PAT_ID;

                    SqlParameter idsubb = cmd.Parameters.Add("MAN_CL_ID", SqlDbType.Int);
                    idsubb.Value = dr["PD_CL_ID"];
                    SqlParameter pd_name = cmd.Parameters.Add("MAN_PACK_NAME", SqlDbType.NVarChar);
                    pd_name.Value = dr["PD_NAME"];
                    SqlParameter pd_value = cmd.Parameters.Add("MAN_VALUE", SqlDbType.Decimal);
                    pd_value.Value = dr["PD_VALUE"];


                    cmd.ExecuteNonQuery();
                }
                //CHeck SLOT TINH SLLOT
                foreach (DataRow dr in bill.dtbDetails.Rows)
                {
                    // Slots come from bill.dtbDetails here, and the INVOICE_TYPE test sits inside
                    // the loop. With any type other than 1, the rows are walked but nothing is
                    // written, and bill.SO_ID is used for every row.
                    if (bill.INVOICE_TYPE == 1)
                    {
                        tsql = "SO_D_SLOT_ADD";
                        cmd = new SqlCommand(tsql, cnn, trans);
                        cmd.CommandType = CommandType.StoredProcedure;
                        SqlParameter idNEW_BIll_DETAIll = cmd.Parameters.Add("SO_ID", SqlDbType.Int);
                        idNEW_BIll_DETAIll.Value = bill.SO_ID;

                        SqlParameter idmat = cmd.Parameters.Add("CL_ID", SqlDbType.Int);
                        idmat.Value = dr["CL_ID"];
                        SqlParameter ten = cmd.Parameters.Add("ST_NO", SqlDbType.Int);
                        ten.Value = dr["ST_NO"];

                        cmd.ExecuteNonQuery();
                    }
                }
                ////CHeck SLOT TINH SLLOT

                if (bill.INVOICE_BREAK_DOWN_BY == 1)///STYLE
                {
                    // The class sale is written once under oubillid with style, PO and reference
                    // from bill, as in BILL_ADD.
                    tsql = "MANWO_D_CLASS_SALE";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idBILL = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idBILL.Value = oubillid;
                    SqlParameter style = cmd.Parameters.Add("WOD_SALE_REF_N4", SqlDbType.NVarChar);
                    style.Value = bill.Style;
                    SqlParameter po = cmd.Parameters.Add("WOD_CUS_PO", SqlDbType.NVarChar);
                    po.Value = bill.PAT_CUSTOMER_PO;
                    SqlParameter salesref = cmd.Parameters.Add("WOD_CUS_REF_N4", SqlDbType.NVarChar);
                    salesref.Value = bill.PAT_REF_N4;

                    cmd.ExecuteNonQuery();
                }
                // When CHECK_BILL is 1, the invoice link is sent through MANWO_SO_UPD, with
                // bill.PAT_INVBILL_N4 as the bill number.
                if (bill.CHECK_BILL == 1)
                {
                    ///update for sale order
                    string tsqla = "MANWO_SO_UPD";
                    SqlCommand cmda = new SqlCommand(tsqla, cnn, trans);
                    cmda.CommandType = CommandType.StoredProcedure;
                    SqlParameter soid = cmda.Parameters.Add("INVOICE_ID", SqlDbType.Int);
                    soid.Value = bill.PAT_INVOICE_ID;

                    SqlParameter socode = cmda.Parameters.Add("INVOICE_BILL_NO", SqlDbType.NVarChar);
                    socode.Value = bill.PAT_INVBILL_N4;

                    SqlParameter sorefn4 = cmda.Parameters.Add("INVOICE_REF_N4", SqlDbType.NVarChar);
                    sorefn4.Value = bill.PAT_STYLE_NO;

                    SqlParameter sopo = cmda.Parameters.Add("INVOICE_CUSTOMER_PO", SqlDbType.NVarChar);
                    sopo.Value = bill.PAT_CUSTOMER_PO;

                    cmda.ExecuteNonQuery();

                }
                // Customer WO numbers are re-added from bill.dtWoNo. BILL_GET_BY_ID fills that
                // table through WO_CUS_WONO_GET only when Wo_WOSM has rows for the bill.
                foreach (DataRow dr in bill.dtWoNo.Rows)
                {
                    tsql = "MANWOD_D_CS_ADD";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter idctd__ = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    idctd__.Value = oubillid;
                    SqlParameter ivdod = cmd.Parameters.Add("WOD_CUSTOMER_WONO", SqlDbType.VarChar);
                    ivdod.Value = dr["WOD_CUSTOMER_WONO"];
                    cmd.ExecuteNonQuery();
                }


                ///////Master bill
                foreach (DataRow dr in bill.dtbMBill.Rows)
                {
                    // Master bill rows come from bill.dtbMBill. BILL_GET_BY_ID fills it from
                    // WO_MBill_ORDER under the same condition as dtWoNo.
                    tsql = "MANWO_D_MAS_BILL";
                    cmd = new SqlCommand(tsql, cnn, trans);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter WODMBSPID = cmd.Parameters.Add("WO_ID", SqlDbType.Int);
                    WODMBSPID.Value = oubillid;
                    SqlParameter WODMBimgid = cmd.Parameters.Add("WODMBimgid", SqlDbType.Int);
                    WODMBimgid.Value = dr["WODMBimgid"];
                    SqlParameter WODMBwoid = cmd.Parameters.Add("WODMBwoid", SqlDbType.Int);
                    WODMBwoid.Value = dr["WODMBwoid"];
                    SqlParameter WODMBwono = cmd.Parameters.Add("WODMBwono", SqlDbType.NVarChar);
                    WODMBwono.Value = dr["WODMBwono"];
                    SqlParameter WODMBcusPO = cmd.Parameters.Add("WODMBcusPO", SqlDbType.NVarChar);
                    WODMBcusPO.Value = dr["WODMBcusPO"];
                    SqlParameter WODMBSPStyle = cmd.Parameters.Add("WODMBSPStyle", SqlDbType.NVarChar);
                    WODMBSPStyle.Value = dr["WODMBSPStyle"];
                    SqlParameter WODMBSPrice = cmd.Parameters.Add("WODMBSPrice ", SqlDbType.NVarChar);
                    WODMBSPrice.Value = dr["WODMBSPrice"];

                    cmd.ExecuteNonQuery();
                }


                // A single commit covers the header updates, all eight deletes and every
                // re-insert.
                trans.Commit();
                done = true;
            }
            catch (SqlException ex)
            {
                // After the rollback and close, a duplicate yields false through the return below;
                // any other SqlException is rethrown.
                trans.Rollback();
                cnn.Close();
                done = false;
                if (ex.Number != 2627)
                    throw ex; //Lổi trùng
            }
            finally { cnn.Close(); }
            return done;
        }
        /// <summary>
        /// Deletes a bill's child sets and its work order's child sets, then calls
        /// MANHD_TRANSFER_ADD with the current settings' CURRENT_ID, the bill and the caller's
        /// notes, all in one transaction. Every SqlException, duplicates included, is rolled back
        /// and reported as false, with no detail of which step failed.
        /// </summary>
        public static bool BILL_DELETE(MANFACT bill, string notes)
        {
            bool done;
            SqlConnection cnn = new SqlConnection(DAL_GENERAL.str_connection_string);
            cnn.Open();
            SqlTransaction trans = cnn.BeginTransaction();
            try
            {
                // The bill-keyed sets are cleared first: details, slots and sub rows, each with
                // the id formatted into the text.
                string sql = string.Format("MANHD_D_DEL {0}", bill.PAT_ID);
                SqlCommand cmd = new SqlCommand(sql, cnn, trans);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.ExecuteNonQuery();

                string sql_sws = string.Format("MANHD_D_SLOT_DEL {0}", bill.PAT_ID);
                SqlCommand cmd_sws = new SqlCommand(sql_sws, cnn, trans);
                cmd_sws.CommandType = CommandType.StoredProcedure;
                cmd_sws.ExecuteNonQuery();

                string sqax = string.Format("MANHD_DEL_DEL {0}", bill.PAT_ID);
                SqlCommand cmdx = new SqlCommand(sqax, cnn, trans);
                cmdx.CommandType = CommandType.StoredProcedure;
                cmdx.ExecuteNonQuery();
                ////wo delete
                DataTable dtbMWONO = new DataTable();
                // This lookup runs on cnn and trans, which SqlClient requires for any command on a
                // connection with a pending local transaction. As in BILL_UPDATE, the last
                // matching WO_ID wins, and 0 is used when none match.
                SqlCommand cmdwo = new SqlCommand(string.Format("select WO_ID from MWO where MAN_ID = {0}", bill.PAT_ID), cnn, trans);
                new SqlDataAdapter(cmdwo).Fill(dtbMWONO);
                int oubillid = 0;
                foreach (DataRow drwo in dtbMWONO.Rows)
                {
                    oubillid = Convert.ToInt32(drwo["WO_ID"]);
                }
                // Six work-order-keyed procedures follow, each given oubillid in its command text.
                string deletewo = string.Format("MANWO_D_DEL {0}", oubillid);
                SqlCommand cmdeletewo = new SqlCommand(deletewo, cnn, trans);
                cmdeletewo.CommandType = CommandType.StoredProcedure;
                cmdeletewo.ExecuteNonQuery();

                string deletewor = string.Format("MANWOD_D_DEL {0}", oubillid);
                SqlCommand cmdelewor = new SqlCommand(deletewor, cnn, trans);
                cmdelewor.CommandType = CommandType.StoredProcedure;
                cmdelewor.ExecuteNonQuery();

                ////wo delete
                ////wo delete man sale
                string del_salew = string.Format("MANWO_SALE_DEL {0}", oubillid);
                SqlCommand cmd_del_salew = new SqlCommand(del_salew, cnn, trans);
                cmd_del_salew.CommandType = CommandType.StoredProcedure;
                cmd_del_salew.ExecuteNonQuery();

                ////wo delete man sale
                ////wo delete customer wono
                string when = string.Format("MANWOD_D_CS_DEL {0}", oubillid);
                SqlCommand wond = new SqlCommand(when, cnn, trans);
                wond.CommandType = CommandType.StoredProcedure;
                wond.ExecuteNonQuery();
                ////wo delete customer wono
                string delwompb = string.Format("MANWO_D_MAS_BILL_DEL {0}", oubillid);
                SqlCommand dl_compb = new SqlCommand(delwompb, cnn, trans);
                dl_compb.CommandType = CommandType.StoredProcedure;
                dl_compb.ExecuteNonQuery();

                ///wo class
                string delwo_class = string.Format("MANWO_D_CLASS_MS_DEL {0}", oubillid);
                SqlCommand wo_class = new SqlCommand(delwo_class, cnn, trans);
                wo_class.CommandType = CommandType.StoredProcedure;
                wo_class.ExecuteNonQuery();

                // A text command with EXEC binds @p0 to @p7 by position to the procedure's
                // parameters: CURRENT_ID, the bill id, the bill notes, the caller's notes, the
                // constants 3 and 2, the customer id and the style number.
                string sqly = "EXEC MANHD_TRANSFER_ADD @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7";

                SqlCommand cmdy = new SqlCommand(sqly, cnn, trans);
                cmdy.CommandType = CommandType.Text;
                cmdy.Parameters.AddWithValue("@p0", DAL_GENERAL.current_settings.CURRENT_ID);
                cmdy.Parameters.AddWithValue("@p1", bill.PAT_ID);
                // The ?? fallbacks keep every string argument non-null. AddWithValue with a null
                // value leaves the parameter unsent, while the EXEC text still names it, and SQL
                // Server then rejects the batch because a parameter was not supplied.
                cmdy.Parameters.AddWithValue("@p2", bill.PAT_NOTES ?? "");
                cmdy.Parameters.AddWithValue("@p3", notes ?? "");
                cmdy.Parameters.AddWithValue("@p4", 3);
                cmdy.Parameters.AddWithValue("@p5", 2);
                cmdy.Parameters.AddWithValue("@p6", bill.PAT_CUS_ID);
                cmdy.Parameters.AddWithValue("@p7", bill.PAT_STYLE_NO ?? "");
                cmdy.ExecuteNonQuery();

                // The transfer call sits inside the same transaction, so its row exists only if
                // all the deletes before it also commit.
                trans.Commit();
                done = true;

            }
            catch (SqlException)
            {
                trans.Rollback();
                cnn.Close();
                done = false;

            }
            finally { cnn.Close(); }
            return done;
        }
        /// <summary>
        /// Loads a bill into a new MANFACT keyed by the requested id. The header comes from
        /// MANHD_BYID. The work order tables are loaded only when Wo_WOSM has rows for the id,
        /// while the detail, sub, sale order and figure tables are always selected afterwards. With
        /// no header row, only PAT_CUS_ID is set, to 2. A SqlException is rethrown, and cnn closes
        /// in finally.
        /// </summary>
        public static MANFACT BILL_GET_BY_ID(int BIL_ID)
        {
            DataTable dtb = new DataTable();
            SqlConnection cnn = new SqlConnection();
            MANFACT bill = new MANFACT();
            bill.PAT_ID = BIL_ID;
            cnn.ConnectionString = DAL_GENERAL.str_connection_string;
            string tsql = string.Format("MANHD_BYID {0}", BIL_ID);
            try
            {
                cnn.Open();
                SqlDataAdapter adap = new SqlDataAdapter(tsql, cnn);
                int rows = adap.Fill(dtb);
                if (dtb.Rows.Count > 0)
                {
                    // PAT_CUS_ID, PAT_CONTENT_GROUP, PAT_BT_ID, PAT_NT_ID and PAT_IS_FIXED are
                    // unboxed directly, so they must be non-null ints in MANHD_BYID's result.
                    bill.PAT_CUS_ID = (int)dtb.Rows[0]["PAT_CUS_ID"];
                    bill.PAT_DATE = Convert.ToDateTime(dtb.Rows[0]["PAT_DATE"]);
                    // A DBNull confirmation date maps to null.
                    if (dtb.Rows[0]["MAN_CONFIRM_DATE"] == DBNull.Value)
                        bill.CONFIRMATION_DATE = null;
                    else
                        bill.CONFIRMATION_DATE = Convert.ToDateTime(dtb.Rows[0]["MAN_CONFIRM_DATE"]);
                    bill.PAT_NOTES = Convert.ToString(dtb.Rows[0]["PAT_NOTES"]);
                    // The style number is read from MAN_STYLE_NO here, not from PAT_STYLE_NO as in
                    // the pattern reader. Artwork and remark come from MAN_ columns, and
                    // Convert.ToString keeps all three non-null.
                    bill.PAT_STYLE_NO = Convert.ToString(dtb.Rows[0]["MAN_STYLE_NO"]);
                    bill.PAT_CONTENT_GROUP = (int)dtb.Rows[0]["PAT_CONTENT_GROUP"];
                    bill.PAT_CUSTOMER_CODE = Convert.ToInt32(dtb.Rows[0]["PAT_CUSTOMER_CODE"]);
                    bill.PAT_COLLECTION = Convert.ToString(dtb.Rows[0]["PAT_COLLECTIONS"]);
                    bill.PAT_BT_ID = (int)dtb.Rows[0]["PAT_BT_ID"];
                    bill.PAT_NT_ID = (int)dtb.Rows[0]["PAT_NT_ID"];
                    bill.PAT_DESIGN_TYPE = Convert.ToInt32(dtb.Rows[0]["PAT_DESIGN_TYPE"]);
                    bill.FACTORY_ARTWORK_NO = Convert.ToString(dtb.Rows[0]["MAN_ARTWORK_NO"]);
                    bill.PAT_REMARK = Convert.ToString(dtb.Rows[0]["MAN_REMARK"]);

                    if (dtb.Rows[0]["PAT_ISSUED_NO"] == DBNull.Value)
                        bill.PAT_ISSUED_NO = null;
                    else
                        bill.PAT_ISSUED_NO = (int)dtb.Rows[0]["PAT_ISSUED_NO"];
                    bill.PAT_IS_FIXED = (int)dtb.Rows[0]["PAT_IS_FIXED"];

                    // A DBNull currency or markup maps to a null int. Other int columns here must
                    // be non-null.
                    if (dtb.Rows[0]["PAT_CURRENCY"] == DBNull.Value)
                        bill.PAT_CURRENCY = null;
                    else
                        bill.PAT_CURRENCY = (int)dtb.Rows[0]["PAT_CURRENCY"];
                    if (dtb.Rows[0]["PAT_MARKUP"] == DBNull.Value)
                        bill.PAT_MARKUP = null;
                    else
                        bill.PAT_MARKUP = (int)dtb.Rows[0]["PAT_MARKUP"];

                }
                else
                {
                    bill.PAT_CUS_ID = 2;
                }
                /////outbill

                DataTable dtbiggg = new DataTable();
                // Wo_WOSM decides whether any work order tables are fetched. Without rows,
                // dtbPPCS, dtbdhkList, dtWoNo and dtbMBill are left as MANFACT created them.
                dtbiggg = DAL_GENERAL.select(string.Format("select * from Wo_WOSM where MAN_ID = {0}", BIL_ID));
                ///do trên khong có MBill nen loi crash
                if (dtbiggg.Rows.Count > 0)
                {

                    int DataMWO_N4 = 0;
                    DataTable dtboinvd = new DataTable();
                    // Every work order read is given BIL_ID as WO_ID, so these reads are keyed by
                    // the bill id, not by a WO_ID looked up from MWO. This first one runs as a
                    // text batch with the id in the text, plus a WO_ID parameter sent alongside
                    // it.
                    string tsqliny = string.Format(" WOWO_GET {0}", BIL_ID);
                    using (SqlCommand command = new SqlCommand(tsqliny, cnn))
                    {
                        command.Parameters.AddWithValue("WO_ID", BIL_ID);
                        SqlDataAdapter adaptery = new SqlDataAdapter(command);
                        DataMWO_N4 = adaptery.Fill(dtboinvd);
                    }
                    DataTable dtbbav = new DataTable();
                    string tsqlina = string.Format("WO_CUS_PO_GET");
                    // These commands use the already open cnn with no transaction. Each adapter
                    // fills its table and leaves the connection open for the next read.
                    using (SqlCommand command = new SqlCommand(tsqlina, cnn))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("WO_ID", BIL_ID);
                        SqlDataAdapter adaptera = new SqlDataAdapter(command);
                        int vrc = adaptera.Fill(dtbbav);
                    }
                    ///men
                    DataTable dtbcb = new DataTable();
                    string tsqlinb = string.Format("WO_CUS_WONO_GET");
                    using (SqlCommand command = new SqlCommand(tsqlinb, cnn))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("WO_ID", BIL_ID);
                        SqlDataAdapter adapterb = new SqlDataAdapter(command);
                        int vrb = adapterb.Fill(dtbcb);
                    }
                    ///man
                    DataTable dtbc = new DataTable();
                    // WO_ORDER_GET fills dtbPPCS.
                    string tsqlinc = string.Format("WO_ORDER_GET");
                    using (SqlCommand command = new SqlCommand(tsqlinc, cnn))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("WO_ID", BIL_ID);
                        SqlDataAdapter adapterc = new SqlDataAdapter(command);
                        int rowinvdinv = adapterc.Fill(dtbc);
                        bill.dtbPPCS = dtbc;
                    }

                    DataTable dtbinvd = new DataTable();
                    // WO_CUSTOMER_GET fills dtbdhkList.
                    string tsqlee = string.Format("WO_CUSTOMER_GET");
                    using (SqlCommand command = new SqlCommand(tsqlee, cnn))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("WO_ID", BIL_ID);
                        SqlDataAdapter adapterinvde = new SqlDataAdapter(command);
                        int rowdhk = adapterinvde.Fill(dtbinvd);
                        bill.dtbdhkList = dtbinvd;
                    }
                    DataTable dtbinvdiV = new DataTable();
                    // WO_CUS_WONO_GET fills dtWoNo, the table that BILL_UPDATE later sends back
                    // through MANWOD_D_CS_ADD.
                    string tsqlin99 = string.Format("WO_CUS_WONO_GET");
                    using (SqlCommand command = new SqlCommand(tsqlin99, cnn))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("WO_ID", BIL_ID);
                        SqlDataAdapter adapterinv99 = new SqlDataAdapter(command);
                        int rowinvd99 = adapterinv99.Fill(dtbinvdiV);
                        bill.dtWoNo = dtbinvdiV;
                    }

                    ///get data from mbill for so Set
                    DataTable dtbMBill = DAL_GENERAL.select(string.Format("select * from WO_MBill_ORDER where WO_ID = {0}", BIL_ID));
                    // dtbMBill is selected from WO_MBill_ORDER with BIL_ID as WO_ID, and
                    // BILL_UPDATE re-adds these rows under the work order id it finds.
                    bill.dtbMBill = dtbMBill;


                }







                // The column choice follows the same rule as in the pattern reader: NAME_EN when
                // CURRENCY_ID is 2, and NAME otherwise.
                string col = "NAME";
                if (DAL_GENERAL.current_settings.CURRENCY_ID == 2)
                    col = "NAME_EN";
                string[] arr = new String[5] {
                  "ivd.MAN_ID = ",
                  col, // prefix column with ivd
                    ", msi.MAN_MAT_ID = msis.MAN_MAT_ID, pd_name = MAN_SIZE_RUN,pd_barcode = MAN_SIZE_RUN ",
                   BIL_ID.ToString(),
                   ", case BID_MAT_SUB_ID when null then BID_MAT_ID else BID_MAT_SUB_ID  end as BID_MAT_ID "
                };
                // The fragments are joined in array order, as in the pattern reader, but the first
                // fragment names MAN_ID instead of PAT_ID.
                bill.dtbDetails = DAL_GENERAL.select(string.Join("", arr));

                ///Truy vấn Autofill text
                bill.dtbSUB = DAL_GENERAL.select(string.Format("select PAT_ID  ,PD_CL_ID ,PD_NAME ,PD_VALUE  from MPATD ivds where ivds.PAT_ID = {0}", BIL_ID.ToString()));

                // dtbChecked holds the SO_ID values from MSO for this bill. dtbSUB, on the line
                // above, comes from MPATD, keyed by PAT_ID equal to the bill id.
                bill.dtbChecked = DAL_GENERAL.select(string.Format("select SO_ID  from MSO ivdt where ivdt.MAN_ID = {0}", BIL_ID));
                //thêm thông tin header phần figure
                bill.dtbFigure = DAL_GENERAL.select(string.Format("select * from MSAMPH where MappingIndex = {0}", BIL_ID.ToString()));
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            finally
            {
                cnn.Close();
            }
            // Returned even when no header matched, with the work order tables filled only if
            // Wo_WOSM had rows.
            return bill;
        }
        #endregion Bill

        /// <summary>
        /// Returns report rows that join MSAM and MPAT on MAN_CL_ID, optionally narrowed by style
        /// and customer. A value of -1 in STYLE_ID or CUS_ID means no filter on that field. Any
        /// exception is caught and dropped, so the caller gets whatever Fill had loaded before the
        /// failure instead of an error.
        /// </summary>
        public static DataTable Manfact_Report(Parm p)
        {
            DataTable dtb = new DataTable();
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = DAL_GENERAL.str_connection_string;
            try
            {
                cnn.Open();
                string tsql = "SELECT [MAN_ID],[MAN_NO],[MAN_NOTES],[MAN_DATE],[MAN_CUS],[MAN_MAT_ID],[MAN_MAT_SUB_ID],[MAN_SEWING_HOUR],[MAN_COST_HOUR],[MAN_OVERHEAD_HOUR],[MAN_UTIL_HOUR],[MAN_COST_ON_MAIN],[MAN_COST_WITH_COST],[MAN_USER],[MAN_MC_MAT_ID],[MAN_MUTIL_RATE],[MAN_MUTIL_RATE_MAIN_CON],[MAN_MUTIL_RATE_LINING],[MAN_MFABRIC_W],[MAN_MFABRIC_WOUT],[MAN_MSHRINK_W],[MAN_MSHRINK_WOUT],[MAN_LFABRIC_W],[MAN_LFABRIC_WOUT],[MAN_LSHRINK_W],[MAN_LSHRINK_WOUT],[MAN_CONFIRM_DATE],[mS].[MAN_CL_ID],[mS].[MAN_STYLE_NO],[mS].[MAN_COLLECTIONS],[mSp].[MAN_SIZE_RUN]FROM [MSAM] mS inner join [MPAT] mSp ON mS.MAN_CL_ID = mSp.MAN_CL_ID";
                // The filters are appended after the inner join's ON condition, with no WHERE
                // clause; for an inner join this narrows the rows in the same way. For example,
                // STYLE_ID 7 and CUS_ID -1 make the text end with "ON mS.MAN_CL_ID = mSp.MAN_CL_ID
                // and mS.MAN_CL_ID = @StyleId".
                if (p.STYLE_ID != -1)
                {
                    tsql = string.Concat(tsql, " and mS.MAN_CL_ID = @StyleId");
                }
                if (p.CUS_ID != -1)
                {
                    tsql = string.Concat(tsql, " and Man_CUS = @CusId");
                }
                SqlCommand cmd = new SqlCommand(tsql, cnn);
                cmd.CommandType = CommandType.Text;
                // Both parameters are always added. One whose name does not appear in the text,
                // such as CusId when CUS_ID is -1, is sent but not referenced by the query.
                cmd.Parameters.AddWithValue("CusId", p.CUS_ID);
                cmd.Parameters.AddWithValue("StyleId", p.STYLE_ID);
                SqlDataAdapter adap = new SqlDataAdapter(cmd);
                // Fill opens nothing itself because cnn is already open. On success the table
                // holds every matching row, and none when nothing matches.
                int rows = adap.Fill(dtb);
            }
            catch (Exception)
            {
            }
            finally
            {
                cnn.Close();
            }
            // The table is returned on every path: filled on success, and empty or partly filled
            // after a caught exception.
            return dtb;
        }

    }
}
