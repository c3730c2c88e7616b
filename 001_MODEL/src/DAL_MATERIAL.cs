/*
 * Reads and writes material records in a MySQL database. It covers the main operations on a
 * material: generating the next material number, inserting or updating a material together with
 * its child barcode rows in mat_holder, deleting it, and loading one material from VIEW_MEDICENE.
 * It also lists and filters materials, checks for duplicate names, numbers and barcodes, sums
 * stock balances from purchase, sale and transfer lines, moves movement lines to another material,
 * and changes prices in bulk with optional rounding. No state is kept between calls: each method
 * opens its own connection from DAL.DAL_GENERAL.str_connection_string or hands a query to
 * DAL_GENERAL.select. Most write methods open, begin a transaction, execute, commit, and on a
 * MySqlException roll back, rethrowing only duplicate-key error 1062.
 */
using MODEL; using MySql.Data.MySqlClient; using System; using System.Collections.Generic; using System.Data; namespace DAL_MYSQL {
    public partial class DAL_MATERIAL
    {
        /// <summary>
        /// Returns the next MAT_NUMBER for a child of parent_id. It takes the largest number among
        /// the parent's existing children and adds one, so siblings 100101 and 100102 give
        /// "100103". MAT_NUMBER is cast to UNSIGNED, so numbers compare as integers: "999" ranks
        /// below "1000". When the parent has no children yet, a top-level request (parent_id 0)
        /// starts at "1000". A child request instead gets the parent's own MAT_NUMBER followed by
        /// "01", so parent 1000 gives "100001".
        /// </summary>
        public static string Generate_New_Number(int parent_id)
        {
            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand();
            string new_Number = ""; using (MySqlConnection conn = new MySqlConnection()) {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                cmd.Connection = conn;
                cmd.CommandType = CommandType.Text;
                // parent_id is an int, so only digits and a possible minus sign go into the query
                // text.
                string sql = "SELECT Max(CAST(MAT_NUMBER AS UNSIGNED)) + 1 FROM MATERIAL WHERE MAT_PRENT_ID = " + parent_id.ToString();
                cmd.CommandText = sql;
                try {
                    // MAX with no GROUP BY returns one row even when no child matches, so
                    // dt.Rows[0] below exists whenever the fill succeeds.
                    conn.Open();
                    MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                    int reslt = da.Fill(dt);
                }
                catch (Exception ex) { throw ex; }
                finally { conn.Close(); }
                // When nothing matched, the cell is DBNull, whose ToString() is an empty string;
                // the next line treats that empty value as "no children yet".
                new_Number = dt.Rows[0][0].ToString();
                // The child fallback reads Rows[0] of the parent lookup, so parent_id must name an
                // existing material or this line throws. The "01" suffix is appended as text to
                // whatever MAT_NUMBER the parent holds.
                if (new_Number == "") { if (parent_id == 0) { return "1000"; } else { return (DAL.DAL_GENERAL.select("SELECT MAT_NUMBER FROM MATERIAL WHERE MAT_ID_PK = " + parent_id.ToString()).Rows[0][0].ToString() + "01"); } } else { return "" + new_Number; }
            } }//End Generate_new_Number

        /// <summary>
        /// Inserts m as a new MATERIAL row and, when Child_Count &gt; 0, one mat_holder row per
        /// DT_CHILD row, all in one transaction. If DTSTORE has no rows, it returns null without
        /// touching the database. On success it returns the new MAT_ID_PK. A duplicate-key
        /// MySqlException (1062) is rolled back and rethrown. Any other MySqlException is rolled
        /// back and the method returns 0. Exceptions of other types leave through finally, which
        /// closes the connection.
        /// </summary>
        public static int? Material_Add(MATERIAL m)
        {
            // DTSTORE is only tested for emptiness here; none of its rows are written by this
            // method.
            if (m.DTSTORE.Rows.Count == 0) { return null; }
            // The starting value 1 is never returned: success returns the inserted id, and the
            // MySqlException path resets Result to 0.
            int Result = 1; using (MySqlConnection conn = new MySqlConnection()) {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                // Every command below receives this same transaction, so the material row and its
                // child rows commit or roll back together.
                MySqlTransaction tran = conn.BeginTransaction(); try {
                    // The INSERT and SELECT LAST_INSERT_ID() are sent as one batch on this
                    // connection, so ExecuteScalar returns the id generated by this insert. Text
                    // fields are passed through ReplaceEmptyWithNull before binding. The column
                    // list and the parameter names must stay aligned one for one.
                    string sql = @"INSERT INTO MATERIAL (MAT_AGENT, MAT_ALLERGIC, MAT_BARCODE, MAT_BATCH_NO, MAT_CONSUM_PACK, MAT_CONSUM_PRICE, MAT_CONVERTION, MAT_CURRENCY, MAT_DESC, MAT_DETAILS_REASON, MAT_DISCOUNT1, MAT_DISCOUNT2, MAT_DISCOUNT3, MAT_DISCOUNT_NAME1, MAT_DISCOUNT_NAME2, MAT_DISCOUNT_NAME3, MAT_EXPIRE, MAT_NAME, MAT_NAME_2, MAT_NOTES, MAT_NUMBER, MAT_PRENT_ID, MAT_PRICE1, MAT_PRICE1_PERCENT, MAT_PRICE2, MAT_PRICE2_PERCENT, MAT_PRICE3, MAT_PRICE3_PERCENT, MAT_PRICE4, MAT_PRICE4_PERCENT, MAT_PRICE5, MAT_PRICE5_PERCENT, MAT_PRICE_BUY, MAT_PRICE_BUY_LOCAL, MAT_PRICE_COST, MAT_PRICE_COST_LOCAL, MAT_PRICE_CUR, MAT_PRINCIPAL, MAT_PURCH_PACK, MAT_QTY_MIN, NCL_ID_FK, ATC_ID_PK, AGN_ID_PK, KIND_ID_PK, MAT_SALE_TAX_ID_PK, SIZ_ID_PK, MAT_SIZE, TYPE_MAT_REASON_CHANGE, MAT_TAX_TYPE, MAT_TYPE, MAT_COST_PRICE_DATE, MAT_EMP_ID_INSERT, MAT_DATA_INSERT, MAT_DATE_EDIT, MAT_EMP_ID_EDIT, MAT_SYS_ID_INSERT, MAT_SYS_ID_EDIT, QTY_WITHOUT_READ, MAT_TYPE_READ_QTY, DOS_MAT_ID_FK, MAT_STORE_ORDER,Child_Count,MAT_QTY_EACH_UNIT,MAT_UN_PACK_BARCODE,MAT_ACTIVE)
                           VALUES (@MAT_AGENT, @MAT_ALLERGIC, @MAT_BARCODE, @MAT_BATCH_NO, @MAT_CONSUM_PACK, @MAT_CONSUM_PRICE, @MAT_CONVERTION, @MAT_CURRENCY, @MAT_DESC, @MAT_DETAILS_REASON, @MAT_DISCOUNT1, @MAT_DISCOUNT2, @MAT_DISCOUNT3, @MAT_DISCOUNT_NAME1, @MAT_DISCOUNT_NAME2, @MAT_DISCOUNT_NAME3, @MAT_EXPIRE, @MAT_NAME, @MAT_NAME_2, @MAT_NOTES, @MAT_NUMBER, @MAT_PRENT_ID, @MAT_PRICE1, @MAT_PRICE1_PERCENT, @MAT_PRICE2, @MAT_PRICE2_PERCENT, @MAT_PRICE3, @MAT_PRICE3_PERCENT, @MAT_PRICE4, @MAT_PRICE4_PERCENT, @MAT_PRICE5, @MAT_PRICE5_PERCENT, @MAT_PRICE_BUY, @MAT_PRICE_BUY_LOCAL, @MAT_PRICE_COST, @MAT_PRICE_COST_LOCAL, @MAT_PRICE_CUR, @MAT_PRINCIPAL, @MAT_PURCH_PACK, @MAT_QTY_MIN, @NCL_ID_FK, @ATC_ID_PK, @AGN_ID_PK, @KIND_ID_PK, @MAT_SALE_TAX_ID_PK, @SIZ_ID_PK, @MAT_SIZE, @TYPE_MAT_REASON_CHANGE, @MAT_TAX_TYPE, @MAT_TYPE, @MAT_COST_PRICE_DATE, @MAT_EMP_ID_INSERT, @MAT_DATA_INSERT, @MAT_DATE_EDIT, @MAT_EMP_ID_EDIT, @MAT_SYS_ID_INSERT, @MAT_SYS_ID_EDIT, @QTY_WITHOUT_READ, @MAT_TYPE_READ_QTY, @DOS_MAT_ID_FK, @MAT_STORE_ORDER,@Child_Count,@MAT_QTY_EACH_UNIT,@MAT_UN_PACK_BARCODE,@MAT_ACTIVE);SELECT LAST_INSERT_ID();"; MySqlCommand cmd = new MySqlCommand(sql, conn, tran); cmd.CommandType = CommandType.Text; cmd.Parameters.AddWithValue("@MAT_AGENT", m.MAT_AGENT.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_ALLERGIC", m.MAT_ALLERGIC); cmd.Parameters.AddWithValue("@MAT_BARCODE", m.MAT_BARCODE.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_BATCH_NO", m.MAT_BATCH_NO.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_CONSUM_PACK", m.MAT_CONSUM_PACK.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_CONSUM_PRICE", m.MAT_CONSUM_PRICE);
                    // Reference-typed fields that are null are bound explicitly as DBNull.Value,
                    // so the column receives SQL NULL.
                    if (m.MAT_CONVERTION == null) { cmd.Parameters.AddWithValue("@MAT_CONVERTION", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_CONVERTION", m.MAT_CONVERTION); }
                    if (m.MAT_CURRENCY == null) { cmd.Parameters.AddWithValue("@MAT_CURRENCY", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_CURRENCY", m.MAT_CURRENCY); }
                    if (m.MAT_DESC == null) { cmd.Parameters.AddWithValue("@MAT_DESC", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_DESC", m.MAT_DESC); }
                    if (m.MAT_DETAILS_REASON == null) { cmd.Parameters.AddWithValue("@MAT_DETAILS_REASON", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_DETAILS_REASON", m.MAT_DETAILS_REASON); } cmd.Parameters.AddWithValue("@MAT_DISCOUNT1", m.mat_discount1); cmd.Parameters.AddWithValue("@MAT_DISCOUNT2", m.mat_discount2); cmd.Parameters.AddWithValue("@MAT_DISCOUNT3", m.mat_discount3); cmd.Parameters.AddWithValue("@MAT_DISCOUNT_NAME1", m.MAT_DISCOUNT_NAME1.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_DISCOUNT_NAME2", m.MAT_DISCOUNT_NAME2.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_DISCOUNT_NAME3", m.MAT_DISCOUNT_NAME3.ReplaceEmptyWithNull());
                    // A material without an expiry date keeps MAT_EXPIRE as SQL NULL; Material_Get
                    // maps that back to a null MAT_EXPIRE.
                    if (m.MAT_EXPIRE == null) { cmd.Parameters.AddWithValue("@MAT_EXPIRE", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_EXPIRE", m.MAT_EXPIRE); } cmd.Parameters.AddWithValue("@MAT_NAME", m.mat_name.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_NAME_2", m.MAT_NAME_2.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_NOTES", m.MAT_NOTES); cmd.Parameters.AddWithValue("@MAT_NUMBER", m.mat_number.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_PRENT_ID", m.MAT_PRENT_ID); cmd.Parameters.AddWithValue("@MAT_PRICE1", m.mat_price1); cmd.Parameters.AddWithValue("@MAT_PRICE1_PERCENT", m.MAT_PRICE1_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE2", m.mat_price2); cmd.Parameters.AddWithValue("@MAT_PRICE2_PERCENT", m.MAT_PRICE2_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE3", m.mat_price3); cmd.Parameters.AddWithValue("@MAT_PRICE3_PERCENT", m.MAT_PRICE3_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE4", m.mat_price4); cmd.Parameters.AddWithValue("@MAT_PRICE4_PERCENT", m.MAT_PRICE4_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE5", m.MAT_PRICE5); cmd.Parameters.AddWithValue("@MAT_PRICE5_PERCENT", m.MAT_PRICE5_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE_BUY", m.MAT_PRICE_BUY); cmd.Parameters.AddWithValue("@MAT_PRICE_BUY_LOCAL", m.MAT_PRICE_BUY_LOCAL); cmd.Parameters.AddWithValue("@MAT_PRICE_COST", m.MAT_PRICE_COST); cmd.Parameters.AddWithValue("@MAT_PRICE_COST_LOCAL", m.MAT_PRICE_COST_LOCAL); cmd.Parameters.AddWithValue("@MAT_PRICE_CUR", m.MAT_PRICE_CUR); cmd.Parameters.AddWithValue("@MAT_PRINCIPAL", m.MAT_PRINCIPAL.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_PURCH_PACK", m.MAT_PURCH_PACK.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_QTY_MIN", m.MAT_QTY_MIN); cmd.Parameters.AddWithValue("@NCL_ID_FK", m.NCL_ID_FK);
                    // ATC_ID_PK, AGN_ID_PK and DOS_MAT_ID_FK are nullable; HasValue chooses
                    // between the value and SQL NULL.
                    if (m.ATC_ID_PK.HasValue) { cmd.Parameters.AddWithValue("@ATC_ID_PK", m.ATC_ID_PK); }
                    else { cmd.Parameters.AddWithValue("@ATC_ID_PK", DBNull.Value); }
                    if (m.AGN_ID_PK.HasValue) { cmd.Parameters.AddWithValue("@AGN_ID_PK", m.AGN_ID_PK); }
                    else { cmd.Parameters.AddWithValue("@AGN_ID_PK", DBNull.Value); } cmd.Parameters.AddWithValue("@KIND_ID_PK", m.KIND_ID_PK); cmd.Parameters.AddWithValue("@MAT_SALE_TAX_ID_PK", m.MAT_SALE_TAX_ID_PK); cmd.Parameters.AddWithValue("@SIZ_ID_PK", m.SIZ_ID_PK); cmd.Parameters.AddWithValue("@MAT_SIZE", m.MAT_SIZE); cmd.Parameters.AddWithValue("@TYPE_MAT_REASON_CHANGE", m.TYPE_MAT_REASON_CHANGE); cmd.Parameters.AddWithValue("@MAT_TAX_TYPE", m.MAT_TAX_TYPE); cmd.Parameters.AddWithValue("@MAT_TYPE", m.MAT_TYPE); cmd.Parameters.AddWithValue("@MAT_COST_PRICE_DATE", m.MAT_COST_PRICE_DATE); cmd.Parameters.AddWithValue("@MAT_EMP_ID_INSERT", m.MAT_EMP_ID_INSERT); cmd.Parameters.AddWithValue("@MAT_DATA_INSERT", m.MAT_DATA_INSERT); cmd.Parameters.AddWithValue("@MAT_DATE_EDIT", m.MAT_DATE_EDIT); cmd.Parameters.AddWithValue("@MAT_EMP_ID_EDIT", m.MAT_EMP_ID_EDIT);
                    if (m.MAT_SYS_ID_INSERT == null) { cmd.Parameters.AddWithValue("@MAT_SYS_ID_INSERT", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_SYS_ID_INSERT", m.MAT_SYS_ID_INSERT); }
                    if (m.MAT_SYS_ID_EDIT == null) { cmd.Parameters.AddWithValue("@MAT_SYS_ID_EDIT", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_SYS_ID_EDIT", m.MAT_SYS_ID_EDIT); } cmd.Parameters.AddWithValue("@QTY_WITHOUT_READ", m.QTY_WITHOUT_READ); cmd.Parameters.AddWithValue("@MAT_TYPE_READ_QTY", m.MAT_TYPE_READ_QTY);
                    // Once the main insert runs, Result holds the new id, and each child row uses
                    // it as MAT_ID_MOTHRE_FK. DT_CHILD must provide MAT_BARCODE, MAT_BATCH_NO,
                    // MAT_EXPIRE and MAT_MANUFACT columns. Child rows are written only when
                    // Child_Count > 0, whatever number of rows DT_CHILD actually holds.
                    if (m.DOS_MAT_ID_FK.HasValue) { cmd.Parameters.AddWithValue("@DOS_MAT_ID_FK", m.DOS_MAT_ID_FK); }
                    else { cmd.Parameters.AddWithValue("@DOS_MAT_ID_FK", DBNull.Value); } cmd.Parameters.AddWithValue("@MAT_STORE_ORDER", m.MAT_STORE_ORDER); cmd.Parameters.AddWithValue("@Child_Count", m.Child_Count); cmd.Parameters.AddWithValue("@MAT_QTY_EACH_UNIT", m.MAT_QTY_EACH_UNIT); cmd.Parameters.AddWithValue("@MAT_UN_PACK_BARCODE", m.MAT_UN_PACK_BARCODE); cmd.Parameters.AddWithValue("@MAT_ACTIVE", m.MAT_ACTIVE); Result = Convert.ToInt32(cmd.ExecuteScalar()); if (m.Child_Count > 0) { foreach (DataRow dr in m.DT_CHILD.Rows) { string sql_CH = @"INSERT INTO `mat_holder`(`MAT_ID_MOTHRE_FK`, `MAT_BARCODE`, `MAT_BATCH_NO`, `MAT_EXPIRE`, `MAT_MANUFACT`) VALUES (@MAT_ID_MOTHRE_FK,@MAT_BARCODE,@MAT_BATCH_NO,@MAT_EXPIRE,@MAT_MANUFACT)"; MySqlCommand cmd_CH = new MySqlCommand(sql_CH, conn, tran); cmd_CH.CommandType = CommandType.Text; cmd_CH.Parameters.AddWithValue("@MAT_ID_MOTHRE_FK", Result); cmd_CH.Parameters.AddWithValue("@MAT_BARCODE", dr["MAT_BARCODE"]); cmd_CH.Parameters.AddWithValue("@MAT_BATCH_NO", dr["MAT_BATCH_NO"]); cmd_CH.Parameters.AddWithValue("@MAT_EXPIRE", dr["MAT_EXPIRE"]); cmd_CH.Parameters.AddWithValue("@MAT_MANUFACT", dr["MAT_MANUFACT"]); int ress = cmd_CH.ExecuteNonQuery(); } }

                    // Commit happens only after the material and all child inserts have succeeded;
                    // the new id is returned at this point.
                    tran.Commit(); return Result;
                }
                catch (MySqlException ms) { tran.Rollback(); Result = 0; if (ms.Number == 1062) { throw ms; } Result = 0; } finally { conn.Close(); }

                // Reached only after a non-duplicate MySqlException, so Result is 0 here.
                return Result;
            } }//End Material_Add()

        /// <summary>
        /// Overwrites every stored column of the material whose MAT_ID_PK equals m.MAT_ID_PK. It
        /// then replaces the material's mat_holder children: it deletes all of them and reinserts
        /// the rows from DT_CHILD. When DOS_MAT_ID_FK &gt; 1, it also copies that value into
        /// MAT_CONSUM_PACK of the material's direct children. All steps share one transaction. The
        /// method returns null for an empty DTSTORE and true on commit. A non-duplicate
        /// MySqlException is rolled back and gives false; error 1062 is rethrown.
        /// </summary>
        public static bool? Material_Update(MATERIAL m)
        {
            if (m.DTSTORE.Rows.Count == 0) { return null; }
            // Result stays true unless the MySqlException handler sets it to false.
            bool Result = true; using (MySqlConnection conn = new MySqlConnection()) {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                MySqlTransaction tran = conn.BeginTransaction(); try {
                    // This statement uses the same column set as the insert, keyed by MAT_ID_PK.
                    // The insert-audit columns (MAT_EMP_ID_INSERT, MAT_DATA_INSERT,
                    // MAT_SYS_ID_INSERT) are also written from m. The caller must therefore carry
                    // the values that were loaded, or they are overwritten.
                    string sql = @" UPDATE MATERIAL SET
                   MAT_AGENT=@MAT_AGENT,MAT_ALLERGIC=@MAT_ALLERGIC,MAT_BARCODE=@MAT_BARCODE,MAT_BATCH_NO=@MAT_BATCH_NO,MAT_CONSUM_PACK=@MAT_CONSUM_PACK,MAT_CONSUM_PRICE=@MAT_CONSUM_PRICE,MAT_CONVERTION=@MAT_CONVERTION,MAT_CURRENCY=@MAT_CURRENCY,MAT_DESC=@MAT_DESC,MAT_DETAILS_REASON=@MAT_DETAILS_REASON,MAT_DISCOUNT1=@MAT_DISCOUNT1,MAT_DISCOUNT2=@MAT_DISCOUNT2,MAT_DISCOUNT3=@MAT_DISCOUNT3,MAT_DISCOUNT_NAME1=@MAT_DISCOUNT_NAME1,MAT_DISCOUNT_NAME2=@MAT_DISCOUNT_NAME2,MAT_DISCOUNT_NAME3=@MAT_DISCOUNT_NAME3,MAT_EXPIRE=@MAT_EXPIRE,MAT_NAME=@MAT_NAME,MAT_NAME_2=@MAT_NAME_2,MAT_NOTES=@MAT_NOTES,MAT_NUMBER=@MAT_NUMBER,MAT_PRENT_ID=@MAT_PRENT_ID,MAT_PRICE1=@MAT_PRICE1,MAT_PRICE1_PERCENT=@MAT_PRICE1_PERCENT,MAT_PRICE2=@MAT_PRICE2,MAT_PRICE2_PERCENT=@MAT_PRICE2_PERCENT,MAT_PRICE3=@MAT_PRICE3,MAT_PRICE3_PERCENT=@MAT_PRICE3_PERCENT,MAT_PRICE4=@MAT_PRICE4,MAT_PRICE4_PERCENT=@MAT_PRICE4_PERCENT,MAT_PRICE5=@MAT_PRICE5,MAT_PRICE5_PERCENT=@MAT_PRICE5_PERCENT,MAT_PRICE_BUY=@MAT_PRICE_BUY,MAT_PRICE_BUY_LOCAL=@MAT_PRICE_BUY_LOCAL,MAT_PRICE_COST=@MAT_PRICE_COST,MAT_PRICE_COST_LOCAL=@MAT_PRICE_COST_LOCAL,MAT_PRICE_CUR=@MAT_PRICE_CUR,MAT_PRINCIPAL=@MAT_PRINCIPAL,MAT_PURCH_PACK=@MAT_PURCH_PACK,MAT_QTY_MIN=@MAT_QTY_MIN,NCL_ID_FK=@NCL_ID_FK,ATC_ID_PK=@ATC_ID_PK,AGN_ID_PK=@AGN_ID_PK,KIND_ID_PK=@KIND_ID_PK,MAT_SALE_TAX_ID_PK=@MAT_SALE_TAX_ID_PK,SIZ_ID_PK=@SIZ_ID_PK,MAT_SIZE=@MAT_SIZE,TYPE_MAT_REASON_CHANGE=@TYPE_MAT_REASON_CHANGE,MAT_TAX_TYPE=@MAT_TAX_TYPE,MAT_TYPE=@MAT_TYPE,MAT_COST_PRICE_DATE=@MAT_COST_PRICE_DATE,MAT_EMP_ID_INSERT=@MAT_EMP_ID_INSERT,MAT_DATA_INSERT=@MAT_DATA_INSERT,MAT_DATE_EDIT=@MAT_DATE_EDIT,MAT_EMP_ID_EDIT=@MAT_EMP_ID_EDIT,MAT_SYS_ID_INSERT=@MAT_SYS_ID_INSERT,MAT_SYS_ID_EDIT=@MAT_SYS_ID_EDIT,QTY_WITHOUT_READ=@QTY_WITHOUT_READ,MAT_TYPE_READ_QTY=@MAT_TYPE_READ_QTY,DOS_MAT_ID_FK=@DOS_MAT_ID_FK,MAT_STORE_ORDER=@MAT_STORE_ORDER,MAT_UN_PACK_BARCODE=@MAT_UN_PACK_BARCODE,MAT_ACTIVE=@MAT_ACTIVE,MAT_QTY_EACH_UNIT=@MAT_QTY_EACH_UNIT,Child_Count=@Child_Count
                   WHERE MAT_ID_PK=@MAT_ID_PK"; MySqlCommand cmd = new MySqlCommand(sql, conn, tran); cmd.CommandType = CommandType.Text; cmd.Parameters.AddWithValue("@MAT_AGENT", m.MAT_AGENT.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_ALLERGIC", m.MAT_ALLERGIC); cmd.Parameters.AddWithValue("@MAT_BARCODE", m.MAT_BARCODE.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_BATCH_NO", m.MAT_BATCH_NO.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_CONSUM_PACK", m.MAT_CONSUM_PACK.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_CONSUM_PRICE", m.MAT_CONSUM_PRICE);
                    if (m.MAT_CONVERTION == null) { cmd.Parameters.AddWithValue("@MAT_CONVERTION", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_CONVERTION", m.MAT_CONVERTION); }
                    if (m.MAT_CURRENCY == null) { cmd.Parameters.AddWithValue("@MAT_CURRENCY", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_CURRENCY", m.MAT_CURRENCY); }
                    if (m.MAT_DESC == null) { cmd.Parameters.AddWithValue("@MAT_DESC", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_DESC", m.MAT_DESC); }
                    if (m.MAT_DETAILS_REASON == null) { cmd.Parameters.AddWithValue("@MAT_DETAILS_REASON", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_DETAILS_REASON", m.MAT_DETAILS_REASON); } cmd.Parameters.AddWithValue("@MAT_DISCOUNT1", m.mat_discount1); cmd.Parameters.AddWithValue("@MAT_DISCOUNT2", m.mat_discount2); cmd.Parameters.AddWithValue("@MAT_DISCOUNT3", m.mat_discount3); cmd.Parameters.AddWithValue("@MAT_DISCOUNT_NAME1", m.MAT_DISCOUNT_NAME1.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_DISCOUNT_NAME2", m.MAT_DISCOUNT_NAME2.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_DISCOUNT_NAME3", m.MAT_DISCOUNT_NAME3.ReplaceEmptyWithNull());
                    if (m.MAT_EXPIRE == null) { cmd.Parameters.AddWithValue("@MAT_EXPIRE", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_EXPIRE", m.MAT_EXPIRE); } cmd.Parameters.AddWithValue("@MAT_NAME", m.mat_name.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_NAME_2", m.MAT_NAME_2.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_NOTES", m.MAT_NOTES); cmd.Parameters.AddWithValue("@MAT_NUMBER", m.mat_number.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_PRENT_ID", m.MAT_PRENT_ID); cmd.Parameters.AddWithValue("@MAT_PRICE1", m.mat_price1); cmd.Parameters.AddWithValue("@MAT_PRICE1_PERCENT", m.MAT_PRICE1_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE2", m.mat_price2); cmd.Parameters.AddWithValue("@MAT_PRICE2_PERCENT", m.MAT_PRICE2_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE3", m.mat_price3); cmd.Parameters.AddWithValue("@MAT_PRICE3_PERCENT", m.MAT_PRICE3_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE4", m.mat_price4); cmd.Parameters.AddWithValue("@MAT_PRICE4_PERCENT", m.MAT_PRICE4_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE5", m.MAT_PRICE5); cmd.Parameters.AddWithValue("@MAT_PRICE5_PERCENT", m.MAT_PRICE5_PERCENT); cmd.Parameters.AddWithValue("@MAT_PRICE_BUY", m.MAT_PRICE_BUY); cmd.Parameters.AddWithValue("@MAT_PRICE_BUY_LOCAL", m.MAT_PRICE_BUY_LOCAL); cmd.Parameters.AddWithValue("@MAT_PRICE_COST", m.MAT_PRICE_COST); cmd.Parameters.AddWithValue("@MAT_PRICE_COST_LOCAL", m.MAT_PRICE_COST_LOCAL); cmd.Parameters.AddWithValue("@MAT_PRICE_CUR", m.MAT_PRICE_CUR); cmd.Parameters.AddWithValue("@MAT_PRINCIPAL", m.MAT_PRINCIPAL.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_PURCH_PACK", m.MAT_PURCH_PACK.ReplaceEmptyWithNull()); cmd.Parameters.AddWithValue("@MAT_QTY_MIN", m.MAT_QTY_MIN); cmd.Parameters.AddWithValue("@NCL_ID_FK", m.NCL_ID_FK);
                    if (m.ATC_ID_PK.HasValue) { cmd.Parameters.AddWithValue("@ATC_ID_PK", m.ATC_ID_PK); }
                    else { cmd.Parameters.AddWithValue("@ATC_ID_PK", DBNull.Value); }
                    if (m.AGN_ID_PK.HasValue) { cmd.Parameters.AddWithValue("@AGN_ID_PK", m.AGN_ID_PK); }
                    else { cmd.Parameters.AddWithValue("@AGN_ID_PK", DBNull.Value); } cmd.Parameters.AddWithValue("@KIND_ID_PK", m.KIND_ID_PK); cmd.Parameters.AddWithValue("@MAT_SALE_TAX_ID_PK", m.MAT_SALE_TAX_ID_PK); cmd.Parameters.AddWithValue("@SIZ_ID_PK", m.SIZ_ID_PK); cmd.Parameters.AddWithValue("@MAT_SIZE", m.MAT_SIZE); cmd.Parameters.AddWithValue("@TYPE_MAT_REASON_CHANGE", m.TYPE_MAT_REASON_CHANGE); cmd.Parameters.AddWithValue("@MAT_TAX_TYPE", m.MAT_TAX_TYPE); cmd.Parameters.AddWithValue("@MAT_TYPE", m.MAT_TYPE); cmd.Parameters.AddWithValue("@MAT_COST_PRICE_DATE", m.MAT_COST_PRICE_DATE); cmd.Parameters.AddWithValue("@MAT_EMP_ID_INSERT", m.MAT_EMP_ID_INSERT); cmd.Parameters.AddWithValue("@MAT_DATA_INSERT", m.MAT_DATA_INSERT); cmd.Parameters.AddWithValue("@MAT_DATE_EDIT", m.MAT_DATE_EDIT); cmd.Parameters.AddWithValue("@MAT_EMP_ID_EDIT", m.MAT_EMP_ID_EDIT);
                    if (m.MAT_SYS_ID_INSERT == null) { cmd.Parameters.AddWithValue("@MAT_SYS_ID_INSERT", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_SYS_ID_INSERT", m.MAT_SYS_ID_INSERT); }
                    if (m.MAT_SYS_ID_EDIT == null) { cmd.Parameters.AddWithValue("@MAT_SYS_ID_EDIT", DBNull.Value); }
                    else { cmd.Parameters.AddWithValue("@MAT_SYS_ID_EDIT", m.MAT_SYS_ID_EDIT); } cmd.Parameters.AddWithValue("@QTY_WITHOUT_READ", m.QTY_WITHOUT_READ); cmd.Parameters.AddWithValue("@MAT_TYPE_READ_QTY", m.MAT_TYPE_READ_QTY);
                    if (m.DOS_MAT_ID_FK.HasValue) { cmd.Parameters.AddWithValue("@DOS_MAT_ID_FK", m.DOS_MAT_ID_FK); }
                    else { cmd.Parameters.AddWithValue("@DOS_MAT_ID_FK", DBNull.Value); } cmd.Parameters.AddWithValue("@MAT_ID_PK", m.MAT_ID_PK); cmd.Parameters.AddWithValue("@MAT_STORE_ORDER", m.MAT_STORE_ORDER); cmd.Parameters.AddWithValue("@MAT_UN_PACK_BARCODE", m.MAT_UN_PACK_BARCODE); cmd.Parameters.AddWithValue("@MAT_ACTIVE", m.MAT_ACTIVE);
                    // Parameters are matched by name, so they can be added in a different order
                    // from the SET list.
                    cmd.Parameters.AddWithValue("@MAT_QTY_EACH_UNIT", m.MAT_QTY_EACH_UNIT); cmd.Parameters.AddWithValue("@Child_Count", m.Child_Count);
                    // Deleting every existing child and then inserting DT_CHILD makes mat_holder
                    // mirror DT_CHILD for this material. With Child_Count 0, the material ends
                    // with no children. The delete uses m.MAT_ID_PK, an int, so only digits enter
                    // the text.
                    int reslt = cmd.ExecuteNonQuery(); string delChild_sql = "Delete from mat_holder where MAT_ID_MOTHRE_FK =" + m.MAT_ID_PK.ToString(); MySqlCommand cmd2 = new MySqlCommand(delChild_sql, conn, tran); cmd2.CommandType = CommandType.Text; int res = cmd2.ExecuteNonQuery(); if (m.Child_Count > 0) { foreach (DataRow dr in m.DT_CHILD.Rows) { string sql_CH = @"INSERT INTO `mat_holder`(`MAT_ID_MOTHRE_FK`, `MAT_BARCODE`, `MAT_BATCH_NO`, `MAT_EXPIRE`, `MAT_MANUFACT`) VALUES (@MAT_ID_MOTHRE_FK,@MAT_BARCODE,@MAT_BATCH_NO,@MAT_EXPIRE,@MAT_MANUFACT)"; MySqlCommand cmd_CH = new MySqlCommand(sql_CH, conn, tran); cmd_CH.CommandType = CommandType.Text; cmd_CH.Parameters.AddWithValue("@MAT_ID_MOTHRE_FK", m.MAT_ID_PK); cmd_CH.Parameters.AddWithValue("@MAT_BARCODE", dr["MAT_BARCODE"]); cmd_CH.Parameters.AddWithValue("@MAT_BATCH_NO", dr["MAT_BATCH_NO"]); cmd_CH.Parameters.AddWithValue("@MAT_EXPIRE", dr["MAT_EXPIRE"]); cmd_CH.Parameters.AddWithValue("@MAT_MANUFACT", dr["MAT_MANUFACT"]); int ress = cmd_CH.ExecuteNonQuery(); } }


                    // DOS_MAT_ID_FK is nullable here, and a null compares false against 1m, so
                    // this step runs only for a value above 1. The value is written as quoted text
                    // produced by FormatNumber into MAT_CONSUM_PACK. The target is every material
                    // whose MAT_PRENT_ID is this material's id.
                    if (m.DOS_MAT_ID_FK > 1m) { string DOS_SQL = @"Update material set MAT_CONSUM_PACK='" + m.DOS_MAT_ID_FK.FormatNumber() + "'  where MAT_PRENT_ID=" + m.MAT_ID_PK; MySqlCommand cmd_CH = new MySqlCommand(DOS_SQL, conn, tran); int ress = cmd_CH.ExecuteNonQuery(); }
                    // The update, child replacement and propagation to children become visible
                    // together at this commit.
                    tran.Commit(); return Result;
                }
                catch (MySqlException ms) { tran.Rollback(); Result = false; if (ms.Number == 1062) { throw ms; } }
                finally { conn.Close(); }

                // Reached only through the MySqlException handler, so Result is false here.
                return Result;
            } }//End Material_Update()
        /// <summary>
        /// تحديث رقم المادة بعد انشائها برقم مؤقت حتى لا تضيع الارقام في التسلسل
        /// </summary>
        /// <param name="mat_id"></param>
        /// <param name="new_number"></param>
        /// <returns></returns>
        public static bool? Material_Update(int mat_id, string new_number)
        {
            // Changes only MAT_NUMBER of one material, in its own transaction. It returns true
            // after commit and false after a rolled-back MySqlException other than 1062. A 1062
            // duplicate-key error is rethrown to the caller.
            bool Result = false; using (MySqlConnection conn = new MySqlConnection()) {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                MySqlTransaction tran = conn.BeginTransaction(); try {
                    // mat_id is an int and goes into the text directly, while the new number is
                    // bound as a parameter. The affected-row count is not used, so an id that
                    // matches nothing still returns true.
                    string sql = "UPDATE MATERIAL SET MAT_NUMBER = @MAT_NUMBER WHERE MAT_ID_PK =" + mat_id.ToString();
                    MySqlCommand cmd = new MySqlCommand(sql, conn, tran); cmd.CommandType = CommandType.Text; cmd.Parameters.AddWithValue("@MAT_NUMBER", new_number); int reslt = cmd.ExecuteNonQuery(); tran.Commit(); Result = true;
                }
                catch (MySqlException ms) { tran.Rollback(); Result = false; if (ms.Number == 1062) { throw ms; } }
                finally { conn.Close(); }
                return Result;
            } }//End Material_Update
        /// <summary>
        /// Refuses to delete when AL_BIN_GENERAL.MaterialIsUsed reports the material as used,
        /// returning null. Otherwise it passes three deletes to Three_op in this order: stock
        /// quantity rows, vendor links, then the material row. Child tables go first so that no
        /// remaining rows point at the deleted material. Whatever Three_op returns is passed back
        /// unchanged.
        /// </summary>
        public static bool? Material_Delete(int id)
        {
            if (AL_BIN.AL_BIN_GENERAL.MaterialIsUsed(id)) { return null; }
            return DAL.DAL_GENERAL.Three_op("DELETE FROM MATERIAL_QTY WHERE MAT_ID_FK=" + id, "DELETE FROM mat_vendor WHERE MAT_ID_FK=" + id, "DELETE FROM MATERIAL WHERE MAT_ID_PK =" + id);
        }// End Material delete

        /// <summary>
        /// Loads one material from VIEW_MEDICENE by exactly one key, chosen in priority order:
        /// barcode if non-null, else number if non-null, else id. count receives the number of
        /// matching rows, but only the first row is mapped. If nothing matches, the returned
        /// MATERIAL keeps MAT_ID_PK = 0 and the constructor's defaults, which is how callers can
        /// detect "not found". Any exception during the query or the mapping is rethrown.
        /// </summary>
        public static MATERIAL Material_Get(string barcode, string number, int? id, out int count)
        {
            DataTable dt = new DataTable();
            // MAT_ID_PK = 0 is the "not found" marker left in place when no row matches.
            MATERIAL m = new MATERIAL(); m.MAT_ID_PK = 0; using (MySqlConnection conn = new MySqlConnection()) {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                string sql = "SELECT * FROM VIEW_MEDICENE WHERE ";
                // For example, Material_Get(null, "1001", null, out c) produces WHERE
                // MAT_NUMBER=@MAT_NUMBER. When both strings are null, id must have a value,
                // because it is written straight into the text.
                if (barcode != null) { sql += " MAT_BARCODE=@MAT_BARCODE "; }
                else if (number != null) { sql += " MAT_NUMBER=@MAT_NUMBER "; }
                else { sql += " MAT_ID_PK=(" + id.ToString() + ")"; } try {
                    conn.Open(); MySqlDataAdapter da = new MySqlDataAdapter(sql, conn);
                    // Both parameters are added whichever branch built the WHERE clause; the query
                    // text references at most one of them.
                    da.SelectCommand.Parameters.AddWithValue("@MAT_BARCODE", barcode);
                    da.SelectCommand.Parameters.AddWithValue("@MAT_NUMBER", number);
                    int reslt = da.Fill(dt); count = dt.Rows.Count;
                    if (dt.Rows.Count > 0) {
                        // Most columns go through ToString() and then Convert. A NULL in one of
                        // them therefore becomes "", and Convert.ToInt32("") or
                        // Convert.ToDecimal("") throws FormatException, which is rethrown below.
                        // Only columns with an explicit DBNull test may be NULL in the view.
                        m.MAT_ID_PK = Convert.ToInt32(dt.Rows[0]["MAT_ID_PK"].ToString());
                        m.Child_Count = Convert.ToInt32(dt.Rows[0]["Child_Count"].ToString());
                        // Text columns come back as "" rather than null when the view holds NULL,
                        // because DBNull.ToString() is empty.
                        m.mat_name = Convert.ToString(dt.Rows[0]["MAT_NAME"].ToString());
                        m.MAT_NAME_2 = Convert.ToString(dt.Rows[0]["MAT_NAME_2"].ToString());
                        m.mat_number = Convert.ToString(dt.Rows[0]["MAT_NUMBER"].ToString());
                        m.MAT_BARCODE = Convert.ToString(dt.Rows[0]["MAT_BARCODE"].ToString());

                        m.MAT_CONVERTION = Convert.ToInt32(dt.Rows[0]["MAT_CONVERTION"].ToString());
                        m.MAT_CONSUM_PACK = Convert.ToString(dt.Rows[0]["MAT_CONSUM_PACK"].ToString());
                        m.MAT_PURCH_PACK = Convert.ToString(dt.Rows[0]["MAT_PURCH_PACK"].ToString());
                        m.MAT_BATCH_NO = Convert.ToString(dt.Rows[0]["MAT_BATCH_NO"].ToString());
                        m.MAT_AGENT = Convert.ToString(dt.Rows[0]["MAT_AGENT"].ToString());
                        m.MAT_PRINCIPAL = Convert.ToString(dt.Rows[0]["MAT_PRINCIPAL"].ToString());
                        m.MAT_TYPE = Convert.ToInt32(dt.Rows[0]["MAT_TYPE"].ToString());
                        m.MAT_PRENT_ID = Convert.ToInt32(dt.Rows[0]["MAT_PRENT_ID"].ToString());


                        // A NULL buy price falls back to MAT_CONSUM_PRICE; the local buy price on
                        // the next line uses the same fallback. For example, a NULL MAT_PRICE_BUY
                        // with consumer price 12.5 loads 12.5.
                        if (System.DBNull.Value == dt.Rows[0]["MAT_PRICE_BUY"]) { m.MAT_PRICE_BUY = Convert.ToDecimal(dt.Rows[0]["MAT_CONSUM_PRICE"].ToString()); } else { m.MAT_PRICE_BUY = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE_BUY"].ToString()); }
                        if (System.DBNull.Value == dt.Rows[0]["MAT_PRICE_BUY_LOCAL"]) { m.MAT_PRICE_BUY_LOCAL = Convert.ToDecimal(dt.Rows[0]["MAT_CONSUM_PRICE"].ToString()); } else { m.MAT_PRICE_BUY_LOCAL = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE_BUY_LOCAL"].ToString()); }
                        m.MAT_DETAILS_REASON = Convert.ToString(dt.Rows[0]["MAT_DETAILS_REASON"].ToString());
                        m.TYPE_MAT_REASON_CHANGE = Convert.ToInt32(dt.Rows[0]["TYPE_MAT_REASON_CHANGE"].ToString());
                        // The date is parsed from its string form using the current culture, and a
                        // NULL here throws.
                        m.MAT_COST_PRICE_DATE = Convert.ToDateTime(dt.Rows[0]["MAT_COST_PRICE_DATE"].ToString());
                        m.MAT_NOTES = Convert.ToString(dt.Rows[0]["MAT_NOTES"].ToString());
                        // A NULL expiry stays null in the model, matching how Material_Add and
                        // Material_Update write it.
                        if (System.DBNull.Value == dt.Rows[0]["MAT_EXPIRE"]) { m.MAT_EXPIRE = null; } else { m.MAT_EXPIRE = Convert.ToDateTime(dt.Rows[0]["MAT_EXPIRE"].ToString()); }
                        m.MAT_CURRENCY = Convert.ToInt32(dt.Rows[0]["MAT_CURRENCY"].ToString());
                        m.MAT_PRICE_CUR = Convert.ToInt32(dt.Rows[0]["MAT_PRICE_CUR"].ToString());
                        m.NCL_ID_FK = Convert.ToInt32(dt.Rows[0]["NCL_ID_FK"].ToString());
                        // ATC and agent links are optional: a NULL leaves the nullable property
                        // null instead of 0.
                        if (System.DBNull.Value == dt.Rows[0]["ATC_ID_PK"]) { m.ATC_ID_PK = null; } else { m.ATC_ID_PK = Convert.ToInt32(dt.Rows[0]["ATC_ID_PK"].ToString()); }
                        if (System.DBNull.Value == dt.Rows[0]["AGN_ID_PK"]) { m.AGN_ID_PK = null; } else { m.AGN_ID_PK = Convert.ToInt32(dt.Rows[0]["AGN_ID_PK"].ToString()); }
                        m.KIND_ID_PK = Convert.ToInt32(dt.Rows[0]["KIND_ID_PK"].ToString());
                        m.MAT_SALE_TAX_ID_PK = Convert.ToInt32(dt.Rows[0]["MAT_SALE_TAX_ID_PK"].ToString());
                        m.MAT_TAX_TYPE = Convert.ToInt32(dt.Rows[0]["MAT_TAX_TYPE"].ToString());
                        m.SIZ_ID_PK = Convert.ToInt32(dt.Rows[0]["SIZ_ID_PK"].ToString());
                        m.MAT_SIZE = Convert.ToInt32(dt.Rows[0]["MAT_SIZE"].ToString());
                        // These four values default to 0 when NULL. A present value goes through
                        // Convert.ToInt32, so it must be whole-number text; a fraction such as
                        // "2.5" throws.
                        if (System.DBNull.Value == dt.Rows[0]["MAT_MOIST_CONTENT"]) { m.MAT_MOIST_CONTEN = Convert.ToDecimal(0); } else { m.MAT_MOIST_CONTEN = Convert.ToInt32(dt.Rows[0]["MAT_MOIST_CONTENT"].ToString()); }
                        if (System.DBNull.Value == dt.Rows[0]["MAT_THERAPEUTIC_LIFE"]) { m.MAT_THERAPEUTIC_LIFE = Convert.ToDecimal(0); } else { m.MAT_THERAPEUTIC_LIFE = Convert.ToInt32(dt.Rows[0]["MAT_THERAPEUTIC_LIFE"].ToString()); }
                        if (System.DBNull.Value == dt.Rows[0]["TISSUE_LIFE"]) { m.TISSUE_LIFE = Convert.ToDecimal(0); } else { m.TISSUE_LIFE = Convert.ToInt32(dt.Rows[0]["TISSUE_LIFE"].ToString()); }
                        if (System.DBNull.Value == dt.Rows[0]["MAT_WARNING"]) { m.MAT_WARNING = Convert.ToDecimal(0); } else { m.MAT_WARNING = Convert.ToInt32(dt.Rows[0]["MAT_WARNING"].ToString()); }
                        m.MAT_QTY_MIN = Convert.ToDecimal(dt.Rows[0]["MAT_QTY_MIN"].ToString());
                        // Stock movement figures for the material (USELL, RESERV, BYING and the
                        // others below) are read as integers from the view.
                        m.USELL = Convert.ToInt32(dt.Rows[0]["USELL"].ToString());
                        m.MAT_ACTIVE = dt.Rows[0]["MAT_ACTIVE"].ToString();
                        m.USELL = Convert.ToInt32(dt.Rows[0]["USELL"].ToString());
                        m.RESERV = Convert.ToInt32(dt.Rows[0]["RESERV"].ToString());
                        m.BYING = Convert.ToInt32(dt.Rows[0]["BYING"].ToString());
                        m.SECTION_MATERIAL = Convert.ToInt32(dt.Rows[0]["SECTION_MATERIAL"].ToString());
                        m.LOST_MATERIAL = Convert.ToInt32(dt.Rows[0]["LOST_MATERIAL"].ToString());
                        m.RECYCLE_MATERIAL = Convert.ToInt32(dt.Rows[0]["RECYCLE_MATERIAL"].ToString());
                        m.MAT_STORE_ORDER = Convert.ToInt32(dt.Rows[0]["MAT_STORE_ORDER"].ToString());
                        // Employee ids and the point values are read as decimals.
                        m.MAT_EMP_ID_INSERT = Convert.ToDecimal(dt.Rows[0]["MAT_EMP_ID_INSERT"].ToString());
                        m.MAT_EMP_ID_EDIT = Convert.ToDecimal(dt.Rows[0]["MAT_EMP_ID_EDIT"].ToString());
                        m.MAT_POINTS_BEFORE = Convert.ToDecimal(dt.Rows[0]["MAT_POINTS_BEFORE"].ToString());
                        m.MAT_POINTS_AFTER = Convert.ToDecimal(dt.Rows[0]["MAT_POINTS_AFTER"].ToString());
                        // Child barcode rows are fetched by a second query only when Child_Count >
                        // 0; otherwise DT_CHILD keeps whatever the MATERIAL constructor set.
                        if (m.Child_Count > 0) { m.DT_CHILD = DAL.DAL_GENERAL.select("SELECT * FROM mat_holder WHERE MAT_ID_MOTHRE_FK = " + m.MAT_ID_PK.ToString()); }

                        // Price levels 1 to 4 may be NULL and then stay null; level 5 is read as
                        // non-null just below.
                        if (System.DBNull.Value == dt.Rows[0]["MAT_PRICE1"]) { m.mat_price1 = null; } else { m.mat_price1 = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE1"].ToString()); }
                        // The _DEF columns are converted straight from the cell without
                        // ToString(), so a DBNull there throws InvalidCastException rather than
                        // FormatException.
                        m.MAT_PRICE1_DEF = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE1_DEF"]); m.MAT_PRICE1_PERCENT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE1_PERCENT"].ToString());
                        if (System.DBNull.Value == dt.Rows[0]["MAT_PRICE2"]) { m.mat_price2 = null; } else { m.mat_price2 = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE2"].ToString()); }
                        m.MAT_PRICE2_DEF = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE2_DEF"]); m.MAT_PRICE2_PERCENT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE2_PERCENT"].ToString());
                        if (System.DBNull.Value == dt.Rows[0]["MAT_PRICE3"]) { m.mat_price3 = null; } else { m.mat_price3 = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE3"].ToString()); }
                        m.MAT_PRICE3_DEF = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE3_DEF"]); m.MAT_PRICE3_PERCENT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE3_PERCENT"].ToString());
                        if (System.DBNull.Value == dt.Rows[0]["MAT_PRICE4"]) { m.mat_price4 = null; } else { m.mat_price4 = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE4"].ToString()); }
                        m.MAT_PRICE4_DEF = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE4_DEF"]); m.MAT_PRICE4_PERCENT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE4_PERCENT"].ToString());
                        m.MAT_PRICE5 = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE5"].ToString());
                        m.MAT_PRICE5_DEF = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE5_DEF"]); m.MAT_PRICE5_PERCENT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE5_PERCENT"].ToString());
                        // Prices including VAT come from the view as stored values; nothing is
                        // computed from the tax fields here.
                        m.MAT_PRICE1_WITH_VAT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE1_WITH_VAT"].ToString());
                        m.MAT_PRICE2_WITH_VAT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE2_WITH_VAT"].ToString());
                        m.MAT_PRICE3_WITH_VAT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE3_WITH_VAT"].ToString());
                        m.MAT_PRICE4_WITH_VAT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE4_WITH_VAT"].ToString());
                        m.MAT_PRICE5_WITH_VAT = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE5_WITH_VAT"].ToString());
                        m.MAT_PRICE_COST = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE_COST"].ToString());
                        m.MAT_PRICE_COST_LOCAL = Convert.ToDecimal(dt.Rows[0]["MAT_PRICE_COST_LOCAL"].ToString());
                        m.mat_discount1 = Convert.ToDecimal(dt.Rows[0]["MAT_DISCOUNT1"].ToString());
                        m.mat_discount2 = Convert.ToDecimal(dt.Rows[0]["MAT_DISCOUNT2"].ToString());
                        m.mat_discount3 = Convert.ToDecimal(dt.Rows[0]["MAT_DISCOUNT3"].ToString());
                        m.MAT_DISCOUNT4 = Convert.ToDecimal(dt.Rows[0]["MAT_DISCOUNT4"].ToString());
                        m.MAT_DISCOUNT_NAME1 = Convert.ToString(dt.Rows[0]["MAT_DISCOUNT_NAME1"].ToString());
                        m.MAT_DISCOUNT_NAME2 = Convert.ToString(dt.Rows[0]["MAT_DISCOUNT_NAME2"].ToString());
                        m.MAT_DISCOUNT_NAME3 = Convert.ToString(dt.Rows[0]["MAT_DISCOUNT_NAME3"].ToString());
                        m.MAT_DESC = Convert.ToString(dt.Rows[0]["MAT_DESC"].ToString());
                        m.MAT_ALLERGIC = Convert.ToString(dt.Rows[0]["MAT_ALLERGIC"].ToString());
                        m.MAT_NOMA = Convert.ToString(dt.Rows[0]["MAT_NOMA"].ToString());
                        m.MAT_MANUFACT = Convert.ToString(dt.Rows[0]["MAT_MANUFACT"].ToString());
                        m.START_QTY_BG = Convert.ToInt32(dt.Rows[0]["START_QTY_BG"].ToString());
                        m.UN_CHANGE_PRICE = Convert.ToInt32(dt.Rows[0]["UN_CHANGE_PRICE"].ToString());
                        // Display names come from tables joined into VIEW_MEDICENE: currency,
                        // sales tax, class, size, agent, kind, ATC and the parent material.
                        m.CURR_NAME = Convert.ToString(dt.Rows[0]["CURR_NAME"].ToString());
                        m.MAT_SALE_TAX = Convert.ToString(dt.Rows[0]["MAT_SALE_TAX"].ToString());
                        m.NCL_NAME = Convert.ToString(dt.Rows[0]["NCL_NAME"].ToString());
                        m.SIZ_NAME = Convert.ToString(dt.Rows[0]["SIZ_NAME"].ToString());
                        m.AGN_NAME = Convert.ToString(dt.Rows[0]["AGN_NAME"].ToString());
                        m.ALERT_BEFORE = Convert.ToInt32(dt.Rows[0]["ALERT_BEFORE"].ToString());
                        // DOS_MAT_ID_FK is nullable in the model but is read here without a DBNull
                        // test, so the view must supply a value.
                        m.DOS_MAT_ID_FK = Convert.ToDecimal(dt.Rows[0]["DOS_MAT_ID_FK"].ToString());
                        m.MAT_SALSE_METHOD = Convert.ToDecimal(dt.Rows[0]["MAT_SALSE_METHOD"].ToString());
                        m.SKT_ID_FK = Convert.ToDecimal(dt.Rows[0]["SKT_ID_FK"].ToString());
                        m.MAT_SALE_RETURN_ITEM_PER = Convert.ToDecimal(dt.Rows[0]["MAT_SALE_RETURN_ITEM_PER"].ToString());
                        m.MAT_SALE_RETURN_DAYS = Convert.ToDecimal(dt.Rows[0]["MAT_SALE_RETURN_DAYS"].ToString());
                        m.MED_ID_PK_MED_PACK = Convert.ToDecimal(dt.Rows[0]["MED_ID_PK_MED_PACK"].ToString());
                        m.MED_ID_PK_HAFFIT = Convert.ToDecimal(dt.Rows[0]["MED_ID_PK_HAFFIT"].ToString());
                        m.MED_ID_PK_QUARTER = Convert.ToDecimal(dt.Rows[0]["MED_ID_PK_QUARTER"].ToString());
                        m.MED_ID_PK_WHOLE = Convert.ToDecimal(dt.Rows[0]["MED_ID_PK_WHOLE"].ToString());
                        m.UN_PACKEDCALC = Convert.ToInt32(dt.Rows[0]["UN_PACKEDCALC"].ToString());
                        m.KIND_NAME = Convert.ToString(dt.Rows[0]["KIND_NAME"].ToString());
                        m.KIND_NOTES = Convert.ToString(dt.Rows[0]["KIND_NOTES"].ToString());
                        m.ATC_CODE = Convert.ToString(dt.Rows[0]["ATC_CODE"].ToString());
                        m.ATC_NAME_ENG = Convert.ToString(dt.Rows[0]["ATC_NAME_ENG"].ToString());
                        m.ATC_NAME_ARB = Convert.ToString(dt.Rows[0]["ATC_NAME_ARB"].ToString());
                        // Name and number of the parent material, taken from the same view row.
                        m.parent_name = Convert.ToString(dt.Rows[0]["PARENT_NAME"].ToString());
                        m.PARENT_SECOND_NAME = Convert.ToString(dt.Rows[0]["PARENT_SECOND_NAME"].ToString());
                        m.PARENT_NUMBER = Convert.ToString(dt.Rows[0]["PARENT_NUMBER"].ToString());
                        m.MAT_QTY_EACH_UNIT = Convert.ToInt32(dt.Rows[0]["MAT_QTY_EACH_UNIT"].ToString());
                        m.MAT_UN_PACK_BARCODE = Convert.ToString(dt.Rows[0]["MAT_UN_PACK_BARCODE"].ToString());
                    }
                }
                catch (Exception ex) { throw ex; }
                finally { conn.Close(); }
            }
            // Returned even when count is 0; check MAT_ID_PK or count to see whether anything was
            // found.
            return m;
        }
        /// <summary>
        /// Builds the menu table from three unfiltered loads: every VIEW_MEDICENE row, every
        /// mat_ingradent row, and the child barcode rows from Get_Child_MAT_DT_all with "1". All
        /// three are combined by makeShift_BarcodChild with SearchType true, and its table is
        /// returned.
        /// </summary>
        public static DataTable Medicin_For_Menu()
        {
            DataTable dt = Medicin_All_Get("");
            DataTable dt_ingradent = Medicin_All_Ingradent("");
            DataTable dt_holder = AL_OTHER.AL_OTHER_GENERAL.Get_Child_MAT_DT_all("1");
            return AL_OTHER.AL_OTHER_GENERAL.makeShift_BarcodChild(DT: dt, DTINGR: dt_ingradent, DTHolder: dt_holder,SearchType:true);
        }

        /// <summary>
        /// Lists materials from VIEW_MEDICENE with an extra PRICE column, ordered by MAT_NAME.
        /// PRICE copies MAT_PRICE1, or MAT_PRICE4 when current_settings._Def_Sales_Price is 1. cond
        /// goes after WHERE 1=1, so it must be empty or begin with AND; for example, " AND
        /// MAT_PRENT_ID=0" keeps top-level rows.
        /// </summary>
        public static DataTable Material_All_Get(string cond)
        {
            string price = "MAT_PRICE1";
            if (DAL.DAL_GENERAL.current_settings._Def_Sales_Price == 1) { price = "MAT_PRICE4"; } string sql = "SELECT *, " + price + " AS PRICE FROM VIEW_MEDICENE WHERE 1=1" + " " + cond + " ORDER BY MAT_NAME "; return DAL.DAL_GENERAL.select(sql);
        }
        /// <summary>
        /// Filters an already loaded table in memory with a DataView, without querying the
        /// database. A row matches when the search text appears in any of three places: the joined
        /// name, class, parent, ATC, agent, barcode, number and batch fields; the second name with
        /// the same fields plus kind and parent second name; or the Arabic ATC name or MAT_NOMA. An
        /// empty search returns an unfiltered view. A filtered view is sorted by MAT_NAME_2.
        /// </summary>
        public static DataView Filter(string search, DataTable dt)
        {
            DataView dv = new DataView(); try {
                if (search.Length > 0) {
                    // The search text first goes through Like_Text, and its result is placed
                    // between % wildcards inside quotes in each LIKE. ISNULL replaces missing
                    // values so that one NULL field does not blank out the whole joined string.
                    search = DAL.DAL_GENERAL.Like_Text(search);
                    string filter = @"MAT_NAME + ' ' + ISNULL(NCL_NAME , '') + ' ' + ISNULL(PARENT_NAME , '') + ' ' + ISNULL(ATC_NAME_ENG  , ' ') + ISNULL(ATC_CODE , '') + ' ' + ISNULL(AGN_NAME, '') + ' ' + ISNULL(MAT_BARCODE, '') + ' ' + ISNULL(MAT_NUMBER, '') + ' ' + ISNULL(MAT_BATCH_NO, '') LIKE  '%" + search + @"%' OR MAT_NAME_2 + ' ' + ISNULL(NCL_NAME , '') + ' ' + ISNULL(PARENT_NAME , '') + ' ' + ISNULL(ATC_NAME_ENG  , ' ') + ISNULL(ATC_CODE , '') + ' ' + ISNULL(AGN_NAME, '') + ' ' + ISNULL(MAT_BARCODE, '') + ' ' + ISNULL(MAT_NUMBER, '') + ' ' + ISNULL(MAT_BATCH_NO, '') + ' ' + ISNULL(KIND_NAME, 0) + ' ' + ISNULL(PARENT_SECOND_NAME, 0) LIKE  '%" + search + @"%' OR ATC_NAME_ARB LIKE  '%" + search + @"%' OR MAT_NOMA LIKE  '%" + search + @"%'"; dv = new DataView(dt, filter, "MAT_NAME_2", DataViewRowState.CurrentRows);
                }
                else { dv = new DataView(dt); }
            }
            catch (Exception) { dv = new DataView(dt); }
            // If building the filter throws, for example because dt lacks one of the named
            // columns, the unfiltered view from the catch is returned instead.
            return dv;
        }
        /// <summary>
        /// Finds materials that use MAT_BARCODE, either as their own barcode or as a child barcode
        /// in mat_holder. Both halves leave out any material that has a purchase, sale or transfer
        /// line with BILL_ID_FK &gt;= -1. UNION removes duplicate rows, so a material matched by
        /// both halves appears once. The result has columns MAT_ID_PK, MAT_NAME and MAT_BARCODE.
        /// </summary>
        public static DataTable MATERIAL_BARCODE_CHECK(string MAT_BARCODE)
        {
            DataTable dt = new DataTable(); string sql = @"SELECT MAT_ID_PK,MAT_NAME,MAT_BARCODE
                                          FROM MATERIAL WHERE MAT_BARCODE = @MAT_BARCODE AND MAT_ID_PK NOT IN (SELECT DISTINCT MAT_ID_FK FROM mat_puch WHERE mat_puch.BILL_ID_FK>=-1) AND MAT_ID_PK NOT IN (SELECT DISTINCT mat_sale.MAT_ID_FK FROM mat_sale WHERE mat_sale.BILL_ID_FK>=-1) AND MAT_ID_PK NOT IN (SELECT DISTINCT mat_trans.MAT_ID_FK FROM mat_trans WHERE mat_trans.BILL_ID_FK>=-1)" + " UNION " + @"SELECT mat_holder.MAT_ID_PK_FK as MAT_ID_PK,MATERIAL.MAT_NAME,MATERIAL.MAT_BARCODE
                                    FROM MATERIAL , mat_holder WHERE mat_holder.MAT_ID_PK_FK = MATERIAL.MAT_ID_PK AND mat_holder.MAT_BARCODE = @MAT_BARCODE  AND MAT_ID_PK NOT IN (SELECT DISTINCT MAT_ID_FK FROM mat_puch WHERE mat_puch.BILL_ID_FK>=-1) AND MAT_ID_PK NOT IN (SELECT DISTINCT mat_sale.MAT_ID_FK FROM mat_sale WHERE mat_sale.BILL_ID_FK>=-1)  AND MAT_ID_PK NOT IN (SELECT DISTINCT mat_trans.MAT_ID_FK FROM mat_trans WHERE mat_trans.BILL_ID_FK>=-1)";
            // Fill opens the closed connection itself and closes it again, and the using block
            // disposes it. The barcode is bound as a parameter.
            using (MySqlConnection conn = new MySqlConnection(DAL.DAL_GENERAL.str_connection_string)) { MySqlDataAdapter da = new MySqlDataAdapter(sql, conn); da.SelectCommand.Parameters.AddWithValue("@MAT_BARCODE", MAT_BARCODE); da.Fill(dt); }
            return dt;
        }//end function
        /// <summary>
        /// Returns every View_Material_Flags row whose MAT_BARCODE equals the argument, or an empty
        /// table when none do. The barcode is bound as a parameter.
        /// </summary>
        public static DataTable Medicin_Get_by_code(string MAT_BARCODE)
        {
            string sql = "SELECT * FROM View_Material_Flags WHERE MAT_BARCODE = @MAT_BARCODE"; DataTable dt = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(DAL.DAL_GENERAL.str_connection_string)) { MySqlDataAdapter da = new MySqlDataAdapter(sql, conn); da.SelectCommand.Parameters.AddWithValue("@MAT_BARCODE", MAT_BARCODE); da.Fill(dt); }
            return dt;
        }
        /// <summary>
        /// Returns true when another material with the same parent already has exactly this name.
        /// PARENT_ID 0 means top level. Passing the material's own MAT_ID_PK when editing keeps it
        /// from matching itself.
        /// </summary>
        public static bool Material_Name_Exisit(string MAT_NAME, int MAT_ID_PK, int PARENT_ID)
        {
            string sql = "SELECT MAT_ID_PK FROM MATERIAL WHERE ";
            if (PARENT_ID == 0) { sql += " MAT_PRENT_ID=0 "; } else { sql += " MAT_PRENT_ID =" + PARENT_ID; }
            // MAT_ID_PK and PARENT_ID are ints written into the text, while the name is bound as a
            // parameter.
            sql += " AND MAT_NAME = @MAT_NAME " + " AND MAT_ID_PK <>" + MAT_ID_PK; DataTable dt = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(DAL.DAL_GENERAL.str_connection_string)) { MySqlDataAdapter da = new MySqlDataAdapter(sql, conn); da.SelectCommand.Parameters.AddWithValue("@MAT_NAME", MAT_NAME); da.Fill(dt); }
            if (dt.Rows.Count > 0) { return true; } else { return false; }
        }
        /// <summary>
        /// Returns true when any other material, under any parent, already uses MAT_NUMBER. Pass
        /// the material's own id when editing so that its current number is not counted.
        /// </summary>
        public static bool Material_Number_Exisit(string MAT_NUMBER, int mat_id_pk)
        {
            string sql = "SELECT MAT_ID_PK FROM MATERIAL WHERE MAT_NUMBER = @MAT_NUMBER " + " AND MAT_ID_PK <>" + mat_id_pk; DataTable dt = new DataTable();
            using (MySqlConnection conn = new MySqlConnection(DAL.DAL_GENERAL.str_connection_string)) { MySqlDataAdapter da = new MySqlDataAdapter(sql, conn); da.SelectCommand.Parameters.AddWithValue("@MAT_NUMBER", MAT_NUMBER); da.Fill(dt); }
            if (dt.Rows.Count > 0) { return true; } else { return false; }
        }
        /// <summary>
        /// Asks the report helper for the balance up to to_date, passing only the MAT_ID_FK
        /// condition. The helper must return at least one row. The value comes from column 1 of the
        /// first row, and 0 is returned when column 0 of that row is NULL.
        /// </summary>
        public static decimal Material_Balance_In_Date(int med_id, DateTime to_date)
        {
            var dt = AL_OTHER_REPORTS.AL_OTHER_REPORTS_GENERAL.MATERIAL_BALANCE_AT_DATE_FROM_STORE("MAT_ID_FK = " + med_id.ToString(), to_date); if (dt.Rows[0][0] != DBNull.Value) { return Convert.ToDecimal(dt.Rows[0][1]); }
            return 0;
        }
        /// <summary>
        /// Material Balance in store
        /// </summary>
        /// <param name="med_id"></param>
        /// <param name="str_id_pk"></param>
        /// <param name="BIL_ID">Exlude this Bill</param>
        /// <returns></returns>
        public static decimal Material_Balance_In_STORE(int med_id, int str_id_pk, int BIL_ID)
        {
            // Sums three grouped parts for one material: purchase lines in store str_id_pk
            // excluding bill BIL_ID, purchase lines in stores linked to str_id_pk through
            // STR_ID_PK_LINK_STORE, and returned sale quantities in that store. UNION ALL keeps
            // equal partial sums. For example, parts of 40, 10 and 2 give 52. The BIL_ID exclusion
            // applies only to the first part.
            string sql = @"SELECT        STORE_ID_FK, MAT_ID_FK, sum(MAT_QTY_SMALL) as BALANCE 
                    FROM mat_puch where MAT_ID_FK=" + med_id + @" and STORE_ID_FK >= 1 and STORE_ID_PK=" + str_id_pk + @" and BILL_ID_FK !=" + BIL_ID + @" Group by STORE_ID_FK, MAT_ID_FK
UNION ALL
SELECT        mat_puch.STORE_ID_FK, mat_puch.MAT_ID_FK, SUM(mat_puch.MAT_QTY_SMALL) AS BALANCE FROM            stores INNER JOIN
                mat_puch ON stores.STR_ID_PK = mat_puch.STORE_ID_PK
				WHERE  stores.STR_ID_PK_LINK_STORE=" + str_id_pk + @" and MAT_ID_FK=" + med_id + @" group by mat_puch.STORE_ID_FK, mat_puch.MAT_ID_FK  
UNION ALL
SELECT        mat_sale.STORE_ID_FK ,  mat_sale.MAT_ID_FK , SUM(MAT_QTY_SMALL_RETURN) AS BALANCE FROM mat_sale where mat_sale.RETURNED=true and STORE_ID_FK=" + str_id_pk + @" and MAT_ID_FK=" + med_id + " group by mat_sale.STORE_ID_FK, mat_sale.MAT_ID_FK";
            DataTable dt = DAL.DAL_GENERAL.select(sql);
            // Each part returns at most one row because it is grouped by store and material for a
            // single material; with no rows at all, the result is 0.
            decimal qty = 0; foreach (DataRow dr in dt.Rows) { qty = qty + Convert.ToDecimal(dr["BALANCE"]); } return qty;
        }//END of Material_Balance_In_STORE

        /// <summary>
        /// Nets purchase lines against sale lines for one material, counting only bills with an id
        /// up to bil_id. Each purchase adds its MAT_QTY_SMALL. Each sale line subtracts
        /// MAT_QTY_SMALL plus MAT_QTY_SMALL_RETURN, with a missing value counting as 0. For
        /// example, purchases of 100 and one sale of 30 with no return give 70.
        /// </summary>
        public static decimal Material_Balance_NOW(int med_id,int bil_id)
        {
            // The outer SUM has no GROUP BY, so exactly one row always comes back, and IFNULL
            // turns "no lines" into 0.
            DataTable dt = DAL.DAL_GENERAL.select("SELECT IFNULL(SUM(QTY),0) as BALANCE FROM (Select MAT_ID_FK, BILL_ID_FK, IFNULL(MAT_QTY_SMALL,0) AS QTY from mat_puch UNION ALL SELECT MAT_ID_FK, BILL_ID_FK, (IFNULL(MAT_QTY_SMALL,0) + IFNULL(MAT_QTY_SMALL_RETURN,0)) * (-1) AS QTY from mat_sale) AS T where   MAT_ID_FK=" + med_id + " and  BILL_ID_FK <=" + bil_id);
            if (dt.Rows[0][0] != DBNull.Value) { return Convert.ToDecimal(dt.Rows[0][0]); }
            return 0;
        }

        /// <summary>
        /// Sums three parts for one material, each limited to bills whose BILL_FLAG is 2 through
        /// 254. The first is purchases in stores that have a link store or are store 1. The second
        /// is returned sale quantities, and the third is transfers into the stores. STR_IDS is a
        /// comma-separated id list such as "1,3" inserted into each IN(...), and an empty string
        /// leaves all stores included.
        /// </summary>
        public static decimal Material_Balance_In_STORES(int med_id, string STR_IDS, DateTime TO_DATE)
        {
            string sql = @"SELECT        mat_puch.MAT_ID_FK, SUM(mat_puch.MAT_QTY_SMALL) AS BALANCE FROM            stores INNER JOIN
                mat_puch ON stores.STR_ID_PK =mat_puch.STORE_ID_PK where BILL_FLAG >= 2 AND BILL_FLAG<255 and mat_puch.MAT_ID_FK=" + med_id + @"  AND (stores.STR_ID_PK_LINK_STORE <> '-1' or  stores.STR_ID_PK = '1' ) ";
            // The store filter is appended before each GROUP BY, so the three parts must be
            // assembled in exactly this order.
            if (STR_IDS.Length > 0) { sql = sql + " and stores.STR_ID_PK in(" + STR_IDS + ")"; }
            sql = sql + @" group by mat_puch.MAT_ID_FK
UNION ALL
SELECT        mat_sale.MAT_ID_FK , SUM(MAT_QTY_SMALL_RETURN) AS BALANCE FROM  mat_sale INNER JOIN
                          Bill_Sales ON mat_sale.BILL_ID_FK = Bill_Sales.BILL_ID_PK where mat_sale.RETURNED=true AND BILL_FLAG >= 2 AND BILL_FLAG<255 and mat_sale.MAT_ID_FK=" + med_id + " ";
            if (STR_IDS.Length > 0) { sql = sql + " and mat_sale.STORE_ID_FK in(" + STR_IDS + ")"; }
            sql = sql + @" group by mat_sale.MAT_ID_FK

UNION ALL
SELECT        mat_trans.MAT_ID_FK, SUM(mat_trans.MAT_QTY_SMALL) AS BALANCE FROM            mat_trans INNER JOIN
                         store_trans ON mat_trans.BILL_ID_FK = store_trans.BILL_ID_PK where BILL_FLAG >= 2 AND BILL_FLAG<255 and mat_trans.MAT_ID_FK=" + med_id + " ";
            if (STR_IDS.Length > 0) { sql = sql + " and store_trans.STORE_TO in(" + STR_IDS + ")"; }
            sql = sql + " group by mat_trans.MAT_ID_FK";

            // The finished text and TO_DATE go to the report helper. The BALANCE column of every
            // row it returns is then added up, with 0 when it returns no rows.
            DataTable dt = AL_OTHER_REPORTS.AL_OTHER_REPORTS_GENERAL.MATERIAL_BALANCE_AT_DATE_FROM_STORE(sql, TO_DATE);
            decimal qty = 0; foreach (DataRow dr in dt.Rows) { qty = qty + Convert.ToDecimal(dr["BALANCE"]); } return qty;
        }//End Material_Balance_In_STORES


        /// <summary>
        /// Builds exactly the same three-part query as Material_Balance_In_STORES. It differs only
        /// in running the query through Get_DataTable with TO_DATE instead of the report helper.
        /// </summary>
        public static decimal Material_Balance_In_STORES_Link(int med_id, string STR_IDS, DateTime TO_DATE)
        {
            string sql = @"SELECT        mat_puch.MAT_ID_FK, SUM(mat_puch.MAT_QTY_SMALL) AS BALANCE FROM            stores INNER JOIN
                mat_puch ON stores.STR_ID_PK =mat_puch.STORE_ID_PK where BILL_FLAG >= 2 AND BILL_FLAG<255 and mat_puch.MAT_ID_FK=" + med_id + @"  AND (stores.STR_ID_PK_LINK_STORE <> '-1' or  stores.STR_ID_PK = '1' ) ";
            if (STR_IDS.Length > 0) { sql = sql + " and stores.STR_ID_PK in(" + STR_IDS + ")"; }
            sql = sql + @" group by mat_puch.MAT_ID_FK
UNION ALL
SELECT        mat_sale.MAT_ID_FK , SUM(MAT_QTY_SMALL_RETURN) AS BALANCE FROM  mat_sale INNER JOIN
                          Bill_Sales ON mat_sale.BILL_ID_FK = Bill_Sales.BILL_ID_PK where mat_sale.RETURNED=true AND BILL_FLAG >= 2 AND BILL_FLAG<255 and mat_sale.MAT_ID_FK=" + med_id + " ";
            if (STR_IDS.Length > 0) { sql = sql + " and mat_sale.STORE_ID_FK in(" + STR_IDS + ")"; }
            sql = sql + @" group by mat_sale.MAT_ID_FK

UNION ALL
SELECT        mat_trans.MAT_ID_FK, SUM(mat_trans.MAT_QTY_SMALL) AS BALANCE FROM            mat_trans INNER JOIN
                         store_trans ON mat_trans.BILL_ID_FK = store_trans.BILL_ID_PK where BILL_FLAG >= 2 AND BILL_FLAG<255 and mat_trans.MAT_ID_FK=" + med_id + " ";
            if (STR_IDS.Length > 0) { sql = sql + " and store_trans.STORE_TO in(" + STR_IDS + ")"; }
            sql = sql + " group by mat_trans.MAT_ID_FK";

            // Get_DataTable passes the text and TO_DATE to DAL_GENERAL.select; the rows it returns
            // are summed by BALANCE below.
            DataTable dt = Get_DataTable(sql, TO_DATE);
            decimal qty = 0; foreach (DataRow dr in dt.Rows) { qty = qty + Convert.ToDecimal(dr["BALANCE"]); } return qty;
        }//End Material_Balance_In_STORES_Link
        /// <summary>
        /// Moves movement lines to med_id_destination. Purchase lines matching cond with BILL_DATE
        /// between from_date and to_date, both ends included, are always reassigned. When
        /// cond_transport is not null, transfer lines matching it are reassigned too. Both updates
        /// share one transaction, and any exception rolls back and is rethrown, so the method
        /// either returns true or throws.
        /// </summary>
        public static bool Material_Merg(int med_id_destination, string cond, string cond_transport, DateTime from_date, DateTime to_date)
        {
            /* * 1. Update puch with new Material
             * 2. Update trans      * 
             * */
            bool flag = false; using (MySqlConnection conn = new MySqlConnection()) {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                MySqlTransaction tran = conn.BeginTransaction(); try {
                    // cond follows "1=1 " and must begin with AND, e.g. " AND MAT_ID_FK=12".
                    // cond_transport follows "1=1" with no space, so it must start with a space.
                    // The date bounds are bound as parameters on both commands.
                    string sql = " UPDATE mat_puch SET MAT_ID_FK = " + med_id_destination + " WHERE  1=1 " + cond + "  AND BILL_DATE BETWEEN @BILL_DATE_FROM AND @BILL_DATE_To"; MySqlCommand cmd = new MySqlCommand(sql, conn, tran); cmd.CommandType = CommandType.Text; cmd.Parameters.AddWithValue("@BILL_DATE_FROM", from_date); cmd.Parameters.AddWithValue("@BILL_DATE_To", to_date); int resl = cmd.ExecuteNonQuery(); if (cond_transport != null) { string sql2 = " UPDATE mat_trans SET MAT_ID_FK = " + med_id_destination + " WHERE  1=1" + cond_transport + "  AND BILL_DATE BETWEEN @BILL_DATE_FROM AND @BILL_DATE_To"; MySqlCommand cmd2 = new MySqlCommand(sql2, conn, tran); cmd2.CommandType = CommandType.Text; cmd2.Parameters.AddWithValue("@BILL_DATE_FROM", from_date); cmd2.Parameters.AddWithValue("@BILL_DATE_To", to_date); int resl2 = cmd2.ExecuteNonQuery(); }
                    tran.Commit(); flag = true;
                }
                catch (Exception ex) { tran.Rollback(); flag = false; throw ex; }
                finally { conn.Close(); }
            }
            return flag;
        }//End Method
        #region تغيير الاسعار لمجموعة او مجموعات من الاصناف

        /*
            *round_type 
            * 0=>Normal
            * 1=>Round From 1 to 4 to Zero And From 5 to 9 To 10
            * 2=>Round From 1 to 50 to Zero And From 51 to 99 To 100
         */
        public static bool Material_Prices_Update(string mat_ids, int price_type, string equal, int round_type)
        {
            // Sets one price level for a list of materials to a MySQL expression, then optionally
            // rounds the results. price_type 0 to 3 selects MAT_PRICE1 to MAT_PRICE4. equal may
            // name any level through "{" + DAL_GENERAL.PRICEn + "}" placeholders, which become
            // column names, so each row is computed from its own prices. For example, "{" + PRICE1
            // + "} * 1.1" becomes "MAT_PRICE1 * 1.1". A rolled-back MySqlException gives false,
            // except 1062, which is rethrown.
            bool flag = false;
            using (MySqlConnection conn = new MySqlConnection())
            {
                conn.ConnectionString = DAL.DAL_GENERAL.str_connection_string;
                conn.Open();
                MySqlTransaction tran = conn.BeginTransaction();
                try
                {
                    string field_price = "";
                    if (price_type == 0)
                    {
                        field_price = "MAT_PRICE1";
                    }
                    else if (price_type == 1)
                        field_price = "MAT_PRICE2";
                    else if (price_type == 2)
                        field_price = "MAT_PRICE3";
                    else if (price_type == 3)
                        field_price = "MAT_PRICE4";

                    // This read is prepared now but run after the UPDATE below, in the same
                    // transaction, so ROUND sees the new prices. ROUND with no digit count gives
                    // whole numbers, e.g. 123.4 gives 123.
                    string origial_sql = "Select ROUND(" + field_price + "), MAT_ID_PK from material where mat_id_pk in (" + mat_ids + ")";
                    //Replace each price name with the item's own price
                    equal = equal.Replace("{" + DAL.DAL_GENERAL.PRICE1 + "}", "MAT_PRICE1");
                    equal = equal.Replace("{" + DAL.DAL_GENERAL.PRICE2 + "}", "MAT_PRICE2");
                    equal = equal.Replace("{" + DAL.DAL_GENERAL.PRICE3 + "}", "MAT_PRICE3");
                    equal = equal.Replace("{" + DAL.DAL_GENERAL.PRICE4 + "}", "MAT_PRICE4");

                    // mat_ids is a comma-separated list of ids placed into IN(...), the same list
                    // the rounding read uses.
                    string sql = "UPDATE MATERIAL SET " + field_price + "= " + equal + " WHERE Mat_ID_PK In(" + mat_ids + ");";
                    MySqlCommand cmd = new MySqlCommand(sql, conn, tran);
                    cmd.CommandType = CommandType.Text;
                    int res = cmd.ExecuteNonQuery();
                    // The new prices, as whole numbers, are what the rounding works on.
                    DataTable dt_origional = new DataTable();
                    new MySqlDataAdapter(new MySqlCommand(origial_sql, conn, tran)).Fill(dt_origional);
                    // Rounding rewrites every selected row one by one. With round_type 0, the
                    // prices stay as the expression left them.
                    if (round_type == 1)
                    {
                        foreach (DataRow dr in dt_origional.Rows)
                        {
                            // dr[0] is the whole-number price as text, e.g. "127"; dr[1] is that
                            // row's MAT_ID_PK.
                            string new_Price = dr[0].ToString();
                            string sql_round = "";
                            string price_without_last_number = "";
                            string last_number = "";

                            if (round_type == 1)
                            {
                                if (new_Price.Length >= 1)
                                {
                                    // Splits the text into everything but the last digit and the
                                    // last digit, so "127" gives "12" and "7".
                                    price_without_last_number = new_Price.Substring(0, new_Price.Length - 1);
                                    last_number = new_Price.Substring(new_Price.Length - 1, 1);
                                    if (round_type == 1) //From 1 to 4 To Zero, From 5 To 9 To 10
                                    {
                                        // A last digit below 5 is replaced by 0: "123" becomes
                                        // "120". A last digit of 5 to 9 with at least two digits
                                        // raises the front part by one and appends "0": "127"
                                        // gives 12 + 1 = 13, formatted by FormatNumber, then "0".
                                        // A single digit of 5 to 9 becomes "10".
                                        if (Convert.ToInt32(last_number) < 5)
                                            sql_round = price_without_last_number + "0";
                                        else
                                            if (Convert.ToInt32(last_number) >= 5)
                                            {
                                                if (new_Price.Length >= 2)
                                                {
                                                    int tens_number = Convert.ToInt32(new_Price.Substring(new_Price.Length - 2, 1));
                                                    string price_without_last_2digits = new_Price.Substring(0, new_Price.Length - 2);
                                                    int round_number = tens_number + 1;
                                                    // int.Parse needs the front part to be plain digits,
                                                    // which holds for the whole-number text that ROUND
                                                    // produced.
                                                    sql_round = (int.Parse(price_without_last_number) + 1).FormatNumber() + "0";
                                                }
                                                else
                                                    sql_round = "10";
                                            }
                                    }
                                    else
                                        if (round_type == 2)
                                        {
                                            if (Convert.ToInt32(last_number) <= 50) //From 1 to 50 to Zero
                                                sql_round = price_without_last_number + "0";
                                            else
                                                if (Convert.ToInt32(last_number) >= 50)//From 50 to 99 to 100
                                                {
                                                    if (new_Price.Length >= 2)
                                                    {
                                                        int tens_number = Convert.ToInt32(new_Price.Substring(new_Price.Length - 2, 1));
                                                        string price_without_last_2digits = new_Price.Substring(0, new_Price.Length - 2);
                                                        int round_number = tens_number + 1;
                                                        sql_round = price_without_last_2digits + round_number.FormatNumber() + "0";
                                                    }
                                                    else
                                                        sql_round = "100";
                                                }
                                        }
                                }
                                else
                                    sql_round = new_Price;
                            }
                            // Each rounded value is written back by the id from column 1, inside
                            // the same transaction as the expression update, so both commit or
                            // roll back together.
                            string sql_update = "UPDATE MATERIAL SET " + field_price + "=" + sql_round.FormatNumber() + " WHERE MAT_ID_PK =" + dr[1].ToString() + "; ";
                            MySqlCommand cmd_update = new MySqlCommand(sql_update, conn, tran);
                            int res_update = cmd_update.ExecuteNonQuery();
                        }
                    }
                    // The expression update and every rounding update become visible together
                    // here.
                    tran.Commit();
                    flag = true;
                }
                catch (MySqlException ms)
                {
                    tran.Rollback();
                    flag = false;
                    // Only the duplicate-key error leaves the method as an exception; other
                    // MySqlExceptions end up as a false return after rollback.
                    if (ms.Number == 1062)
                    {
                        throw ms;
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
            return flag;
        }//End Material_Price_Update()
        #endregion

        /// <summary>
        /// Returns every VIEW_MEDICENE row ordered by MAT_NAME, without the PRICE column added by
        /// Material_All_Get. cond follows WHERE 1=1, so it must be empty or start with AND.
        /// </summary>
        public static DataTable Medicin_All_Get(string cond)
        {
            return DAL.DAL_GENERAL.select("SELECT * FROM VIEW_MEDICENE WHERE 1=1 " + cond + " ORDER BY MAT_NAME");
        }
        /// <summary>
        /// Returns mat_ingradent rows; cond follows WHERE 1=1 and must be empty or start with AND.
        /// </summary>
        public static DataTable Medicin_All_Ingradent(string cond)
        {
            return DAL.DAL_GENERAL.select("SELECT * FROM mat_ingradent WHERE 1=1 " + cond);
        }
        /// <summary>
        /// Runs sql with to_date bound to @_Date_From.
        /// </summary>
        public static DataTable Get_DataTable(string sql, DateTime to_date)
        {
            return DAL.DAL_GENERAL.select(sql, to_date);
        }
        /// <summary>
        /// Forwards mat, unit and the bill currency id and rate to DAL_GENERAL.Material_Prices, and
        /// returns its array of nullable prices unchanged.
        /// </summary>
        public static decimal?[] MATERIAL_Prices_Get(MATERIAL mat, int unit, int bill_cur_id, decimal bill_cur_price, int acc_id)
        {
            return DAL.DAL_GENERAL.Material_Prices(mat, unit, bill_cur_id, bill_cur_price);
        }
    }
}
