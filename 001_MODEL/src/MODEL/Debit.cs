using System;
using System.Data;
namespace MODEL
{
    /// <summary>
    /// Data carrier for a journal voucher. The ty values listed below are the codes the rest of the
    /// program compares against.
    /// </summary>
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
        public int? BIL_ID { get; set; }
        public int? DEF_ID { get; set; }
        /// <summary>
        /// 0 ==> Simple Debit,1 ==> Transport,2==>Cash on Delivery,3==>Autmate PV,4==>Auto RV, 10 ==> Equal
        /// </summary>
        public int ty { get; set; }
        public DataTable dt_dets { get; set; }
        public int DEB_SECURITY { get; set; }
        /// <summary>
        /// Nullable, so an amount that was never set is not the same as a zero amount.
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
    }
}
