using System;
namespace MODEL
{
    /// <summary>
    /// Data carrier whose fields are all non-nullable, so an unset id or date reads as 0 or
    /// DateTime.MinValue rather than null.
    /// </summary>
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
        public DateTime def_fromdate { get; set; }
        public DateTime def_todate { get; set; }
        public string cat_ids { get; set; }
        public int deb_id { get; set; }
    }
}
