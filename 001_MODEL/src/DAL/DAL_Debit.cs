/*
 * Sends debit, voucher, definition and trip work to the SQL Server or MySQL DAL_Debit class chosen
 * by DAL_GENERAL.connection_type. Debit_Add, Debit_Delete, the three definition writes and the
 * three trip methods, including Trip_Get, first call MODEL.A5.a100. They return null on any
 * non-zero answer. Debit_Update, Debit_Update_Identical, the numbering methods, the reads and the
 * two factory balance queries are forwarded with their arguments unchanged and no gate.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using DAL_Debit_SQL = DAL_SQL.DAL_Debit;
using DAL_Debit_MYSQL = DAL_MYSQL.DAL_Debit;
namespace DAL
{
    public class DAL_Debit
    {
        /// <summary>
        /// The constructor is empty, and all members are static.
        /// </summary>
        public DAL_Debit()
        {
        }

        /// <summary>
        /// Front for debit, voucher, definition and trip operations: connection_type 0 selects SQL
        /// Server, any other value MySQL.
        /// </summary>
        public static int Debit_New_NO()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_New_NO();
            else
                return DAL_Debit_MYSQL.Debit_New_NO();
        }

        /// <summary>
        /// ty is forwarded unchanged, and what it selects is decided by the chosen class.
        /// </summary>
        public static int Voucher_New_NO(int ty)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Voucher_New_NO(ty);
            else
                return DAL_Debit_MYSQL.Voucher_New_NO(ty);
        }

        public static int Debit_Def_New_NO()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Def_New_NO();
            else
                return DAL_Debit_MYSQL.Debit_Def_New_NO();
        }

        /// <summary>
        /// Trip numbering also takes ty and passes it on as given, like Voucher_New_NO.
        /// </summary>
        public static int Trip_New_NO(int ty)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Trip_New_NO(ty);
            else
                return DAL_Debit_MYSQL.Trip_New_NO(ty);
        }


        /// <summary>
        /// The int? result is null only when the gate refuses; any other value is the one the
        /// chosen class returns.
        /// </summary>
        public static int? Debit_Add(MODEL.Debit deb)
        {
            #region security check

            // A non-zero answer returns null before either class sees deb.
            if (MODEL.A5.a100("3c88a14ef45dc38fa55802dfc18bfd808c7e79af225fafb6e18286e>>b5ed598b0ce92e08f7e4638a3e3208d1", "d444c16c21f36b35147899d5f00dd89186abaaa57f3a5cfca31df512d1694088>>cae6aee3e567726b4ae371d611c2a234") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Add(deb);
            else
                return DAL_Debit_MYSQL.Debit_Add(deb);
        }

        /// <summary>
        /// This update has no gate, so any null it returns comes from the chosen class rather than
        /// from a refusal here.
        /// </summary>
        public static bool? Debit_Update(MODEL.Debit deb, string notes)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Update(deb, notes);
            else
                return DAL_Debit_MYSQL.Debit_Update(deb, notes);
        }

        #region change debit hd

        /// <summary>
        /// Only the identical flag is changed, keyed by deb_id, and the result is a plain bool from
        /// the chosen class.
        /// </summary>
        public static bool Debit_Update_Identical(int deb_id, bool identical)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Update_Identical(deb_id, identical);
            else
                return DAL_Debit_MYSQL.Debit_Update_Identical(deb_id, identical);

        }

        #endregion

        public static bool? Debit_Delete(int deb_id, string notes)
        {
            #region security check
            // A refusal returns null, so deb_id and notes never reach the store.
            if (MODEL.A5.a100("20e3cb3b6fb7d00afb92503c57f1b1d4b15b9eb9e6f44f0a2782995d>>332fddad728634846a296c0db8c9bc04", "9e8967d127ab51e5a1ef273a70fd044b491e6499725b2203c064b667>>49225e5d7d1c684627fb2b05bdef0e6f") != 0)
                return null;
            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Delete(deb_id, notes);
            else
                return DAL_Debit_MYSQL.Debit_Delete(deb_id, notes);
        }

        public static MODEL.Debit Debit_Get(int deb_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Get(deb_id);
            else
                return DAL_Debit_MYSQL.Debit_Get(deb_id);
        }

        /// <summary>
        /// This method takes op_id instead of a debit id, in the same way DELETE_BILL_GET_BY_ID
        /// does in the bill class.
        /// </summary>
        public static MODEL.Debit Delete_Debit_Get(int op_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Delete_Debit_Get(op_id);
            else
                return DAL_Debit_MYSQL.Delete_Debit_Get(op_id);
        }

        /// <summary>
        /// cond is raw text for the active database, while acc_id and the two dates are passed as
        /// separate values.
        /// </summary>
        public static DataTable Debit_Daily(string cond, int acc_id, DateTime start_date, DateTime end_date)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Daily(cond, acc_id, start_date, end_date);
            else
                return DAL_Debit_MYSQL.Debit_Daily(cond, acc_id, start_date, end_date);
        }

        /// <summary>
        /// The box rows for one day and account come from the chosen class as a DataTable.
        /// </summary>
        public static DataTable Debit_Box_Get(DateTime day_date, int acc_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Box_Get(day_date, acc_id);
            else
                return DAL_Debit_MYSQL.Debit_Box_Get(day_date, acc_id);
        }




        /// <summary>
        /// This method and Factory_balance_Date_link_get take the same three arguments and differ
        /// only in the method they call. Both return decimal, with no null case.
        /// </summary>
        public static decimal Factory_balance_Date_get(int fid, int cur_id, DateTime d)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Factory_balance_Date_get(fid, cur_id, d);
            else
                return DAL_Debit_MYSQL.Factory_balance_Date_get(fid, cur_id, d);

        }

        public static decimal Factory_balance_Date_link_get(int fid, int cur_id, DateTime d)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Factory_balance_Date_link_get(fid, cur_id, d);
            else
                return DAL_Debit_MYSQL.Factory_balance_Date_link_get(fid, cur_id, d);

        }

        public static int? Debit_Def_Add(MODEL.DEBIT_DEF def)
        {
            #region security check
            // Definition writes are gated like debit writes, and a refusal returns null.
            if (MODEL.A5.a100("bbfde221f48eb7784122697a8f2ec55155b7e4f96bcf56b1b472ab05bcaf59f4G(MODEL.BILL bill)", "2552a501d2f5ab4cd2c8a4c60eaa5ae3F(MODEL.BILL bill)") != 0)
                return null;
            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Def_Add(def);
            else
                return DAL_Debit_MYSQL.Debit_Def_Add(def);
        }

        public static bool? Debit_Def_Update(MODEL.DEBIT_DEF def)
        {
            #region security check

            if (MODEL.A5.a100("9c1a53094d9838be5a5afc1b8645e17c937eed8fadf501f8e5c56294aa962306G(MODEL.BILL bill)", "3c6179b0ca53b4abbef287000c023152F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Def_Update(def);
            else
                return DAL_Debit_MYSQL.Debit_Def_Update(def);
        }

        /// <summary>
        /// The definition is deleted by def_id alone, after the gate.
        /// </summary>
        public static bool? Debit_Def_Delete(int def_id)
        {
            #region security check

            if (MODEL.A5.a100("2b6f0b1f70aa7fd143300ebb3189c6d79fbfdb9663bd3d49edbca284b1b472a0G(MODEL.BILL bill)", "f803edde6ff953ace843cbdef01a3ed1F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Def_Delete(def_id);
            else
                return DAL_Debit_MYSQL.Debit_Def_Delete(def_id);
        }

        public static MODEL.DEBIT_DEF Debit_Def_Get(int def_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Debit_Def_Get(def_id);
            else
                return DAL_Debit_MYSQL.Debit_Def_Get(def_id);
        }

 

        /// <summary>
        /// Trips are gated on add, on update and also on read.
        /// </summary>
        public static int? Trip_Add(MODEL.TRIP trp)
        {
 #region security check
            if (MODEL.A5.a100("d9a19e7f29bd265c9426e21724fc9d9acfc3b5bac71d9715567b38f42fa4e8cbG(MODEL.BILL bill)", "417458142d357e5cf353ac8648a30626F(MODEL.BILL bill)") != 0)
                return null;
            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Trip_Add(trp);
            else
                return DAL_Debit_MYSQL.Trip_Add(trp);
        }

        public static bool? Trip_Update(MODEL.TRIP trp)
        {
#region security check
            if (MODEL.A5.a100("3d26385c1434f9a4df0c025837ba6caf905c89d2790281f1261c57d21e1c831aG(MODEL.BILL bill)", "71cd6830e49592c29435d2e6a0d6d528F(MODEL.BILL bill)") != 0)
                return null;
            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Trip_Update(trp);
            else
                return DAL_Debit_MYSQL.Trip_Update(trp);
        }

        public static MODEL.TRIP Trip_Get(int trp_id)
        {
            #region security check
            // Even this read is gated, so callers can get a null TRIP from a refusal here. A null
            // therefore does not prove that trp_id has no trip.
            if (MODEL.A5.a100("e7e70b38609ae26f6668c283eaa2692b9a23177cc4ec843f4663a0e46542ccb0G(MODEL.BILL bill)", "1780f33c69bc54b21306a31bb59fa9f9F(MODEL.BILL bill)") != 0)
                return null;
            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_Debit_SQL.Trip_Get(trp_id);
            else
                return DAL_Debit_MYSQL.TRIP_Get(trp_id);
        }
    }
}
