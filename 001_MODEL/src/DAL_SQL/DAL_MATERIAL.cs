/*
 * Reads and writes material rows in ICM_MATERIAL and their child links in ICM_MATERIAL_LINK.
 * Methods either open their own SqlConnection from DAL.DAL_GENERAL.str_connection_string or go
 * through DAL.DAL_GENERAL.select, DAL.DAL_GENERAL.Delete_Row and DAL_COST. Add, update, renumber,
 * merge and bulk price changes run their statements in one SqlTransaction on a connection they
 * open and close themselves, and roll back in their catch blocks. Material_Get builds a MATERIAL
 * from one row and, for type 1, fills DT_CHILD through Material_Link_Get. Material_Add and
 * Material_Update write DT_CHILD rows back as links. The remaining methods build menu and lookup
 * tables, check names, numbers and barcodes for duplicates, and add up stock balances from the
 * store balance tables.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;
using System.Linq;

namespace DAL_SQL
{
    public partial class DAL_MATERIAL
    {
        #region Functions
        /// <summary>
        /// Builds a default number for a new material under parent_id from the digit length of
        /// existing numbers, not from their values. The query returns the longest numeric length,
        /// or 1 when nothing matches. A length of 1 leads to a fixed default; any other length L
        /// gives "00" followed by L. A query failure is rethrown after the finally block closes the
        /// connection.
        /// </summary>
        public static string Generate_New_Number(int parent_id)
        {
            DataTable dt = new DataTable();
            SqlCommand command = new SqlCommand();
            string New_Number = "";
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            command.Connection = connection;
            command.CommandType = CommandType.Text;
            // For each child row, LEN(MAT_CODE) leading characters are cut off. The rest is
            // converted to numeric(10,0), which drops leading zeros, and its length is taken. MAX
            // keeps the longest, and ISNULL turns the no-row NULL into 1. Example: MAT_CODE "AB"
            // and MAT_NUMBER "AB0045" leave "0045", which converts to 45 with length 2. A
            // remainder that is not numeric makes the conversion fail on the server.
            string CmdStr = "SELECT   /* here I delete not needed characters */ isnull(MAX(LEN(convert(numeric(10, 0), Right(MAT_NUMBER, LEN(MAT_NUMBER) - ISNULL(LEN(MAT_CODE), 0))))), 1) AS MAX_LEN  FROM ICM_MATERIAL WHERE PARENT_ID = " + parent_id;
            command.CommandText = CmdStr;
            try
            {
                connection.Open();
                SqlDataAdapter da = new SqlDataAdapter(command);
                int result = da.Fill(dt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connection.Close();
            }
            // The query is an aggregate wrapped in ISNULL, so it yields exactly one row even when
            // no material has this parent, and Rows[0][0] exists here.
            New_Number = dt.Rows[0][0].ToString();
            // This branch covers two cases that the code does not tell apart: no child rows at
            // all, and children whose longest numeric part has one digit. Outside this branch the
            // result is "00" plus the length, so a longest length of 3 gives "003".
            if (New_Number == "1")            // no row found; make default number
            {
                // A top-level parent (id 0) gets the fixed "001". Other parents get the first cell
                // of the query below with "001" appended.
                if (parent_id == 0)
                    return "001";
                else
                {
                    // The same SQL text as the first query, run again through DAL_GENERAL.select
                    // instead of this method's own connection.
                    CmdStr = "SELECT   /* here I delete not needed characters */ isnull(MAX(LEN(convert(numeric(10, 0), Right(MAT_NUMBER, LEN(MAT_NUMBER) - ISNULL(LEN(MAT_CODE), 0))))), 1) AS MAX_LEN  FROM ICM_MATERIAL WHERE PARENT_ID = " + parent_id;
                    return DAL.DAL_GENERAL.select(CmdStr).Rows[0][0].ToString() + "001";
                }

            }
            else
                return "00" + dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// Inserts M as a new ICM_MATERIAL row and, when M.TranType is 1, one ICM_MATERIAL_LINK row
        /// per DT_CHILD row, all in one transaction, and returns the new identity. It returns null
        /// without touching the database when M.DISABLE_EDIT_FOR_LICENCE is non-zero. On a
        /// SqlException it rolls back; error number 2627 is rethrown, and any other number makes
        /// the method return 0, so callers must treat 0 as "nothing inserted".
        /// </summary>
        public static Nullable<int> Material_Add(MATERIAL M)
        {
            if (M.DISABLE_EDIT_FOR_LICENCE != 0)
                return null;

            int m_id = 0;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            // The connection is opened before the try block, so a failure to open propagates
            // straight to the caller with no transaction to roll back.
            connection.Open();
            SqlTransaction tans = connection.BeginTransaction();
            try
            {
                // The INSERT names no columns, so values match ICM_MATERIAL columns by position.
                // The parameter order in this text must follow the table's column order, and a new
                // table column needs a value placed here. The trailing select @@identity makes
                // ExecuteScalar return the identity created on this connection.
                string CmdStr = "INSERT INTO ICM_MATERIAL VALUES (@BARCODE,@MATERAL_TYPE_ID_FK,@MAT_NUMBER,@MAT_LOC,@MAT_NAME_1,@MAT_NAME_2,@MAT_BIL_PRICE," +
                                " @MAT_CLNT_PRICE,@MAT_CLNT_PR1,@MAT_CLNT_PR2,@MAT_CLNT_PR3,@MAT_CLNT_PR4,@MAT_CLNT_PR5,@MAT_TMN_PR1,@MAT_TMN_PR2," +
                                " @MAT_TMN_PR3,@MAT_TMN_PR4,@MAT_TMN_PR5,@MAT_BIL_TAX_GRP,@MAT_ACTIVE,@MAT_ACTIVE_IN_ACC,@MAT_NOTE," +
                                " @MAT_GEN_USER_ID_FK,@MAT_GEN_DATE,@MAT_GEN_TIME,@MAT_LAST_EDIT_USER_ID_FK,@MAT_LAST_EDIT_DATE,@MAT_LAST_EDIT_TIME," +
                                " @MAT_AUTO_ID,@PARENT_ID,@MAT_IS_GROUP,@MAT_NO_STORE,@MAT_CODE,@MAT_COST,@MAT_COST_PRICE,@BIL_TYPE,@MAT_SERIAL,@COMPANY1,@COMPANY2," +
                                " @MAT_CLNT_PR6,@MAT_CLNT_PR7,@MAT_CLNT_PR8,@MAT_CLNT_PR9,@MAT_TMN_PR6,@MAT_TMN_PR7,@MAT_TMN_PR8,@MAT_TMN_PR9," +
                                " @MAT_BUY_PRICE_STORE,@MAT_SALE_PRICE_STORE,@MAT_BUY_UNIT,@MAT_SALE_UNIT,@MAT_BUY_UNIT_FACT,@MAT_SALE_UNIT_FACT " +
                                ",@MAT_BUY_CONSTANT,@MAT_SALE_CONSTANT" +
                                ",@SUPP_ID,@PKG_ID,@MAT_PKG_FACT,@EXPIRE_FLAG,@BALANCE_LIMIT,@ORDER_LIMIT,@BARCODE2,@MAT_BASE1,@MAT_BASE2,@MAT_FLAG_1,@COMPANY_COUNTRY,@MAT_MAX_MONTH" +
                                ",@MAT_CHILD_FLAG,@MAT_RETURN_DAYS,@MAT_SELCTED_QTY,@MAT_PKG_FACT_CHILD,@CHILD_BARCODE,@MAT_SALE_QTY,@MAT_SALE_BONUS" +
                                ",@MAT_CODE_MOH,@MAT_B10,@MAT_B8,@MAT_B7,@MAT_ExpirationDate,@MAT_GTIN" +
                                ",@MAT_CLNT_PR10,@MAT_CLNT_PR11,@MAT_CLNT_PR12,@MAT_CLNT_PR13,@MAT_CLNT_PR14,@MAT_CLNT_PR15,@MAT_CLNT_PR16,@MAT_CLNT_PR17,@MAT_CLNT_PR18,@MAT_CLNT_PR19,@MAT_CLNT_PR20,@MAT_CLNT_PR21," +
                                        "@MAT_MY_PRICE,@MAT_DEF_UNIT_IN,@MAT_DEF_UNIT_OUT,@CENTRAL_ID) select @@identity";
                SqlCommand cmd = new SqlCommand(CmdStr, connection, tans);
                cmd.CommandType = CommandType.Text;

                // TrimStart().TrimEnd() strips surrounding whitespace before storage. It needs
                // this string and the other trimmed ones (number, location, second name, active
                // flags, group code, code, serial, units and the B fields) to be non-null.
                // Otherwise a NullReferenceException is thrown, which the SqlException handler
                // does not catch.
                cmd.Parameters.AddWithValue("@BARCODE", M.MAT_BARCODE.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MATERAL_TYPE_ID_FK", M.MATERAL_TYPE_ID_FK);
                cmd.Parameters.AddWithValue("@MAT_NUMBER", M.mat_number.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_LOC", M.MAT_LOC.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_NAME_1", M.MAT_NAME_1);
                cmd.Parameters.AddWithValue("@MAT_NAME_2", M.MAT_NAME_2.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_BIL_PRICE", M.MAT_BIL_PRICE);
                // SqlClient does not send a parameter whose Value is a C# null as SQL NULL. For
                // that reason the client price and client and terminal prices 1 to 5 are replaced
                // with DBNull.Value when they have no value.
                if (M.MAT_CLNT_PRICE == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PRICE", DBNull.Value);
                else cmd.Parameters.AddWithValue("@MAT_CLNT_PRICE", M.MAT_CLNT_PRICE);

                if (M.MAT_CLNT_PR1 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR1", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_CLNT_PR1", M.MAT_CLNT_PR1);
                if (M.MAT_CLNT_PR2 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR2", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_CLNT_PR2", M.MAT_CLNT_PR2);
                if (M.MAT_CLNT_PR3 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR3", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_CLNT_PR3", M.MAT_CLNT_PR3);
                if (M.MAT_CLNT_PR4 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR4", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_CLNT_PR4", M.MAT_CLNT_PR4);
                if (M.MAT_CLNT_PR5 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR5", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_CLNT_PR5", M.MAT_CLNT_PR5);

                if (M.MAT_TMN_PR1 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR1", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_TMN_PR1", M.MAT_TMN_PR1);
                if (M.MAT_TMN_PR2 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR2", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_TMN_PR2", M.MAT_TMN_PR2);
                if (M.MAT_TMN_PR3 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR3", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_TMN_PR3", M.MAT_TMN_PR3);
                if (M.MAT_TMN_PR4 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR4", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_TMN_PR4", M.MAT_TMN_PR4);
                if (M.MAT_TMN_PR5 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR5", DBNull.Value); else cmd.Parameters.AddWithValue("@MAT_TMN_PR5", M.MAT_TMN_PR5);

                cmd.Parameters.AddWithValue("@MAT_BIL_TAX_GRP", M.MAT_BIL_TAX_GRP);
                cmd.Parameters.AddWithValue("@MAT_ACTIVE", M.MAT_ACTIVE.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_ACTIVE_IN_ACC", M.MAT_ACTIVE_IN_ACC.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_NOTE", M.mat_note);
                cmd.Parameters.AddWithValue("@MAT_GEN_USER_ID_FK", M.MAT_GEN_USER_ID_FK);
                cmd.Parameters.AddWithValue("@MAT_GEN_DATE", M.MAT_GEN_DATE);
                cmd.Parameters.AddWithValue("@MAT_GEN_TIME", M.MAT_GEN_TIME);
                cmd.Parameters.AddWithValue("@MAT_LAST_EDIT_USER_ID_FK", M.MAT_LAST_EDIT_USER_ID_FK);
                cmd.Parameters.AddWithValue("@MAT_LAST_EDIT_DATE", M.MAT_LAST_EDIT_DATE);
                cmd.Parameters.AddWithValue("@MAT_LAST_EDIT_TIME", M.MAT_LAST_EDIT_TIME);
                // The @MAT_AUTO_ID slot is filled from MAT_GROUP_CODE. Material_Get reads the
                // mat_auto_id column back into MAT_GROUP_CODE, so the two names carry the same
                // stored value.
                cmd.Parameters.AddWithValue("@MAT_AUTO_ID", M.MAT_GROUP_CODE.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@PARENT_ID", M.parent_id);
                cmd.Parameters.AddWithValue("@MAT_IS_GROUP", M.MAT_IS_GROUP);
                cmd.Parameters.AddWithValue("@MAT_NO_STORE", M.MAT_NO_STORE);

                cmd.Parameters.AddWithValue("@MAT_CODE", M.mat_code.TrimStart().TrimEnd());
                SqlParameter Mat_Cost = cmd.Parameters.AddWithValue("@MAT_COST", M.MAT_COST);

                cmd.Parameters.AddWithValue("@MAT_COST_PRICE", M.MAT_COST_PRICE);
                // BIL_TYPE is stored from M.TranType, the same property that decides below whether
                // child links are written.
                cmd.Parameters.AddWithValue("@BIL_TYPE", M.TranType);
                cmd.Parameters.AddWithValue("@MAT_SERIAL", M.MAT_SERIAL.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@COMPANY1", M.COMPANY1);
                cmd.Parameters.AddWithValue("@COMPANY2", M.COMPANY2);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR6", M.MAT_CLNT_PR6);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR7", M.MAT_CLNT_PR7);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR8", M.MAT_CLNT_PR8);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR9", M.MAT_CLNT_PR9);

                cmd.Parameters.AddWithValue("@MAT_TMN_PR6", M.MAT_TMN_PR6);
                cmd.Parameters.AddWithValue("@MAT_TMN_PR7", M.MAT_TMN_PR7);
                cmd.Parameters.AddWithValue("@MAT_TMN_PR8", M.MAT_TMN_PR8);
                cmd.Parameters.AddWithValue("@MAT_TMN_PR9", M.MAT_TMN_PR9);

                cmd.Parameters.AddWithValue("@MAT_BUY_PRICE_STORE", M.MAT_BUY_PRICE_STORE);
                cmd.Parameters.AddWithValue("@MAT_SALE_PRICE_STORE", M.MAT_SALE_PRICE_STORE);
                cmd.Parameters.AddWithValue("@MAT_BUY_UNIT", M.MAT_BUY_UNIT.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_SALE_UNIT", M.MAT_SALE_UNIT.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_BUY_UNIT_FACT", M.MAT_BUY_UNIT_FACT);
                cmd.Parameters.AddWithValue("@MAT_SALE_UNIT_FACT", M.MAT_SALE_UNIT_FACT);
                cmd.Parameters.AddWithValue("@MAT_BUY_CONSTANT", M.MAT_BUY_CONSTANT);
                cmd.Parameters.AddWithValue("@MAT_SALE_CONSTANT", M.MAT_SALE_CONSTANT);
                cmd.Parameters.AddWithValue("@SUPP_ID", M.SUPP_ID);
                cmd.Parameters.AddWithValue("@PKG_ID", M.PKG_ID);
                cmd.Parameters.AddWithValue("@MAT_PKG_FACT", M.MAT_PKG_FACT);
                cmd.Parameters.AddWithValue("@EXPIRE_FLAG", M.EXPIRE_FLAG);
                cmd.Parameters.AddWithValue("@BALANCE_LIMIT", M.BALANCE_LIMIT);
                cmd.Parameters.AddWithValue("@ORDER_LIMIT", M.ORDER_LIMIT);
                cmd.Parameters.AddWithValue("@BARCODE2", M.BARCODE2);
                cmd.Parameters.AddWithValue("@MAT_BASE1", M.MAT_BASE1);
                cmd.Parameters.AddWithValue("@MAT_BASE2", M.MAT_BASE2);
                cmd.Parameters.AddWithValue("@MAT_FLAG_1", M.MAT_FLAG_1);
                cmd.Parameters.AddWithValue("@COMPANY_COUNTRY", M.COMPANY_COUNTRY);
                cmd.Parameters.AddWithValue("@MAT_MAX_MONTH", M.MAT_MAX_MONTH);
                cmd.Parameters.AddWithValue("@MAT_CHILD_FLAG", M.MAT_CHILD_FLAG);
                cmd.Parameters.AddWithValue("@MAT_RETURN_DAYS", M.MAT_RETURN_DAYS);
                cmd.Parameters.AddWithValue("@MAT_SELCTED_QTY", M.MAT_SELECTED_QTY);
                cmd.Parameters.AddWithValue("@MAT_PKG_FACT_CHILD", M.MAT_PKG_FACT_CHILD);
                cmd.Parameters.AddWithValue("@CHILD_BARCODE", M.CHILD_BARCODE);
                cmd.Parameters.AddWithValue("@MAT_SALE_QTY", M.MAT_SALE_QTY);
                cmd.Parameters.AddWithValue("@MAT_SALE_BONUS", M.MAT_SALE_BONUS);

                cmd.Parameters.AddWithValue("@MAT_CODE_MOH", M.MAT_CODE_MOH);

                cmd.Parameters.AddWithValue("@MAT_B10", M.MAT_B10.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_B8", M.MAT_B8.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_B7", M.MAT_B7.TrimStart().TrimEnd());
                if (M.MAT_ExpirationDate == null) cmd.Parameters.AddWithValue("@MAT_ExpirationDate", DBNull.Value);
                else cmd.Parameters.AddWithValue("@MAT_ExpirationDate", M.MAT_ExpirationDate);
                cmd.Parameters.AddWithValue("@MAT_GTIN", M.MAT_GTIN);

                cmd.Parameters.AddWithValue("@MAT_CLNT_PR10", M.MAT_CLNT_PR10);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR11", M.MAT_CLNT_PR11);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR12", M.MAT_CLNT_PR12);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR13", M.MAT_CLNT_PR13);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR14", M.MAT_CLNT_PR14);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR15", M.MAT_CLNT_PR15);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR16", M.MAT_CLNT_PR16);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR17", M.MAT_CLNT_PR17);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR18", M.MAT_CLNT_PR18);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR19", M.MAT_CLNT_PR19);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR20", M.MAT_CLNT_PR20);

                cmd.Parameters.AddWithValue("@MAT_CLNT_PR21", M.MAT_CLNT_PR21);
                cmd.Parameters.AddWithValue("@MAT_MY_PRICE", M.MAT_MY_PRICE);
                cmd.Parameters.AddWithValue("@MAT_DEF_UNIT_IN", M.MAT_DEF_UNIT_IN);
                cmd.Parameters.AddWithValue("@MAT_DEF_UNIT_OUT", M.MAT_DEF_UNIT_OUT);
                cmd.Parameters.AddWithValue("@CENTRAL_ID", M.CENTRAL_ID);
                // ExecuteScalar returns the @@identity value, which is turned into text and
                // parsed. m_id therefore holds the new MAT_ID_PK that the link rows below point to
                // as their parent.
                m_id = int.Parse(cmd.ExecuteScalar().ToString());
                // Links go through the same connection and transaction as the material row. A
                // SqlException on any link insert therefore rolls back the material row as well.
                if (M.TranType == 1)// chid materail
                {
                    // Each DT_CHILD row must have columns mat_id_pk, quantity_equal, type and
                    // order_no; a missing column makes the DataRow indexer throw
                    // ArgumentException. An empty DT_CHILD inserts no links and still commits the
                    // material.
                    foreach (DataRow row in M.DT_CHILD.Rows)
                    {
                        string CmdStr2 = "INSERT INTO ICM_MATERIAL_LINK VALUES (@PARENT_MATERIAL_ID_FK,@CHILD_MATERIAL_ID_FK,@QUANTITY_EQUAL,@TYPE,@ORDER_NO) select @@identity";
                        SqlCommand cmd2 = new SqlCommand(CmdStr2, connection, tans);
                        cmd2.CommandType = CommandType.Text;

                        cmd2.Parameters.AddWithValue("@PARENT_MATERIAL_ID_FK", m_id);
                        cmd2.Parameters.AddWithValue("@CHILD_MATERIAL_ID_FK", row["mat_id_pk"]);
                        cmd2.Parameters.AddWithValue("@QUANTITY_EQUAL", row["quantity_equal"]);
                        cmd2.Parameters.AddWithValue("@TYPE", row["type"]);
                        cmd2.Parameters.AddWithValue("@ORDER_NO", row["order_no"]);
                        int m_id2 = int.Parse(cmd2.ExecuteScalar().ToString());
                    }
                }
                // The commit happens before the return value leaves the method. The finally block
                // then closes the connection.
                tans.Commit();
                return m_id;
            }
            catch (SqlException e)
            {
                // The rollback discards the material row and any links already inserted. Only
                // error number 2627 escapes to the caller. For every other number m_id is set to
                // 0, and control leaves the catch for the final return.
                tans.Rollback();
                m_id = 0;
                if (e.Number == 2627)
                    throw e;
                else
                    m_id = 0;
            }
            finally
            {
                connection.Close();
            }

            // This line is reached only after a caught SqlException with a number other than 2627,
            // so it returns 0.
            return m_id;
        }

        /// <summary>
        /// Overwrites every listed column of the row whose MAT_ID_PK equals M.MAT_ID_PK. It then
        /// rebuilds that material's links and, when M.MAT_BUY_CONSTANT is 1, copies
        /// M.MAT_COST_PRICE into its store balance rows, all in one transaction. It returns null
        /// when M.DISABLE_EDIT_FOR_LICENCE is non-zero, true after a commit, and false after a
        /// SqlException other than 2627, which is rethrown.
        /// </summary>
        public static Nullable<bool> Material_Update(MATERIAL M)
        {

            if (M.DISABLE_EDIT_FOR_LICENCE != 0)
                return null;


            bool result = false;
            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            connection.Open();
            SqlTransaction tans = connection.BeginTransaction();
            try
            {
                // Unlike the insert, this statement names its columns, so it does not depend on
                // the table's column order. MAT_ID_PK appears only in the WHERE clause and is
                // never changed. The creation user, date and time are overwritten from M as well,
                // so callers must pass the loaded values to keep them.
                string CmdStr = "Update ICM_MATERIAL " +
                                " SET   " +
                                " BARCODE= @BARCODE " +
                                " ,MATERAL_TYPE_ID_FK  =@MATERAL_TYPE_ID_FK " +
                                " ,MAT_NUMBER = @MAT_NUMBER " +
                                " ,MAT_LOC   =@MAT_LOC " +
                                " ,MAT_NAME_1   =@MAT_NAME_1 " +
                                " ,MAT_NAME_2   =@MAT_NAME_2 " +
                                " ,MAT_BIL_PRICE   =@MAT_BIL_PRICE " +
                                " ,MAT_CLNT_PRICE =@MAT_CLNT_PRICE" +
                                " ,MAT_CLNT_PR1   =@MAT_CLNT_PR1" +
                                " ,MAT_CLNT_PR2   =@MAT_CLNT_PR2" +
                                " ,MAT_CLNT_PR3   =@MAT_CLNT_PR3" +
                                " ,MAT_CLNT_PR4   =@MAT_CLNT_PR4" +
                                " ,MAT_CLNT_PR5   =@MAT_CLNT_PR5" +
                                " ,MAT_TMN_PR1    =@MAT_TMN_PR1" +
                                " ,MAT_TMN_PR2    =@MAT_TMN_PR2" +
                                " ,MAT_TMN_PR3    =@MAT_TMN_PR3" +
                                " ,MAT_TMN_PR4    =@MAT_TMN_PR4" +
                                " ,MAT_TMN_PR5    =@MAT_TMN_PR5" +
                                " ,MAT_BIL_TAX_GRP=@MAT_BIL_TAX_GRP" +
                                " ,MAT_ACTIVE =@MAT_ACTIVE" +
                                " ,MAT_ACTIVE_IN_ACC=@MAT_ACTIVE_IN_ACC" +
                                " ,MAT_NOTE =@MAT_NOTE" +
                                " ,MAT_GEN_USER_ID_FK =@MAT_GEN_USER_ID_FK" +
                                " ,MAT_GEN_DATE  =@MAT_GEN_DATE" +
                                " ,MAT_GEN_TIME  =@MAT_GEN_TIME" +
                                " ,MAT_LAST_EDIT_USER_ID_FK =@MAT_LAST_EDIT_USER_ID_FK " +
                                " ,MAT_LAST_EDIT_DATE =@MAT_LAST_EDIT_DATE" +
                                " ,MAT_LAST_EDIT_TIME=@MAT_LAST_EDIT_TIME" +
                                " ,MAT_AUTO_ID=@MAT_AUTO_ID" +
                                " ,PARENT_ID=@PARENT_ID" +
                                " ,MAT_IS_GROUP=@MAT_IS_GROUP" +
                                " ,MAT_NO_STORE=@MAT_NO_STORE" +
                                " ,MAT_CODE=@MAT_CODE" +
                                
                                " ,MAT_COST=@MAT_COST" +
                                " ,MAT_COST_PRICE=@MAT_COST_PRICE" +
                                " ,BIL_TYPE=@BIL_TYPE" +
                                " ,MAT_SERIAL=@MAT_SERIAL" +
                                " ,COMPANY1=@COMPANY1" +
                                " ,COMPANY2=@COMPANY2" +
                                " ,MAT_CLNT_PR6 =@MAT_CLNT_PR6" +
                                " ,MAT_CLNT_PR7 =@MAT_CLNT_PR7" +
                                " ,MAT_CLNT_PR8 =@MAT_CLNT_PR8" +
                                " ,MAT_CLNT_PR9 =@MAT_CLNT_PR9" +
                                " ,MAT_TMN_PR6  =@MAT_TMN_PR6" +
                                " ,MAT_TMN_PR7  =@MAT_TMN_PR7" +
                                " ,MAT_TMN_PR8  =@MAT_TMN_PR8" +
                                " ,MAT_TMN_PR9  =@MAT_TMN_PR9" +


                                " ,MAT_BUY_PRICE_STORE =@MAT_BUY_PRICE_STORE" +
                                " ,MAT_SALE_PRICE_STORE =@MAT_SALE_PRICE_STORE" +
                                " ,MAT_BUY_UNIT =@MAT_BUY_UNIT" +
                                " ,MAT_SALE_UNIT =@MAT_SALE_UNIT" +
                                " ,MAT_BUY_UNIT_FACT =@MAT_BUY_UNIT_FACT" +
                                " ,MAT_SALE_UNIT_FACT =@MAT_SALE_UNIT_FACT" +
                                " ,MAT_BUY_CONSTANT =@MAT_BUY_CONSTANT" +
                                " ,MAT_SALE_CONSTANT =@MAT_SALE_CONSTANT" +
                                " ,SUPP_ID =@SUPP_ID" +
                                " ,PKG_ID =@PKG_ID" +
                                " ,MAT_PKG_FACT =@MAT_PKG_FACT" +
                                " ,EXPIRE_FLAG =@EXPIRE_FLAG" +
                                " ,BALANCE_LIMIT  =@BALANCE_LIMIT" +
                                " ,ORDER_LIMIT  =@ORDER_LIMIT" +
                                " ,BARCODE2 =@BARCODE2" +
                                " ,CENTRAL_ID =@CENTRAL_ID" +
                                " ,MAT_BASE1  =@MAT_BASE1" +
                                " ,MAT_BASE2  =@MAT_BASE2" +
                                " ,MAT_FLAG_1 =@MAT_FLAG_1" +
                                " ,COMPANY_COUNTRY =@COMPANY_COUNTRY" +
                                " ,MAT_MAX_MONTH =@MAT_MAX_MONTH" +
                                " ,MAT_CHILD_FLAG =@MAT_CHILD_FLAG" +
                                " ,MAT_RETURN_DAYS =@MAT_RETURN_DAYS" +
                                " ,MAT_SELCTED_QTY=@MAT_SELCTED_QTY" +
                                " ,MAT_PKG_FACT_CHILD =@MAT_PKG_FACT_CHILD" +
                                " ,CHILD_BARCODE =@CHILD_BARCODE" +
                                " ,MAT_SALE_QTY =@MAT_SALE_QTY" +
                                " ,MAT_SALE_BONUS =@MAT_SALE_BONUS" +

                                " ,MAT_CODE_MOH=@MAT_CODE_MOH" +

                                " ,MAT_B10=@MAT_B10 " +
                                " ,MAT_B8=@MAT_B8 " +
                                " ,MAT_B7=@MAT_B7 " +
                                " ,MAT_ExpirationDate=@MAT_ExpirationDate" +
                                " ,MAT_GTIN=@MAT_GTIN " +
                                " ,MAT_CLNT_PR10 =@MAT_CLNT_PR10" +
                                " ,MAT_CLNT_PR11 =@MAT_CLNT_PR11" +
                                " ,MAT_CLNT_PR12 =@MAT_CLNT_PR12" +
                                " ,MAT_CLNT_PR13 =@MAT_CLNT_PR13" +
                                " ,MAT_CLNT_PR14 =@MAT_CLNT_PR14" +
                                " ,MAT_CLNT_PR15 =@MAT_CLNT_PR15" +
                                " ,MAT_CLNT_PR16 =@MAT_CLNT_PR16" +
                                " ,MAT_CLNT_PR17 =@MAT_CLNT_PR17" +
                                " ,MAT_CLNT_PR18 =@MAT_CLNT_PR18" +
                                " ,MAT_CLNT_PR19 =@MAT_CLNT_PR19" +
                                " ,MAT_CLNT_PR20 =@MAT_CLNT_PR20" +

                                " ,MAT_CLNT_PR21 =@MAT_CLNT_PR21" +
                                " ,MAT_MY_PRICE =@MAT_MY_PRICE" +
                                " ,MAT_DEF_UNIT_IN =@MAT_DEF_UNIT_IN" +
                                " ,MAT_DEF_UNIT_OUT =@MAT_DEF_UNIT_OUT" +
                                " WHERE MAT_ID_PK=@MAT_ID_PK";

                SqlCommand cmd = new SqlCommand(CmdStr, connection, tans);
                cmd.CommandType = CommandType.Text;

                // SqlClient matches parameters by name. @MAT_ID_PK can therefore be added first
                // even though it appears last in the SQL text.
                cmd.Parameters.AddWithValue("@MAT_ID_PK", M.MAT_ID_PK);
                cmd.Parameters.AddWithValue("@BARCODE", M.MAT_BARCODE.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MATERAL_TYPE_ID_FK", M.MATERAL_TYPE_ID_FK);
                cmd.Parameters.AddWithValue("@MAT_NUMBER", M.mat_number.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_LOC", M.MAT_LOC.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_NAME_1", M.MAT_NAME_1);
                cmd.Parameters.AddWithValue("@MAT_NAME_2", M.MAT_NAME_2.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_BIL_PRICE", M.MAT_BIL_PRICE);
                if (M.MAT_CLNT_PRICE == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PRICE", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_CLNT_PRICE", M.MAT_CLNT_PRICE);
                if (M.MAT_CLNT_PR1 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR1", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_CLNT_PR1", M.MAT_CLNT_PR1);
                if (M.MAT_CLNT_PR2 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR2", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_CLNT_PR2", M.MAT_CLNT_PR2);
                if (M.MAT_CLNT_PR3 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR3", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_CLNT_PR3", M.MAT_CLNT_PR3);
                if (M.MAT_CLNT_PR4 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR4", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_CLNT_PR4", M.MAT_CLNT_PR4);
                if (M.MAT_CLNT_PR5 == null) cmd.Parameters.AddWithValue("@MAT_CLNT_PR5", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_CLNT_PR5", M.MAT_CLNT_PR5);
                if (M.MAT_TMN_PR1 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR1", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_TMN_PR1", M.MAT_TMN_PR1);
                if (M.MAT_TMN_PR2 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR2", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_TMN_PR2", M.MAT_TMN_PR2);
                if (M.MAT_TMN_PR3 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR3", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_TMN_PR3", M.MAT_TMN_PR3);
                if (M.MAT_TMN_PR4 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR4", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_TMN_PR4", M.MAT_TMN_PR4);
                if (M.MAT_TMN_PR5 == null) cmd.Parameters.AddWithValue("@MAT_TMN_PR5", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_TMN_PR5", M.MAT_TMN_PR5);
                cmd.Parameters.AddWithValue("@MAT_BIL_TAX_GRP", M.MAT_BIL_TAX_GRP);
                cmd.Parameters.AddWithValue("@MAT_ACTIVE", M.MAT_ACTIVE.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_ACTIVE_IN_ACC", M.MAT_ACTIVE_IN_ACC.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_NOTE", M.mat_note);
                cmd.Parameters.AddWithValue("@MAT_GEN_USER_ID_FK", M.MAT_GEN_USER_ID_FK);
                cmd.Parameters.AddWithValue("@MAT_GEN_DATE", M.MAT_GEN_DATE);
                cmd.Parameters.AddWithValue("@MAT_GEN_TIME", M.MAT_GEN_TIME);
                cmd.Parameters.AddWithValue("@MAT_LAST_EDIT_USER_ID_FK", M.MAT_LAST_EDIT_USER_ID_FK);
                cmd.Parameters.AddWithValue("@MAT_LAST_EDIT_DATE", M.MAT_LAST_EDIT_DATE);
                cmd.Parameters.AddWithValue("@MAT_LAST_EDIT_TIME", M.MAT_LAST_EDIT_TIME);
                cmd.Parameters.AddWithValue("@MAT_AUTO_ID", M.MAT_GROUP_CODE.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@PARENT_ID", M.parent_id);
                cmd.Parameters.AddWithValue("@MAT_IS_GROUP", M.MAT_IS_GROUP);
                cmd.Parameters.AddWithValue("@MAT_NO_STORE", M.MAT_NO_STORE);
                cmd.Parameters.AddWithValue("@MAT_CODE", M.mat_code.TrimStart().TrimEnd());
                SqlParameter Mat_Cost = cmd.Parameters.AddWithValue("@MAT_COST", M.MAT_COST);

                cmd.Parameters.AddWithValue("@MAT_COST_PRICE", M.MAT_COST_PRICE);
                cmd.Parameters.AddWithValue("@BIL_TYPE", M.TranType);
                cmd.Parameters.AddWithValue("@MAT_SERIAL", M.MAT_SERIAL.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@COMPANY1", M.COMPANY1);
                cmd.Parameters.AddWithValue("@COMPANY2", M.COMPANY2);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR6", M.MAT_CLNT_PR6);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR7", M.MAT_CLNT_PR7);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR8", M.MAT_CLNT_PR8);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR9", M.MAT_CLNT_PR9);

                cmd.Parameters.AddWithValue("@MAT_TMN_PR6", M.MAT_TMN_PR6);
                cmd.Parameters.AddWithValue("@MAT_TMN_PR7", M.MAT_TMN_PR7);
                cmd.Parameters.AddWithValue("@MAT_TMN_PR8", M.MAT_TMN_PR8);
                cmd.Parameters.AddWithValue("@MAT_TMN_PR9", M.MAT_TMN_PR9);


                cmd.Parameters.AddWithValue("@MAT_BUY_PRICE_STORE", M.MAT_BUY_PRICE_STORE);
                cmd.Parameters.AddWithValue("@MAT_SALE_PRICE_STORE", M.MAT_SALE_PRICE_STORE);
                cmd.Parameters.AddWithValue("@MAT_BUY_UNIT", M.MAT_BUY_UNIT.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_SALE_UNIT", M.MAT_SALE_UNIT.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_BUY_UNIT_FACT", M.MAT_BUY_UNIT_FACT);
                cmd.Parameters.AddWithValue("@MAT_SALE_UNIT_FACT", M.MAT_SALE_UNIT_FACT);
                cmd.Parameters.AddWithValue("@MAT_BUY_CONSTANT", M.MAT_BUY_CONSTANT);
                cmd.Parameters.AddWithValue("@MAT_SALE_CONSTANT", M.MAT_SALE_CONSTANT);
                cmd.Parameters.AddWithValue("@SUPP_ID", M.SUPP_ID);
                cmd.Parameters.AddWithValue("@PKG_ID", M.PKG_ID);
                cmd.Parameters.AddWithValue("@MAT_PKG_FACT", M.MAT_PKG_FACT);
                cmd.Parameters.AddWithValue("@EXPIRE_FLAG", M.EXPIRE_FLAG);
                cmd.Parameters.AddWithValue("@BALANCE_LIMIT", M.BALANCE_LIMIT);
                cmd.Parameters.AddWithValue("@ORDER_LIMIT", M.ORDER_LIMIT);
                cmd.Parameters.AddWithValue("@BARCODE2", M.BARCODE2);
                cmd.Parameters.AddWithValue("@CENTRAL_ID", M.CENTRAL_ID);
                cmd.Parameters.AddWithValue("@MAT_BASE1", M.MAT_BASE1);
                cmd.Parameters.AddWithValue("@MAT_BASE2", M.MAT_BASE2);
                cmd.Parameters.AddWithValue("@MAT_FLAG_1", M.MAT_FLAG_1);
                cmd.Parameters.AddWithValue("@COMPANY_COUNTRY", M.COMPANY_COUNTRY);
                cmd.Parameters.AddWithValue("@MAT_MAX_MONTH", M.MAT_MAX_MONTH);
                cmd.Parameters.AddWithValue("@MAT_CHILD_FLAG", M.MAT_CHILD_FLAG);
                cmd.Parameters.AddWithValue("@MAT_RETURN_DAYS", M.MAT_RETURN_DAYS);
                cmd.Parameters.AddWithValue("@MAT_SELCTED_QTY", M.MAT_SELECTED_QTY);
                cmd.Parameters.AddWithValue("@MAT_PKG_FACT_CHILD", M.MAT_PKG_FACT_CHILD);
                cmd.Parameters.AddWithValue("@CHILD_BARCODE", M.CHILD_BARCODE);
                cmd.Parameters.AddWithValue("@MAT_SALE_QTY", M.MAT_SALE_QTY);
                cmd.Parameters.AddWithValue("@MAT_SALE_BONUS", M.MAT_SALE_BONUS);

                cmd.Parameters.AddWithValue("@MAT_CODE_MOH", M.MAT_CODE_MOH);

                cmd.Parameters.AddWithValue("@MAT_B10", M.MAT_B10.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_B8", M.MAT_B8.TrimStart().TrimEnd());
                cmd.Parameters.AddWithValue("@MAT_B7", M.MAT_B7.TrimStart().TrimEnd());

                if (M.MAT_ExpirationDate == null) cmd.Parameters.AddWithValue("@MAT_ExpirationDate", DBNull.Value); else
                    cmd.Parameters.AddWithValue("@MAT_ExpirationDate", M.MAT_ExpirationDate);
                cmd.Parameters.AddWithValue("@MAT_GTIN", M.MAT_GTIN);

                cmd.Parameters.AddWithValue("@MAT_CLNT_PR10", M.MAT_CLNT_PR10);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR11", M.MAT_CLNT_PR11);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR12", M.MAT_CLNT_PR12);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR13", M.MAT_CLNT_PR13);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR14", M.MAT_CLNT_PR14);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR15", M.MAT_CLNT_PR15);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR16", M.MAT_CLNT_PR16);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR17", M.MAT_CLNT_PR17);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR18", M.MAT_CLNT_PR18);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR19", M.MAT_CLNT_PR19);
                cmd.Parameters.AddWithValue("@MAT_CLNT_PR20", M.MAT_CLNT_PR20);

                cmd.Parameters.AddWithValue("@MAT_CLNT_PR21", M.MAT_CLNT_PR21);
                cmd.Parameters.AddWithValue("@MAT_MY_PRICE", M.MAT_MY_PRICE);
                cmd.Parameters.AddWithValue("@MAT_DEF_UNIT_IN", M.MAT_DEF_UNIT_IN);
                cmd.Parameters.AddWithValue("@MAT_DEF_UNIT_OUT", M.MAT_DEF_UNIT_OUT);

                // result records whether exactly one row was changed. It is set to true again once
                // the transaction commits.
                result = cmd.ExecuteNonQuery() == 1;

                // now we udate links
                string CmdStr3 = "delete from icm_material_link where PARENT_MATERIAL_ID_FK = " + M.MAT_ID_PK.ToString();
                // All existing links of this parent are deleted before any are inserted. After the
                // update the link set equals DT_CHILD for type 1 materials and is empty for every
                // other type.
                SqlCommand cmd3 = new SqlCommand(CmdStr3, connection, tans);
                cmd3.CommandType = CommandType.Text;
                int n_eff = cmd3.ExecuteNonQuery();

                // This uses the same MATERAL_TYPE_ID_FK == 1 test that Material_Get uses to load
                // DT_CHILD, so a loaded material saved unchanged gets its links back. Each
                // DT_CHILD row needs the four columns mat_id_pk, quantity_equal, type and
                // order_no.
                if (M.MATERAL_TYPE_ID_FK == 1)// chid materail
                {
                    foreach (DataRow row in M.DT_CHILD.Rows)
                    {
                        string CmdStr2 = "INSERT INTO ICM_MATERIAL_LINK VALUES (@PARENT_MATERIAL_ID_FK,@CHILD_MATERIAL_ID_FK,@QUANTITY_EQUAL,@TYPE,@ORDER_NO) select @@identity";
                        SqlCommand cmd2 = new SqlCommand(CmdStr2, connection, tans);
                        cmd2.CommandType = CommandType.Text;

                        cmd2.Parameters.AddWithValue("@PARENT_MATERIAL_ID_FK", M.MAT_ID_PK);
                        cmd2.Parameters.AddWithValue("@CHILD_MATERIAL_ID_FK", row["mat_id_pk"]);
                        cmd2.Parameters.AddWithValue("@QUANTITY_EQUAL", row["quantity_equal"]);
                        cmd2.Parameters.AddWithValue("@TYPE", row["type"]);
                        cmd2.Parameters.AddWithValue("@ORDER_NO", row["order_no"]);
                        int m_id2 = int.Parse(cmd2.ExecuteScalar().ToString());
                    }
                }


                // of we edit price of medicin ( not group I update price in store balance )
                if (M.MAT_BUY_CONSTANT == 1)
                {
                    // When the buy price is marked constant, every ICM_STORE_BALANCE row of this
                    // material gets SBL_COST set to MAT_COST_PRICE. This runs in the same
                    // transaction as the material update, so both commit or roll back together.
                    string CmdStr2 = "update ICM_STORE_BALANCE set SBL_COST =" + M.MAT_COST_PRICE.ToString() + " where mat_id_fk = " + M.MAT_ID_PK;
                    SqlCommand cmd2 = new SqlCommand(CmdStr2, connection, tans);
                    cmd2.CommandType = CommandType.Text;
                    int m_id2 = (int)cmd2.ExecuteNonQuery();
                }


                tans.Commit();
                result = true;
            }
            catch (SqlException e)
            {
                // A SqlException from any step above rolls back the material update, the link
                // rebuild and the balance cost change together. Number 2627 is rethrown; any other
                // number leaves result false.
                tans.Rollback();
                result = false;
                if (e.Number == 2627)
                    throw e;
            }
            finally
            {
                connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Changes only MAT_NUMBER of material mat_id, in its own transaction and without a licence
        /// check. A null new_number is stored as an empty string. It returns true after the commit
        /// even when no row has that id, and false after a SqlException other than 2627, which is
        /// rethrown.
        /// </summary>
        public static Nullable<bool> Material_Update(int mat_id, string new_number)
        {
            bool result = false;

            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            connection.Open();
            SqlTransaction tans = connection.BeginTransaction();
            try
            {
                string CmdStr = "update ICM_MATERIAL set MAT_NUMBER = @MAT_NUMBER where MAT_ID_PK = " + mat_id.ToString();
                SqlCommand cmd = new SqlCommand(CmdStr, connection, tans);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@MAT_NUMBER", new_number ?? "");
                int n_eff = cmd.ExecuteNonQuery();
                tans.Commit();
                result = true;
            }
            catch (SqlException e)
            {
                tans.Rollback();
                result = false;
                if (e.Number == 2627)
                    throw e;
            }
            finally
            {
                connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Checks the global DAL_GENERAL licence flag rather than a flag on a MATERIAL. It then
        /// deletes through DAL_GENERAL.Delete_Row in three calls: the material row, the link rows
        /// where it is the parent, and the materials whose parent_id is id.
        /// </summary>
        public static Nullable<bool> Material_Delete(int id)
        {
            if (DAL.DAL_GENERAL.DISABLE_EDIT_FOR_LICENCE != 0)
                return null;

            // && stops at the first call that returns false, leaving the later deletes undone.
            // Only direct children are removed, and this method opens no transaction around the
            // three calls.
            return DAL.DAL_GENERAL.Delete_Row("icm_material", "mat_id_pk", id.ToString()) && DAL.DAL_GENERAL.Delete_Row("icm_material_link", "parent_material_id_fk", id.ToString()) && DAL.DAL_GENERAL.Delete_Row("icm_material", "parent_id", id.ToString());
        }

        /// <summary>
        /// Loads one material selected by barcode, else by number, else by id, and copies part of
        /// the selected columns into a new MATERIAL. count receives the number of matching rows,
        /// but only the first row is mapped. When nothing matches, the returned object keeps
        /// MAT_ID_PK 0 and count is 0.
        /// </summary>
        public static MATERIAL Material_Get(string barcode, string number, Nullable<int> id, out int count)
        {
            DataTable dt = new DataTable();
            MATERIAL M = new MATERIAL();
            M.MAT_ID_PK = 0;

            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            string CmdStr = "SELECT  icm_material.mat_id_pk,icm_material.barcode,icm_material.materal_type_id_fk,icm_material.mat_number,icm_material.mat_loc,icm_material.mat_name_1,icm_material.mat_name_2,icm_material.mat_bil_price,icm_material.mat_clnt_price," +
                            " icm_material.mat_clnt_pr1,icm_material.mat_tmn_pr1,icm_material.mat_tmn_pr2,icm_material.mat_tmn_pr3,icm_material.mat_tmn_pr4,icm_material.mat_tmn_pr5,icm_material.mat_bil_tax_grp,icm_material.mat_active,icm_material.mat_active_in_acc,icm_material.mat_note," +
                            " icm_material.mat_gen_user_id_fk,icm_material.mat_gen_date,icm_material.mat_gen_time,icm_material.mat_clnt_pr2,icm_material.mat_clnt_pr3,icm_material.mat_clnt_pr4,icm_material.mat_clnt_pr5,icm_material.mat_last_edit_user_id_fk,icm_material.mat_last_edit_date,mat_last_edit_time," +
                            " icm_material.mat_auto_id, icm_material.parent_id, icm_material.mat_is_group, icm_material.mat_no_store, mat_sale_price_store ,mat_code" +
                            "	,mat_cost,mat_cost_price,bil_type" +
                            " ,mat_serial,company1,company2,mat_clnt_pr6 ,mat_clnt_pr7 ,mat_clnt_pr8 ,mat_clnt_pr9 ,mat_tmn_pr6 ,mat_tmn_pr7 , mat_tmn_pr8,  mat_tmn_pr9 ,mat_buy_price_store ,mat_sale_price_store,mat_buy_unit ,mat_sale_unit ,mat_buy_unit_fact ,mat_sale_unit_fact ,mat_buy_constant ,mat_sale_constant " +
                            ",icm_material.supp_id,icm_material.pkg_id, icm_material.mat_pkg_fact, icm_material.expire_flag, icm_material.balance_limit, icm_material.order_limit, icm_material.barcode2, icm_material.central_id, icm_material.mat_base1, icm_material.mat_base2, icm_material.mat_flag_1, icm_material.company_country, icm_material.mat_max_month" +
                            ",icm_material.mat_child_flag,icm_material.mat_return_days,icm_material.mat_selcted_qty,icm_material.mat_pkg_fact_child,icm_material.child_barcode,icm_material.mat_sale_qty,icm_material.mat_sale_bonus" +
                            ",icm_material.MAT_CODE_MOH,icm_material.mat_B10,icm_material.mat_B8,icm_material.mat_B7, icm_material.mat_ExpirationDate, icm_material.mat_GTIN" +
                            ",icm_material.mat_CLNT_PR10,icm_material.mat_CLNT_PR11,icm_material.mat_CLNT_PR12,icm_material.mat_CLNT_PR13,icm_material.mat_CLNT_PR14,icm_material.mat_CLNT_PR15,icm_material.mat_CLNT_PR16,icm_material.mat_CLNT_PR17,icm_material.mat_CLNT_PR18,icm_material.mat_CLNT_PR19,icm_material.mat_CLNT_PR20 ,icm_material.mat_CLNT_PR21,icm_material.mat_My_Price,icm_material.mat_Def_Unit_In,icm_material.mat_Def_Unit_Out" +
                            " FROM icm_material ";
            // Precedence: a non-null barcode wins even when number or id are also given; number is
            // used only when barcode is null; id is used only when both are null. barcode and
            // number are sent as parameters, while id is concatenated into the text.
            string where = "";
            if (barcode != null)
                where = " where icm_material.barcode = @BARCODE ";
            else if (number != null)
                where = " where icm_material.mat_number = @MAT_NUMBER ";
            else
                where = " where icm_material.mat_id_pk = " + id + "";

            CmdStr += where;
            SqlCommand command = new SqlCommand(CmdStr, connection);
            command.CommandType = CommandType.Text;
            // Parameters are added by the same precedence as the WHERE text, so the one parameter
            // the clause refers to is the one supplied.
            if (barcode != null)
                command.Parameters.AddWithValue("@BARCODE", barcode);
            else if (number != null)
                command.Parameters.AddWithValue("@MAT_NUMBER", number);
            try
            {
                connection.Open();
                SqlDataAdapter da = new SqlDataAdapter(command);
                int result = da.Fill(dt);
                // count is assigned inside the try block. If Fill throws, the exception is
                // rethrown, so a caller never sees the out value unassigned.
                count = dt.Rows.Count;
                if (dt.Rows.Count > 0)
                {
                    // Not every selected column is copied. Client prices 6 to 21, terminal prices
                    // 6 to 9, cost price and unit factors are read by the query but not assigned,
                    // so they keep the values a new MATERIAL has. Passing such an object to
                    // Material_Update writes those values back.
                    M.MAT_ID_PK = int.Parse(dt.Rows[0]["mat_id_pk"].ToString());
                    M.MATERAL_TYPE_ID_FK = int.Parse(dt.Rows[0]["materal_type_id_fk"].ToString());
                    M.MAT_BARCODE = dt.Rows[0]["barcode"].ToString();
                    M.mat_number = dt.Rows[0]["mat_number"].ToString();
                    M.MAT_LOC = dt.Rows[0]["mat_loc"].ToString();
                    M.MAT_NAME_1 = dt.Rows[0]["mat_name_1"].ToString();
                    M.MAT_NAME_2 = dt.Rows[0]["mat_name_2"].ToString();
                    M.MAT_ACTIVE = dt.Rows[0]["mat_active"].ToString();
                    M.MAT_ACTIVE_IN_ACC = dt.Rows[0]["mat_active_in_acc"].ToString();
                    M.mat_note = dt.Rows[0]["mat_note"].ToString();
                    M.mat_code = dt.Rows[0]["mat_code"].ToString();
                    // int.Parse and decimal.Parse on ToString() throw FormatException for a DBNull
                    // cell. Columns read this way (cost, child flag, type, parent, group and store
                    // flags, users, companies, expire flag, central id, balance limit, flag 1,
                    // country) must therefore be non-null in the row. Nullable columns are
                    // compared with DBNull first and become null.
                    M.MAT_COST = decimal.Parse(dt.Rows[0]["mat_cost"].ToString());
                    M.MAT_SERIAL = dt.Rows[0]["mat_serial"].ToString();
                    M.MAT_CHILD_FLAG = int.Parse(dt.Rows[0]["mat_child_flag"].ToString());

                    if (dt.Rows[0]["supp_id"] != System.DBNull.Value)
                        M.SUPP_ID = int.Parse(dt.Rows[0]["supp_id"].ToString());
                    else M.SUPP_ID = null;

                    if (dt.Rows[0]["pkg_id"] != System.DBNull.Value)
                        M.PKG_ID = int.Parse(dt.Rows[0]["pkg_id"].ToString());
                    else M.PKG_ID = null;

                    M.MATERAL_TYPE_ID_FK = int.Parse(dt.Rows[0]["materal_type_id_fk"].ToString());
                    M.parent_id = int.Parse(dt.Rows[0]["parent_id"].ToString());
                    M.MAT_IS_GROUP = int.Parse(dt.Rows[0]["mat_is_group"].ToString());
                    M.MAT_NO_STORE = int.Parse(dt.Rows[0]["mat_no_store"].ToString());
                    M.MAT_GEN_USER_ID_FK = int.Parse(dt.Rows[0]["mat_gen_user_id_fk"].ToString());
                    M.MAT_LAST_EDIT_USER_ID_FK = int.Parse(dt.Rows[0]["mat_last_edit_user_id_fk"].ToString());
                    M.MAT_GEN_DATE = dt.Rows[0]["mat_gen_date"].ToString();
                    M.MAT_GEN_TIME = dt.Rows[0]["mat_gen_time"].ToString();
                    M.MAT_GROUP_CODE = dt.Rows[0]["mat_auto_id"].ToString();

                    // DT_CHILD is loaded from ICM_MATERIAL_LINK through Material_Link_Get on a
                    // separate connection. For other types DT_CHILD is left as a new MATERIAL has
                    // it.
                    if (M.MATERAL_TYPE_ID_FK == 1)// group
                    {
                        M.DT_CHILD = DAL_MATERIAL.Material_Link_Get(M.MAT_ID_PK);
                    }

                    if (dt.Rows[0]["mat_sale_price_store"] != System.DBNull.Value)
                        M.MAT_SALE_PRICE_STORE = decimal.Parse(dt.Rows[0]["mat_sale_price_store"].ToString());
                    else M.MAT_SALE_PRICE_STORE = null;
                    if (dt.Rows[0]["mat_buy_price_store"] != System.DBNull.Value)
                        M.MAT_BUY_PRICE_STORE = decimal.Parse(dt.Rows[0]["mat_buy_price_store"].ToString());
                    else M.MAT_BUY_PRICE_STORE = null;
                    if (dt.Rows[0]["mat_bil_price"] != System.DBNull.Value)
                        M.MAT_BIL_PRICE = decimal.Parse(dt.Rows[0]["mat_bil_price"].ToString());
                    else M.MAT_BIL_PRICE = null;
                    if (dt.Rows[0]["mat_clnt_price"] != System.DBNull.Value)
                        M.MAT_CLNT_PRICE = decimal.Parse(dt.Rows[0]["mat_clnt_price"].ToString());
                    else M.MAT_CLNT_PRICE = null;
                    if (dt.Rows[0]["mat_clnt_pr1"] != System.DBNull.Value)
                        M.MAT_CLNT_PR1 = decimal.Parse(dt.Rows[0]["mat_clnt_pr1"].ToString());
                    else M.MAT_CLNT_PR1 = null;
                    if (dt.Rows[0]["mat_clnt_pr2"] != System.DBNull.Value)
                        M.MAT_CLNT_PR2 = decimal.Parse(dt.Rows[0]["mat_clnt_pr2"].ToString());
                    else M.MAT_CLNT_PR2 = null;
                    if (dt.Rows[0]["mat_clnt_pr3"] != System.DBNull.Value)
                        M.MAT_CLNT_PR3 = decimal.Parse(dt.Rows[0]["mat_clnt_pr3"].ToString());
                    else M.MAT_CLNT_PR3 = null;
                    if (dt.Rows[0]["mat_clnt_pr4"] != System.DBNull.Value)
                        M.MAT_CLNT_PR4 = decimal.Parse(dt.Rows[0]["mat_clnt_pr4"].ToString());
                    else M.MAT_CLNT_PR4 = null;
                    if (dt.Rows[0]["mat_clnt_pr5"] != System.DBNull.Value)
                        M.MAT_CLNT_PR5 = decimal.Parse(dt.Rows[0]["mat_clnt_pr5"].ToString());
                    else M.MAT_CLNT_PR5 = null;
                    if (dt.Rows[0]["mat_tmn_pr1"] != System.DBNull.Value)
                        M.MAT_TMN_PR1 = decimal.Parse(dt.Rows[0]["mat_tmn_pr1"].ToString());
                    else M.MAT_TMN_PR1 = null;
                    if (dt.Rows[0]["mat_tmn_pr2"] != System.DBNull.Value)
                        M.MAT_TMN_PR2 = decimal.Parse(dt.Rows[0]["mat_tmn_pr2"].ToString());
                    else M.MAT_TMN_PR2 = null;
                    M.MAT_BUY_UNIT = dt.Rows[0]["mat_buy_unit"].ToString();
                    if (dt.Rows[0]["mat_tmn_pr3"] != System.DBNull.Value)
                        M.MAT_TMN_PR3 = decimal.Parse(dt.Rows[0]["mat_tmn_pr3"].ToString());
                    else M.MAT_TMN_PR3 = null;
                    if (dt.Rows[0]["mat_tmn_pr4"] != System.DBNull.Value)
                        M.MAT_TMN_PR4 = decimal.Parse(dt.Rows[0]["mat_tmn_pr4"].ToString());
                    else M.MAT_TMN_PR4 = null;
                    M.MAT_SALE_UNIT = dt.Rows[0]["mat_sale_unit"].ToString();
                    if (dt.Rows[0]["mat_tmn_pr5"] != System.DBNull.Value)
                        M.MAT_TMN_PR5 = decimal.Parse(dt.Rows[0]["mat_tmn_pr5"].ToString());
                    else M.MAT_TMN_PR5 = null;
                    // mat_ExpirationDate is parsed as a decimal and stored as such in
                    // MAT_ExpirationDate; a DBNull cell gives null.
                    if (dt.Rows[0]["mat_ExpirationDate"] != System.DBNull.Value)
                        M.MAT_ExpirationDate = decimal.Parse(dt.Rows[0]["mat_ExpirationDate"].ToString());
                    else M.MAT_ExpirationDate = null;
                    M.BARCODE2 = dt.Rows[0]["barcode2"].ToString();
                    M.COMPANY1 = int.Parse(dt.Rows[0]["company1"].ToString());
                    M.COMPANY2 = int.Parse(dt.Rows[0]["company2"].ToString());
                    M.EXPIRE_FLAG = int.Parse(dt.Rows[0]["expire_flag"].ToString());
                    M.CENTRAL_ID = int.Parse(dt.Rows[0]["central_id"].ToString());
                    M.BALANCE_LIMIT = decimal.Parse(dt.Rows[0]["balance_limit"].ToString());
                    M.MAT_FLAG_1 = int.Parse(dt.Rows[0]["mat_flag_1"].ToString());
                    M.COMPANY_COUNTRY = int.Parse(dt.Rows[0]["company_country"].ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                connection.Close();
            }

            return M;
        }

        /// <summary>
        /// Builds the material menu table. The base rows come from ICM_MATERIAL, plus a
        /// balance_store column with summed store balances of the configured store or stores, and a
        /// balance_stores column with a count of bill detail lines. The two extra tables are
        /// fetched once each and merged in memory by mat_id_pk through DataTable.Select.
        /// </summary>
        public static DataTable Medicin_For_Menu()
        {
            // For type 1 the shown name is the child flag, two spaces and the name in parentheses;
            // child flag 3 and name X give "3  ( X ) ". materal_type_id_fk is converted to
            // nvarchar, so that column comes back as text.
            string CmdStr1 = "SELECT  mat_id_pk, mat_no_store, balance_limit, barcode, case materal_type_id_fk   when 1 then convert(nvarchar,mat_child_flag)+'  ( '+mat_name_1 +' ) '   else mat_name_1  end as mat_name_1,mat_is_group,parent_id, convert(nvarchar,materal_type_id_fk) as materal_type_id_fk,mat_number ,mat_sale_constant ,mat_base1,mat_base2,mat_child_flag" +
                            " ,mat_flag_1" +
                            " FROM icm_material ";
            // Price scale 2 hides group rows. Otherwise only the row with mat_id_pk 0 is left out.
            // This is the only WHERE clause of the base query.
            if (DAL.DAL_GENERAL.get_price_scale() == 2)
                CmdStr1 += " where mat_is_group =0 ";
            else
                CmdStr1 += " where mat_id_pk<>0 ";

            string where = "";
            // This WHERE belongs to the ICM_STORE_BALANCE subquery of CmdStr4, not to the base
            // query. In multi-store mode the IN list holds the one decimal returned by
            // get_MultySourceStores, turned into text; otherwise it compares with one store id.
            // Both forms end with group by mat_id_fk, so each material has one summed row.
            if (DAL.DAL_GENERAL.get_multi_stores_read() == true)
            {
                string[] arr = new string[3];
                arr[0] = " where STR_ID_FK in ( ";
                decimal deci = DAL.DAL_GENERAL.get_MultySourceStores();
                arr[1] = deci.ToString();
                arr[2] = ") group by mat_id_fk";
                where = string.Concat(arr);
            }
            else
            {
                where = " where STR_ID_FK =" + DAL.DAL_GENERAL.get_store_id() + " group by mat_id_fk";
            }

            DataTable dt1 = DAL.DAL_GENERAL.select(CmdStr1);
            dt1.Columns.Add("balance_store", typeof(decimal));
            dt1.Columns.Add("balance_stores", typeof(int));
            // balance_stores here is a count of ICM_BILL_DET lines per material, taken from bills
            // dated no later than the current date moved by get_med_date() days through dateadd.
            string CmdStr2 = " SELECT mat_id_pk, count(*) as balance_stores  from ICM_BILL_DET where BIL_ID_FK in (select bil_id_pk from ICM_BILL where bil_date <= dateadd(day," + DAL.DAL_GENERAL.get_med_date() + ",getdate()) )  group by mat_id_pk order by count(*) desc   ";
            DataTable dt2 = DAL.DAL_GENERAL.select(CmdStr2);

            // The left outer join keeps non-group materials with no balance rows, with a NULL
            // qt_balance. The balance is SUM(QTY*type), so type multiplies each quantity and
            // decides how much each movement adds or subtracts.
            string CmdStr4 = "select mat_id_pk,mat_number ,barcode, case materal_type_id_fk  when 1 then convert(nvarchar,mat_child_flag)+'  ( '+mat_name_1 +' ) '   else mat_name_1  end as mat_name_1,mat_bil_price, qt_balance, mat_last_edit_date from icm_material left outer join " +
                " (select sum(QTY*type) as qt_balance,mat_id_fk from ICM_STORE_BALANCE " + where + " ) t on t.mat_id_fk = icm_material.mat_id_pk where mat_is_group=0";
            DataTable dt4 = DAL.DAL_GENERAL.select(CmdStr4);

            // For each base row both lookup tables are searched by mat_id_pk. Group rows find no
            // match in dt4, because CmdStr4 keeps only mat_is_group = 0.
            foreach (DataRow row in dt1.Rows)
            {
                object obj = row["mat_id_pk"];
                string str = null;
                if (obj != null)
                {
                    str = obj.ToString();
                }
                // Select parses "mat_id_pk = " plus the id text as a filter expression. The
                // DataRow indexer returns DBNull rather than null, so str is set whenever the loop
                // runs.
                DataRow[] rows2 = dt4.Select("mat_id_pk = " + str);
                if (rows2.Length != 0)
                {

                    // When there is no match, balance_store is left untouched and stays DBNull,
                    // the default of the newly added column.
                    row["balance_store"] = rows2[0]["qt_balance"];
                }

                // balance_stores gets the matching count, or DBNull set explicitly when the
                // material appears in no qualifying bill.
                DataRow[] rows3 = dt2.Select("mat_id_pk = " + str);
                if (rows3.Length != 0)
                {

                    row["balance_stores"] = rows3[0]["balance_stores"];
                }
                else
                    row["balance_stores"] = DBNull.Value;
            }
            return dt1;
        }

        /// <summary>
        /// Returns one row per materal_type_id_fk, taking the largest name and largest id among
        /// non-group materials that have MAT_NO_STORE 0 or a store balance row matching cond. cond
        /// is appended right after the inner join's ON condition, so it must be a fragment valid
        /// there, such as one starting with AND or WHERE, or an empty string. MAX is taken per
        /// column, so the name and id in one row can come from different materials.
        /// </summary>
        public static DataTable Material_All_Get(string cond)
        {
            string BIL_CATEGORY_NAME1 = "MAT_NAME_1";
            if (DAL.DAL_GENERAL.get_price_sales_type() == 1)
                BIL_CATEGORY_NAME1 = "mat_name_1";

            string CmdStr = "SELECT       materal_type_id_fk,max( " + BIL_CATEGORY_NAME1 + " ) as mat_name_1 ,max( mat_id_pk ) as mat_id_pk   FROM icm_material  left outer join (SELECT icm_material.mat_id_pk   FROM icm_material inner join ICM_STORE_BALANCE      on icm_material.mat_id_pk = ICM_STORE_BALANCE.MAT_ID_FK " + cond + " ) t on t.mat_id_pk = icm_material.mat_id_pk    WHERE (MAT_NO_STORE = 0  or t.mat_id_pk is not null) and mat_is_group =0     group by materal_type_id_fk";
            return DAL.DAL_GENERAL.select(CmdStr);
        }

        /// <summary>
        /// Returns a DataView over dt that keeps rows whose mat_name_1, mat_number, barcode or
        /// mat_code contain search; an empty search gives the whole table. The search text goes
        /// into the RowFilter as it is. A character that breaks the expression, such as a quote, a
        /// missing column, or a null search raises an exception, and the catch then returns the
        /// unfiltered view.
        /// </summary>
        public static System.Data.DataView Filter(string search, DataTable dt)
        {
            System.Data.DataView DV = new System.Data.DataView();
            try
            {
                if (search.Length > 0)
                {
                    // With search "ab" the finished filter reads: mat_name_1 like '%ab%' or
                    // mat_number like '%ab%' or barcode like '%ab%' or mat_code like '%ab%'.
                    string filter = "mat_name_1 like '%" + search + "%'";
                    filter += " or mat_number like '%" + search + "%'";
                    filter += " or barcode like '%" + search + "%'";
                    filter += " or mat_code like '%" + search + "%'";
                    DV = new System.Data.DataView(dt, filter, "", System.Data.DataViewRowState.CurrentRows);
                }
                else
                    DV = new System.Data.DataView(dt);
            }
            catch (Exception err)
            {
                // The caller cannot tell this fallback from an empty search, because both return a
                // view of every row.
                DV = new System.Data.DataView(dt);
            }
            return DV;
        }

        /// <summary>
        /// Returns every material whose barcode equals the argument, each joined with its latest
        /// container of typ_id 7 and aggregates of that container's detail rows. The left outer
        /// join keeps materials that have no container, with NULL container columns.
        /// </summary>
        public static DataTable MATERIAL_BARCODE_CHECK(string MAT_BARCODE)
        {
            DataTable dt = new DataTable();
            // Single quotes are doubled because the barcode is placed inside SQL string literals.
            // A null argument concatenates as an empty string, so it matches BARCODE = ''.
            string barcode = MAT_BARCODE == null ? null : MAT_BARCODE.Replace("'", "''");
            // In the subquery, row_number partitioned by ID_FK and ordered by CO_ID_PK descending
            // keeps, per material, only the container with the highest CO_ID_PK (row_num = 1). The
            // DET join adds max CON_ID, max CON_DATE and the last_del maxima from
            // SYS_CONTAINER_DET typ_id 7, each taken on its own, so they need not come from one
            // detail row. last_con_date is formatted with CONVERT style 105 and cut to 10
            // characters. mat_create_number is the literal 'MAT_ID' for child flag 1; otherwise it
            // is MAT_NUMBER, or the two names joined by a space when MAT_NUMBER is NULL.
            string CmdStr = "SELECT " +
                                    " mat_id_pk, mat_number, barcode, mat_name_1, mat_loc, isnull(mat_no_store,0) mat_no_store ,balance_limit, mat_is_group, parent_id ,PKG_FACT " +
                                    " ,case MAT_CHILD_FLAG when 1 then 'MAT_ID' ELSE isnull( MAT_NUMBER,isnull(MAT_NAME_1,'')+' '+isnull(MAT_NAME_2,'')) end as  mat_create_number " +
                                    " ,SUBSTRING(CONVERT(varchar(10), last_con_date, 105),1,10)  as last_con_date,co_id_pk,co_name,co_date,last_con_id" +
                                    " FROM ICM_MATERIAL" +
                                        " left outer join (SELECT ID_FK,CO_ID_PK,CO_NAME,CO_DATE,last_con_id, last_con_date,last_del_id, last_del_date" +
                                                        " FROM (" +
                                                        " SELECT ID_FK,CO_ID_PK,CO_NAME,CO_DATE" +
                                                        " ,row_number() over (partition by ID_FK order by CO_ID_PK desc) as row_num " +
                                                        " ,last_con_id, last_con_date,last_del_id, last_del_date" +
                                                        " FROM [SYS_CONTAINER]" +
                                                         " left outer join (" +
                                                        " SELECT mat_id_fk,max(CON_ID) last_con_id, max(CON_DATE) last_con_date,max(last_del_id) last_del_id, max(last_del_date) last_del_date" +
                                                        " FROM SYS_CONTAINER_DET where typ_id= 7 group by Mat_id_fk) DET  on DET.Mat_id_fk = SYS_CONTAINER.ID_FK" +
                                                        " where sys_container.typ_id = 7 and ID_FK in (SELECT mat_id_pk FROM ICM_MATERIAL WHERE BARCODE='" + barcode + "' )" +
                                                        " ) b where b.row_num = 1)CON on CON.ID_FK = ICM_MATERIAL.mat_id_pk" +
                                " WHERE BARCODE='" + barcode + "' ";
            dt = DAL.DAL_GENERAL.select(CmdStr);
            return dt;
        }

        /// <summary>
        /// Returns all columns of the materials whose barcode equals MAT_BARCODE, quoting the same
        /// way as MATERIAL_BARCODE_CHECK; a null argument matches empty barcodes.
        /// </summary>
        public static DataTable Medicin_Get_by_code(string MAT_BARCODE)
        {
            string barcode = MAT_BARCODE == null ? null : MAT_BARCODE.Replace("'", "''");
            string CmdStr = "SELECT * FROM ICM_MATERIAL WHERE BARCODE='" + barcode + "' ";
            return DAL.DAL_GENERAL.select(CmdStr);

        }

        /// <summary>
        /// Returns true when another material under the same PARENT_ID already has MAT_NAME_1 equal
        /// to MAT_NAME. MAT_ID_PK excludes the row being edited, so saving material 12 again with
        /// its own name finds nothing. Materials under different parents are never compared, and a
        /// null name is searched as ''.
        /// </summary>
        public static bool Material_Name_Exisit(string MAT_NAME, int MAT_ID_PK, int PARENT_ID)
        {
            string name = MAT_NAME == null ? null : MAT_NAME.Replace("'", "''");
            string CmdStr = "SELECT MAT_NAME_1 FROM ICM_MATERIAL WHERE PARENT_ID=" + PARENT_ID + " and  MAT_NAME_1='" + name + "' and  MAT_ID_PK<>" + MAT_ID_PK;
            if (DAL.DAL_GENERAL.select(CmdStr).Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Runs the same duplicate check on MAT_NUMBER, but across the whole table regardless of
        /// parent; mat_id_pk excludes the material itself, and a null number is searched as ''.
        /// </summary>
        public static bool Material_Number_Exisit(string MAT_NUMBER, int mat_id_pk)
        {
            string number = MAT_NUMBER == null ? null : MAT_NUMBER.Replace("'", "''");
            string CmdStr = "SELECT MAT_NUMBER FROM ICM_MATERIAL WHERE MAT_NUMBER='" + number + "' and  mat_id_pk<>" + mat_id_pk;
            if (DAL.DAL_GENERAL.select(CmdStr).Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Hands the id as text and to_date to DAL_COST.get_cost. It returns the first row's column
        /// 5 parsed as a decimal, or zero when that row's column 2 is DBNull. The returned table
        /// needs at least one row and six columns, or the indexers throw.
        /// </summary>
        public static decimal Material_Balance_In_Date(int med_id, DateTime to_date)
        {
            DataTable dt = DAL_COST.get_cost(med_id.ToString(), to_date);
            if (dt.Rows[0][2] != System.DBNull.Value)
                return decimal.Parse(dt.Rows[0][5].ToString());
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Adds up the rows of a three-part UNION ALL for one material in one store. The parts are
        /// the quantity on the newest history row (highest ID_pk) that has a transaction and a bill
        /// id below BIL_ID, the opening quantities with no transaction, and the current
        /// SUM(qty*type) of ICM_STORE_BALANCE.
        /// </summary>
        public static decimal Material_Balance_In_STORE(int med_id, int str_id_pk, int BIL_ID)
        {
            // The TOP 1 ... ORDER BY branch is wrapped in derived table h because SQL Server
            // allows ORDER BY in a UNION only after the last branch, not inside one.
            string CmdStr = " select * from (select  top 1 qty as end_qty " +
                        " from ICM_STORE_BALANCE_HISTORY " +
                        " where mat_id_fk=" + med_id + " and str_id_fk=" + str_id_pk + " and ICM_TRANS_ID is not null and ICM_BIL_ID <" + BIL_ID + " order by ID_pk desc) h" +
                        " union all " +
                        " select sbl_qty as end_qty " +
                        " from ICM_STORE_BALANCE_INI " +
                        " where str_id_fk=" + str_id_pk + " and mat_id_fk=" + med_id + " and isnull(icm_trans_id,0)=0 " +
                        " union all " +
                        " select sum(qty*type) as end_qty" +
                        " from ICM_STORE_BALANCE" +
                        " where str_id_fk=" + str_id_pk + " and mat_id_fk=" + med_id;
            DataTable dt = DAL.DAL_GENERAL.select(CmdStr);
            decimal sum = 0;
            // Rows are added whichever branch they came from, and a branch with no rows adds
            // nothing. A NULL cell, such as the SUM when no balance rows match, reaches
            // decimal.Parse as an empty string and throws FormatException.
            foreach (DataRow row in dt.Rows)
            {
                sum += decimal.Parse(row[0].ToString());
            }
            return sum;
        }

        /// <summary>
        /// Computes the balance across all stores from ICM_STORE_BALANCE rows whose
        /// bil_id_fk_current is below bil_id, so bil_id 100 counts rows up to 99. SUM over no rows
        /// returns one NULL row, which becomes zero here.
        /// </summary>
        public static decimal Material_Balance_NOW(int med_id, int bil_id)
        {
            DataTable dt = DAL.DAL_GENERAL.select("select sum(qty*type) as balance_qty from ICM_STORE_BALANCE where mat_id_fk=" + med_id + " and bil_id_fk_current < " + bil_id);
            if (dt.Rows[0][0] != System.DBNull.Value)
                return decimal.Parse(dt.Rows[0][0].ToString());
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Builds the same three-part union as Material_Balance_In_STORE for a set of stores,
        /// without the bill cut-off, and with the ICM_STORE_BALANCE branch limited to rows that
        /// have no transaction id. The finished SQL text and TO_DATE go to DAL_COST.get_cost, and
        /// column 0 of the returned rows is added up.
        /// </summary>
        public static decimal Material_Balance_In_STORES(int med_id, string STR_IDS, DateTime TO_DATE)
        {
            string CmdStr = " select * from (select  top 1 qty as end_qty " +
                " from ICM_STORE_BALANCE_HISTORY " +
                " where mat_id_fk=" + med_id + " and ICM_TRANS_ID is not null";
            // STR_IDS is a comma-separated id list placed inside IN (...), and it is added to each
            // of the three branches. "2,5" gives str_id_fk in ( 2,5) in all of them. An empty
            // string drops the store filter everywhere, and a null STR_IDS throws because Length
            // is read.
            if (STR_IDS.Length > 0)
                CmdStr += " and str_id_fk in ( " + STR_IDS + ") ";
            CmdStr += " order by ID_pk desc) h" +
                " union all " +
                " select sbl_qty as end_qty " +
                " from ICM_STORE_BALANCE_INI " +
                " where mat_id_fk=" + med_id + "  and isnull(icm_trans_id,0)=0 ";
            if (STR_IDS.Length > 0)
                CmdStr += " and str_id_fk in ( " + STR_IDS + ") ";
            CmdStr += " union all " +
                " select sum(qty*type) as end_qty" +
                " from ICM_STORE_BALANCE" +
                " where mat_id_fk=" + med_id + "  and isnull(icm_trans_id,0)=0 ";
            if (STR_IDS.Length > 0)
                CmdStr += " and str_id_fk in ( " + STR_IDS + ") ";
            DataTable dt = DAL_COST.get_cost(CmdStr, TO_DATE);
            decimal sum = 0;
            foreach (DataRow row in dt.Rows)
            {
                sum += decimal.Parse(row[0].ToString());
            }
            return sum;
        }

        /// <summary>
        /// Builds the same SQL text as Material_Balance_In_STORES. The only difference is that the
        /// text goes to DAL_COST.get_cost_link instead of get_cost.
        /// </summary>
        public static decimal Material_Balance_In_STORES_Link(int med_id, string STR_IDS, DateTime TO_DATE)
        {
            string CmdStr = " select * from (select  top 1 qty as end_qty " +
                " from ICM_STORE_BALANCE_HISTORY " +
                " where mat_id_fk=" + med_id + " and ICM_TRANS_ID is not null";
            if (STR_IDS.Length > 0)
                CmdStr += " and str_id_fk in ( " + STR_IDS + ") ";
            CmdStr += " order by ID_pk desc) h" +
                " union all " +
                " select sbl_qty as end_qty " +
                " from ICM_STORE_BALANCE_INI " +
                " where mat_id_fk=" + med_id + "  and isnull(icm_trans_id,0)=0 ";
            if (STR_IDS.Length > 0)
                CmdStr += " and str_id_fk in ( " + STR_IDS + ") ";
            CmdStr += " union all " +
                " select sum(qty*type) as end_qty" +
                " from ICM_STORE_BALANCE" +
                " where mat_id_fk=" + med_id + "  and isnull(icm_trans_id,0)=0 ";
            if (STR_IDS.Length > 0)
                CmdStr += " and str_id_fk in ( " + STR_IDS + ") ";
            DataTable dt = DAL_COST.get_cost_link(CmdStr, TO_DATE);
            decimal sum = 0;
            foreach (DataRow row in dt.Rows)
            {
                sum += decimal.Parse(row[0].ToString());
            }
            return sum;
        }

        /// <summary>
        /// Points bill detail lines of the materials chosen by cond at med_id_destination, for
        /// bills dated from from_date to to_date inclusive. When cond_transport is given, it also
        /// points BIL_DET_TRANSPORT_MAT of the materials chosen by cond_transport there. Both
        /// conditions are WHERE predicates on ICM_MATERIAL, inserted into the SQL as text. The
        /// source materials themselves are neither changed nor deleted.
        /// </summary>
        public static bool Material_Merg(int med_id_destination, string cond, string cond_transport, DateTime from_date, DateTime to_date)
        {
            bool flag = false;

            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            connection.Open();
            SqlTransaction tans = connection.BeginTransaction();
            try
            {
                // The date bounds are sent as parameters and compared with >= and <=, so bills
                // dated exactly on from_date or to_date are included.
                string CmdStr2 = "Update ICM_BILL_DET set mat_id_pk = " + med_id_destination.ToString() + " where mat_id_pk in  (select mat_id_pk  from ICM_MATERIAL where " + cond + "  )  and BIL_ID_FK in (select BIL_ID_PK from ICM_BILL where  BIL_DATE >=  @FROM_DATE and BIL_DATE <= @TO_DATE) ";
                SqlCommand cmd2 = new SqlCommand(CmdStr2, connection, tans);
                cmd2.CommandType = CommandType.Text;
                cmd2.Parameters.AddWithValue("@FROM_DATE", from_date);
                cmd2.Parameters.AddWithValue("@TO_DATE", to_date);
                cmd2.ExecuteNonQuery();
                // A null cond_transport skips the transport column update; any non-null value runs
                // it in the same transaction.
                if (cond_transport != null)
                {
                    string CmdStr3 = "Update ICM_BILL_DET set BIL_DET_TRANSPORT_MAT = " + med_id_destination.ToString() + " where BIL_DET_TRANSPORT_MAT  in  (select mat_id_pk  from ICM_MATERIAL where " + cond_transport + "  )  and BIL_ID_FK in (select BIL_ID_PK from ICM_BILL where  BIL_DATE >=  @FROM_DATE and BIL_DATE <= @TO_DATE) ";
                    SqlCommand cmd3 = new SqlCommand(CmdStr3, connection, tans);
                    cmd3.CommandType = CommandType.Text;
                    cmd3.Parameters.AddWithValue("@FROM_DATE", from_date);
                    cmd3.Parameters.AddWithValue("@TO_DATE", to_date);
                    cmd3.ExecuteNonQuery();
                }
                tans.Commit();
                flag = true;
            }
            catch (Exception e)
            {
                // Unlike the other writers, this catch handles every exception type: it rolls back
                // both updates and rethrows. A value is returned only after a successful commit,
                // so it is true.
                tans.Rollback();
                flag = false;
                throw e;
            }
            finally
            {
                connection.Close();
            }

            return flag;
        }

        /// <summary>
        /// Sets one price column of the materials in mat_ids, a comma-separated id list, to the SQL
        /// expression equal, then optionally rounds the new values of the type-0 materials among
        /// them. price_type 1 to 4 choose the column. Any other value leaves column empty, the
        /// UPDATE text becomes invalid, and the resulting SqlException is rolled back and reported
        /// as false. Everything runs in one transaction, and a SqlException numbered 2627 is
        /// rethrown.
        /// </summary>
        public static bool Material_Prices_Update(string mat_ids, int price_type, string equal, int round_type)
        {
            bool flag = false;

            SqlConnection connection = new SqlConnection();
            connection.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
            connection.Open();
            SqlTransaction tans = connection.BeginTransaction();
            try
            {
                string column = "";
                if (price_type == 1)// store sale
                    column = "mat_sale_price_store";
                else if (price_type == 2)// store buy
                    column = "mat_buy_price_store";
                else if (price_type == 3)// gomhory
                    column = "mat_bil_price";
                else if (price_type == 4)// personal
                    column = "mat_clnt_price";

                // The read is limited to materal_type_id_fk 0, so rounding touches only those
                // materials, while the UPDATE below changes every listed id.
                string CmdStr5 = "Select * from ICM_MATERIAL where mat_id_pk in  ( "
                    + mat_ids + " )  and materal_type_id_fk=0";

                // preparing equal string
                equal = equal.Replace("old", column);
                equal = equal.Replace("OLD", column);
                equal = equal.Replace("New", column);
                equal = equal.Replace("NEW", column);
                // equal may name the current value as old, OLD, New or NEW, and each of these is
                // replaced by the column name; other spellings are left as they are. Example:
                // price_type 1 and equal "old * 1.1" give set mat_sale_price_store =
                // mat_sale_price_store * 1.1.
                string CmdStr4 = "update icm_material set " + column + " = " + equal + "  where mat_id_pk in  ("
                         + mat_ids + " )  ";
                SqlCommand cmd4 = new SqlCommand(CmdStr4, connection, tans);
                cmd4.CommandType = CommandType.Text;
                int n1 = cmd4.ExecuteNonQuery();
                // The rounding works on the new prices, read in the update's transaction.
                DataTable dt5 = new DataTable();
                new SqlDataAdapter(new SqlCommand(CmdStr5, connection, tans)).Fill(dt5);

                // round_type 0 keeps the values written by the UPDATE as they are.
                if (round_type != 0)
                {
                    foreach (DataRow row in dt5.Rows)
                    {
                        string org = row[column].ToString();
                        string A = "";
                        string B = "";
                        string final = "";
                        // Types 1 and 2 round the last two characters of the value's text to 00 or
                        // 50. Ceiling: "1234" splits into A "12" and B "34", which is below 50,
                        // giving "1250"; "1275" gives 12+1 followed by "00", so "1300". Floor:
                        // "1234" gives "1200" and "1275" gives "1250". A one-character value is
                        // kept as it is.
                        if (round_type == 1 || round_type == 2)// ceil or floor
                        {
                            if (org.Length > 1)
                            {
                                // A is everything before the last two characters and B is those
                                // two. For a two-character value such as "75" A is empty; "0" + A
                                // parses as 0, so ceiling gives "100" and floor gives "50".
                                A = org.Substring(0, org.Length - 2);
                                B = org.Substring(org.Length - 2, 2);
                                if (round_type == 1)// celing
                                {
                                    if (int.Parse(B) >= 50)
                                        final = (int.Parse("0" + A) + 1) + "00";
                                    else
                                        final = A + "50";
                                }
                                else if (round_type == 2)// flor
                                {
                                    if (int.Parse(B) >= 50)
                                        final = A + "50";
                                    else
                                        final = A + "00";
                                }
                            }
                            else
                                final = org;
                        }
                        else if (round_type == 3 || round_type == 4)// ceil or floor int
                        {
                            // Types 3 and 4 replace the last two characters with 00, so "1234" and
                            // "1299" both become "1200"; a one-character value is kept.
                            if (org.Length > 1)
                            {
                                A = org.Substring(0, org.Length - 2);
                                B = org.Substring(org.Length - 2, 2);
                                if (round_type == 3)
                                    final = A + "00";
                                else if (round_type == 4)
                                    final = A + "00";
                            }
                            else
                                final = org;
                        }
                        // final is parsed as an int before it goes into the SQL, so the rounded
                        // text must be a whole number. The row's own mat_id_pk selects the
                        // material that receives it, inside the same transaction as the bulk
                        // update.
                        string CmdStr8 = "update ICM_MATERIAL set  " + column + " = " + int.Parse(final) +
                                " where mat_id_pk = " + row["mat_id_pk"].ToString();
                        SqlCommand cmd8 = new SqlCommand(CmdStr8, connection, tans);
                        cmd8.CommandType = CommandType.Text;
                        int n = cmd8.ExecuteNonQuery();
                    }
                }

                tans.Commit();
                flag = true;
            }
            catch (SqlException e)
            {
                // The rollback undoes the bulk update together with any rounded values already
                // written.
                tans.Rollback();
                flag = false;
                if (e.Number == 2627)
                    throw e;
            }
            finally
            {
                connection.Close();
            }

            return flag;
        }
        #endregion 

        /// <summary>
        /// Returns every ICM_MATERIAL_LINK column for links whose parent is mat_id, with the id
        /// sent as a parameter. Fill opens and closes the connection itself, and the using block
        /// disposes it. Material_Get stores the result in DT_CHILD.
        /// </summary>
        public static DataTable Material_Link_Get(int mat_id)
        {
            DataTable dt = new DataTable();
            using (SqlConnection connection = new SqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                SqlDataAdapter da = new SqlDataAdapter("select * from icm_material_link where parent_material_id_fk = @mat_id", connection);
                da.SelectCommand.Parameters.AddWithValue("@mat_id", mat_id);
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Passes mat, unit, bill_cur_id and bill_cur_price to DAL_GENERAL.Material_Prices and
        /// returns its array of nullable prices as it comes back.
        /// </summary>
        public static decimal?[] MATERIAL_Prices_Get(MATERIAL mat, int unit, int bill_cur_id, decimal bill_cur_price, int acc_id)
        {
            return DAL.DAL_GENERAL.Material_Prices(mat, unit, bill_cur_id, bill_cur_price);
        }
    }
}
