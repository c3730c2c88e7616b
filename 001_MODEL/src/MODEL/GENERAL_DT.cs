namespace MODEL
{
    /// <summary>
    /// General-purpose carrier that names a table and its columns at run time, so one query path
    /// can serve many tables. The fields hold no meaning until a caller fills them.
    /// </summary>
    public class GENERAL_DT
    {
        public GENERAL_DT() { }
        //لقد تم اعتماد عناصر برمجية عامة حتى يسهل تصنيع كلاسات امر استعلام للجداول او اي طلبات عامة بشكل عام جدا
        //يجب التنبه عند استخدام هذه العناصر لانها ليست خاصة لكيان معين
        public string TABLE_NAME { get; set; }
        public string FIELD_ID_NAME { get; set; }
        public string FIELD_NAME_NAME { get; set; }
        /// <summary>
        /// The id value is an int while the number value is a string, so numbers that are not
        /// integers survive the round trip.
        /// </summary>
        public int FIELD_ID_VALUE { get; set; }
        public string FIELD_NAME_VALUE { get; set; }
        public string FIELD_NUMBER_NAME { get; set; }
        public string FIELD_NUMBER_VALUE { get; set; }
        public int? SAL_ID { get; set; }
        public string sal_phone { get; set; }
        public string sal_mobile { get; set; }
        public string sal_address { get; set; }
        public string KIT_PRINTER { get; set; }
        public decimal tax_amount { get; set; }
        public decimal tax_percent { get; set; }
        public int acc_id { get; set; }
        public int grp_id { get; set; }
        public int mat_id { get; set; }
        public int kit_id { get; set; }
        public int color1 { get; set; }
        public int color2 { get; set; }
        public int cat_image { get; set; }
        public string cur_part { get; set; }
        public decimal cur_price { get; set; }
        public string cur_part_en { get; set; }
        public string cur_name_en { get; set; }
    }
}
