/*
 * Passes each bill operation to the SQL Server or MySQL bill class picked by
 * DAL_GENERAL.connection_type at the time of the call. Adding, updating and deleting a bill first
 * pass through MODEL.A5.a100, and they return null on any non-zero answer. Their nullable results
 * therefore have three states: refused, the store's failure value, and success. Numbering, debit
 * building and the reads go straight through with no gate.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Drawing.Imaging;
using DAL_BILL_SQL = DAL_SQL.DAL_BILL;
using DAL_BILL_MYSQL = DAL_MYSQL.DAL_BILL;
namespace DAL
{
    public class DAL_BILL
    {
        /// <summary>
        /// The constructor is empty, and all members are static.
        /// </summary>
        public DAL_BILL()
        {

        }

        /// <summary>
        /// Front for bill operations. It follows the same connection_type rule as DAL_ACCOUNT.
        /// </summary>
        public static int Bill_New_NO(int form_id)
        {
            // form_id is forwarded unchanged, and the new number comes entirely from the chosen
            // class.
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.Bill_New_NO(form_id);
            else
                return DAL_BILL_MYSQL.Bill_New_NO(form_id);
        }

        public static DataTable Build_Bill_Debit(MODEL.BILL bill)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.Build_Bill_Debit(bill);
            else
                return DAL_BILL_MYSQL.Build_Bill_Debit(bill);
        }

        /// <summary>
        /// Build_Bill_Debit2 takes the same bill as Build_Bill_Debit but calls a separate method in
        /// the chosen class; it is not an overload.
        /// </summary>
        public static DataTable Build_Bill_Debit2(MODEL.BILL bill)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.Build_Bill_Debit2(bill);
            else
                return DAL_BILL_MYSQL.Build_Bill_Debit2(bill);
        }        

        public static int? BILL_ADD(MODEL.BILL bill)
        {
            #region security check

            // A non-zero answer skips the insert entirely and returns null.
            if (MODEL.A5.a100("b82a7a946815a45fde16c619a422b6329019aa7415ec7eb131250e266276fabeG(MODEL.BILL bill)", "0446b7cd8ea78a57942f6e98add398f1F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.BILL_ADD(bill);
            else
                return DAL_BILL_MYSQL.BILL_ADD(bill);
        }

        /// <summary>
        /// notes travels with the bill to the chosen class. A null result comes from the gate,
        /// while false comes from the store.
        /// </summary>
        public static bool? BILL_UPDATE(MODEL.BILL bill, string notes)
        {
            #region security check

            if (MODEL.A5.a100("5b0298ec6e793cb3080fcdd5e4e52c8edfdb7787d60167b63ee86026968e3ed0G(MODEL.BILL bill)", "8be34827e86c2d589ebc2e5c01994681F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.BILL_UPDATE(bill, notes);
            else
                return DAL_BILL_MYSQL.BILL_UPDATE(bill, notes);
        }

        public static bool? BILL_DELETE(MODEL.BILL bill, string notes)
        {
            #region security check

            // Deletion is gated in the same way as update. A refusal returns null before notes is
            // passed anywhere.
            if (MODEL.A5.a100("60bcf4cbabb499934354f87dcca7d4f4f491fb86ccb28e68e076c74b4b70399eG(MODEL.BILL bill)", "58dd576c258dd14eb7e758ff2f09cbccF(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.BILL_DELETE(bill, notes);
            else
                return DAL_BILL_MYSQL.BILL_DELETE(bill, notes);
        }

        public static MODEL.BILL BILL_GET_BY_ID(int BIL_ID)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.BILL_GET_BY_ID(BIL_ID);
            else
                return DAL_BILL_MYSQL.BILL_GET_BY_ID(BIL_ID);
        }

        /// <summary>
        /// condition is raw text for the active database, and dt1 and dt2 are passed separately as
        /// the range.
        /// </summary>
        public static DataTable BILLS_BETWEEN_DATE_GET(string condition, DateTime dt1, DateTime dt2)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.BILLS_BETWEEN_DATE_GET(condition, dt1, dt2);
            else
                return DAL_BILL_MYSQL.BILLS_BETWEEN_DATE_GET(condition, dt1, dt2);

        }

        public static DataTable Bills_Get(string cond, DateTime parm1, DateTime parm2)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.Bills_Get(cond, parm1, parm2);
            else
                return DAL_BILL_MYSQL.Bills_Get(cond, parm1, parm2);
        }

        /// <summary>
        /// This method takes op_id instead of a bill id, and it reads through a method other than
        /// BILL_GET_BY_ID.
        /// </summary>
        public static MODEL.BILL DELETE_BILL_GET_BY_ID(int op_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_BILL_SQL.DELETE_BILL_GET_BY_ID(op_id);
            else
                return DAL_BILL_MYSQL.DELETE_BILL_GET_BY_ID(op_id);
        }
    }
}
