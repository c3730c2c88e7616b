/*
 * Carries one debit definition as plain get/set properties with no behaviour, so the values are
 * exactly what the caller assigned. The nullable members (the cost center and the two par values)
 * hold null where the int members would read 0.
 */
using System;
namespace MODEL
{
    public class DEBIT_DEF
    {
        public DEBIT_DEF() { }
        public int def_id { get; set; }
        public int def_number { get; set; }
        public int acc_id { get; set; }
        public DateTime def_date { get; set; }
        public int cur_id { get; set; }
        public decimal cur_price { get; set; }
        public string def_note { get; set; }
        public int acc_id_winer { get; set; }
        public int acc_id_loser { get; set; }
        public int acc_refrence { get; set; }
        /// <summary>
        /// The DateTime members here, and the def_start_date group below, default to
        /// DateTime.MinValue when they are not set.
        /// </summary>
        public DateTime def_fromdate { get; set; }
        public DateTime def_todate { get; set; }
        public string cat_ids { get; set; }
        public int deb_id { get; set; }
        public string def_name { get; set; }
        public int def_ACC_ID { get; set; }
        /// <summary>
        /// Nullable, so a missing cost center is null rather than 0.
        /// </summary>
        public int? def_cost_center_ID { get; set; }
        public string def_notes { get; set; }
        public int def_deb_or_cred { get; set; }
        public decimal def_amount { get; set; }
        public int def_all_acc { get; set; }
        public int? def_par_1 { get; set; }
        public int? def_par_2 { get; set; }
        public int def_Rec_or_pay { get; set; }
        public int def_cur_id { get; set; }
        public decimal def_cur_price { get; set; }
        public int def_INDEX { get; set; }
        public DateTime def_start_date { get; set; }
        public DateTime def_end_date { get; set; }
        public DateTime def_last_date { get; set; }
        /// <summary>
        /// def_Id is a different property from def_id at the top. C# is case sensitive, so setting
        /// one leaves the other unchanged. The same holds for def_note and def_notes, and for
        /// cur_id and def_cur_id.
        /// </summary>
        public int def_Id { get; set; }
        public string def_desc { get; set; }
        public string def_details { get; set; }
        public int from_acc_id { get; set; }
        public int to_acc_id { get; set; }
        public int item_id { get; set; }
        public int buy { get; set; }
        public int curr_id { get; set; }
        public int ency_id { get; set; }
        public decimal quantity { get; set; }
        public decimal value { get; set; }
        public decimal total { get; set; }
        public decimal retail { get; set; }
    }
}
