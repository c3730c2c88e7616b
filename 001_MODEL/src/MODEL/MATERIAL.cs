using System.Data;
namespace MODEL
{
    /// <summary>
    /// Data carrier for a stock item. DT_CHILD is a public field created fresh for each instance,
    /// so it is never null on a new object.
    /// </summary>
    public class MATERIAL
    {
        public DataTable DT_CHILD = new DataTable();
        public MATERIAL() { }
        public int mat_id { get; set; }
        public string mat_number { get; set; }
        public string mat_name { get; set; }
        public string mat_full_name { get; set; }
        public string mat_english { get; set; }
        public string mat_print { get; set; }
        public int cur_id { get; set; }
        /// <summary>
        /// Price tiers are nullable, so a missing price differs from a zero price. The unit2 tiers
        /// apply to the second unit.
        /// </summary>
        public decimal? mat_price1 { get; set; }
        public decimal? mat_price2 { get; set; }
        public decimal? mat_price3 { get; set; }
        public decimal? mat_price4 { get; set; }
        public decimal? mat_unit2_price1 { get; set; }
        public decimal? mat_unit2_price2 { get; set; }
        public decimal? mat_unit2_price3 { get; set; }
        public decimal? mat_unit2_price4 { get; set; }
        public string mat_unit { get; set; }
        public string mat_code { get; set; }
        public string mat_unit2 { get; set; }
        /// <summary>
        /// Not nullable, so it reads as 0 when unset; any conversion between the two units that
        /// divides by it needs a guard.
        /// </summary>
        public decimal mat_unit2_num { get; set; }
        public string mat_unit2_code { get; set; }
        public int mat_unit_default { get; set; }
        public int? mat_min { get; set; }
        public int? mat_time { get; set; }
        public int mat_serial_option { get; set; }
        public int mat_time_option { get; set; }
        public int mat_security { get; set; }
        public string mat_note { get; set; }
        public int mat_kind { get; set; }
        public int parent_id { get; set; }
        public string mat_type { get; set; }
        //-------------------------------
        public decimal? mat_discount1 { get; set; }
        public decimal? mat_extra1 { get; set; }
        public string mat_bouns1 { get; set; }
        //--------------------------------
        public decimal? mat_discount2 { get; set; }
        public decimal? mat_extra2 { get; set; }
        public string mat_bouns2 { get; set; }
        //---------------------------------
        public decimal? mat_discount3 { get; set; }
        public decimal? mat_extra3 { get; set; }
        public string mat_bouns3 { get; set; }
        public string parent_name { get; set; }
        //---------------------------------
        //---------------------------------
        public int acc_id_cost { get; set; }
        public int acc_id_sell { get; set; }
        public int acc_id_undo_sell { get; set; }
        public int acc_id_goods { get; set; }
        public decimal cost_price { get; set; }
        public int cost_cur { get; set; }
        public int cost_type { get; set; }
        public string sales_man { get; set; }
        public decimal? mat_tax { get; set; }
    }
}
