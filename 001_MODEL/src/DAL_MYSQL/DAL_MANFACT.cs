/*
 * Stores and loads manufacturing orders (t_manfactory) and bills (t_bill) in MySQL, each with
 * product, instance, serial and material detail tables, and builds a date-filtered report over
 * t_order. Each method makes its own MySqlConnection from DAL_GENERAL.str_connection_string and
 * closes it in finally, so no connection or transaction is shared between calls. The add, update
 * and delete methods run all their statements on one MySqlTransaction. In an add, the header
 * insert's LastInsertedId becomes the foreign key of the detail rows written after it.
 * Patern_New_NO and Bill_New_NO compute the next MAN_NO or BIL_NO as the current maximum plus one,
 * and the get-by-id methods return a MANFACT whose id field is 0 when no header matched.
 */
using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using MODEL;
using System.Data.SqlClient;
using System.Windows.Forms;
using DAL;

namespace DAL_MYSQL
{
    /// <summary>
    /// All members are static, so each call stands alone. State passes between calls only through
    /// the database and through the MANFACT and BILL objects handed in.
    /// </summary>
    public class DAL_MANFACT
    {
        /// <summary>
        /// The class has no fields, so the constructor has nothing to set up.
        /// </summary>
        public DAL_MANFACT()
        { }
        /// <summary>
        /// Returns the next manufacturing number as the highest MAN_NO plus one, read with one
        /// scalar query. ifnull turns the NULL that MAX gives on an empty table into 0, so the
        /// first number is 1. With stored MAN_NO values 7 and 41 the result is 42. The method only
        /// reads. The number is not written here, so it is taken only once an add stores a header
        /// carrying it.
        /// </summary>
        public static int Patern_New_NO()
        {
            MySqlCommand cmd = new MySqlCommand();
            int query;
            MySqlConnection conn = new MySqlConnection();
            // The connection string is the shared static DAL_GENERAL value. Changing that value
            // points every method in this class at another database.
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;

            string str = "select ifnull(MAX(MAN_NO),0)+1 from t_manfactory";

            cmd.CommandText = str;
            try
            {
                conn.Open();
                // ExecuteScalar returns the first column of the first row. Convert.ToInt32 narrows
                // that numeric result and throws OverflowException if it is beyond the Int32
                // range.
                query = Convert.ToInt32(cmd.ExecuteScalar());
                return query;
            }

            catch (Exception ex)
            {
                // Any failure is passed on to the caller, including a failed Open. The finally
                // block still runs and closes the connection.
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Writes a new manufacturing order: inserts the header, takes its auto-increment ID_MAN,
        /// then writes one row per entry of DT_ORDER, DT_INSTANC, DT_SERIAL and DT_MATERIAL, each
        /// tagged with that id, and commits. It returns the new id. On a MySqlException it rolls
        /// back and returns 0, except for a duplicate key, which is rethrown. The int? return is
        /// never null on any path shown.
        /// </summary>
        public static int? PATERN_ADD(MANFACT bill)
        {
            int iD_PK;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // Open is called before the try, so a connection failure reaches the caller directly,
            // with no transaction started and nothing to roll back.
            conn.Open();
            // Every command below is built with this transaction, so a single commit or rollback
            // covers the header and all detail rows together.
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {

                //Insert MOI NHAT

                string q = "INSERT INTO `t_manfactory` (`ID_MA`, `ID_NV`, `ID_CUST`, `MAN_NO`,DATE_MAN,`FINAL_PAYMENT_DATE`,`CUST_PASSWORD`,`CUST_CONTACT`,`CUST_TAX`,`NOTES`) VALUES (@ID_MA, @ID_NV, @ID_CUST, @MAN_NO,@DATE_MAN,@FINAL_PAYMENT_DATE,@CUST_PASSWORD,@CUST_CONTACT,@CUST_TAX,@NOTES);Select Last_Insert_Id();";


                MySqlCommand cmd = new MySqlCommand(q, conn, trans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("ID_MA", bill.ID_MA);
                cmd.Parameters.AddWithValue("ID_NV", bill.ID_NV);
                cmd.Parameters.AddWithValue("ID_CUST", bill.ID_CUST);
                cmd.Parameters.AddWithValue("MAN_NO", bill.MAN_NO);
                cmd.Parameters.AddWithValue("DATE_MAN", bill.DATE_MAN);
                cmd.Parameters.AddWithValue("FINAL_PAYMENT_DATE", bill.FINAL_PAYMENT_DATE);
                cmd.Parameters.AddWithValue("CUST_PASSWORD", bill.CUST_PASSWORD);
                cmd.Parameters.AddWithValue("CUST_CONTACT", bill.CUST_CONTACT);
                cmd.Parameters.AddWithValue("CUST_TAX", bill.CUST_TAX);
                cmd.Parameters.AddWithValue("NOTES", bill.NOTES);
                // Executing the header insert sets LastInsertedId on this command. It must be read
                // here, before any detail insert, because the detail rows need the header's key.
                cmd.ExecuteNonQuery();
                iD_PK = (int)cmd.LastInsertedId;
                // Each DT_ORDER row becomes one t_manfactory_product row. The row must have the
                // columns ID_ORD, ID_ORD_P, ORDER_NO, ORD_NAME, ORD_UNITS, ORD_QTY, ORD_UNIT_PRICE
                // and AMOUNT_LINE. If one is missing, the DataRow indexer throws
                // ArgumentException, which the MySqlException handler does not catch, so it
                // reaches the caller. An empty table inserts nothing, and the header is still
                // committed.
                foreach (DataRow d in bill.DT_ORDER.Rows)
                {
                    // The key column gets NULL so that MySQL assigns the auto-increment value. A
                    // fresh command is built for each row, and its parameters are bound to that
                    // row only.
                    string insert_detail = "INSERT INTO `t_manfactory_product` (`ID_MAN_P`, `ID_MAN`, `ID_ORDER`, `PRODUCT_ID`, `PRODUCT_NO`, `PRODUCT_NAME`, `UNITS`, `QTY`, `UNIT_PRICE`, `AMOUNT_LINE`) VALUES(NULL, @ID_MAN, @ID_ORDER, @PRODUCT_ID, @PRODUCT_NO, @PRODUCT_NAME, @UNITS, @QTY, @UNIT_PRICE, @AMOUNT_LINE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    // Every detail row carries the id just taken from the header insert. This ties
                    // the row to the new order and is the id that the update and delete methods
                    // later filter on.
                    cmdd.Parameters.AddWithValue("ID_MAN", iD_PK);
                    cmdd.Parameters.AddWithValue("ID_ORDER", d["ID_ORD"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NO", d["ORDER_NO"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NAME", d["ORD_NAME"]);
                    cmdd.Parameters.AddWithValue("UNITS", d["ORD_UNITS"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("UNIT_PRICE", d["ORD_UNIT_PRICE"]);
                    cmdd.Parameters.AddWithValue("AMOUNT_LINE", d["AMOUNT_LINE"]);
                    cmdd.ExecuteNonQuery();
                }

                // Each DT_INSTANC row becomes one t_manfactory_instance row. Its ORD_NO column
                // goes into ORDER_PRODUCT_ID, alongside ORD_QTY and NOTES, so the source table
                // must have those three columns.
                foreach (DataRow d in bill.DT_INSTANC.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_instance` (`ID_INSTANCE`, `ID_MAN`, `ORDER_PRODUCT_ID`, `QTY`, `NOTES`) VALUES (NULL, @ID_MAN, @ORDER_PRODUCT_ID, @QTY, @NOTES)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;
                    cmdd.Parameters.AddWithValue("ID_MAN", iD_PK);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORD_NO"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("NOTES", d["NOTES"]);
                    cmdd.ExecuteNonQuery();
                }
                // DT_SERIAL rows are read by the same names as the t_manfactory_serial columns:
                // PRODUCT_ID, ORDER_PRODUCT_ID, INSTANCE_ID, OPERATION_ID, OPERATION_NAME,
                // SERIAL_NUMBER and BARCODE.
                foreach (DataRow d in bill.DT_SERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_serial` (`ID_SERIAL`, `ID_MAN`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `INSTANCE_ID`, `OPERATION_ID`, `OPERATION_NAME`, `SERIAL_NUMBER`, `BARCODE`) VALUES (NULL, @ID_MAN, @PRODUCT_ID, @ORDER_PRODUCT_ID, @INSTANCE_ID, @OPERATION_ID, @OPERATION_NAME, @SERIAL_NUMBER, @BARCODE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_MAN", iD_PK);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORDER_PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("INSTANCE_ID", d["INSTANCE_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_ID", d["OPERATION_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_NAME", d["OPERATION_NAME"]);
                    cmdd.Parameters.AddWithValue("SERIAL_NUMBER", d["SERIAL_NUMBER"]);
                    cmdd.Parameters.AddWithValue("BARCODE", d["BARCODE"]);
                    cmdd.ExecuteNonQuery();
                }

                // Each DT_MATERIAL row gives one t_manfactory_material row, read from the columns
                // ID_ORD_P, PROD_ID and MATERIAL_ID.
                foreach (DataRow d in bill.DT_MATERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_material` (`ID_BILL_MATERIAL`, `ID_MAN`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `MATERIAL_ID`) VALUES (NULL, @ID_MAN, @ORDER_PRODUCT_ID, @PRODUCT_ID, @MATERIAL_ID)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_MAN", iD_PK);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PROD_ID"]);
                    cmdd.Parameters.AddWithValue("MATERIAL_ID", d["MATERIAL_ID"]);
                    cmdd.ExecuteNonQuery();
                }




                // The commit comes only after all four loops have finished. A MySQL failure on any
                // earlier statement goes to the catch below and rolls back the header as well, so
                // no header is left without its details.
                trans.Commit();
                return iD_PK;
            }
            catch (MySqlException mySqlException)
            {
                // Rolling back drops the header and any detail rows already inserted in this call.
                trans.Rollback();
                // 0 is the failure value returned to callers. No real auto-increment key is 0, so
                // it cannot be mistaken for an id.
                iD_PK = 0;
                // Only a duplicate-key error is rethrown. For example, a duplicate unique value
                // reaches the caller as an exception, while any other MySQL error, such as a lost
                // connection, ends as a plain return of 0.
                if (mySqlException.Number == (int)MySqlErrorCode.DuplicateKeyEntry)
                {
                    throw mySqlException;
                }
            }
            finally
            {
                // Runs on success, after a rethrow and after a swallowed error alike, so the
                // connection is closed on every path once it has been opened.
                conn.Close();
            }
            // Reached only when the catch block swallowed an error, so the value returned here is
            // 0.
            return iD_PK;
        }
        /// <summary>
        /// Rewrites the header for bill.ID_MAN. The product, instance, serial and material rows are
        /// deleted and then inserted again from the bill's tables. Returns true only after the commit.
        /// </summary>
        public static bool? PATERN_UPDATE(MANFACT bill)
        {
            bool kq = false;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // As in PATERN_ADD, the connection is opened outside the try, so a failed Open reaches
            // the caller without a rollback.
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {


                // The header is matched on bill.ID_MAN. If no row has that id, the UPDATE changes
                // nothing, but the deletes and inserts below still run and write detail rows under
                // that id.
                string q = "UPDATE `t_manfactory` SET `ID_MA` = @ID_MA, `ID_NV` = @ID_NV, `ID_CUST` = @ID_CUST, `MAN_NO` = @MAN_NO,`DATE_MAN` = @DATE_MAN,`FINAL_PAYMENT_DATE` = @FINAL_PAYMENT_DATE,`CUST_PASSWORD` = @CUST_PASSWORD,`CUST_CONTACT` = @CUST_CONTACT,`CUST_TAX` = @CUST_TAX,`NOTES` = @NOTES WHERE `ID_MAN` = @ID_MAN;";

                MySqlCommand cmd = new MySqlCommand(q, conn, trans);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                cmd.Parameters.AddWithValue("ID_MA", bill.ID_MA);
                cmd.Parameters.AddWithValue("ID_NV", bill.ID_NV);
                cmd.Parameters.AddWithValue("ID_CUST", bill.ID_CUST);
                cmd.Parameters.AddWithValue("MAN_NO", bill.MAN_NO);
                cmd.Parameters.AddWithValue("DATE_MAN", bill.DATE_MAN);
                cmd.Parameters.AddWithValue("FINAL_PAYMENT_DATE", bill.FINAL_PAYMENT_DATE);
                cmd.Parameters.AddWithValue("CUST_PASSWORD", bill.CUST_PASSWORD);
                cmd.Parameters.AddWithValue("CUST_CONTACT", bill.CUST_CONTACT);
                cmd.Parameters.AddWithValue("CUST_TAX", bill.CUST_TAX);
                cmd.Parameters.AddWithValue("NOTES", bill.NOTES);
                cmd.ExecuteNonQuery();

                // All four detail deletes run before any insert, so the inserts never meet the old
                // rows. Re-inserted rows get new auto-increment keys, and a detail row that is in
                // the database but not in the bill's tables is gone once this commits.
                string delete_product_sql = "DELETE FROM `t_manfactory_product` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmddd = new MySqlCommand(delete_product_sql, conn, trans);
                cmddd.CommandType = CommandType.Text;
                cmddd.ExecuteNonQuery();

                string delete_instance_sql = "DELETE FROM `t_manfactory_instance` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmdddd = new MySqlCommand(delete_instance_sql, conn, trans);
                cmdddd.CommandType = CommandType.Text;
                cmdddd.ExecuteNonQuery();

                string delete_serial_sql = "DELETE FROM `t_manfactory_serial` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmddddd = new MySqlCommand(delete_serial_sql, conn, trans);
                cmddddd.CommandType = CommandType.Text;
                cmddddd.ExecuteNonQuery();

                string delete_material_sql = "DELETE FROM `t_manfactory_material` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand delete_material = new MySqlCommand(delete_material_sql, conn, trans);
                delete_material.CommandType = CommandType.Text;
                delete_material.ExecuteNonQuery();

                // The four insert loops expect the same source columns as in PATERN_ADD. They tag
                // each row with bill.ID_MAN, because here the header already exists and no new key
                // is created.
                foreach (DataRow d in bill.DT_ORDER.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_product` (`ID_MAN_P`, `ID_MAN`, `ID_ORDER`, `PRODUCT_ID`, `PRODUCT_NO`, `PRODUCT_NAME`, `UNITS`, `QTY`, `UNIT_PRICE`, `AMOUNT_LINE`) VALUES (NULL, @ID_MAN, @ID_ORDER, @PRODUCT_ID, @PRODUCT_NO, @PRODUCT_NAME, @UNITS, @QTY, @UNIT_PRICE, @AMOUNT_LINE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                    cmdd.Parameters.AddWithValue("ID_ORDER", d["ID_ORD"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NO", d["ORDER_NO"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NAME", d["ORD_NAME"]);
                    cmdd.Parameters.AddWithValue("UNITS", d["ORD_UNITS"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("UNIT_PRICE", d["ORD_UNIT_PRICE"]);
                    cmdd.Parameters.AddWithValue("AMOUNT_LINE", d["AMOUNT_LINE"]);
                    cmdd.ExecuteNonQuery();
                }

                foreach (DataRow d in bill.DT_INSTANC.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_instance` (`ID_INSTANCE`, `ID_MAN`, `ORDER_PRODUCT_ID`, `QTY`, `NOTES`) VALUES (NULL, @ID_MAN, @ORDER_PRODUCT_ID, @QTY, @NOTES)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;
                    cmdd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORD_NO"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("NOTES", d["NOTES"]);
                    cmdd.ExecuteNonQuery();
                }
                foreach (DataRow d in bill.DT_SERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_serial` (`ID_SERIAL`, `ID_MAN`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `INSTANCE_ID`, `OPERATION_ID`, `OPERATION_NAME`, `SERIAL_NUMBER`, `BARCODE`) VALUES (NULL, @ID_MAN, @PRODUCT_ID, @ORDER_PRODUCT_ID, @INSTANCE_ID, @OPERATION_ID, @OPERATION_NAME, @SERIAL_NUMBER, @BARCODE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORDER_PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("INSTANCE_ID", d["INSTANCE_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_ID", d["OPERATION_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_NAME", d["OPERATION_NAME"]);
                    cmdd.Parameters.AddWithValue("SERIAL_NUMBER", d["SERIAL_NUMBER"]);
                    cmdd.Parameters.AddWithValue("BARCODE", d["BARCODE"]);
                    cmdd.ExecuteNonQuery();
                }

                foreach (DataRow d in bill.DT_MATERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_manfactory_material` (`ID_BILL_MATERIAL`, `ID_MAN`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `MATERIAL_ID`) VALUES (NULL, @ID_MAN, @ORDER_PRODUCT_ID, @PRODUCT_ID, @MATERIAL_ID)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PROD_ID"]);
                    cmdd.Parameters.AddWithValue("MATERIAL_ID", d["MATERIAL_ID"]);
                    cmdd.ExecuteNonQuery();
                }

                // kq is set only after the commit succeeds. A caller that sees true knows the
                // header and every detail table were replaced together.
                trans.Commit();
                kq = true;
            }
            catch (MySqlException MySqlException)
            {
                // Any MySQL error rolls back the header update and all deletes and inserts,
                // leaving the previous rows in place. A duplicate key is rethrown; any other error
                // gives false. The bool? result is never null on any path shown.
                trans.Rollback();
                kq = false;
                if (MySqlException.Number == (int)MySqlErrorCode.DuplicateKeyEntry)
                {
                    throw MySqlException;
                }
            }
            finally
            {
                conn.Close();
            }
            // Returns true after a commit, or false after a swallowed MySQL error.
            return kq;
        }

        /// <summary>
        /// Deletes the header and every detail table for bill.ID_MAN inside one transaction, so a
        /// failure part way through leaves all rows in place. Returns true only after the commit.
        /// The notes argument is not read.
        /// </summary>
        public static bool? PATERN_DELETE(MANFACT bill, String notes)
        {
            bool kq = false;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {

                // The header and the four detail tables are removed one after another on the same
                // transaction. An id with no rows deletes nothing, yet the commit still succeeds
                // and the method returns true.
                string q_manfactory = "DELETE FROM `t_manfactory` WHERE `ID_MAN` = " + bill.ID_MAN;

                MySqlCommand cmd = new MySqlCommand(q_manfactory, conn, trans);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();

                string q_manfactory_product = "DELETE FROM `t_manfactory_product` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmdo = new MySqlCommand(q_manfactory_product, conn, trans);
                cmdo.CommandType = CommandType.Text;
                cmdo.ExecuteNonQuery();

                string d_manfactory_instance = "DELETE FROM `t_manfactory_instance` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmdd = new MySqlCommand(d_manfactory_instance, conn, trans);
                cmdd.CommandType = CommandType.Text;
                cmdd.ExecuteNonQuery();

                string d_manfactory_serial = "DELETE FROM `t_manfactory_serial` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmddd = new MySqlCommand(d_manfactory_serial, conn, trans);
                cmddd.CommandType = CommandType.Text;
                cmddd.ExecuteNonQuery();

                string d_manfactory_material = "DELETE FROM `t_manfactory_material` WHERE ID_MAN = " + bill.ID_MAN;

                MySqlCommand cmdddd = new MySqlCommand(d_manfactory_material, conn, trans);
                cmdddd.CommandType = CommandType.Text;
                cmdddd.ExecuteNonQuery();

                trans.Commit();
                kq = true;
            }
            catch (MySqlException MySqlException)
            {
                // Every MySqlException is rolled back and reported only as false. Unlike
                // PATERN_UPDATE, not even a duplicate-key error is rethrown. The finally block
                // closes the connection again after this.
                trans.Rollback();
                conn.Close();
                kq = false;

            }
            finally
            {
                conn.Close();
            }
            return kq;
        }
        /// <summary>
        /// Loads one manufacturing order. The header comes from a single query joined to t_customer
        /// and t_user and is copied field by field into a MANFACT. The detail tables are then
        /// fetched with separate queries through DAL_GENERAL.select. When no header matches, the
        /// result is returned at once with ID_MAN set to 0, and its detail tables are not loaded.
        /// </summary>
        public static MANFACT PATERN_GET_BY_ID(int BIL_ID)
        {
            DataTable bill = new DataTable();
            DataTable detail_bill = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            MANFACT Obj_m = new MANFACT();
            // ID_MAN is set to the requested id first. It is overwritten with the stored id when
            // the header is found, or with 0 when it is not.
            Obj_m.ID_MAN = BIL_ID;
            conn.ConnectionString = DAL_GENERAL.str_connection_string;

            // The LEFT JOINs keep the header row even when the customer or user row is missing.
            // E_NAME and C_NAME are then NULL. BIL_ID is an int, so its text in the query is only
            // digits and a sign.
            string str = @"SELECT `t_manfactory`.`ID_MAN`,`t_manfactory`.`ID_MA`,`t_manfactory`.`ID_NV`,`t_manfactory`.`ID_CUST`,`t_manfactory`.`MAN_NO`,`t_manfactory`.`DATE_MAN`,`t_manfactory`.`NOTES`,`t_manfactory`.`FINAL_PAYMENT_DATE`,`t_manfactory`.`CUST_PASSWORD`,`t_manfactory`.`CUST_CONTACT`,`t_manfactory`.`CUST_TAX`,`t_user`.`NAME` AS E_NAME, `t_customer`.`NAME` AS C_NAME 
FROM `t_manfactory` 
    LEFT JOIN `t_customer` ON `t_manfactory`.ID_CUST = `t_customer`.ID_CUST  
    LEFT JOIN `t_user` ON `t_manfactory`.ID_NV = `t_user`.ID 
WHERE `t_manfactory`.ID_MAN=" + BIL_ID;

            try
            {
                conn.Open();
                MySqlDataAdapter bill_adapter = new MySqlDataAdapter(str, conn);

                // Fill uses the connection already opened above. Only the first row of the result
                // is read below.
                int rows_bill = bill_adapter.Fill(bill);
                if (bill.Rows.Count > 0)
                {
                    Obj_m.ID_MAN = Convert.ToInt32(bill.Rows[0]["ID_MAN"]);
                    Obj_m.MAN_NO = Convert.ToInt64(bill.Rows[0]["MAN_NO"]);
                    // Convert.ToDateTime and Convert.ToInt32 throw InvalidCastException on DBNull,
                    // so a NULL date or id column stops the load, while Convert.ToString turns
                    // DBNull into an empty string. That InvalidCastException is not a
                    // MySqlException and reaches the caller after finally closes the connection.
                    Obj_m.DATE_MAN = Convert.ToDateTime(bill.Rows[0]["DATE_MAN"]);
                    Obj_m.FINAL_PAYMENT_DATE = Convert.ToDateTime(bill.Rows[0]["FINAL_PAYMENT_DATE"]);
                    Obj_m.CUST_PASSWORD = Convert.ToString(bill.Rows[0]["CUST_PASSWORD"]);
                    Obj_m.CUST_CONTACT = Convert.ToString(bill.Rows[0]["CUST_CONTACT"]);
                    Obj_m.CUST_TAX = Convert.ToString(bill.Rows[0]["CUST_TAX"]);
                    Obj_m.NOTES = Convert.ToString(bill.Rows[0]["NOTES"]);
                    Obj_m.ID_MA = Convert.ToInt32(bill.Rows[0]["ID_MA"]);
                    Obj_m.ID_NV = Convert.ToInt32(bill.Rows[0]["ID_NV"]);
                    Obj_m.ID_CUST = Convert.ToInt32(bill.Rows[0]["ID_CUST"]);

                }
                else
                {
                    // ID_MAN of 0 is how callers learn that no order has this id. The other fields
                    // stay at the defaults of a new MANFACT.
                    Obj_m.ID_MAN = 0;
                    return Obj_m;
                }

                /* 
                 * CHI TIET HÓA ĐƠN
                 */

                String tbl = "t_customer";
                if (DAL_GENERAL.current_settings.material_name_type == 1)
                    tbl = "kh_quoctesss";

                string ss = @"SELECT `ID_MAN_P`, `ID_MAN`, `t_manfactory_product`.`ID_ORDER`,`t_manfactory_product`.`PRODUCT_ID` AS ID_ORD_P, `t_manfactory_product`.`PRODUCT_NO` AS ORDER_NO, `t_manfactory_product`.`PRODUCT_NAME` AS ORD_NAME, `t_manfactory_product`.`UNITS` AS ORD_UNITS, `t_manfactory_product`.`QTY` AS ORD_QTY, `t_manfactory_product`.`UNIT_PRICE` AS ORD_UNIT_PRICE, `t_manfactory_product`.`AMOUNT_LINE`  , `t_order`.`DATE_ORD` 

						FROM `t_manfactory_product`,`t_order`
							
						 WHERE `t_manfactory_product`.`ID_ORDER` = `t_order`.`ID_ORD` AND ID_MAN = " + Convert.ToInt32(bill.Rows[0]["ID_MAN"]);
                DataTable temp = DAL_GENERAL.select(ss);
                // Each detail table is selected by the ID_MAN read back from the header row, not
                // by the argument, through DAL_GENERAL.select rather than through conn.
                Obj_m.DT_ORDER = DAL_GENERAL.select(@"SELECT * FROM `t_manfactory_product` WHERE `ID_MAN` = " + Convert.ToInt32(bill.Rows[0]["ID_MAN"]));

                Obj_m.DT_INSTANC = DAL_GENERAL.select(@"SELECT * FROM `t_manfactory_instance` WHERE `ID_MAN` = " + Convert.ToInt32(bill.Rows[0]["ID_MAN"]));
                Obj_m.DT_SERIAL = DAL_GENERAL.select(@"SELECT * FROM `t_manfactory_serial` WHERE `ID_MAN` = " + Convert.ToInt32(bill.Rows[0]["ID_MAN"]));
                
            }
            catch (MySqlException MySqlException)
            {
                // MySQL errors from the header query or the detail selects are passed on to the
                // caller unchanged.
                throw MySqlException;
            }
            finally
            {
                conn.Close();
            }
            // Reached only when the header was found, with all header fields and the three detail
            // tables filled in.
            return Obj_m;
        }

        /*======================================
        == BILL
        ========================================*/

        public static int Bill_New_NO()
        {
            // Works like Patern_New_NO but over t_bill.BIL_NO. An empty table gives 1, and a
            // highest BIL_NO of 15 gives 16. Nothing is written, so the number is taken only once
            // BILL_ADD stores it.
            MySqlCommand cmd = new MySqlCommand();
            int query;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;

            string str = "select ifnull(MAX(BIL_NO),0)+1 from `t_bill`";

            cmd.CommandText = str;
            try
            {
                conn.Open();
                query = Convert.ToInt32(cmd.ExecuteScalar());
                return query;
            }

            catch (Exception ex)
            {
                // Any failure reaches the caller, and the connection is still closed in finally.
                throw ex;
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Writes a bill in one transaction. First the t_bill header and its four detail tables.
        /// Then a t_bill_input header and its products. Then, depending on input.PAY_MONEY and
        /// input.CANCEL_INVOICE_NO, up to two t_stocke entries, each with t_move rows. It returns
        /// the new t_bill id. On a MySqlException it rolls back and returns 0, except for a
        /// duplicate key, which is rethrown.
        /// </summary>
        public static int BILL_ADD(MANFACT bill, BILL input, BILL output)
        {
            int iD_PK = 0;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // Opened outside the try, so a connection failure reaches the caller with no
            // transaction to roll back.
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {
                /* ADD BILL MANFACTORY INFORMATION*/
                string insert_main = @"INSERT INTO `t_bill` (`ID_MA`, `BIL_NO`, `ID_MAN`, `BIL_PASSWORD`, `BIL_PAY_METHOD`, `PAY_MONEY`, `CANCEL_INVOICE_NO`, `CANCEL_INVOICE_DATE`, `BIL_TAX`, `NOTES`) VALUES (@ID_MA, @BIL_NO, @ID_MAN, @BIL_PASSWORD, @BIL_PAY_METHOD, @PAY_MONEY, @CANCEL_INVOICE_NO, @CANCEL_INVOICE_DATE, @BIL_TAX, @NOTES) ";

                MySqlCommand cmd = new MySqlCommand(insert_main, conn, trans);
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.AddWithValue("ID_MA", bill.ID_MA);
                // The BIL_NO column takes bill.BIL_NUMBER. The other header values come straight
                // from the MANFACT passed in.
                cmd.Parameters.AddWithValue("BIL_NO", bill.BIL_NUMBER);
                cmd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                // A null cancel number is sent as DBNull.Value, so the column is stored as SQL
                // NULL. Later in this method, that same null test on the input bill decides
                // whether the first stock entry is written.
                if (bill.CANCEL_INVOICE_NO == null)
                    cmd.Parameters.AddWithValue("CANCEL_INVOICE_NO", DBNull.Value);
                else
                    cmd.Parameters.AddWithValue("CANCEL_INVOICE_NO", bill.CANCEL_INVOICE_NO);

                cmd.Parameters.AddWithValue("NOTES", bill.NOTES);
                cmd.Parameters.AddWithValue("BIL_PASSWORD", bill.BIL_PASSWORD);
                cmd.Parameters.AddWithValue("BIL_PAY_METHOD", bill.BIL_PAY_METHOD);
                cmd.Parameters.AddWithValue("PAY_MONEY", bill.PAY_MONEY);
                cmd.Parameters.AddWithValue("CANCEL_INVOICE_DATE", bill.CANCEL_INVOICE_DATE);
                cmd.Parameters.AddWithValue("BIL_TAX", bill.BIL_TAX);
                cmd.ExecuteNonQuery();

                // The new t_bill key. The four detail loops use it, and it is also written as
                // ID_BILL of the t_bill_input header below.
                iD_PK = (int)cmd.LastInsertedId;

                // The four bill detail loops read the same source columns as the matching loops in
                // PATERN_ADD. Each row is tagged with the new t_bill id.
                foreach (DataRow d in bill.DT_ORDER.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_product` (`ID_BILL_P`, `ID_BILL`, `ID_ORDER`, `PRODUCT_ID`, `PRODUCT_NO`, `PRODUCT_NAME`, `UNITS`, `QTY`, `UNIT_PRICE`, `AMOUNT_LINE`) VALUES (NULL, @ID_BILL, @ID_ORDER, @PRODUCT_ID, @PRODUCT_NO, @PRODUCT_NAME, @UNITS, @QTY, @UNIT_PRICE, @AMOUNT_LINE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_BILL", iD_PK);
                    cmdd.Parameters.AddWithValue("ID_ORDER", d["ID_ORD"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NO", d["ORDER_NO"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NAME", d["ORD_NAME"]);
                    cmdd.Parameters.AddWithValue("UNITS", d["ORD_UNITS"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("UNIT_PRICE", d["ORD_UNIT_PRICE"]);
                    cmdd.Parameters.AddWithValue("AMOUNT_LINE", d["AMOUNT_LINE"]);
                    cmdd.ExecuteNonQuery();
                }

                foreach (DataRow d in bill.DT_INSTANC.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_instance` (`ID_INSTANCE`, `ID_BILL`, `ORDER_PRODUCT_ID`, `QTY`, `NOTES`) VALUES (NULL, @ID_BILL, @ORDER_PRODUCT_ID, @QTY, @NOTES)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;
                    cmdd.Parameters.AddWithValue("ID_BILL", iD_PK);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORD_NO"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("NOTES", d["NOTES"]);
                    cmdd.ExecuteNonQuery();
                }
                foreach (DataRow d in bill.DT_SERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_serial` (`ID_SERIAL`, `ID_BILL`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `INSTANCE_ID`, `OPERATION_ID`, `OPERATION_NAME`, `SERIAL_NUMBER`, `BARCODE`) VALUES (NULL, @ID_BILL, @PRODUCT_ID, @ORDER_PRODUCT_ID, @INSTANCE_ID, @OPERATION_ID, @OPERATION_NAME, @SERIAL_NUMBER, @BARCODE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_BILL", iD_PK);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORDER_PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("INSTANCE_ID", d["INSTANCE_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_ID", d["OPERATION_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_NAME", d["OPERATION_NAME"]);
                    cmdd.Parameters.AddWithValue("SERIAL_NUMBER", d["SERIAL_NUMBER"]);
                    cmdd.Parameters.AddWithValue("BARCODE", d["BARCODE"]);
                    cmdd.ExecuteNonQuery();
                }

                foreach (DataRow d in bill.DT_MATERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_material` (`ID_BILL_MATERIAL`, `ID_BILL`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `MATERIAL_ID`) VALUES (NULL, @ID_BILL, @ORDER_PRODUCT_ID, @PRODUCT_ID, @MATERIAL_ID)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_BILL", iD_PK);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PROD_ID"]);
                    cmdd.Parameters.AddWithValue("MATERIAL_ID", d["MATERIAL_ID"]);
                    cmdd.ExecuteNonQuery();
                }


                /* ADD INPUT BILL INFORMATION*/

                int i_ID_BILL_I;
                // The t_bill_input header takes the bill's own id, which the update and delete look
                // for, and is written before its products so that LastInsertedId gives it to them.
                String insert_bill_input = @"INSERT INTO `t_bill_input` (`ID_BILL`, `ID_MA`, `ID_CUST`, `ID_NV`,`BIL_NO`,`TYPE`, `DATE_BILL`, `OBJ_SELLER`, `OBJ_BUYER`, `DATE_USE`, `PAY_MONEY`, `CANCEL_INVOICE_NO`, `CANCEL_INVOICE_DATE`, `BIL_TAX`, `NOTES`) VALUES (@ID_BILL, @ID_MA, @ID_CUST, @ID_NV, @BIL_NO,@TYPE,@DATE_BILL, @OBJ_SELLER,@OBJ_BUYER, @DATE_USE, @PAY_MONEY, @CANCEL_INVOICE_NO, @CANCEL_INVOICE_DATE, @BIL_TAX, @NOTES)";
                MySqlCommand cmds = new MySqlCommand(insert_bill_input, conn, trans);
                cmds.CommandType = CommandType.Text;
                // ID_BILL is the t_bill key taken above, which links the input header to this
                // bill.
                cmds.Parameters.AddWithValue("ID_BILL", iD_PK);
                cmds.Parameters.AddWithValue("ID_MA", input.ID_MA);

                // A customer id of 0 is stored as NULL rather than 0.
                if (input.ID_CUST == 0)
                    cmds.Parameters.AddWithValue("ID_CUST", DBNull.Value);
                else
                    cmds.Parameters.AddWithValue("ID_CUST", input.ID_CUST);

                cmds.Parameters.AddWithValue("ID_NV", input.ID_NV);
                cmds.Parameters.AddWithValue("BIL_NO", input.BIL_NO);
                cmds.Parameters.AddWithValue("TYPE", input.TYPE);
                cmds.Parameters.AddWithValue("DATE_BILL", input.DATE_BILL);
                cmds.Parameters.AddWithValue("OBJ_SELLER", input.OBJ_SELLER);
                cmds.Parameters.AddWithValue("OBJ_BUYER", input.OBJ_BUYER);
                cmds.Parameters.AddWithValue("DATE_USE", input.DATE_USE);
                cmds.Parameters.AddWithValue("PAY_MONEY", input.PAY_MONEY);
                if (input.CANCEL_INVOICE_NO == null)
                    cmds.Parameters.AddWithValue("CANCEL_INVOICE_NO", DBNull.Value);
                else
                    cmds.Parameters.AddWithValue("CANCEL_INVOICE_NO", input.CANCEL_INVOICE_NO);
                cmds.Parameters.AddWithValue("CANCEL_INVOICE_DATE", input.CANCEL_INVOICE_DATE);
                cmds.Parameters.AddWithValue("BIL_TAX", input.BIL_TAX);
                cmds.Parameters.AddWithValue("NOTES", input.NOTES);
                cmds.ExecuteNonQuery();
                i_ID_BILL_I = (int)cmds.LastInsertedId;

                // DT_ORDER is written a second time, into t_bill_input_product. This copy also
                // needs a TYPE_PRODUCT column in each row, and each row is tagged with the
                // t_bill_input key held in i_ID_BILL_I.
                foreach (DataRow d in bill.DT_ORDER.Rows)
                {
                    string insert_detail = @"INSERT INTO `t_bill_input_product` (`ID_BILL_P`, `ID_BILL`, `ID_ORDER`, `PRODUCT_ID`, `PRODUCT_NO`, `PRODUCT_NAME`, `UNITS`, `QTY`, `UNIT_PRICE`, `AMOUNT_LINE`,`TYPE_PRODUCT`) VALUES (NULL, @ID_BILL, @ID_ORDER, @PRODUCT_ID, @PRODUCT_NO, @PRODUCT_NAME, @UNITS, @QTY, @UNIT_PRICE, @AMOUNT_LINE, @TYPE_PRODUCT)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;
                    cmdd.Parameters.AddWithValue("ID_BILL", i_ID_BILL_I);
                    cmdd.Parameters.AddWithValue("ID_ORDER", d["ID_ORD"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NO", d["ORDER_NO"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NAME", d["ORD_NAME"]);
                    cmdd.Parameters.AddWithValue("UNITS", d["ORD_UNITS"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("UNIT_PRICE", d["ORD_UNIT_PRICE"]);
                    cmdd.Parameters.AddWithValue("AMOUNT_LINE", d["AMOUNT_LINE"]);
                    cmdd.Parameters.AddWithValue("TYPE_PRODUCT", d["TYPE_PRODUCT"]);
                    cmdd.ExecuteNonQuery();
                }
                // The whole stock section depends on input.PAY_MONEY. With 3, no t_stocke or
                // t_move row is written, and the method goes straight to the commit.
                if (input.PAY_MONEY != 3)   //chua thanh toan thi xuat phieu nhap
                {
                    // The first stock entry is written only when the input bill has no cancel
                    // number. Its money, type, employee and date come from the output bill.
                    if (input.CANCEL_INVOICE_NO == null)   //hóa don nhap
                    {
                        // dt_move starts as an empty table. It becomes output.DT_MOVE for
                        // PAY_MONEY 0 and output.DT_RMOVE for 4. For any other value it stays
                        // empty, giving an entry with ENT_NO 1 and no t_move rows.
                        DataTable dt_move = new DataTable();
                        if (input.PAY_MONEY == 0) dt_move = output.DT_MOVE;
                        else if (input.PAY_MONEY == 4) dt_move = output.DT_RMOVE;
                        string insert_detail_stocke = "INSERT INTO `t_stocke` (`ID_ENT`, `DATE_ENT`, `TYPE`, `ID_NV`,`ID_TAX`, `BILL_NO`, `ENT_NO`, `PASSWORD`, `ENTERING_PERSON`, `ENT_MONEY_BEFORE_VAT`, `VAT`, `VAT_MONEY_ENT`, `CASH_PAYMENT`, `DEBIT_OF_SUPPLIER`, `NOTES`, `DELETE_F`,`ENT_FOREIGN_CURRENCY`,`COINES`) VALUES (NULL, @DATE_ENT, @TYPE, @ID_NV,@ID_TAX, @BILL_NO, @ENT_NO, @PASSWORD, @ENTERING_PERSON, @ENT_MONEY_BEFORE_VAT, @VAT, @VAT_MONEY_ENT, @CASH_PAYMENT, @DEBIT_OF_SUPPLIER, @NOTES, '0', @ENT_FOREIGN_CURRENCY, @COINES);Select Last_Insert_Id();";
                        cmd = new MySqlCommand(insert_detail_stocke, conn, trans);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("DATE_ENT", output.DATE_BILL);
                        cmd.Parameters.AddWithValue("TYPE", output.TYPE);
                        cmd.Parameters.AddWithValue("ID_NV", output.ID_NV);
                        cmd.Parameters.AddWithValue("ID_TAX", input.ID_CUST);
                        cmd.Parameters.AddWithValue("BILL_NO", input.BIL_NO);
                        // ENT_NO is one more than the number of move rows. With four rows in
                        // dt_move it is 5.
                        cmd.Parameters.AddWithValue("ENT_NO", dt_move.Rows.Count + 1);
                        cmd.Parameters.AddWithValue("PASSWORD", input.ID_CUST);
                        // A null customer name is stored as an empty string, so ENTERING_PERSON is
                        // never NULL.
                        if (input.CUST_NAME == null)
                            cmd.Parameters.AddWithValue("ENTERING_PERSON", "");
                        else cmd.Parameters.AddWithValue("ENTERING_PERSON", input.CUST_NAME);
                        cmd.Parameters.AddWithValue("ENT_MONEY_BEFORE_VAT", output.ENT_MONEY_BEFORE_VAT);
                        cmd.Parameters.AddWithValue("VAT", output.VAT);
                        cmd.Parameters.AddWithValue("VAT_MONEY_ENT", output.VAT_MONEY_ENT);
                        cmd.Parameters.AddWithValue("CASH_PAYMENT", input.PAY_MONEY);
                        cmd.Parameters.AddWithValue("DEBIT_OF_SUPPLIER", input.PAY_MONEY);
                        cmd.Parameters.AddWithValue("NOTES", output.NOTES);
                        cmd.Parameters.AddWithValue("ENT_FOREIGN_CURRENCY", output.ENT_FOREIGN_CURRENCY);
                        // The test reads output.PAY_MONEY, while the count is looked up with
                        // input.PAY_MONEY. For example, if getQuantityExchange returns 10 and
                        // dt_move has 3 rows, COINES is "7" when output.PAY_MONEY is 4 and "10"
                        // otherwise. Either way it is bound as a string.
                        if (output.PAY_MONEY == 4)
                        {
                            cmd.Parameters.AddWithValue("COINES", (DAL_MNG.getQuantityExchange(input.PAY_MONEY) - dt_move.Rows.Count).ToString());
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("COINES", DAL_MNG.getQuantityExchange(input.PAY_MONEY).ToString());
                        }

                        cmd.ExecuteNonQuery();
                        // i_ID_BILL_I now holds the new t_stocke key. The t_bill_input key it held
                        // before is no longer needed once the input products are written.
                        i_ID_BILL_I = (int)cmd.LastInsertedId;

                        // Each move row needs the columns PRODUCT_ID, QTY, PRICE and PRODUCT_NO.
                        // It is tied to the t_stocke entry just written and dated with
                        // output.DATE_BILL.
                        foreach (DataRow d in dt_move.Rows)
                        {
                            string insert_detail_move = "INSERT INTO `t_move` (`ID_MOVE`, `ID_ENT`, `ID_PRO`, `AMOUNT`, `UNIT_PRICE`, `DELETE_F`, `PROD_NO`, `DATE_BILL`) VALUES (NULL, @ID_ENT, @ID_PRO, @AMOUNT, @UNIT_PRICE, '0', @PROD_NO, @DATE_BILL)";

                            MySqlCommand cmdd = new MySqlCommand(insert_detail_move, conn, trans);
                            cmdd.CommandType = CommandType.Text;

                            cmdd.Parameters.AddWithValue("ID_ENT", i_ID_BILL_I);
                            cmdd.Parameters.AddWithValue("ID_PRO", d["PRODUCT_ID"]);
                            cmdd.Parameters.AddWithValue("AMOUNT", d["QTY"]);
                            cmdd.Parameters.AddWithValue("UNIT_PRICE", d["PRICE"]);
                            cmdd.Parameters.AddWithValue("PROD_NO", d["PRODUCT_NO"]);
                            cmdd.Parameters.AddWithValue("DATE_BILL", output.DATE_BILL);
                            cmdd.ExecuteNonQuery();
                        }

                    }


                    // This second block does not depend on the cancel number. For PAY_MONEY 0 with
                    // no cancel number, both blocks run, giving two t_stocke entries that each get
                    // DT_MOVE's rows. With a cancel number set, only this one runs. For 1 with no
                    // cancel number, only the first one runs.
                    if (input.PAY_MONEY == 0 || input.PAY_MONEY == 4)    //phiếu nhập cho sản phẩm đã xuất
                    {
                        DataTable dt_move = new DataTable();
                        if (input.PAY_MONEY == 0) dt_move = output.DT_MOVE;
                        else if (input.PAY_MONEY == 4) dt_move = output.DT_RMOVE;
                        string insert_detail_stocke = @"INSERT INTO `t_stocke` (`ID_ENT`, `DATE_ENT`, `TYPE`, `ID_NV`,`ID_TAX`, `BILL_NO`, `ENT_NO`, `PASSWORD`, `ENTERING_PERSON`, `ENT_MONEY_BEFORE_VAT`, `VAT`, `VAT_MONEY_ENT`, `CASH_PAYMENT`, `DEBIT_OF_SUPPLIER`, `NOTES`, `DELETE_F`, `ENT_FOREIGN_CURRENCY`, `COINES`) VALUES (NULL, @DATE_ENT, @TYPE, @ID_NV, @ID_TAX, @BILL_NO, @ENT_NO, @PASSWORD, @ENTERING_PERSON, @ENT_MONEY_BEFORE_VAT, @VAT, @VAT_MONEY_ENT, @CASH_PAYMENT, @DEBIT_OF_SUPPLIER, @NOTES, '0', @ENT_FOREIGN_CURRENCY, @COINES);Select Last_Insert_Id();";
                        cmd = new MySqlCommand(insert_detail_stocke, conn, trans);
                        cmd.CommandType = CommandType.Text;

                        // Unlike the first entry, this one takes its date, type, employee, money
                        // and notes from the input bill.
                        cmd.Parameters.AddWithValue("DATE_ENT", input.DATE_BILL);
                        cmd.Parameters.AddWithValue("TYPE", input.TYPE);
                        cmd.Parameters.AddWithValue("ID_NV", input.ID_NV);
                        cmd.Parameters.AddWithValue("ID_TAX", input.ID_CUST);
                        cmd.Parameters.AddWithValue("BILL_NO", input.BIL_NO);
                        // Same numbering as the first entry: one more than the rows in dt_move, so
                        // two rows give ENT_NO 3.
                        cmd.Parameters.AddWithValue("ENT_NO", dt_move.Rows.Count + 1);
                        cmd.Parameters.AddWithValue("PASSWORD", input.ID_CUST);
                        if (input.CUST_NAME == null)
                            cmd.Parameters.AddWithValue("ENTERING_PERSON", "");
                        else cmd.Parameters.AddWithValue("ENTERING_PERSON", input.CUST_NAME);
                        cmd.Parameters.AddWithValue("ENT_MONEY_BEFORE_VAT", input.ENT_MONEY_BEFORE_VAT);
                        cmd.Parameters.AddWithValue("VAT", input.VAT);
                        cmd.Parameters.AddWithValue("VAT_MONEY_ENT", input.VAT_MONEY_ENT);
                        cmd.Parameters.AddWithValue("CASH_PAYMENT", input.PAY_MONEY);
                        cmd.Parameters.AddWithValue("DEBIT_OF_SUPPLIER", input.PAY_MONEY);
                        cmd.Parameters.AddWithValue("NOTES", input.NOTES);
                        cmd.Parameters.AddWithValue("ENT_FOREIGN_CURRENCY", input.ENT_FOREIGN_CURRENCY);
                        // Here the PAY_MONEY test reads the input bill, which is also the value
                        // passed to getQuantityExchange.
                        if (input.PAY_MONEY == 4)
                        {
                            cmd.Parameters.AddWithValue("COINES", (DAL_MNG.getQuantityExchange(input.PAY_MONEY) - dt_move.Rows.Count).ToString());
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("COINES", DAL_MNG.getQuantityExchange(input.PAY_MONEY).ToString());
                        }

                        cmd.ExecuteNonQuery();
                        // The key of this second t_stocke entry replaces the first, so the move
                        // rows below attach to this entry.
                        i_ID_BILL_I = (int)cmd.LastInsertedId;

                        // The move rows are the same dt_move rows as in the first block. Their
                        // DATE_BILL is still output.DATE_BILL, even though this entry's date is
                        // input.DATE_BILL.
                        foreach (DataRow d in dt_move.Rows)
                        {
                            string insert_detail_move = "INSERT INTO `t_move` (`ID_MOVE`, `ID_ENT`, `ID_PRO`, `AMOUNT`, `UNIT_PRICE`, `DELETE_F`,`PROD_NO`,`DATE_BILL`) VALUES (NULL, @ID_ENT, @ID_PRO, @AMOUNT, @UNIT_PRICE, '0', @PROD_NO, @DATE_BILL)";

                            MySqlCommand cmdd = new MySqlCommand(insert_detail_move, conn, trans);
                            cmdd.CommandType = CommandType.Text;

                            cmdd.Parameters.AddWithValue("ID_ENT", i_ID_BILL_I);
                            cmdd.Parameters.AddWithValue("ID_PRO", d["PRODUCT_ID"]);
                            cmdd.Parameters.AddWithValue("AMOUNT", d["QTY"]);
                            cmdd.Parameters.AddWithValue("UNIT_PRICE", d["PRICE"]);
                            cmdd.Parameters.AddWithValue("PROD_NO", d["PRODUCT_NO"]);
                            cmdd.Parameters.AddWithValue("DATE_BILL", output.DATE_BILL);
                            cmdd.ExecuteNonQuery();
                        }
                    }
                }





                // One commit covers the bill, its details, the input header and products, and
                // every stock and move row written above.
                trans.Commit();
                // The caller gets the t_bill key. The input and t_stocke keys are not returned.
                return iD_PK;
            }
            catch (MySqlException mySqlException)
            {
                // The rollback removes everything written in this call. As in PATERN_ADD, a
                // duplicate key is rethrown, and any other MySQL error ends in a return of 0.
                trans.Rollback();
                iD_PK = 0;
                if (mySqlException.Number == (int)MySqlErrorCode.DuplicateKeyEntry)
                {
                    throw mySqlException;
                }
            }
            finally
            {
                // Closes the connection on success, after a rethrow, and after a swallowed error.
                conn.Close();
            }
            // Reached only after a swallowed MySQL error, so 0 is returned.
            return iD_PK;
        }

        /// <summary>
        /// Rewrites the t_bill header. It deletes the bill's t_bill_input and t_bill_input_product
        /// rows and does not insert them again. It replaces the product, instance, serial and
        /// material rows. Returns true only after the commit.
        /// </summary>
        public static bool BILL_UPDATE(MANFACT bill)
        {
            bool kq = false;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            // Opened before the try, so an Open failure reaches the caller directly.
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {
                // The header is matched on bill.ID_BILL. If no row has that id, the UPDATE changes
                // nothing, while the deletes and inserts below still run for that id.
                string q = @"UPDATE `t_bill` SET `ID_MA` = @ID_MA, `BIL_NO` = @BIL_NO, `ID_MAN` = @ID_MAN, `BIL_PASSWORD` = @BIL_PASSWORD, `BIL_PAY_METHOD` = @BIL_PAY_METHOD, `PAY_MONEY` = @PAY_MONEY,`CANCEL_INVOICE_NO` = @CANCEL_INVOICE_NO,`CANCEL_INVOICE_DATE` = @CANCEL_INVOICE_DATE,`BIL_TAX` = @BIL_TAX,`NOTES` = @NOTES WHERE `ID_BILL` = @ID_BILL;";

                MySqlCommand cmd = new MySqlCommand(q, conn, trans);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("ID_BILL", bill.ID_BILL);
                cmd.Parameters.AddWithValue("ID_MA", bill.ID_MA);
                cmd.Parameters.AddWithValue("BIL_NO", bill.BIL_NUMBER);
                cmd.Parameters.AddWithValue("ID_MAN", bill.ID_MAN);
                cmd.Parameters.AddWithValue("BIL_PASSWORD", bill.BIL_PASSWORD);
                cmd.Parameters.AddWithValue("BIL_PAY_METHOD", bill.BIL_PAY_METHOD);
                cmd.Parameters.AddWithValue("PAY_MONEY", bill.PAY_MONEY);
                cmd.Parameters.AddWithValue("CANCEL_INVOICE_DATE", bill.CANCEL_INVOICE_DATE);
                cmd.Parameters.AddWithValue("BIL_TAX", bill.BIL_TAX);
                cmd.Parameters.AddWithValue("NOTES", bill.NOTES);
                // As in BILL_ADD, a null cancel number is stored as SQL NULL. Parameters are
                // matched by name, so adding this one last does not matter.
                if (bill.CANCEL_INVOICE_NO == null)
                    cmd.Parameters.AddWithValue("CANCEL_INVOICE_NO", DBNull.Value);
                else
                    cmd.Parameters.AddWithValue("CANCEL_INVOICE_NO", bill.CANCEL_INVOICE_NO);

                cmd.ExecuteNonQuery();

                /*Xóa phiếu xuất cũ*/
                String str_delete_b = "DELETE FROM `t_bill_input` WHERE `ID_BILL` = " + bill.ID_BILL;

                // Removes the t_bill_input rows whose ID_BILL is this bill's key. These are the
                // input headers that BILL_ADD linked to the bill.
                MySqlCommand cmd_b = new MySqlCommand(str_delete_b, conn, trans);
                cmd_b.CommandType = CommandType.Text;
                cmd_b.ExecuteNonQuery();

                String str_delete_bd = "DELETE FROM `t_bill_input_product` WHERE `ID_BILL` = " + bill.ID_BILL;

                MySqlCommand cmd_bd = new MySqlCommand(str_delete_bd, conn, trans);
                cmd_bd.CommandType = CommandType.Text;
                cmd_bd.ExecuteNonQuery();

                //DELETE BILL MANFACT

                String delete_product_sql = "DELETE FROM `t_bill_product` WHERE ID_BILL = " + bill.ID_BILL;

                // The four bill detail tables are cleared before the inserts below, so re-inserted
                // rows get new auto-increment keys. Rows not in the bill's tables do not return.
                MySqlCommand delete_product = new MySqlCommand(delete_product_sql, conn, trans);
                delete_product.CommandType = CommandType.Text;
                delete_product.ExecuteNonQuery();

                String delete_instance_sql = "DELETE FROM `t_bill_instance` WHERE ID_BILL = " + bill.ID_BILL;

                MySqlCommand delete_instance = new MySqlCommand(delete_instance_sql, conn, trans);
                delete_instance.CommandType = CommandType.Text;
                delete_instance.ExecuteNonQuery();

                String delete_serial_sql = "DELETE FROM `t_bill_serial` WHERE ID_BILL = " + bill.ID_BILL;

                MySqlCommand delete_serial = new MySqlCommand(delete_serial_sql, conn, trans);
                delete_serial.CommandType = CommandType.Text;
                delete_serial.ExecuteNonQuery();

                String delete_material_sql = "DELETE FROM `t_bill_material` WHERE ID_BILL = " + bill.ID_BILL;

                MySqlCommand delete_material = new MySqlCommand(delete_material_sql, conn, trans);
                delete_material.CommandType = CommandType.Text;
                delete_material.ExecuteNonQuery();

                // The insert loops read the same source columns as in BILL_ADD and tag each row
                // with bill.ID_BILL.
                foreach (DataRow d in bill.DT_ORDER.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_product` (`ID_BILL_P`, `ID_BILL`, `ID_ORDER`, `PRODUCT_ID`, `PRODUCT_NO`, `PRODUCT_NAME`, `UNITS`, `QTY`, `UNIT_PRICE`, `AMOUNT_LINE`) VALUES (NULL, @ID_BILL, @ID_ORDER, @PRODUCT_ID, @PRODUCT_NO, @PRODUCT_NAME, @UNITS, @QTY, @UNIT_PRICE, @AMOUNT_LINE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_BILL", bill.ID_BILL);
                    cmdd.Parameters.AddWithValue("ID_ORDER", d["ID_ORD"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NO", d["ORDER_NO"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_NAME", d["ORD_NAME"]);
                    cmdd.Parameters.AddWithValue("UNITS", d["ORD_UNITS"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("UNIT_PRICE", d["ORD_UNIT_PRICE"]);
                    cmdd.Parameters.AddWithValue("AMOUNT_LINE", d["AMOUNT_LINE"]);
                    cmdd.ExecuteNonQuery();
                }

                foreach (DataRow d in bill.DT_INSTANC.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_instance` (`ID_INSTANCE`, `ID_BILL`, `ORDER_PRODUCT_ID`, `QTY`, `NOTES`) VALUES (NULL, @ID_BILL, @ORDER_PRODUCT_ID, @QTY, @NOTES)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;
                    cmdd.Parameters.AddWithValue("ID_BILL", bill.ID_BILL);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORD_NO"]);
                    cmdd.Parameters.AddWithValue("QTY", d["ORD_QTY"]);
                    cmdd.Parameters.AddWithValue("NOTES", d["NOTES"]);
                    cmdd.ExecuteNonQuery();
                }
                foreach (DataRow d in bill.DT_SERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_serial` (`ID_SERIAL`, `ID_BILL`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `INSTANCE_ID`, `OPERATION_ID`, `OPERATION_NAME`, `SERIAL_NUMBER`, `BARCODE`) VALUES (NULL, @ID_BILL, @PRODUCT_ID, @ORDER_PRODUCT_ID, @INSTANCE_ID, @OPERATION_ID, @OPERATION_NAME, @SERIAL_NUMBER, @BARCODE)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_BILL", bill.ID_BILL);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ORDER_PRODUCT_ID"]);
                    cmdd.Parameters.AddWithValue("INSTANCE_ID", d["INSTANCE_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_ID", d["OPERATION_ID"]);
                    cmdd.Parameters.AddWithValue("OPERATION_NAME", d["OPERATION_NAME"]);
                    cmdd.Parameters.AddWithValue("SERIAL_NUMBER", d["SERIAL_NUMBER"]);
                    cmdd.Parameters.AddWithValue("BARCODE", d["BARCODE"]);
                    cmdd.ExecuteNonQuery();
                }

                foreach (DataRow d in bill.DT_MATERIAL.Rows)
                {
                    string insert_detail = "INSERT INTO `t_bill_material` (`ID_BILL_MATERIAL`, `ID_BILL`, `PRODUCT_ID`, `ORDER_PRODUCT_ID`, `MATERIAL_ID`) VALUES (NULL, @ID_BILL, @ORDER_PRODUCT_ID, @PRODUCT_ID, @MATERIAL_ID)";

                    MySqlCommand cmdd = new MySqlCommand(insert_detail, conn, trans);
                    cmdd.CommandType = CommandType.Text;

                    cmdd.Parameters.AddWithValue("ID_BILL", bill.ID_BILL);
                    cmdd.Parameters.AddWithValue("ORDER_PRODUCT_ID", d["ID_ORD_P"]);
                    cmdd.Parameters.AddWithValue("PRODUCT_ID", d["PROD_ID"]);
                    cmdd.Parameters.AddWithValue("MATERIAL_ID", d["MATERIAL_ID"]);
                    cmdd.ExecuteNonQuery();
                }

                // kq becomes true only after the commit succeeds.
                trans.Commit();
                kq = true;
            }
            catch (MySqlException mySqlException)
            {
                // Any MySQL error undoes the header update and every delete and insert. A
                // duplicate key is rethrown; any other error returns false.
                trans.Rollback();
                kq = false;
                if (mySqlException.Number == (int)MySqlErrorCode.DuplicateKeyEntry)
                {
                    throw mySqlException;
                }
            }
            finally
            {
                conn.Close();
            }
            return kq;
        }

        /// <summary>
        /// Deletes the bill and its input, product, instance, serial and material rows in one
        /// transaction. No t_stocke or t_move row is removed. Returns true only after the commit.
        /// The notes argument is not read.
        /// </summary>
        public static bool BILL_DELETE(MANFACT bill, String notes)
        {
            bool kq = false;
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;
            conn.Open();
            MySqlTransaction trans = conn.BeginTransaction();
            try
            {

                // Each DELETE is built by placing bill.ID_BILL in the SQL text and then runs in
                // turn on the transaction. An id with no rows deletes nothing and still leads to a
                // commit and true.
                string q_bill = @"DELETE FROM `t_bill` WHERE `ID_BILL` = " + bill.ID_BILL + @";";
                string q_bill_input = "DELETE FROM `t_bill_input` WHERE ID_BILL = " + bill.ID_BILL;
                string q_bill_input_p = "DELETE FROM `t_bill_input_product` WHERE ID_BILL = " + bill.ID_BILL;
                string q_bill_product = "DELETE FROM `t_bill_product` WHERE ID_BILL = " + bill.ID_BILL;
                string q_bill_instance = "DELETE FROM `t_bill_instance` WHERE ID_BILL = " + bill.ID_BILL;
                string q_bill_serial = "DELETE FROM `t_bill_serial` WHERE ID_BILL = " + bill.ID_BILL;
                string q_bill_material = "DELETE FROM `t_bill_material` WHERE ID_BILL = " + bill.ID_BILL;



                /* delete bill */
                MySqlCommand cmdo = new MySqlCommand(q_bill, conn, trans);
                cmdo.CommandType = CommandType.Text;
                // The t_bill header goes first. All of the statements belong to one transaction,
                // so none of the deletions is committed unless every statement runs.
                cmdo.ExecuteNonQuery();

                /* delete bill input */
                MySqlCommand cmd = new MySqlCommand(q_bill_input, conn, trans);
                cmd.CommandType = CommandType.Text;
                // Clears the input header rows linked to the bill by ID_BILL.
                cmd.ExecuteNonQuery();
                /* delete bill input_product */
                MySqlCommand cmdd = new MySqlCommand(q_bill_input_p, conn, trans);
                cmdd.CommandType = CommandType.Text;
                cmdd.ExecuteNonQuery();

                /* delete bill_product */
                MySqlCommand cmddd = new MySqlCommand(q_bill_product, conn, trans);
                cmddd.CommandType = CommandType.Text;
                // Clears the bill's own product, instance, serial and material rows.
                cmddd.ExecuteNonQuery();
                /* delete bill_instance */
                MySqlCommand cmdddd = new MySqlCommand(q_bill_instance, conn, trans);
                cmdddd.CommandType = CommandType.Text;
                cmdddd.ExecuteNonQuery();
                /* delete bill_serial */
                MySqlCommand cmddddd = new MySqlCommand(q_bill_serial, conn, trans);
                cmddddd.CommandType = CommandType.Text;
                cmddddd.ExecuteNonQuery();
                /* delete bill_serial */
                MySqlCommand cmdddddd = new MySqlCommand(q_bill_serial, conn, trans);
                cmdddddd.CommandType = CommandType.Text;
                cmdddddd.ExecuteNonQuery();
                /* delete bill_material */
                MySqlCommand cmddddddd = new MySqlCommand(q_bill_material, conn, trans);
                cmddddddd.CommandType = CommandType.Text;
                cmddddddd.ExecuteNonQuery();



                trans.Commit();
                kq = true;
            }
            catch (MySqlException MySqlException)
            {
                // Every MySqlException is rolled back and reported only as false. No error is
                // rethrown from this method, whatever its code.
                trans.Rollback();
                conn.Close();
                kq = false;

            }
            finally
            {
                conn.Close();
            }
            // true only when the commit ran.
            return kq;
        }

        /// <summary>
        /// Loads one bill. The header comes from t_bill joined to t_manfactory, t_customer and
        /// t_user, and is copied into a MANFACT. The product, instance and serial rows are then
        /// fetched through DAL_GENERAL.select. A missing bill is signalled by ID_BILL being 0, and
        /// in that case the detail tables are not loaded.
        /// </summary>
        public static MANFACT BILL_GET_BY_ID(int BIL_ID)
        {
            DataTable bill = new DataTable();
            DataTable detail_bill = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            MANFACT Obj_m = new MANFACT();
            // ID_MAN is set to the requested bill id and is not overwritten below, so callers
            // should test ID_BILL to learn whether the bill was found.
            Obj_m.ID_MAN = BIL_ID;
            conn.ConnectionString = DAL_GENERAL.str_connection_string;

            // The LEFT JOINs keep the bill even without a matching order, customer or user. The
            // joined columns are then NULL.
            string str = @"SELECT t_bill.*, t_manfactory.MAN_NO AS MAN_NO, t_manfactory.DATE_MAN AS MAN_DATE_MAN, t_user.`NAME` AS E_NAME,`t_customer`.`NAME` AS C_NAME,`t_customer`.`ADDRESS` AS C_ADDRESS,`t_customer`.`TAX_NO` AS C_TAX_NO,`t_customer`.`CONTACT_PERSON` AS C_CONTACT_PERSON,`t_customer`.`PHONE` AS C_PHONE,`t_customer`.`FAX` AS C_FAX,`t_customer`.`EMAIL` AS C_EMAIL,`t_customer`.`BANK` AS C_BANK FROM `t_bill`
				LEFT JOIN `t_manfactory` ON `t_bill`.ID_MAN = `t_manfactory`.ID_MAN 
				LEFT JOIN `t_customer` ON `t_bill`.CUST_CODE = `t_customer`.ID_CUST
				LEFT JOIN `t_user` ON `t_bill`.`ID_NV` = `t_user`.ID
                WHERE `t_bill`.ID_BILL=" + BIL_ID;

            try
            {
                conn.Open();
                MySqlDataAdapter bill_adapter = new MySqlDataAdapter(str, conn);

                int rows_bill = bill_adapter.Fill(bill);
                if (bill.Rows.Count > 0)
                {
                    Obj_m.ID_BILL = Convert.ToInt32(bill.Rows[0]["ID_BILL"]);
                    // MAN_NO and MAN_DATE_MAN come from a LEFT JOIN, so they are NULL when the
                    // bill has no matching order, and are then left unset.
                    if (bill.Rows[0]["MAN_NO"] != DBNull.Value) Obj_m.MAN_NO = Convert.ToInt64(bill.Rows[0]["MAN_NO"]);
                    // BIL_DATE, TYPE, ID_MA and ID_NV are converted without a DBNull check, so a
                    // NULL in any of them throws InvalidCastException, which is not caught here
                    // and reaches the caller.
                    Obj_m.BIL_DATE = Convert.ToDateTime(bill.Rows[0]["BIL_DATE"]);
                    // PAY_MONEY is read as text. Convert.ToString turns a NULL value into an empty
                    // string.
                    Obj_m.PAY_MONEY = Convert.ToString(bill.Rows[0]["PAY_MONEY"]);
                    if (bill.Rows[0]["MAN_DATE_MAN"] != DBNull.Value) Obj_m.DATE_MAN = Convert.ToDateTime(bill.Rows[0]["MAN_DATE_MAN"]);
                    Obj_m.NOTES = Convert.ToString(bill.Rows[0]["NOTES"]);
                    Obj_m.TYPE = Convert.ToInt32(bill.Rows[0]["TYPE"]);
                    Obj_m.ID_MA = Convert.ToInt32(bill.Rows[0]["ID_MA"]);
                    Obj_m.ID_NV = Convert.ToInt32(bill.Rows[0]["ID_NV"]);

                }
                else
                {
                    // ID_BILL of 0 tells callers the bill was not found. Every other field stays
                    // at its default.
                    Obj_m.ID_BILL = 0;
                    return Obj_m;
                }

                /* 
                 * CHI TIET HÓA ĐƠN
                 */

                String tbl = "t_customer";
                if (DAL_GENERAL.current_settings.material_name_type == 1)
                    tbl = "kh_quoctesss";

                string ss = @"SELECT `ID_BILL_P`, `ID_BILL`, `t_bill_product`.`ID_ORDER`, `t_bill_product`.`PRODUCT_ID` AS ID_ORD_P, `t_bill_product`.`PRODUCT_NO` AS ORDER_NO, `t_bill_product`.`PRODUCT_NAME` AS ORD_NAME, `t_bill_product`.`UNITS` AS ORD_UNITS, `t_bill_product`.`QTY` AS ORD_QTY, `t_bill_product`.`UNIT_PRICE` AS ORD_UNIT_PRICE, `t_bill_product`.`AMOUNT_LINE`, `t_order`.`DATE_ORD` 

						FROM `t_bill_product`,`t_order`												
						 WHERE `t_bill_product`.`ID_ORDER` = `t_order`.`ID_ORD` AND ID_BILL = " + Convert.ToInt32(bill.Rows[0]["ID_BILL"]);
                DataTable temp = DAL_GENERAL.select(ss);
                // Each detail table is selected with the ID_BILL read back from the header row,
                // through DAL_GENERAL.select rather than conn.
                Obj_m.DT_ORDER = DAL_GENERAL.select(@"SELECT * FROM `t_bill_product` WHERE `ID_BILL` = " + Convert.ToInt32(bill.Rows[0]["ID_BILL"]));

                Obj_m.DT_INSTANC = DAL_GENERAL.select(@"SELECT * FROM `t_bill_instance` WHERE `ID_BILL` = " + Convert.ToInt32(bill.Rows[0]["ID_BILL"]));
                Obj_m.DT_SERIAL = DAL_GENERAL.select(@"SELECT * FROM `t_bill_serial` WHERE `ID_BILL` = " + Convert.ToInt32(bill.Rows[0]["ID_BILL"]));
                /*
                 * DETAIL BILL END!!
                 */


            }
            catch (MySqlException MySqlException)
            {
                // MySQL errors from the header query or the detail selects reach the caller
                // unchanged.
                throw MySqlException;
            }
            finally
            {
                conn.Close();
            }
            // Reached only when the bill was found.
            return Obj_m;
        }
        /*======================================
        == REPORT MANFCATURY
        ========================================*/
        public static DataTable Manfact_Report(Parm p) {
            // dt_bk is created before the try, so the method always returns a table. It is empty,
            // or partly filled, when the query fails.
            DataTable dt_bk = new DataTable();
            MySqlConnection conn = new MySqlConnection();
            conn.ConnectionString = DAL_GENERAL.str_connection_string;


            try
            {
                conn.Open();
                // BETWEEN includes both DATEMIN and DATEMAX. The trailing space after @DATEMAX,
                // and after each added filter, keeps the appended AND clauses separated from the
                // text before them.
                string str = "SELECT `ID_ORD`, `ID_CUST`, `ID_NV`, `DATE_ORD`, `ORDER_NO`, `TERMS`, `TERM_TYPE`, `ORD_PASSWORD`, `CUST_CODE`, `COST_BEFORE_VAT`, `VAT`, `VAT_COST`, `COST_AFTER_VAT`, `DEPOSIT_BEFORE_VAT`, `DEPOSIT_AFTER_VAT`, `ORD_DATE_SCHEDULE`, `ORD_NOTE`,`TYPE_ORD`,`ORD_FACTORY`,`DELETE_F` FROM `t_order` WHERE t_order.DATE_ORD BETWEEN @DATEMIN AND @DATEMAX ";
                // A factory filter is added only for a positive ID_FAC, so 0 or a negative value
                // means all factories.
                if (p.ID_FAC > 0) {
                    str = str + @"AND t_order.ORD_FACTORY = @ID_FAC ";
                }
                // Likewise, a positive ID_SUP restricts the report to orders with that CUST_CODE.
                if (p.ID_SUP > 0)
                {
                    str = str + @"AND t_order.CUST_CODE = @ID_SUP ";
                }
                MySqlCommand cmd = new MySqlCommand(str, conn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("DATEMIN", p.DATEMIN);
                cmd.Parameters.AddWithValue("DATEMAX", p.DATEMAX);
                // Each parameter is added under the same condition that added its placeholder, so
                // the command never has a placeholder without a value.
                if (p.ID_FAC > 0)
                    cmd.Parameters.AddWithValue("ID_FAC", p.ID_FAC);
                if (p.ID_SUP > 0)
                    cmd.Parameters.AddWithValue("ID_SUP", p.ID_SUP);

                MySqlDataAdapter dr = new MySqlDataAdapter(cmd);
                // Fill runs the command on the connection opened above and loads every matching
                // t_order row into dt_bk.
                int rows = dr.Fill(dt_bk);

            }
            catch (Exception ex)
            {

            }
            finally
            {
                // The connection is closed whether or not the query worked.
                conn.Close();
            }
            // Any exception in the try is swallowed, so callers cannot tell a failed query from a
            // period with no orders: both return an empty table.
            return dt_bk;
        }
    }

}
