/*
 * Carries one voucher and its lines between the screens, the data layer and the report as plain
 * get/set properties. Several groups of members cover the same voucher under different names (the
 * deb_ members, the Id/No/Date group and the txt_ group), and none shares storage with another, so
 * only the group a caller fills carries values. The lines can travel in any of four separate
 * tables (dt_dets, deb_details, DetailsTable, txt_sub_debits), and the report tables sit beside
 * them.
 */
using System;
using System.Data;
namespace MODEL
{
    public class Debit
    {
        public Debit() { }
        public int deb_id { get; set; }
        public int deb_number { get; set; }
        public DateTime deb_date { get; set; }
        public int? cnt_id { get; set; }
        public decimal cur_price { get; set; }
        public int? voucher_number { get; set; }
        public string deb_note { get; set; }
        /// <summary>
        /// BIL_ID and DEF_ID are nullable links; null means no linked bill or definition, as
        /// distinct from id 0.
        /// </summary>
        public int? BIL_ID { get; set; }
        public int? DEF_ID { get; set; }
        /// <summary>
        /// 0 ==> Simple Debit,1 ==> Transport,2==>Cash on Delivery,3==>Autmate PV,4==>Auto RV, 10 ==> Equal
        /// </summary>
        public int ty { get; set; }
        public DataTable dt_dets { get; set; }
        public int DEB_SECURITY { get; set; }
        /// <summary>
        /// Nullable, so an amount that was never given stays null rather than 0; deb_cash_amount
        /// and deb_total_amount below are plain decimals.
        /// </summary>
        public decimal? deb_amount { get; set; }
        public int? cur_id { get; set; }
        /// <summary>
        /// To AccountId
        /// </summary>
        public int? acc_id { get; set; }
        /// <summary>
        /// From AccountId
        /// </summary>
        public int? acc_id2 { get; set; }
        /// <summary>
        /// deb_type is a separate int from ty, so setting one does not set the other.
        /// </summary>
        public int deb_type { get; set; }
        public int? deb_ACC_ID { get; set; }
        public int deb_cur_id { get; set; }
        public decimal deb_cur_price { get; set; }
        public int? deb_cost_center_ID { get; set; }
        public string deb_notes { get; set; }
        public int? deb_par_1 { get; set; }
        public int? deb_par_2 { get; set; }
        public int? deb_ACC_ID_FROM { get; set; }
        public string deb_ch_no { get; set; }
        public string deb_ch_det_no { get; set; }
        /// <summary>
        /// Nullable, unlike deb_date, so a voucher without a cheque due date keeps null.
        /// </summary>
        public DateTime? deb_ch_due_date { get; set; }
        public int deb_VOUCHER_NO { get; set; }
        public decimal deb_cash_amount { get; set; }
        public decimal deb_total_amount { get; set; }
        public bool deb_is_Identical { get; set; }
        public int? deb_chdev_ID { get; set; }
        /// <summary>
        /// deb_details is a separate table from dt_dets, DetailsTable and txt_sub_debits; each
        /// starts null.
        /// </summary>
        public DataTable deb_details { get; set; }
        public int deb_edit_user { get; set; }
        public int deb_at_start { get; set; }
        /// <summary>
        /// Id through DetailsTable do not share storage with deb_id, deb_number and the rest;
        /// filling one group leaves the other at its defaults.
        /// </summary>
        public int Id { get; set; }
        public int No { get; set; }
        public int? Code { get; set; }
        /// <summary>
        /// Typed decimal rather than DateTime, unlike deb_date and txt_date.
        /// </summary>
        public decimal Date { get; set; }
        public int TypeId { get; set; }
        public int FromAccId { get; set; }
        public int? ToAccId { get; set; }
        public int? ToDailyAccId { get; set; }
        public decimal Tot { get; set; }
        public decimal? Cost { get; set; }
        public int Adjust { get; set; }
        public string Statement { get; set; }
        public string Notes { get; set; }
        public int? JobId { get; set; }
        public int? BillId { get; set; }
        public int Buy { get; set; }
        public bool HasDetails { get; set; }
        public DataTable DetailsTable { get; set; }
        /// <summary>
        /// The txt_ members are yet another independent set; txt_total and the id members are
        /// nullable, and txt_number and txt_cur_price are not.
        /// </summary>
        public int txt_number { get; set; }
        public DateTime txt_date { get; set; }
        public int txt_type { get; set; }
        public string txt_name { get; set; }
        public string txt_notes { get; set; }
        public int? txt_acc_id { get; set; }
        public int? txt_cnt { get; set; }
        public int? txt_cur_id { get; set; }
        public decimal txt_cur_price { get; set; }
        public decimal? txt_total { get; set; }
        public DataTable txt_sub_debits { get; set; }
        /// <summary>
        /// The voucher as the report prints it (DAL_debits fills these): its header row, its
        /// lines, its totals, the accounts it adds, the number of its lines and its currency's name.
        /// </summary>
        public DataTable DEBIT_MASTER_DT { get; set; }
        /// <summary>
        /// DEBIT_OPERATION, SUMMARY_REPORT and ADDED_ACC stay null until they are filled.
        /// </summary>
        public DataTable DEBIT_OPERATION { get; set; }
        public DataTable SUMMARY_REPORT { get; set; }
        public DataTable ADDED_ACC { get; set; }
        public decimal total_qut { get; set; }
        public string CURRENCY_NAME_ARABIC { get; set; }
        public int DEB_CASHIER_ID { get; set; }
        public int MASTER_STATUS { get; set; }
    }
}
